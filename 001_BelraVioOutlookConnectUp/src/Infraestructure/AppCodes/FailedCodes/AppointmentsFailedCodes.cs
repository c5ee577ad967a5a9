/*
 * Fixed failure codes 1201 to 1203 for creating, modifying and saving appointments, each returned
 * by a read-only property.
 */
namespace BelraVio.OutlookConnectUp.Infraestructure.AppCodes.FailedCodes
{
    public class AppointmentsFailedCodes
    {
        public int GeneralErrorCreatingAppointment
        {
            get { return 1201; }
        }

        public int CouldNotModifyAppointment
        {
            get { return 1202; }
        }

        public int CouldNotSaveAppointment
        {
            get { return 1203; }
        }
    }
}
