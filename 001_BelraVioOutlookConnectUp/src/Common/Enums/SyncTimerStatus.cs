/*
 * Timer states; Inactive is 0, which is the value of an unset field.
 */
namespace BelraVio.OutlookConnectUp.Common.Enums
{
    public enum SyncTimerStatus
    {
        Inactive = 0,
        Syncing = 1
    }
}
