namespace BelraVio.OutlookConnectUp.OutlookRespositories
{
    /// <summary>
    /// Values for RecurrencePattern.Instance in a monthly-nth pattern: the week of the month the
    /// occurrence falls in. Outlook numbers the last week of the month 5.
    /// </summary>
    public static class RecurrencePatternInstance
    {
        public const int First = 1;
        public const int Second = 2;
        public const int Third = 3;
        public const int Fourth = 4;
        public const int Last = 5;
    }
}
