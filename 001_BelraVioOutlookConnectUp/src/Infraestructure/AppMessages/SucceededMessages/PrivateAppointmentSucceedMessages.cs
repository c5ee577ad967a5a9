namespace BelraVio.OutlookConnectUp.Infraestructure.AppMessages.SucceededMessages
{
    /// <summary>
    /// User-facing texts shown after a private appointment is saved.
    /// </summary>
    public class PrivateAppointmentSucceedMessages
    {
        public string  CreatePrivateAppointment
        {
            get { return "Successfully created Private Appointment"; }
        }
        public string  ModifyPrivateAppointment
        {
            get { return "Successfully modified Private Appointment"; }
        }
    }
}
