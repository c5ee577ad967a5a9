/*
 * Holds the single reserve failure code, 5201, for a failed modification.
 */
namespace BelraVio.OutlookConnectUp.Infraestructure.AppCodes.FailedCodes
{
    public class ReservesFailCodes
    {
        public int CouldNotModifyReserve
        {
            get { return 5201; }
        }
    }
}
