/*
 * Fixed failure codes 3201 to 3203 for syncing items: reading a local reserve, syncing an
 * appointment and syncing a reserve.
 */
namespace BelraVio.OutlookConnectUp.Infraestructure.AppCodes.FailedCodes
{
    public class UnsyncItemsFailCodes
    {
        public int CouldNotGetLocalReserve
        {
            get { return 3201; }
        }

        public int CouldNotSyncAppointment
        {
            get { return 3202; }
        }

        public int CouldNotSyncReserve
        {
            get { return 3203; }
        }
    }
}
