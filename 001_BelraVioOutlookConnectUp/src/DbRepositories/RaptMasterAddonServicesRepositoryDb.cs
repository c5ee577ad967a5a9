/*
 * Maintains link rows between a tracked recurring item and its add-on services in the
 * RaptMasterAddonServices table, matched on the pair TrackedRecurringId and ServiceId. Rows are
 * inserted, looked up or deleted one pair at a time, or deleted all at once for one recurring id.
 * Values go in as Dapper parameters and only the table name is formatted into the SQL. No method
 * catches exceptions, so database errors reach the caller.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using Dapper;
using BelraVio.OutlookConnectUp.DbModel;

namespace BelraVio.OutlookConnectUp.DbRepositories
{
    public class RaptMasterAddonServicesRepositoryDb : DbBaseRepository
    {
        private const string TableName = "RaptMasterAddonServices";
        
        /// <summary>
        /// Watch the argument order: the service id comes first, then the recurring id.
        /// GetAddonService and Remove take the same two ids the other way round.
        /// </summary>
        public bool Add(int addonServiceId, int trackedRecurringId)
        {
            string query = string.Format("INSERT INTO {0}(TrackedRecurringId,ServiceId) VALUES (@TrackedRecurringId,@ServiceId)", TableName);
           var val = Db.Execute(query, new {TrackedRecurringId = trackedRecurringId,ServiceId = addonServiceId });
           return val > 0;
        }

        
        /// <summary>
        /// Returns every row that matches the pair as a list, which is empty when the pair is
        /// absent.
        /// </summary>
        public List<RaptMasterAddonServices> GetAddonService(int trackedRecurringId, int addonServiceId)
        {
           var query = string.Format("SELECT * FROM {0} WHERE TrackedRecurringId = @TrackedRecurringId AND ServiceId = @ServiceId", TableName);
           var result = Db.Query<RaptMasterAddonServices>(query,
                   new { TrackedRecurringId = trackedRecurringId, ServiceId = addonServiceId});
           return result.ToList();
        }

        public List<RaptMasterAddonServices> GetAddonServices(int trackedRecurringId)
        {
            var  query = string.Format("SELECT * FROM {0} WHERE TrackedRecurringId = @TrackedRecurringId",TableName);
            var result = Db.Query<RaptMasterAddonServices>(query, new {TrackedRecurringId = trackedRecurringId});
            return result.ToList();
        }

        public bool Remove(int trackedRecurringId,int addonServiceId)
        {
            var query = string.Format("DELETE FROM {0} WHERE TrackedRecurringId = @TrackedRecurringId AND ServiceId = @ServiceId", TableName);
            var rowaffected = Db.Execute(query, new {TrackedRecurringId = trackedRecurringId, ServiceId = addonServiceId});
            // True when at least one row was deleted. Returns false when no such pair existed.
            return rowaffected > 0;
        }
        
        /// <summary>
        /// Returns false when the recurring id had no add-on rows, so false does not by itself mean
        /// the delete failed.
        /// </summary>
        public bool RemoveAll(int trackedRecurringId)
        {
            var query = string.Format("DELETE FROM {0} WHERE TrackedRecurringId = @TrackedRecurringId", TableName);
            var rowaffected = Db.Execute(query, new { TrackedRecurringId = trackedRecurringId});
            return rowaffected > 0;
        }
    }
}
