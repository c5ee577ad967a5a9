/*
 * Fixed failure codes 8201 to 8206 for recurring appointments, covering the occurrence list,
 * occurrence and series updates, updates to the local database, and reading API details.
 */
namespace BelraVio.OutlookConnectUp.Infraestructure.AppCodes.FailedCodes
{
    public class RecurringAppointmentsFailCodes
    {
        public int CouldNotGetOccurrencesList
        {
            get { return 8201; }
        }

        public int CouldNotUpdateOccurrence
        {
            get { return 8202; }
        }

        public int CouldNotUpdateOccurrenceOnLocalDb
        {
            get { return 8203; }
        }

        public int CouldNotGetApiDetails {
            get { return 8204; }
        }

        public int CoulNotModifySeries {
            get { return 8205; }
        }

        public int CouldNotUpdateSeriesOnLocalDb {
            get { return 8206; }
        }
    }
}
