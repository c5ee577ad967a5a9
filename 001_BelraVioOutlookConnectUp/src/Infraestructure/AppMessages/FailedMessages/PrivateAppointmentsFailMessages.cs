namespace BelraVio.OutlookConnectUp.Infraestructure.AppMessages.FailedMessages
{
    /// <summary>
    /// Failure texts for private appointments.
    /// </summary>
    public class PrivateAppointmentsFailMessages
    {
        public string GeneralCouldNotModifyPrivateAppointment
        {
            get { return "Could not modify Private Appointment"; }
        }
        public string CouldNotRemoveAppointmentFromDb
        {
            get { return "Could not remove Private Appointment from local Db"; }
        }
        public string CouldNotFindTrackedAppointment
        {
            get { return "Could not find private appointment"; }
        }
        public string CouldNotModifyOutlookAppointment
        {
            get { return "Could not modify  private appointment in Outlook"; }
        }
    }
}
