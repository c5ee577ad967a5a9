namespace BelraVio.OutlookConnectUp.AppLogs
{
    /// <summary>
    /// Codes that identify error sources in the log. Each code must remain unique within its prefix
    /// group.
    /// </summary>
    public static class  ErrorCodes
    {
        public static string MatchingRecurringAppointment
        {
            get { return "RAPT0001"; }
        }

        public static string PosibleDateMismatch
        {
            get { return "RAPT0002"; }
        }

        public static string GettingAppointmentsInRange
        {
            get { return "RAPT0003"; }
        }

        public static string OutOfMemoryRapt
        {
            get { return "RAPT0004"; }
        }

        public static string SyncingRapts
        {
            get { return "RAPT0005"; }
        }

        public static string CheckingRaptOcurrences
        {
            get { return "RAPT0006"; }
        }


        public static string URaptFormSeriesUpdatingError
        {
            get { return "URAPTSeriesForm0001"; }
        }      
        public static string URaptSeriesApiOlkUpdatingError
        {
            get { return "URAPTSeriesApiOlk0001"; }
        }
        #region OutlookCustomModel
        /// <summary>
        /// Codes for building the Outlook item model use the "App" prefix.
        /// </summary>
        public static string GeneratingSubject
        {
            get {
                return "App0001";
            }
        }
        public static string GeneratingAttendies
        {
            get
            {
                return "App0002";
            }
        }
        #endregion
    }
}
