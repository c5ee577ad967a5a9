using System.Data;
using System.Data.SQLite;
using BelraVio.OutlookConnectUp.Contexts;


namespace BelraVio.OutlookConnectUp.DbRepositories
{
    public class DbBaseRepository
    {
        public IDbConnection Db { get; private set; }

        public IDbConnection Dbna { get; private set; }

        /// <summary>
        /// The statements name their parameters in another case than the objects that fill them
        /// (@ClientMasterid, @Vin, dto members such as clientID), so every command binds its
        /// parameters by name without regard to case.
        /// </summary>
        static DbBaseRepository()
        {
            SQLiteConnection.Changed += (sender, e) =>
            {
                if (e.EventType == SQLiteConnectionEventType.NewCommand && e.Command is SQLiteCommand command)
                    command.Parameters.NoCase = true;
            };
        }

        /// <summary>
        /// Each repository instance opens its own pair of contexts, and Db serves every query in
        /// these repositories.
        /// </summary>
        public DbBaseRepository()
        {
            Db = new LocalDbContext().Db;
            Dbna = new NapsContext().Db;
           
        }
    }
}
