/*
 * Stores recurring tracked items in the RecurringTrackedNapts table, and finds, updates and
 * removes them by OutlookId. Every method wraps its Dapper call in a try/catch that logs through
 * ErrorLog and then returns false or null. Because of that, a database error looks the same to a
 * caller as a missing row or a write that changed nothing. One check instead matches on subject
 * plus exact start and end times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.DbModel;
using Dapper;

namespace BelraVio.OutlookConnectUp.DbRepositories
{
    public class RecurringTrackedNaptRepository : DbBaseRepository  
    {
        private const string TableName = "RecurringTrackedNapts";

        public bool Add(TrackedNapt trackedNapt)
        {
            try
            {
                var query = String.Format(
                    "INSERT INTO {0}(SubjectReason,StartTimeStamp,EndTimeStamp,OutlookId) VALUES (@SubjectReason,@StartTimeStamp,@EndTimeStamp,@OutlookId)",
                    TableName);
                // Dapper binds the four named parameters from the TrackedNapt properties of the
                // same names; properties not named in the SQL are not sent.
                var effectedObject = Dbna.Execute(query, trackedNapt);
                return effectedObject > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        public bool Exist(string entryId)
        {
            try
            {
                var query = String.Format("SELECT 1 FROM {0} WHERE OutlookId = @OutlookId;", TableName);
                var result = Dbna.Query<int>(query, new { OutlookId = entryId });
                // SELECT 1 yields 1 for a matching row. With no match FirstOrDefault gives 0, so
                // the result is false.
                return result.FirstOrDefault() > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        public TrackedNapt GetItem(string entryId)
        {
            try
            {
                var query = String.Format("SELECT * FROM {0} WHERE OutlookId = @OutlookId;", TableName);
                var result = Dbna.Query<TrackedNapt>(query, new { OutlookId = entryId });
                // If several rows share the OutlookId, only the first one returned is used. When
                // none match the result is null.
                return result.FirstOrDefault();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        public bool Update(TrackedNapt dbMasterRecurring)
        {
            try
            {
                // OutlookId from the argument selects the row and is not itself changed. Only the
                // two timestamps and the subject are overwritten.
                var query = String.Format(
                    "UPDATE {0} SET StartTimeStamp = @StartTimeStamp,EndTimeStamp = @EndTimeStamp,SubjectReason= @SubjectReason WHERE OutlookId = @OutlookId",
                    TableName);
                var effectedObject = Dbna.Execute(query, dbMasterRecurring);
                // False when no row has that OutlookId, as well as on a logged exception.
                return effectedObject != 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        public bool Remove(string outlookId)
        {
            try
            {
                var query = String.Format("DELETE FROM {0} WHERE OutlookId = @OutlookId", TableName);
                var rowaffected = Dbna.Execute(query,new {OutlookId =  outlookId});
                return rowaffected != 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        public bool RecNaptExist(string SubjectReason, DateTime StartTimeStamp, DateTime EndTimeStamp)
        {
            try
            {
                var query = String.Format("SELECT 1 FROM {0} WHERE SubjectReason=@SubjectReason and StartTimeStamp = @StartTimeStamp and EndTimeStamp=@EndTimeStamp;", TableName);
                // Subject, start and end must all equal the stored values exactly. A start time
                // shifted by even a second gives false.
                var result = Dbna.Query<int>(query, new { SubjectReason = SubjectReason, StartTimeStamp = StartTimeStamp, EndTimeStamp = EndTimeStamp });
                return result.FirstOrDefault() > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        public IList<TrackedNapt> GetAllItem()
        {
            try
            {
                var query = String.Format("SELECT * FROM {0};", TableName);
                var result = Dbna.Query<TrackedNapt>(query);
                // If Query already returned an IList, it is reused as is. Otherwise ToList
                // materializes the rows.
                var trackedNapt = result as IList<TrackedNapt> ?? result.ToList();
                return trackedNapt;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                // On error callers get null, not an empty list. An empty table gives an empty list
                // instead.
                return null;
            }
        }
    }
}
