namespace BelraVio.OutlookConnectUp.Infraestructure.AppMessages.SucceededMessages
{
    /// <summary>
    /// User-facing texts shown after an appointment is saved.
    /// </summary>
    public class AppointmentsSucceedMessages
    {
        public string CreateAppointment
        {
            get { return "Successfully created Appointment"; }
        }
        public string ModifyAppointment
        {
            get { return "Successfully modified Appointment"; }
        }
    }
}
