/*
 * Records applied schema migrations in the DbMigrations table through Dapper. Migrations are
 * written one row at a time, the highest MigrationId is read back as the latest version, and the
 * table can be emptied. Clearing catches and logs any exception rather than throwing, so callers
 * get no signal when the delete fails.
 */
using System;
using System.Linq;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Common;
using Dapper;

namespace BelraVio.OutlookConnectUp.DbRepositories
{
    public class DbMigrationsRepository : DbBaseRepository
    {
        private const string TableName = "DbMigrations";

        public bool Add(DbMigration migration)
        {
           string query = string.Format("INSERT INTO {0}(MigrationId,DateCreated,DateUpdated) VALUES (@MigrationId,@DateCreated,@DateUpdated)", TableName);
           var val = Db.Execute(query, migration);
           // Execute returns the number of affected rows, so true means the insert wrote at least
           // one row.
           return val != 0;
        }

        public DbMigration GetLatestVersion()
        {
            string query = string.Format("SELECT MigrationId FROM {0} ORDER BY MigrationId DESC", TableName);
            var result = Db.Query<DbMigration>(query, "SELECT MigrationId FROM {0} ORDER BY MigrationId DESC");
            // The descending sort puts the largest MigrationId first. On an empty table
            // FirstOrDefault yields null, so callers must handle a null result.
            return result.FirstOrDefault();
        }

        public void ClearMigrationScripts()
        {
            try
            {
                string query = string.Format("DELETE FROM {0}", TableName);
                Db.Execute(query);
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
        }
    }
}
