namespace BelraVio.OutlookConnectUp.Common.Enums
{
    /// <summary>
    /// Basic status types the service gives each appointment status (AppointmentStatusDto
    /// StatusType). The session picks the status ids of these types.
    /// </summary>
    public enum BasicAppointmentStatus
    {
        Scheduled = 1,
        Confirmed = 2,
        CancelledByMerchant = 3
    };
}
