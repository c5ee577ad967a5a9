using System;
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Dtos;
using Dapper;
using BelraVio.OutlookConnectUp.DbModel;

namespace BelraVio.OutlookConnectUp.DbRepositories
{
   /// <summary>
   /// Store for appointments the add-in has synced, keyed by the mail-client id, the remote ApiId
   /// and the local Id. Every method logs and swallows exceptions, so callers see false or null
   /// instead of an error.
   /// </summary>
   public class TrackedNaptsRepository : DbBaseRepository
   {
       private const string TableName = "TrackedNapts";

        /// <summary>
        /// Adds the specified TrackedNapt object
        /// </summary>
        /// <param name="trackedNapt">The specified TrackedNapt object</param>
        /// <returns>True if the TrackedNapt is successfully added to the collection, otherwise false</returns>
        public bool Add(TrackedNapt trackedNapt)
        {
            try
            {
                // Synced is written as 1 on every insert, so a row added here is always marked as
                // synced; Id is left to the database.
                var sql = string.Format("INSERT INTO {0}(SubjectReason,StartTimeStamp,EndTimeStamp,IsPrivate,ApiId,OutlookId,Synced) " +
                                        "VALUES (@SubjectReason,@StartTimeStamp,@EndTimeStamp,@IsPrivate,@ApiId,@OutlookId,1)", TableName);
               
                var rowsAffected = Dbna.Execute(sql, trackedNapt);

                // Returns false both when no row was written and when the insert threw, so a false
                // result does not tell the caller which happened.
                return rowsAffected > 0;
            }
            catch(Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Looks up by the remote ApiId. A database error also yields false, which reads the same
        /// as "not tracked".
        /// </summary>
        public bool Exist(int id)
        {
            try
            {
                var sql = string.Format("SELECT Id FROM {0} WHERE ApiId = @ApiId", TableName);
                var trackedNapt = Dbna.Query<TrackedNapt>(sql, new { ApiId = id }, buffered: true);

                return trackedNapt.FirstOrDefault() != null;
            }
            catch(Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Looks up by mail-client id alone, so it matches any occurrence that shares that id.
        /// </summary>
        public bool Exist(string outlookId)
        {
            try
            {
                var sql = string.Format("SELECT Id FROM {0} WHERE OutlookId = @OutlookId", TableName);
                var trackedNapt = Dbna.Query<TrackedNapt>(sql, new { OutlookId = outlookId }, buffered: true);

                return trackedNapt.FirstOrDefault() != null;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

       /// <summary>
       /// Checks if the appointment already exists in the database
       /// </summary>
       /// <param name="outlookId">The Id of the Outlook appointment</param>
       /// <returns>if the appointment exists, it returns true else it returns false</returns>
        public bool Exist(string outlookId, string startTime, string endTime)
        {
            try
            {
                // Times are compared as text, so the stored values must be in the same "yyyy-MM-dd
                // HH:mm:ss" form the parameters are built in.
                var sql = string.Format("SELECT Id FROM {0} WHERE OutlookId = @OutlookId AND StartTimeStamp=@StartTimeStamp AND EndTimeStamp=@EndTimeStamp", TableName);
                // The input is parsed with the current culture and then written as, for example,
                // "2024-03-05 14:30:00". Replace turns any '.' into ':' for cultures whose time
                // separator is a dot. An unparseable start or end throws, and that is logged and
                // returned as false.
                var trackedNapt = Dbna.Query<TrackedNapt>(sql, new { OutlookId = outlookId, 
                                                                     StartTimeStamp = Convert.ToDateTime(startTime).ToString("yyyy-MM-dd HH:mm:ss").Replace('.', ':'), 
                                                                     EndTimeStamp = Convert.ToDateTime(endTime).ToString("yyyy-MM-dd HH:mm:ss").Replace('.', ':'),}, buffered: true);

                return trackedNapt.FirstOrDefault() != null;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Retrieves the TrackedNapt with the given subject, start time and end time
        /// </summary>
        /// <param name="subjectLine">The subject of the appointment</param>
        /// <returns>The matching TrackedNapt if found, otherwise null</returns>
        public TrackedNapt GetRecurringNapts(string subjectLine, string startTime, string endTime)
        {
            try
            {
                // Matches on subject and exact times only, not on mail-client id, so different
                // items with the same subject and slot return the first row found.
                var sql = string.Format("SELECT * FROM {0} WHERE SubjectReason = @SubjectReason AND StartTimeStamp=@StartTimeStamp AND EndTimeStamp=@EndTimeStamp", 
                                         TableName);
                var trackedNapt = Dbna.Query<TrackedNapt>(sql, new { SubjectReason = subjectLine, 
                                                                     StartTimeStamp = Convert.ToDateTime(startTime).ToString("yyyy-MM-dd HH:mm:ss").Replace('.', ':'), 
                                                                     EndTimeStamp = Convert.ToDateTime(endTime).ToString("yyyy-MM-dd HH:mm:ss").Replace('.', ':'),}, buffered: true);

                return trackedNapt.FirstOrDefault();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// Retrieves a specfic TrackedNapts object using a specified outlook ID, start time and end time.
        /// </summary>
        /// <param name="outlookId">The specified Outlook ID</param>
        /// <returns>The TrackedNapts object if found, otherwise null</returns>
        public TrackedNapt GetItem(string outlookId, string startTime, string endTime)
        {
            try
            {
                // IsPrivate is not in the column list, so the returned object keeps that
                // property's default value rather than the stored one.
                var sql = string.Format("SELECT Id, SubjectReason, StartTimeStamp, EndTimeStamp, ApiId, OutlookId, Synced FROM {0} " + 
                    "WHERE OutlookId=@OutlookId AND StartTimeStamp=@StartTimeStamp AND EndTimeStamp=@EndTimeStamp", 
                    TableName);
                var trackedNapt = Dbna.Query<TrackedNapt>(sql, new { OutlookId = outlookId, 
                                                                     StartTimeStamp = Convert.ToDateTime(startTime).ToString("yyyy-MM-dd HH:mm:ss").Replace('.', ':'), 
                                                                     EndTimeStamp = Convert.ToDateTime(endTime).ToString("yyyy-MM-dd HH:mm:ss").Replace('.', ':'),}, buffered: true);

                return trackedNapt.FirstOrDefault();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// Only the first row is returned when several occurrences share the mail-client id; the
        /// order is whatever the database gives.
        /// </summary>
        public TrackedNapt GetItem(string outlookId)
        {
            try
            {
                var sql = string.Format("SELECT * FROM {0} WHERE OutlookId = @OutlookId", TableName);
                var trackedNapt = Dbna.Query<TrackedNapt>(sql, new { OutlookId = outlookId }, buffered: true);

                return trackedNapt.FirstOrDefault();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// Updates an existing TrackedNapt
        /// </summary>
        /// <param name="napt">The TrackedNapt to update</param>
        /// <returns>True if TrackedNapt is updated successfully, otherwise false</returns>
        public bool Update(TrackedNapt napt)
        {
            try
            {
                // The row is found by ApiId, so a record with no matching ApiId updates nothing
                // and returns false. OutlookId is never changed here, and Synced is set back to 1.
                var sql = string.Format("UPDATE {0} SET SubjectReason= @SubjectReason,StartTimeStamp = @StartTimeStamp,EndTimeStamp= @EndTimeStamp, IsPrivate= @IsPrivate,Synced = 1 WHERE ApiId = @ApiId", TableName);

                var rowsAffected = Dbna.Execute(sql, napt);

                return rowsAffected > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }


        /// <summary>
        /// Moves every row from one mail-client id to a new one and marks them synced. This returns
        /// true if at least one row moved.
        /// </summary>
        public bool Update(string oldNaptId, string latestNaptId)
        {
            try
            {
                var sql = string.Format("UPDATE {0} SET OutlookId= @LatestNaptId, Synced = 1 WHERE OutlookId = @OldNaptId", TableName);

                var rowsAffected = Dbna.Execute(sql, new { LatestNaptId = latestNaptId, 
                                                           OldNaptId = oldNaptId });

                return rowsAffected > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Retrieves all TrackedNapts objects in the collection
        /// </summary>
        /// <returns>Returns a collection of all TrackedNapts objects</returns>
        public IList<TrackedNapt> GetAll()
        {
            try
            {
                var sql = string.Format("SELECT * FROM {0}", TableName);
                var trackedNapt = Dbna.Query<TrackedNapt>(sql, null, buffered: true);

                // Buffered Dapper results are usually already a list, so the cast avoids a second
                // copy; ToList is the fallback. The result is null, not empty, on error.
                return trackedNapt as IList<TrackedNapt> ?? trackedNapt.ToList();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns a list of Napt objects that match the supplied Outlook ID.
        /// </summary>
        /// <param name="outlookId">The specified outlook ID</param>
        /// <returns>A collection of Naptss</returns>
        public IList<TrackedNapt> GetAll(string outlookId)
        {
            try
            {
                var sql = string.Format("SELECT * FROM {0} WHERE OutlookId = @OutlookId", TableName);
                var trackedNapt = Dbna.Query<TrackedNapt>(sql, new { OutlookId = outlookId }, buffered: true);

                return trackedNapt as IList<TrackedNapt> ?? trackedNapt.ToList();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// Removes the specified TrackedNapt from the collection
        /// </summary>
        /// <param name="trackedNapt">The specified TrackedNapt</param>
        public bool Remove(TrackedNapt trackedNapt)
        {
            try
            {
                // Only the Id property of the object is used, so an object with an unset Id
                // deletes nothing.
                var sql = string.Format("DELETE FROM {0} WHERE Id = @Id", TableName);

                var rowsAffected = Dbna.Execute(sql, trackedNapt);

                return rowsAffected != 0;
            }
            catch(Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

      

        /// <summary>
        /// The parameters come from the item's EntryId, Start, End and Subject properties. All four
        /// must match the stored values exactly, including the time text format, or nothing is
        /// deleted.
        /// </summary>
        public bool RemoveOccurence(MockAppointmentItem mockItem)
        {
            try
            {
                var sql = string.Format("DELETE FROM {0} WHERE OutlookId = @EntryId AND StartTimeStamp = @Start AND EndTimeStamp=@End AND SubjectReason =@Subject", TableName);

                var rowsAffected = Dbna.Execute(sql, mockItem);

                return rowsAffected != 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Retrieves a specfic TrackedNapts object matching the entry ID, start, end and subject of the supplied item.
        /// </summary>
        /// <param name="mockItem">The specified appointment item</param>
        /// <returns>The TrackedNapts object if found, otherwise null</returns>
        public TrackedNapt GetItem(MockAppointmentItem mockItem)
        {
            try
            {
                // The lookup uses the same four-way match as RemoveOccurence, so both methods find
                // the same row for a given item.
                var sql = string.Format("SELECT * FROM {0} WHERE OutlookId = @EntryId AND StartTimeStamp = @Start AND EndTimeStamp=@End AND SubjectReason =@Subject", TableName);
                var trackedNapt = Dbna.Query<TrackedNapt>(sql, mockItem, buffered: true);

                return trackedNapt.FirstOrDefault();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// Removes the TrackedNapt object with the specified Id
        /// </summary>
        /// <param name="p">The Id of the TrackedNapt object</param>
        /// <returns>True if the TrackedNapt is successfully removed from the collection, otherwise false</returns>
        public bool RemoveAt(int p)
        {
            try
            {
                var sql = string.Format("DELETE FROM {0} WHERE Id = @Id", TableName);

                var rowsAffected = Dbna.Execute(sql, new { Id = p });

                return rowsAffected != 0;
            }
            catch(Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Gets the TrackedNapt with a specified API Id
        /// </summary>
        /// <param name="p">The specified API Id</param>
        /// <returns>The TrackedNapt with that API Id</returns>
        public TrackedNapt select(int p)
        {
            try
            {
                var sql = string.Format("SELECT * FROM {0} WHERE ApiId = @ApiId", TableName);
                var trackedNapt = Dbna.Query<TrackedNapt>(sql, new { ApiId = p }, buffered: true);

                return trackedNapt.FirstOrDefault();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// Retrieves Trakced NAPTS with subject Reason.
        /// </summary>
        public IList<TrackedNapt> GetDuplicateNapts(string SubjectReason)
        {
            try
            {
                // All rows with this exact subject come back; the comparison follows SQLite's
                // default case-sensitive text equality.
                var sql = string.Format("SELECT * FROM {0} WHERE SubjectReason=@SubjectReason;", TableName);
                var trackedNapt = Dbna.Query<TrackedNapt>(sql, new { SubjectReason = SubjectReason }, buffered: true);


                return trackedNapt as IList<TrackedNapt> ?? trackedNapt.ToList();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

    }
}
