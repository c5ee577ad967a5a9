/*
 * Fixed failure codes 10201 to 10203 for private appointments: a general modify failure, a missing
 * tracked appointment and a failed Outlook change.
 */
namespace BelraVio.OutlookConnectUp.Infraestructure.AppCodes.FailedCodes
{
    public class PrivateAppointmentsFailCodes
    {
        public int GeneralCouldNotModifyPrivateAppointment
        {
            get { return 10201; }
        }

        public int CouldNotFindTrackedAppointment
        {
            get { return 10202; }
        }

        public int CouldNotModifyOutlookAppointment
        {
            get { return 10203; }
        }
    }
}
