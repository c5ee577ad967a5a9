/*
 * Records actions that failed to sync in the UnSyncedActions table. Each action is identified by
 * the combination of RowTrack, ObjectType and ActionType. Exist checks that combination and Update
 * rewrites the row found by it, so a caller can test first and then choose between Add and Update.
 * Remove instead deletes by the table's Id. As elsewhere, every exception is logged through
 * ErrorLog.LogTheError and turned into false or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;

namespace BelraVio.OutlookConnectUp.DbRepositories
{
    public class UnSyncActionsRepository : DbBaseRepository
    {
        private const string TableName = "UnSyncedActions";

        public bool Add(UnSyncedAction action)
        {
            try
            {
                // Id is not written by this insert; Remove later matches rows by Id.
                string query =string.Format("INSERT INTO {0}(RowTrack,ObjectType,Description,ErrorDescription,ActionType,DateCreated) VALUES(@RowTrack,@ObjectType,@Description,@ErrorDescription,@ActionType,@DateCreated)",TableName);
                int rows = Db.Execute(query, action);

                return rows > 0;
                
            }
            catch ( Exception exception )
            {
               ErrorLog.LogTheError(exception);
               return false;
            }
        }

        public bool Exist(UnSyncedAction action)
        {
            try
            {
                string query =
                    string.Format("SELECT * FROM {0} WHERE RowTrack = @RowTrack AND ObjectType = @ObjectType AND ActionType= @ActionType",
                        TableName);
                var e = Db.Query<UnSyncedAction>(query, new
                {
                    RowTrack = action.RowTrack,
                    ObjectType = action.ObjectType,
                    ActionType = action.ActionType
                });

                // True when at least one row shares all three key values. An error also gives
                // false, so false does not prove that the action is absent.
                return e.FirstOrDefault() != null;
            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                return false;
            }
        }

        public bool Update(UnSyncedAction action)
        {
            try
            {
                // Matches on RowTrack, ObjectType and ActionType, the same key that Exist uses.
                string query = string.Format("UPDATE {0} SET RowTrack =@RowTrack,ObjectType = @ObjectType,Description= @Description, ErrorDescription=@ErrorDescription,ActionType = @ActionType,DateCreated= @DateCreated WHERE RowTrack=@RowTrack AND ObjectType = @ObjectType AND ActionType= @ActionType",TableName);

                // A result of false means no row had this key combination or the statement threw;
                // Add is what creates a missing row.
                int rows = Db.Execute(query, action);

                return rows > 0;
            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                return false;
            }
        }
        public IEnumerable<UnSyncedAction> GetAll()
        {
            try
            {
                string query =string.Format("SELECT * FROM {0}",TableName);

                // Each row comes back as an UnSyncedAction, including the Id that Remove needs.
                IEnumerable<UnSyncedAction> e = Db.Query<UnSyncedAction>(query);
                return e;
            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        public bool Remove(UnSyncedAction item)
        {
            try
            {
                string query =string.Format("DELETE FROM {0} WHERE Id =@Id",TableName);
                // Only item.Id is used, so the other fields of the passed action do not affect
                // which row is deleted.
                int rows = Db.Execute(query, new { Id = item.Id });

                return rows > 0;
                
            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                return false;
            }
        }

    }
}
