namespace BelraVio.OutlookConnectUp.Configuration
{
    /// <summary>
    /// Holds fixed version values for the add-in.
    /// </summary>
    public static class About
    {
        public static int DbDelta
        {
            get
            {
                // A fixed 0, which matches the MigrationId seeded into a new local database.
                return 0;
            }
        }

        public static string CurrentVersion
        {
            get { return "1.0.0002"; }
        }
    }
}
