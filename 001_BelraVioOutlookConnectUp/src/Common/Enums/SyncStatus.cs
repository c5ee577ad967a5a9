/*
 * Sync states; Disabled is 0, so an unset value reads as Disabled.
 */
namespace BelraVio.OutlookConnectUp.Common.Enums
{
    public enum SyncStatus
    {
        Disabled = 0,
        Inactive = 1,
        Syncing = 2,
        Done = 3
    }
}
