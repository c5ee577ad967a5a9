/*
 * Stores, reads, updates and deletes rows of the PrivateAppointments table through the connection
 * inherited from DbBaseRepository, with Dapper binding object properties as named parameters.
 * Every lookup, delete and update matches rows on OutlookId, the Outlook entry id. The two Update
 * overloads write the same four columns: one takes its values from an Outlook appointment, the
 * other from an UnSyncAppts plus an explicit id. Remove logs failures and returns false, while the
 * other methods let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using BelraVio.OutlookConnectUp.AppLogs;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Infraestructure.AppMessages;
using Dapper;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;

namespace BelraVio.OutlookConnectUp.DbRepositories
{
    public class PrivateAppointmentRepositoryDb : DbBaseRepository
    {
        private const string TableName = "PrivateAppointments";
    
        /// <summary>
        /// Each column is filled from the item's property of the same name. The same instance is
        /// returned unchanged, since no generated key is read back.
        /// </summary>
        public UnSyncAppts Add(UnSyncAppts item)
        {
            string sqlInsert = string.Format("INSERT INTO {0}(ClientId,Services,ClientMasterid,EmployeeId,CustomerId,NumberInGroup,StartTimestamp,EndTimestamp,StatusId,Type,OutlookId,CustomerNotes) VALUES(@ClientId,@Services,@ClientMasterid,@EmployeeId,@CustomerId,@NumberInGroup,@StartTimestamp,@EndTimestamp,@StatusId,@Type,@OutlookId,@CustomerNotes);", TableName);
            Db.Execute(sqlInsert, item);
            return item;
        }


        /// <summary>
        /// Returns every row with the given OutlookId; an unknown id gives an empty sequence, not
        /// null.
        /// </summary>
        public IEnumerable<UnSyncAppts> GetItem(string olId)
        {
            string sqlSelectInstallation = string.Format("SELECT * FROM {0} WHERE OutlookId = @OlId;", TableName);
            var privItems = Db.Query<UnSyncAppts>(sqlSelectInstallation, new { OlId = olId });
            return privItems;
        }

        public string GetPrivateItemCustomerNotes(string olkApptId)
        {
            string sqlSelectInstallation = string.Format("SELECT CustomerNotes FROM {0} WHERE OutlookId = @OlkApptId;", TableName);
            // ExecuteScalar gives null when no row matches, and Convert.ToString turns that, or a
            // NULL column, into an empty string, so callers never receive null.
            string customerNotes = Convert.ToString(Db.ExecuteScalar(sqlSelectInstallation, new { OlkApptId = olkApptId }));
            return customerNotes;
        }
        
        public bool Remove(string olId)
        {
            try
            {
                string sqlDelInstallation = string.Format("DELETE FROM {0} WHERE OutlookId = @OlId;", TableName);
                var deletedRows = Db.Execute(sqlDelInstallation, new { OlId = olId });
                // True only when exactly one row was deleted; zero matches, or several rows
                // sharing the id, both give false.
                return deletedRows == 1;
            }
            catch (Exception ex)
            {
                EventLogger.Error(FailMessages.PrivateAppointments.CouldNotRemoveAppointmentFromDb, ex);
                return false;
            }
        }

        public bool Update(AppointmentItem olItem)
        {
            // OutlookId is both set to and matched by @OlId, so it keeps its value and only the
            // times and notes change; true means exactly one row matched.
            string sqlUpdateInstallation =
                string.Format("UPDATE {0} SET OutlookId = @OlId,StartTimeStamp = @StartTimeStamp,EndTimeStamp = @EndTimeStamp,CustomerNotes = @CustomerNotes WHERE OutlookId = @OlId;", TableName);

            var rowAffected = Db.Execute(sqlUpdateInstallation, new
            {
                OlId = olItem.EntryID,
                StartTimeStamp = olItem.Start.ToApiDateTimeString(),
                EndTimeStamp = olItem.End.ToApiDateTimeString(),
                CustomerNotes = olItem.Body
            });

            return rowAffected == 1;
        }

        public bool Update(UnSyncAppts unSyncItem, string entryId)
        {
            string sqlUpdateInstallation =
                string.Format("UPDATE {0} SET OutlookId = @OlId,StartTimeStamp = @StartTimeStamp,EndTimeStamp = @EndTimeStamp,CustomerNotes = @CustomerNotes WHERE OutlookId = @OlId;", TableName);

            // StartTimestamp and EndTimestamp bind to @StartTimeStamp and @EndTimeStamp only
            // because the base class makes parameter names case-insensitive.
            var rowAffected = Db.Execute(sqlUpdateInstallation, new
            {
                OlId = entryId,
                unSyncItem.StartTimestamp,
                unSyncItem.EndTimestamp,
                CustomerNotes = unSyncItem.CustomerNotes
            });

            return rowAffected == 1;
        }
    
}
}
