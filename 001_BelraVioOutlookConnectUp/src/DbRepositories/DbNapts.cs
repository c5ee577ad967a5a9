/*
 * Gives callers one static entry point, Tables, from which they reach the tracked repository and
 * the recurring tracked repository. The constructor is private, so DbNapts instances come only
 * from Tables. Each repository property builds its repository whenever its backing field is null.
 */
namespace BelraVio.OutlookConnectUp.DbRepositories
{
    public class DbNapts
    {
        private static  DbNapts _tables;
        private TrackedNaptsRepository _trackedNapts;
        private RecurringTrackedNaptRepository _recurringTrackedNapts;

        private DbNapts()
        {
            
        }

        public static DbNapts Tables
        {
            get
            {
                return _tables ?? ( new DbNapts ());
            }
        }

        public TrackedNaptsRepository TrackedNapts
        {
            get
            {
                return _trackedNapts ?? (new TrackedNaptsRepository());
            }
        }

        public RecurringTrackedNaptRepository RecurringTrackedNapts
        {
            get 
            {
                return _recurringTrackedNapts ?? (new RecurringTrackedNaptRepository());
            }
        }
    }
}
