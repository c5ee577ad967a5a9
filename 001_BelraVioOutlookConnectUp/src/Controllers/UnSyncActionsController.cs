using System;
using System.Collections.Generic;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.DbRepositories;

namespace BelraVio.OutlookConnectUp.Controllers
{
    /// <summary>
    /// Keeps the local queue of customer actions the service rejected, one row per RowTrack,
    /// object type and action type, until the pool retries them.
    /// </summary>
    public class UnSyncActionsController
    {
        /// <summary>
        /// Queues the action. An action already queued for the same row, object and action type
        /// is overwritten with the new error instead of being added twice.
        /// </summary>
        public bool Add(UnSyncedAction action)
        {
            try
            {
                return Db.Tables.UnSyncActions.Exist(action)
                    ? Db.Tables.UnSyncActions.Update(action)
                    : Db.Tables.UnSyncActions.Add(action);
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        public bool Update(UnSyncedAction action)
        {
            return Db.Tables.UnSyncActions.Update(action);
        }

        public IEnumerable<UnSyncedAction> GetAll()
        {
            var lst = Db.Tables.UnSyncActions.GetAll();
            return lst;
        }

        public void RemoveUnSyncAction(UnSyncedAction item)
        {
            Db.Tables.UnSyncActions.Remove(item);
        }
    }
}
