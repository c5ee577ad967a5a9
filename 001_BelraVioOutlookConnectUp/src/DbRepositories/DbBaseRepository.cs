using System.Data;
using BelraVio.OutlookConnectUp.Contexts;


namespace BelraVio.OutlookConnectUp.DbRepositories
{
    public class DbBaseRepository
    {
        public IDbConnection Db { get; private set; }

        public IDbConnection Dbna { get; private set; }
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
