/*
 * Stores and looks up pending unsynced appointment items in the UnSyncItemsPool table through
 * Dapper on the inherited Db connection. Rows have an Id but are found mostly by OutlookId
 * combined with the action Type, the TrackAppointmentType or exact start and end timestamps, with
 * enum values sent as the integers ToInt32 returns. Every method catches any exception, logs it
 * through ErrorLog.LogTheError and returns a fallback of 0, null or false instead of throwing, so
 * to a caller a failure looks like "no rows". Lookups that order by DateCreated put the oldest row
 * first.
 */
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dapper;

namespace BelraVio.OutlookConnectUp.DbRepositories
{
    public class UnSyncItemsRepositoryDb : DbBaseRepository
    {
        /// <summary>
        /// Inserted into every query text with string.Format; the row values themselves go as
        /// Dapper parameters.
        /// </summary>
        private const string TableName = "UnSyncItemsPool";

        /// <summary>
        /// Writes every column from the object's matching properties; Id is not in the column list.
        /// Returns the affected row count, normally 1, or 0 after a logged failure.
        /// </summary>
        public int Add(UnSyncAppts dbUnSyncAppt)
        {
            try
            {
                string query = string.Format("INSERT INTO {0}(ClientId,Services,ClientMasterid,EmployeeId,CustomerId,NumberInGroup,StartTimestamp,EndTimestamp,StatusId,TrackAppointmentType,OutlookId,Subject,CustomerNotes,ReserveDescription,Type,IsPrivate,DateCreated,ErrorText) VALUES(@ClientId,@Services,@ClientMasterid,@EmployeeId,@CustomerId,@NumberInGroup,@StartTimestamp,@EndTimestamp,@StatusId,@TrackAppointmentType,@OutlookId,@Subject,@CustomerNotes,@ReserveDescription,@Type,@IsPrivate,@DateCreated,@ErrorText);", TableName);

                var chk = Db.Execute(query, dbUnSyncAppt);
                return chk;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return 0;
            }
        }

        /// <summary>
        /// The WHERE fixes a single OutlookId, so GROUP BY OutlookId folds all matches into at most
        /// one group. Returns null, not an empty sequence, when the query fails.
        /// </summary>
        public IEnumerable<UnSyncAppts> GetItem(string olkId)
        {
            try
            {
                string query = string.Format("SELECT * FROM {0} WHERE OutlookId = @OlId GROUP BY OutlookId ORDER BY DateCreated;", TableName);

                var result = Db.Query<UnSyncAppts>(query, new { OlId = olkId }, buffered: true);
                return result;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// Looks only at the item's Id: any stored row with that Id counts, whatever its other
        /// columns hold.
        /// </summary>
        public bool Exist(UnSyncAppts dbUnSyncAppt)
        {
            try
            {
                string query = string.Format("SELECT Id FROM {0} WHERE Id = @Id", TableName);

                var result = Db.Query<UnSyncAppts>(query, new { Id = dbUnSyncAppt.Id }, buffered: true);
                return result != null && result.Any();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Returns the whole pool oldest first; rows that share OutlookId, Type and DateCreated
        /// fall into one group and so appear once. Null after a failure.
        /// </summary>
        public IEnumerable<UnSyncAppts> GetAll()
        {
            try
            {
                string query = string.Format("SELECT * FROM {0} GROUP BY OutlookId,Type,DateCreated ORDER BY DateCreated;", TableName);
                var logs = Db.Query<UnSyncAppts>(query, null, buffered: true);
                return logs;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// All three values must match exactly. With no ORDER BY, the row returned when several
        /// match is whichever the database yields first. Null means either no match or a logged
        /// failure.
        /// </summary>
        public UnSyncAppts Exist(string olkApptId, ActionTypes actionType, TrackAppointmentTypes trackAppointmentType)
        {
            try
            {
                string query =
                    string.Format(
                        "SELECT * FROM {0} WHERE OutlookId = @OutlookId AND TrackAppointmentType =@TrackAppointmentType AND Type=@Type;",
                        TableName);

                var result = Db.Query<UnSyncAppts>(query, new { OutlookId = olkApptId, TrackAppointmentType = trackAppointmentType.ToInt32(), Type = actionType.ToInt32() }, buffered: true);
                return result.FirstOrDefault();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// Same lookup without the action type, so a pending row of any Type for that Outlook id
        /// and track type can match.
        /// </summary>
        public UnSyncAppts Exist(string olkApptId, TrackAppointmentTypes trackAppointmentType)
        {
            try
            {
                string query =
                    string.Format(
                        "SELECT * FROM {0} WHERE OutlookId = @OutlookId AND TrackAppointmentType =@TrackAppointmentType;",
                        TableName);

                var result = Db.Query<UnSyncAppts>(query, new { OutlookId = olkApptId, TrackAppointmentType = trackAppointmentType.ToInt32() }, buffered: true);
                return result.FirstOrDefault();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// Overwrites every column, DateCreated included, from the object for the row with its Id;
        /// true only when a row was affected, so an Id absent from the table gives false.
        /// </summary>
        public bool Update(UnSyncAppts dbUnSyncApptItem)
        {
            try
            {
                string query =
                    string.Format(
                        "UPDATE {0} SET ClientId =@ClientId,Services=@Services,ClientMasterId=@ClientMasterId,EmployeeId=@EmployeeId,CustomerId=@CustomerId,NumberInGroup=@NumberInGroup,StartTimestamp=@StartTimestamp,EndTimestamp=@EndTimestamp,TrackAppointmentType=@TrackAppointmentType,StatusId=@StatusId,OutlookId=@OutlookId,Subject=@Subject,CustomerNotes=@CustomerNotes,ReserveDescription=@ReserveDescription,Type=@Type,IsPrivate=@IsPrivate,DateCreated=@DateCreated,ErrorText=@ErrorText WHERE Id =@Id",
                        TableName);

                var res = Db.Execute(query, dbUnSyncApptItem);
                return res > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Timestamps are compared as strings, so they must be written exactly as they were stored;
        /// among several matches the oldest by DateCreated is returned.
        /// </summary>
        public UnSyncAppts GetItem(string olkApptId, string startTimeStamp, string endTimeStamp, ActionTypes actionType)
        {
            try
            {
                string query = string.Format("SELECT * FROM {0} WHERE OutlookId = @OutlookId AND Type =@Type AND StartTimestamp=@StartTimestamp AND EndTimestamp=@EndTimestamp ORDER BY DateCreated;", TableName);

                var result = Db.Query<UnSyncAppts>(query, new { OutlookId = olkApptId, Type = actionType.ToInt32(), StartTimestamp = startTimeStamp, EndTimestamp = endTimeStamp }, buffered: true);
                return result.FirstOrDefault();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the oldest pending row for this Outlook id and action type, or null when there
        /// is none or the query failed.
        /// </summary>
        public UnSyncAppts GetItem(string olkApptId, ActionTypes actionType)
        {
            try
            {
                string query = string.Format("SELECT * FROM {0} WHERE OutlookId = @OutlookId AND Type =@Type  ORDER BY DateCreated;", TableName);

                var result = Db.Query<UnSyncAppts>(query, new { OutlookId = olkApptId, Type = actionType.ToInt32() }, buffered: true);
                return result.FirstOrDefault();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// Rewrites only the Type column of the row with existUpdate's Id and leaves every other
        /// field as it was.
        /// </summary>
        public bool TransformToUnSyncType(UnSyncAppts existUpdate, ActionTypes actionType)
        {
            try
            {
                string query = string.Format("UPDATE {0} SET Type =@Type WHERE Id = @Id", TableName);

                var res = Db.Execute(query, new { Type = actionType.ToInt32(), Id = existUpdate.Id });
                return res > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Deletes every row with this Outlook id and action type and keeps rows of other types for
        /// the same id; false when nothing matched or the delete failed.
        /// </summary>
        public bool Remove(string entryId, ActionTypes actionType)
        {
            try
            {
                string query = string.Format("DELETE FROM {0} WHERE OutlookId = @OutlookId AND Type =@Type;", TableName);

                var res = Db.Execute(query, new { OutlookId = entryId, Type = actionType.ToInt32() });
                return res > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Deletes all rows for the Outlook id, whatever their Type or TrackAppointmentType.
        /// </summary>
        public bool RemoveSeries(string outlookId)
        {
            try
            {
                string query = string.Format("DELETE FROM {0} WHERE OutlookId = @OutlookId", TableName);

                var res = Db.Execute(query, new { OutlookId = outlookId });
                return res > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Matches on the item's OutlookId, not its Id, so every row sharing that Outlook id is
        /// deleted along with this one.
        /// </summary>
        public bool Remove(UnSyncAppts item)
        {
            try
            {
                string query = string.Format("DELETE FROM {0} WHERE OutlookId = @OutlookId", TableName);

                var res = Db.Execute(query, new { OutlookId = item.OutlookId });
                return res > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }
    }
}
