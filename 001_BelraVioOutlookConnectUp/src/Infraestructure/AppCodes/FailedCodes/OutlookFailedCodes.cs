/*
 * Fixed Outlook failure codes 9201 to 9203; 9201, a missing Outlook response, is the code that
 * GetErrorMessage turns into text.
 */
namespace BelraVio.OutlookConnectUp.Infraestructure.AppCodes.FailedCodes
{
    public class OutlookFailedCodes
    {
        public int ResponseFromOutlookNotReceived
        {
            get { return 9201; }
        }

        public int CouldNotGetAppointmentFromOutlook
        {
            get { return 9202; }
        }

        public int CouldNotGetRecurrenceCollection
        {
            get { return 9203; }
        }
    }
}
