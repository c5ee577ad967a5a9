/*
 * Outcome codes: Ok is zero, and every other member is a distinct nonzero code that names the step
 * which failed.
 */
namespace BelraVio.OutlookConnectUp.Common.Enums
{
    public enum ResponseStatuses
    {
        Ok = 0,
        NoResponseReceivedFromAp = 779,
        CouldNotGetApiDetails = 781,
        ErrorCreatingRapt = 782,
        ErrorAddingRaptToLocalDatabase = 783,
        CouldNotAddRaptToLocalDataBase = 784,
        GeneralErrorCreatingReserve = 785
    }
}
