/*
 * Fixed failure codes 9201 to 9205 for recurring reserves. The order differs from the recurring
 * appointment group, so 9201 here means a failed update of an occurrence in the local database.
 */
namespace BelraVio.OutlookConnectUp.Infraestructure.AppCodes.FailedCodes
{
    public class RecurringReservesFailCodes
    {
        public int CouldNotUpdateOccurrenceOnLocalDb
        {
            get { return 9201; }
        }

        public int CouldNotUpdateOccurrence
        {
            get { return 9202; }
        }

        public int CouldNotGetApiDetails {
            get { return 9203; }
        }

        public int CouldNotUpdateSeriesOnLocalDb {
            get { return 9204; }
        }

        public int CoulNotModifySeries {
            get { return 9205; }
        }
    }
}
