/*
 * Two connection states; Offline is 0, which is also the value of an unset field.
 */
namespace BelraVio.OutlookConnectUp.Common.Enums
{
    public enum SyncResourcesStates
    {
        Offline = 0,
        Online = 1
    }
}
