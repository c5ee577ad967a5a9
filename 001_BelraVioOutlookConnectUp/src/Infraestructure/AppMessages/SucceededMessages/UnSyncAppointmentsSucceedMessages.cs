namespace BelraVio.OutlookConnectUp.Infraestructure.AppMessages.SucceededMessages
{
    /// <summary>
    /// Text shown after an unsynced appointment has been synced.
    /// </summary>
    public class UnSyncAppointmentsSucceedMessages
    {
        public string CreateAppointment
        {
            get { return "Sucessfully synced Appointment with BelraVio"; }
        }
    }
}
