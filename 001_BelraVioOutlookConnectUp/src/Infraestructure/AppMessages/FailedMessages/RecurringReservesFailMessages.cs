namespace BelraVio.OutlookConnectUp.Infraestructure.AppMessages.FailedMessages
{
    /// <summary>
    /// Failure texts for recurring reserves.
    /// </summary>
    public class RecurringReservesFailMessages
    {
        public string CouldNotGetRrsvDetails
        {
            get { return "Could not get api recurring reserve details"; }

        }
        public string CouldNotAddRrsrvoLocalDatabase
        {
            get { return "Could not add Recurring Reserve to local database"; }
        }
        public string  GeneralErrorCreatingRrsrv
        {
            get { return "Could not create Recurring Reserve"; }
        }
        /// <summary>
        /// The text names a recurring appointment even though the group covers reserves.
        /// </summary>
        public string CouldNotUpdateOccurrenceOnLocalDb
        {
            get { return "Could not update Recurring Appointment Occurrence on local database"; }
        }
        public string CouldNotUpdateOccurrence
        {
            get { return "Could not update occurrence"; }
        }
        public string CouldNotGetApiDetails
        {
            get { return "Could not get Api series details"; }
        }
        public string CouldNotUpdateSeriesOnLocalDb
        {
            get { return "Could not update recurring series on local database"; }
        }
        public string CouldNotModifySeries
        {
            get { return "Could not modify recurring series"; }
        }
    }
}
