namespace BelraVio.OutlookConnectUp.Infraestructure.AppMessages.FailedMessages
{
    /// <summary>
    /// Failure texts for recurring appointments, in the local database and through the API.
    /// </summary>
    public class RecurringAppintmentsFailMessages
    {
        /// <summary>
        /// Same text as CouldNotAddRaptToLocalDataBase; the two names differ only in the case of
        /// "Base".
        /// </summary>
        public string CouldNotAddRaptToLocalDatabase

        {
            get { return  "Could not add Recurring Appointment to local database"; }
        }

        public string CouldNotGetApiDetails
        {
            get { return "Could not get api recurring details"; }
        }
        public string  GeneralErrorCreatingRapt
        {
            get { return "Could not create Recurring Appointment"; }
        }
        public string CouldNotAddRaptToLocalDataBase
        {
            get { return "Could not add Recurring Appointment to local database"; }
        }
        public string CouldNotCreateRecurringPeriods
        {
            get { return "Could not create recurring Periods"; }
        }
        public string CouldNotGetOccurrencesList
        {
            get { return "Could not get occurrences list"; }
        }
        public string CouldNotUpdateOccurrence
        {
            get { return "Could not modify occurrence"; }
        }
        public string CouldNotUpdateOccurrenceOnLocalDb
        {
            get { return "Could not modify occurrence on local database"; }
        }
        public string CouldNotModifySeries
        {
            get { return "Could not modify recurring series"; }
        }
        public string CouldNotUpdateSeriesOnLocalDb
        {
            get { return "Could not modify recurring series on local database"; }
        }
        public string CouldNotRemoveRaptFromDb
        {
            get { return "Could not remove Recurring Appointment from local Db"; }
        }

        public string CouldNotRemoveRaptDetailsFromDb
        {
            get { return "Could not remove Recurring Appointment Occurrences from loca Db"; }
        }
        public string CouldNotRemoveCustomerRapts
        {
            get { return "Could not remove Customer Recurring Appointments"; }
        }

    }
}
