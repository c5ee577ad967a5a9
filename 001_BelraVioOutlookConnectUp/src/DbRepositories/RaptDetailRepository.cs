using System;
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.AppLogs;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Infraestructure.AppMessages;
using Dapper;

namespace BelraVio.OutlookConnectUp.DbRepositories
{
    /// <summary>
    /// Data access for the single dates of recurring reserved blocks, one row per occurrence, keyed
    /// in most lookups by APId and grouped by RaptMasterEntryId or RecurringId.
    /// </summary>
    public class RaptDetailRepository : DbBaseRepository
    {
        #region [  CONSTANTS  ]
        private const string TableName = "RaptDetails";
        #endregion

        #region [  INSERT METHODS  ]
        /// <summary>
        /// Insert a bunch of RaptDetails in DB for a given RaptMaster
        /// </summary>
        /// <param name="details"> RaptDetail list </param>
        public void AddRange(IEnumerable<RaptDetail> details)
        {
            // The column list must match the RaptDetail property names, because the insert binds
            // parameters by name from the object.
            var query =
                $"INSERT INTO {TableName}(RaptMasterEntryId,Exception,Start,End,Subject,Body,PropertyId,APId,RecurringId,Services,ClientId,ClientMasterId,EmployeeId,CustomerId,NumberInGroup,StatusId,ObjectType) VALUES(@RaptMasterEntryId,@Exception,@Start,@End,@Subject,@Body,@PropertyId,@APId,@RecurringId,@Services,@ClientId,@ClientMasterId,@EmployeeId,@CustomerId,@NumberInGroup,@StatusId,@ObjectType)";
            // The connection is opened explicitly so that the transaction and every insert share
            // it. The commit after the loop writes all rows together. If any insert throws, Commit
            // is never reached and the transaction is disposed without it.
            Db.Open();
            using (var transaction = Db.BeginTransaction())
            {
                foreach (var raptDetail in details)
                {
                    // Runs before the insert so that whatever it loads onto the detail is part of
                    // the row written. An empty list opens and commits with no rows.
                    raptDetail.LoadAddonServices();
                    Db.Execute(query, raptDetail);
                }

                transaction.Commit();
            }
            Db.Close();
        }

        /// <summary>
        /// Insert a RaptDetail into DB
        /// </summary>
        /// <param name="detail">RaptDetail object</param>
        /// <returns>Int Code - returning OK(1) or FAIL(0)</returns>
        public int Add(RaptDetail detail)
        {
            // Same column list as AddRange, but without a transaction and without
            // LoadAddonServices. Add-on data already on the detail is written as it stands. The
            // result is the affected row count, 1 for a normal insert.
            var query =
                $"INSERT INTO {TableName}(RaptMasterEntryId,Exception,Start,End,Subject,Body,PropertyId,APId,RecurringId,Services,ClientId,ClientMasterId,EmployeeId,CustomerId,NumberInGroup,StatusId,ObjectType) VALUES(@RaptMasterEntryId,@Exception,@Start,@End,@Subject,@Body,@PropertyId,@APId,@RecurringId,@Services,@ClientId,@ClientMasterId,@EmployeeId,@CustomerId,@NumberInGroup,@StatusId,@ObjectType)";
            var resultCode = Db.Execute(query, detail);

            return resultCode;
        }
        #endregion

        #region [  QUERY METHODS  ]
        /// <summary>
        /// Get a list of RaptDetail from a given RaptMaster EntryId
        /// </summary>
        /// <param name="entryId">RaptMaster EntryId</param>
        /// <returns>List of RaptDetail</returns>
        public IEnumerable<RaptDetail> GetAll(string entryId)
        {
            var query = $"SELECT * FROM {TableName} WHERE RaptMasterEntryId = @EntryId ";
            var details = Db.Query<RaptDetail>(query, new { EntryId = entryId });
            return details;
        }

        /// <summary>
        /// Gets the entire list of RaptDetails.
        /// </summary>
        /// <returns>List of RaptDetail</returns>
        public IEnumerable<RaptDetail> GetAll()
        {
            var query = $"SELECT * FROM {TableName}";
            var details = Db.Query<RaptDetail>(query);
            return details;
        }

        /// <summary>
        /// Get a RaptDetail list for a recurring appointment
        /// </summary>
        /// <param name="recurringId">RecurringApptId for tracking an Appt</param>
        public IEnumerable<RaptDetail> GetAll(int recurringId)
        {
            // The id is written into the SQL as quoted text rather than bound. A series with no
            // rows yields an empty sequence, not null.
            var query = $"SELECT * FROM {TableName} WHERE RecurringId = \'{recurringId}\' ";
            var details = Db.Query<RaptDetail>(query);
            return details;
        }

        public IEnumerable<RaptDetail> GetTrackedAppointmentId(int recurringId)
        {
            // Only APId is selected, so every other property on the returned RaptDetail objects
            // keeps its default value.
            var query = $"SELECT APId FROM {TableName} WHERE RecurringId = \'{recurringId}\' ";
            var details = Db.Query<RaptDetail>(query);
            return details;
        }

        /// <summary>
        /// Get a RaptDetail object searching by its PropertyId (Fake EntryId)
        /// </summary>
        /// <param name="propertyValue">Unique value saved in Outlook Appointment in a Custom Attribute</param>
        /// <returns>RaptDetail object</returns>
        public RaptDetail GetItem(string propertyValue)
        {
            var query = $"SELECT * FROM {TableName} WHERE PropertyId = @PropertyId";
            var details = Db.Query<RaptDetail>(query, new { PropertyId = propertyValue });
            // Null when no row has this PropertyId. When several match, the first returned is
            // used.
            return details.FirstOrDefault();
        }

        /// <summary>
        /// Get a RaptDetail object searching by its APId
        /// </summary>
        /// <param name="apId">Unique value saved in Outlook Appointment in a Custom Attribute</param>
        /// <returns>RaptDetail object</returns>
        public RaptDetail GetItem(int apId)
        {
            // Null when nothing matches. APId is treated as unique per occurrence, so only the
            // first match is returned.
            var query = $"SELECT * FROM {TableName} WHERE APId = '{apId}'";
            var details = Db.Query<RaptDetail>(query);
            return details.FirstOrDefault();
        }
        #endregion

        #region [  UPDATE METHODS  ]
        /// <summary>
        /// Update a RaptDetail in DB.
        /// </summary>
        /// <param name="raptDetail">Updated RaptDetail object</param>
        /// <returns>FALSE(0 rows affected) / TRUE(rows affected)</returns>
        public bool Update(RaptDetail raptDetail)
        {
            // APId appears both in SET and in WHERE, so it cannot be changed here: the row is
            // found by the same value it is set to. PropertyId and ObjectType are not updated.
            var query =
                $"UPDATE {TableName} SET RaptMasterEntryId = @RaptMasterEntryId,Exception=@Exception, Start = @Start,End = @End,Subject = @Subject,Body=@Body,APId = " +
                $"@APId,RecurringId = @RecurringId, Services=@Services,ClientId = @ClientId,ClientMasterId = @ClientMasterId,EmployeeId = @EmployeeId,CustomerId=@CustomerId,NumberInGroup = @NumberInGroup,StatusId" +
                $" =@StatusId WHERE APId = @APId ";
            int rowsAffected = Db.Execute(query, raptDetail);

            // False means no row carried this APId, not that an error occurred. Errors surface as
            // exceptions.
            return rowsAffected != 0;
        }

        /// <summary>
        /// Update a RaptDetail range given the detail list.
        /// </summary>
        /// <param name="raptSeries">List of RaptDetail</param>
        public void UpdateRange(IEnumerable<RaptDetail> raptSeries)
        {
            // All updates commit together. Details whose APId matches no row are passed over
            // without notice, and an empty list commits nothing.
            Db.Open();
            using (var transaction = Db.BeginTransaction())
            {
                foreach (var rDetail in raptSeries)
                {
                    var query =
                        $"UPDATE {TableName} SET RaptMasterEntryId =@RaptMasterEntryId,Exception=@Exception, Start = @Start,End = @End,Subject = @Subject,Body=@Body,APId = " +
                        $"@APId,RecurringId = @RecurringId, Services=@Services,ClientId = @ClientId,ClientMasterId = @ClientMasterId,EmployeeId = @EmployeeId,CustomerId=@CustomerId,NumberInGroup = @NumberInGroup,StatusId" +
                        $" =@StatusId WHERE APId = @APId ";
                    Db.Execute(query, rDetail);
                }

                transaction.Commit();
            }
            Db.Close();
        }

        #endregion

        #region [  DELETE METHODS  ]
        /// <summary>
        /// Remove a list of RaptDetail for a given RaptMaster
        /// </summary>
        /// <param name="entryId">RaptMaster EntryId</param>
        public void Remove(string entryId)
        {
            var query = $"DELETE FROM {TableName} WHERE RaptMasterEntryId = @EntryId";
            Db.Execute(query, new { EntryId = entryId });
        }

        /// <summary>
        /// Remove a RaptDetail from DB
        /// </summary>
        /// <param name="raptDetailId">Unique value for RaptDetail stored in DB</param>
        public void Remove(int raptDetailId)
        {
            var query = $"DELETE FROM {TableName} WHERE Id = {raptDetailId}";
            Db.Execute(query);
        }

        /// <summary>
        /// Remove a single occurrence from the RAPT series appointments
        /// </summary>
        /// <param name="apiId">Any id representing an appointment slot</param>
        public int RemoveSingleOccurence(int apiId)
        {
            // Returns the number of rows deleted: 0 when the APId is unknown, more than 1 if
            // duplicates share the APId.
            var query = $"DELETE FROM {TableName} WHERE APId = {apiId}";
            var rowsAffected = Db.Execute(query);
            return rowsAffected;
        }

        /// <summary>
        /// Remove the occurrences of a RAPT series
        /// </summary>
        /// <param name="recurringId">The RecurringId is used to remove the RAPT series</param>
        /// <returns><true|false></true|false></returns>
        public bool RemoveSeriesOccurrences(int recurringId)
        {
            // False covers two cases, a series with no stored rows and a failed delete, which is
            // logged. Callers cannot tell these apart from the result.
            try
            {
                var query = $"DELETE FROM {TableName} WHERE RecurringId = {recurringId}";
                int rowsAffected = Db.Execute(query);
                return rowsAffected != 0;
            }
            catch (Exception ex)
            {
                EventLogger.Error(FailMessages.RecurringAppointments.CouldNotRemoveRaptDetailsFromDb, ex);
                return false;
            }

        }

        /// <summary>
        /// Update a Start and End field from a given RaptDetail
        /// </summary>
        /// <param name="raptDetail">Reservation Dto object</param>
        /// <param name="subject">RAPT Display Text set up for a given company</param>
        public int Update(AppointmentRecurrentDto raptDetail, string subject)
        {
            // A null or empty display text falls back to "Reserved", so Subject is never stored
            // empty by this method.
            subject = string.IsNullOrEmpty(subject) ? "Reserved" : subject;
            var query =
                $"UPDATE {TableName} SET Subject=@Subject,Start= @Start,End = @End,Body=@Body " +
                $"WHERE APId = @Id";
            // The DTO Id is matched against APId, and CustomerNotes replaces Body.
            var query_data = new
            {
                Subject = subject,
                Start = raptDetail.StartTimestamp,
                End = raptDetail.EndTimestamp,
                Id = raptDetail.Id,
                Body = raptDetail.CustomerNotes
            };
            var rowsAffected = Db.Execute(query, query_data);

            return rowsAffected;
        }

        #endregion

        #region [  BUSINESS METHOD  ]

        public void RemoveRange(IEnumerable<RaptDetail> untrackDetails)
        {
            // All deletes commit together. Only APId on each detail is used to find the row to
            // delete.
            Db.Open();
            using (var transaction = Db.BeginTransaction())
            {
                foreach (var raptDetail in untrackDetails)
                {
                    var query = $"DELETE FROM {TableName} WHERE APId = @APId";
                    Db.Execute(query, raptDetail);
                }
                transaction.Commit();
            }
            Db.Close();
        }

        public RaptDetail GetItem(MockAppointmentItem rrsrvDetail)
        {
            // Start is matched as text, so ToApiDateTimeString must produce exactly the format
            // used when the row was stored. A different format finds nothing and returns null.
            var query =
                $"SELECT * FROM {TableName} WHERE RaptMasterEntryId = @EntryId AND Subject = @Subject AND Start = @Start";
            var queryData = new
            {
                EntryId = rrsrvDetail.EntryId,
                Subject = rrsrvDetail.Subject,
                Start = rrsrvDetail.Start.ToApiDateTimeString()
            };
            var details = Db.Query<RaptDetail>(query, queryData);
            return details.FirstOrDefault();
        }
        public RaptDetail GetItem(int recurringId, DateTime start, DateTime end, string subject)
        {
            // All four values must match exactly, with both dates in the same text format as
            // stored. Null when no occurrence matches.
            var query =
                $"SELECT * FROM {TableName} WHERE Start = @Start AND End = @End AND Subject = @Subject AND RecurringId =@RecurringId";
            var queryData = new
            {
                Start = start.ToApiDateTimeString(),
                End = end.ToApiDateTimeString(),
                Subject = subject,
                RecurringId = recurringId
            };
            var details = Db.Query<RaptDetail>(query, queryData);
            return details.FirstOrDefault();
        }

        public int GetRaptUsage(string checkTimeSlot)
        {
            // Counts occurrences that begin exactly at the given time string, so the caller must
            // pass the same format used for Start. An unused slot gives 0.
            var query = $"SELECT COUNT(Id) FROM {TableName} WHERE Start = @CheckTimeSlot;";
            var queryData = new { CheckTimeSlot = checkTimeSlot };
            var rows = Convert.ToInt32(Db.ExecuteScalar(query, queryData));

            return rows;
        }

        public IEnumerable<RaptDetail> GetAppts(string olkApptId)
        {
            var query = $"SELECT * FROM {TableName} WHERE OutlookId = @OutlookId;";
            var queryData = new { OutlookId = olkApptId };
            var rDetails = Db.Query<RaptDetail>(query, queryData);

            return rDetails;
        }

        public IEnumerable<RaptDetail> GetAppts(string p, DateTime dateTime1, DateTime dateTime2)
        {
            var query = $"SELECT * FROM {TableName} WHERE RaptMasterEntryId = @OutlookId And Start=@StartDateTime And End=@EndDateTime;";
            // Unlike the lookups above, the dates are bound as DateTime values rather than
            // formatted strings, so matching depends on how the provider writes DateTime compared
            // with the stored Start and End.
            var queryData = new { OutlookId = p,StartDateTime = dateTime1,EndDateTime = dateTime2 };
            var rDetails = Db.Query<RaptDetail>(query, queryData);
            return rDetails;
        }
        #endregion
    }
}
