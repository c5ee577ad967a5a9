namespace BelraVio.OutlookConnectUp.Infraestructure.AppMessages.FailedMessages
{
    /// <summary>
    /// Failure texts for items that are not yet synced.
    /// </summary>
    public class UnsyncItemsFailMessages
    {
        public string CouldNotGetLocalReserve
        {
            get { return "Could not get local Reserve"; }
        }
        public string CouldNotCreateUnSyncItem
        {
            get { return "Could not create Unsync Appointment"; }
        }
        public string CouldNotSyncAppointment
        {
            get { return "Could not sync Appointment"; }
        }
        /// <summary>
        /// Shows the same text as CouldNotSyncAppointment, so a reserve failure cannot be told
        /// apart from an appointment failure.
        /// </summary>
        public string CouldNotSyncReserve
        {
            get { return "Could not sync Appointment"; }
        }
    }
}
