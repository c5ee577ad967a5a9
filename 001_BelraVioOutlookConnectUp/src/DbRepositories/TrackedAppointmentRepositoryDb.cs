/*
 * Keeps a local table of tracked appointments that links each Outlook item id to its API
 * appointment id, and reads and writes it through Dapper calls on the inherited Db connection.
 * Lookups match by Outlook id, API id, series id (RecurringApId), customer or exact start and end
 * times. Inserts stamp each row with whether a sync is running, and ResetAptSyncStatus clears that
 * stamp on every row. Most methods log failures through ErrorLog and return null, false or 0, so
 * callers cannot tell a failure from an empty result; the methods without a catch pass exceptions
 * on to the caller.
 */
namespace BelraVio.OutlookConnectUp.DbRepositories
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using BelraVio.OutlookConnectUp.Common;
	using System.Windows.Forms;
	using BelraVio.OutlookConnectUp.DbModel;
	using Dapper;
	using BelraVio.OutlookConnectUp.Extensions;
	using BelraVio.OutlookConnectUp.Dtos;
	using BelraVio.OutlookConnectUp.Common.Enums;
	using BelraVio.OutlookConnectUp.Session;

	public class TrackedAppointmentRepositoryDb : DbBaseRepository
	{
		/// <summary>
		/// Table name that every statement in this class inserts through string.Format as
		/// placeholder {0}.
		/// </summary>
		private const string TableName = "TrackedAppointments";

		/// <summary>
		/// Returns the row or rows with the latest LastUpdatedTimestamp, with LIMIT 1 keeping the
		/// sequence to at most one element. On an empty table the subquery's max is NULL, so
		/// nothing compares equal and the sequence is empty. On a database error it returns null.
		/// </summary>
		public IEnumerable<TrackedAppointment> GetMaxLastUpdateTimestamp()
		{
			try
			{
				String sql = string.Format("SELECT * from {0} where LastUpdatedTimestamp = (SELECT max(LastUpdatedTimestamp) from {0}) limit 1" , TableName);
				return Db.Query<TrackedAppointment>(sql);
			}
				catch (Exception ex)
			{
				ErrorLog.LogTheError(ex);
				return null;
			}
		}

		/// <summary>
		/// Exist
		/// </summary>
		/// <param name="olkApptId"></param>
		/// <returns></returns>
		public bool Exist(string olkApptId)
		{
			// No catch here, so a database error reaches the caller. Any number of matching rows
			// gives true; only the first one is read.
			string sql = string.Format("SELECT * FROM {0} WHERE OutlookId = @OutlookId", TableName);
			var trackedRecord = Db.Query<TrackedAppointment>(sql, new { OutlookId = olkApptId }).FirstOrDefault();
			return trackedRecord != null;
		}

		public bool IsReserve(string olkApptId)
		{
			// Same lookup as Exist(string), limited to rows whose TrackAppointmentType column
			// holds 2.
			string sql = string.Format("SELECT * FROM {0} WHERE OutlookId = @OutlookId AND TrackAppointmentType = 2", TableName);
			var trackedRecord = Db.Query<TrackedAppointment>(sql, new { OutlookId = olkApptId }).FirstOrDefault();
			return trackedRecord != null;
		}

		/// <summary>
		/// Exist
		/// </summary>
		/// <param name="apiApptId"></param>
		/// <returns></returns>
		public bool Exist(int apiApptId)
		{
			try
			{
				// On an error this returns false, the same value as "not tracked", so a caller
				// that then inserts could write a row that already exists.
				string sql = string.Format("SELECT * FROM {0} WHERE ApiId = @ApiId;", TableName);
				var trackedRecord = Db.Query<TrackedAppointment>(sql, new { ApiId = apiApptId }).FirstOrDefault();
				return trackedRecord != null;
			}
			catch (Exception ex)
			{
				ErrorLog.LogTheError(ex);
				return false;
			}
		}

		/// <summary>
		/// Retrieve the Api and Outlook Ids of a single appointment.
		/// </summary>
		/// <param name="olkApptId"></param>
		/// <returns></returns>
		public IEnumerable<TrackedAppointment> GetAppts(string olkApptId)
		{
			try
			{
				// Returns every row with this Outlook id, not only the first one, so more than one
				// can come back. Returns null on failure.
				string sql = string.Format("SELECT * FROM {0} WHERE OutlookId = @OutlookId;", TableName);
				var trackedRecords = Db.Query<TrackedAppointment>(sql, new { OutlookId = olkApptId });
				return trackedRecords;
			}
			catch (Exception ex)
			{
				ErrorLog.LogTheError(ex);
				return null;
			}
		}

		public TrackedAppointment GetItem(string olkApptId)
		{
			try
			{
				// Takes the first row with this Outlook id, or null when none matches or the query
				// fails.
				string sql = string.Format("SELECT * FROM {0} WHERE OutlookId = @OutlookId;", TableName);
				var trackedRecord = Db.Query<TrackedAppointment>(sql, new { OutlookId = olkApptId }).FirstOrDefault();
				return trackedRecord;
			}
			catch (Exception ex)
			{
				ErrorLog.LogTheError(ex);
				return null;
			}
		}

		public TrackedAppointment GetItem(int olkApptId)
		{
			try
			{
				// The parameter is named like an Outlook id but is matched against ApiId.
				string sql = string.Format("SELECT * FROM {0} WHERE ApiId = @Id;", TableName);
				var trackedRecord = Db.Query<TrackedAppointment>(sql, new { Id = olkApptId }).FirstOrDefault();
				return trackedRecord;
			}
			catch (Exception ex)
			{
				ErrorLog.LogTheError(ex);
				return null;
			}
		}


		public IEnumerable<TrackedAppointment> GetAll(TrackAppointmentTypes trApptType)
		{
			try
			{
				// The enum is turned into its integer with ToInt32 and written into the SQL text,
				// so it must match the values stored by Add and Update.
				string sql = string.Format("SELECT * FROM {0} WHERE TrackAppointmentType = {1}", TableName, trApptType.ToInt32());
				var trackedRecords = Db.Query<TrackedAppointment>(sql);
				return trackedRecords;
			}
			catch (Exception ex)
			{
				ErrorLog.LogTheError(ex);
				return null;
			}
		}

		public IEnumerable<TrackedAppointment> GetAllAppointmentIds(string CalName)
		{
			try
			{
				// Only ApiId is selected, so every other property of the returned objects keeps
				// its default value. RecurringApId = 0 is the value Add writes for non-recurring
				// rows, so occurrences linked to a series are left out.
				string sql = string.Format("SELECT ApiId FROM {0} WHERE CalendarName = @CalendarName and RecurringApId=0", TableName);
				var trackedRecords = Db.Query<TrackedAppointment>(sql, new { CalendarName = CalName });
				return trackedRecords;
			}
			catch (Exception ex)
			{
				ErrorLog.LogTheError(ex);
				return null;
			}
		}

		/// <summary>
		/// Retrieve the Api and Outlook Ids of a single appointment.
		/// </summary>
		/// <param name="apiApptId"></param>
		/// <returns></returns>
		public IEnumerable<TrackedAppointment> GetAppts(int apiApptId)
		{
			try
			{
				string sql = string.Format("SELECT * FROM {0} WHERE ApiId = @ApiId;", TableName);
				var trackedRecords = Db.Query<TrackedAppointment>(sql, new { ApiId = apiApptId });
				return trackedRecords;
			}
			catch (Exception ex)
			{
				ErrorLog.LogTheError(ex);
				return null;
			}
		}

		/// <summary>
		/// Retrieve the Api and Outlook Ids of a single appointment.
		/// </summary>
		/// <param name="apiApptId"></param>
		/// <param name="olkApptId"></param>
		/// <returns></returns>
		public IEnumerable<TrackedAppointment> GetAppts(int apiApptId, string olkApptId)
		{
			try
			{
				// With apiApptId 0 only the Outlook id is matched, so a zero id does not also pull
				// in rows whose ApiId is 0. For example, (0, "X") matches OutlookId "X" only,
				// while (15, "X") matches rows with OutlookId "X" or ApiId 15.
				string sql = (apiApptId == 0) ? "SELECT * FROM {0} WHERE OutlookId = @OutlookId;" : "SELECT * FROM {0} WHERE OutlookId = @OutlookId OR ApiId = @ApiId;";

				sql = string.Format(sql, TableName);

				// Both values are passed each time; the first branch's SQL refers only to
				// @OutlookId.
				var trackedRecords = Db.Query<TrackedAppointment>(sql, new { ApiId = apiApptId, OutlookId = olkApptId });

				return trackedRecords;
			}
			catch (Exception ex)
			{
				ErrorLog.LogTheError(ex);
				return null;
			}
		}

		/// <summary>
		/// Add
		/// </summary>
		/// <param name="dbAppt"></param>
		/// <returns></returns>
		public bool Add(TrackedAppointment dbAppt)
		{
			// Picks one of four INSERT statements, one for each mix of empty or present
			// EmployeeNotes and recurring or not, and runs it with dbAppt as the Dapper parameter
			// object.
			string sql = string.Empty;

			try
			{
				// Changes the caller's object: the flag is true only while SessionState.SyncState
				// prints as "Syncing". ResetAptSyncStatus later sets it back to 0 on every row.
				dbAppt.SyncIsInProgress = (SessionState.SyncState.ToString() == "Syncing") ? true : false;
				// When EmployeeNotes is null or empty the column is left out of the INSERT, so the
				// table's default applies to it.
				if (String.IsNullOrEmpty(dbAppt.EmployeeNotes))
				{
					// For a non-recurring item the statement writes literal 0 for RecurringApId
					// and IsRecurring, whatever the object holds. GetAllAppointmentIds relies on
					// that 0 to find rows outside a series.
					sql = (!dbAppt.IsRecurring)
					? "INSERT INTO {0}(OutlookId,ApiId,RecurringApId,TrackAppointmentType,IsRecurring,IsPrivate,ClientId,Services,ClientMasterId,EmployeeId,CustomerId,NumberInGroup,StartTimestamp,EndTimestamp,StatusId,CustomerNotes,Subject,Reason,LastUpdatedTimestamp,PONumber,VehicleOther,VIN,Odometer,DealerName,DealerAddress,SalvageReason,CertNumber,SyncIsInProgress,RoomId,RecurrenceRule,CalendarName) VALUES(@OutlookId,@ApiId,0,@TrackAppointmentType,0,@IsPrivate,@ClientId,@Services,@ClientMasterId,@EmployeeId,@CustomerId,@NumberInGroup,@StartTimestamp,@EndTimestamp,@StatusId,@CustomerNotes,@Subject,@Reason,@LastUpdatedTimestamp,@PONumber,@VehicleOther,@VIN,@Odometer,@DealerName,@DealerAddress,@SalvageReason,@CertNumber,@SyncIsInProgress,@RoomId,@RecurrenceRule,@CalendarName);"
					: "INSERT INTO {0}(OutlookId,ApiId,RecurringApId,TrackAppointmentType,IsRecurring,IsPrivate,ClientId,Services,ClientMasterId,EmployeeId,CustomerId,NumberInGroup,StartTimestamp,EndTimestamp,StatusId,CustomerNotes,Subject,Reason,LastUpdatedTimestamp,PONumber,VehicleOther,VIN,Odometer,DealerName,DealerAddress,SalvageReason,CertNumber,SyncIsInProgress,RoomId,RecurrenceRule,CalendarName) VALUES(@OutlookId,@ApiId,@RecurringApId,@TrackAppointmentType,@IsRecurring,@IsPrivate,@ClientId,@Services,@ClientMasterId,@EmployeeId,@CustomerId,@NumberInGroup,@StartTimestamp,@EndTimestamp,@StatusId,@CustomerNotes,@Subject,@Reason,@LastUpdatedTimestamp,@PONumber,@VehicleOther,@VIN,@Odometer,@DealerName,@DealerAddress,@SalvageReason,@CertNumber,@SyncIsInProgress,@RoomId,@RecurrenceRule,@CalendarName);";
				}
				else
				{
					sql = (!dbAppt.IsRecurring)
					? "INSERT INTO {0}(OutlookId,ApiId,RecurringApId,TrackAppointmentType,IsRecurring,IsPrivate,ClientId,Services,ClientMasterId,EmployeeId,CustomerId,NumberInGroup,StartTimestamp,EndTimestamp,StatusId,CustomerNotes,EmployeeNotes,Subject,Reason,LastUpdatedTimestamp,PONumber,VehicleOther,VIN,Odometer,DealerName,DealerAddress,SalvageReason,CertNumber,SyncIsInProgress,RoomId,RecurrenceRule,CalendarName) VALUES(@OutlookId,@ApiId,0,@TrackAppointmentType,0,@IsPrivate,@ClientId,@Services,@ClientMasterId,@EmployeeId,@CustomerId,@NumberInGroup,@StartTimestamp,@EndTimestamp,@StatusId,@CustomerNotes,@EmployeeNotes,@Subject,@Reason,@LastUpdatedTimestamp,@PONumber,@VehicleOther,@VIN,@Odometer,@DealerName,@DealerAddress,@SalvageReason,@CertNumber,@SyncIsInProgress,@RoomId,@RecurrenceRule,@CalendarName);"
					: "INSERT INTO {0}(OutlookId,ApiId,RecurringApId,TrackAppointmentType,IsRecurring,IsPrivate,ClientId,Services,ClientMasterId,EmployeeId,CustomerId,NumberInGroup,StartTimestamp,EndTimestamp,StatusId,CustomerNotes,EmployeeNotes,Subject,Reason,LastUpdatedTimestamp,PONumber,VehicleOther,VIN,Odometer,DealerName,DealerAddress,SalvageReason,CertNumber,SyncIsInProgress,RoomId,RecurrenceRule,CalendarName) VALUES(@OutlookId,@ApiId,@RecurringApId,@TrackAppointmentType,@IsRecurring,@IsPrivate,@ClientId,@Services,@ClientMasterId,@EmployeeId,@CustomerId,@NumberInGroup,@StartTimestamp,@EndTimestamp,@StatusId,@CustomerNotes,@EmployeeNotes,@Subject,@Reason,@LastUpdatedTimestamp,@PONumber,@VehicleOther,@VIN,@Odometer,@DealerName,@DealerAddress,@SalvageReason,@CertNumber,@SyncIsInProgress,@RoomId,@RecurrenceRule,@CalendarName);";
				}
				sql = string.Format(sql, TableName);
				var addedRecs = Db.Execute(sql, dbAppt);
				// True when at least one row was inserted; false when none was inserted or the
				// insert threw.
				return addedRecs > 0;

			}
			catch (Exception ex)
			{
				ErrorLog.LogTheError(ex);
				return false;
			}
		}

		/// <summary>
		/// Returns every occurrence stored under one series id. There is no catch, so errors reach
		/// the caller.
		/// </summary>
		public IEnumerable<TrackedAppointment> GetAll(int recurringId)
		{

			string sql = string.Format("SELECT * FROM {0} WHERE RecurringApId = '{1}' ", TableName, recurringId);
			var trackedRecords = Db.Query<TrackedAppointment>(sql);
			return trackedRecords;
		}

		/// <summary>
		/// Updates a tracked appointment by using its API id.
		/// </summary>
		/// <param name="dbAppt"></param>
		/// <returns>The updated record.</returns>
		public TrackedAppointment Update(TrackedAppointment dbAppt)
		{
			// Matches the row by ApiId. It leaves ApiId, RecurringApId, ClientMasterId,
			// EmployeeId, NumberInGroup, StatusId, RecurrenceRule, CalendarName and
			// SyncIsInProgress as stored.
			string sql = string.Empty;

			try
			{
				// An empty EmployeeNotes leaves out the EmployeeNotes assignment, so notes already
				// stored are kept instead of cleared.
				if (String.IsNullOrEmpty(dbAppt.EmployeeNotes))
				{
					sql = "UPDATE {0} SET OutlookId = @OutlookId,IsPrivate = @IsPrivate,ClientId = @ClientId,IsRecurring = @IsRecurring ,TrackAppointmentType = @TrackAppointmentType, CustomerId = @CustomerId,Services=@Services,StartTimestamp=@StartTimestamp,EndTimestamp=@EndTimestamp, Subject = @Subject, Reason= @Reason,CustomerNotes = @CustomerNotes ,PONumber=@PONumber,VehicleOther=@VehicleOther,VIN=@Vin,Odometer=@Odometer,DealerName=@DealerName,DealerAddress=@DealerAddress,SalvageReason=@SalvageReason,CertNumber=@CertNumber,RoomId=@RoomId,LastUpdatedTimestamp=@LastUpdatedTimestamp  WHERE ApiId = @ApiId;";
				}
				else
				{
					sql = "UPDATE {0} SET OutlookId = @OutlookId,IsPrivate = @IsPrivate,ClientId = @ClientId,IsRecurring = @IsRecurring ,TrackAppointmentType = @TrackAppointmentType, CustomerId = @CustomerId,Services=@Services,StartTimestamp=@StartTimestamp,EndTimestamp=@EndTimestamp, Subject = @Subject, Reason= @Reason,CustomerNotes = @CustomerNotes ,EmployeeNotes=@EmployeeNotes, PONumber=@PONumber,VehicleOther=@VehicleOther,VIN=@Vin,Odometer=@Odometer,DealerName=@DealerName,DealerAddress=@DealerAddress,SalvageReason=@SalvageReason,CertNumber=@CertNumber,RoomId=@RoomId,LastUpdatedTimestamp=@LastUpdatedTimestamp  WHERE ApiId = @ApiId;";
				}
				sql = string.Format(sql, TableName);
				var updatedRecs = Db.Execute(sql, dbAppt);
				// Returns the object that was passed in, not a re-read row, even when no row had
				// this ApiId. Only an exception gives null.
				return dbAppt;
			}
			catch (Exception ex)
			{
				ErrorLog.LogTheError(ex);
				return null;
			}
		}

		public void ResetAptSyncStatus()
		{
			try
			{
				// Has no WHERE clause, so the sync flag is cleared on every tracked row at once.
				string sql = string.Format("UPDATE {0} SET SyncIsInProgress = 0", TableName);

				var updatedRecs = Db.Execute(sql);
			}
			catch (Exception ex)
			{
				ErrorLog.LogTheError(ex);
			}
		}

		public void RemoveOldOccurances(int recId)
		{
			try
			{
				// Deletes every occurrence linked to the given series id. Errors are only logged,
				// and the number of deleted rows is not returned.
				string sql = string.Format("DELETE FROM {0} WHERE RecurringApId = @RecurringApId", TableName);

				var deleteCount = Db.Execute(sql, new { RecurringApId = recId });
			}
			catch (Exception ex)
			{
				ErrorLog.LogTheError(ex);
			}
		}

		/// <summary>
		/// Delete an appointment by the Outlook id.
		/// </summary>
		/// <param name="olkApptId"></param>
		/// <returns></returns>
		public bool Remove(string olkApptId)
		{
			try
			{
				// Deletes every row with this Outlook id. Returns true if at least one row went.
				string sql = string.Format("DELETE FROM {0} WHERE OutlookId = @OutlookId", TableName);
				var recCount = Db.Execute(sql, new { OutlookId = olkApptId });
				return recCount > 0;
			}
			catch (Exception ex)
			{
				ErrorLog.LogTheError(ex);
				return false;
			}
		}

		public void RemoveOccurance(int apId)
		{
			try
			{
				// Deletes by API id like Remove(int), but does not return a result and only logs
				// errors.
				var sql = string.Format("DELETE FROM {0} WHERE APiId = @APId", TableName);
				var recCount = Db.Execute(sql, new { APId = apId });
			}
			catch (Exception ex)
			{
				ErrorLog.LogTheError(ex);
			}
		}

		/// <summary>
		/// Delete an appointment by the API id.
		/// </summary>
		/// <param name="apiApptId"></param>
		/// <returns></returns>
		public bool Remove(int apiApptId)
		{
			try
			{
				// True only when a row with this API id existed and was deleted.
				string sql = string.Format("DELETE FROM {0} WHERE ApiId = @ApiId;", TableName);
				var recCount = Db.Execute(sql, new { ApiId = apiApptId });
				return recCount > 0;
			}
			catch (Exception ex)
			{
				ErrorLog.LogTheError(ex);
				return false;
			}
		}

		public Boolean RemoveSeriesOccurrences(int apiRecurId)
		{
			try
			{
				// Deletes all occurrences of the series. Returns true once the statement runs,
				// even if no rows matched; false only on an exception.
				var sql = String.Format(@"DELETE FROM {0} WHERE RecurringApId = {1}", TableName, apiRecurId);
				var recCount = Db.Execute(sql);
				return true;
			}
			catch (Exception ex)
			{
				ErrorLog.LogTheError(ex);
				return false;
			}
		}

		public IEnumerable<TrackedAppointment> GetCustomerAppointments(int id)
		{
			// Returns all tracked appointments of one customer. There is no catch, so a database
			// error reaches the caller.
			string sql = string.Format("SELECT * FROM {0} WHERE CustomerId = @CustomerId", TableName);
			var result = Db.Query<TrackedAppointment>(sql, new { CustomerId = id });
			return result;
		}

		public IEnumerable<int> GetDistinctCustomerIds()
		{
			// Returns each non-zero customer id once, so rows with CustomerId 0 are not included.
			string sql = string.Format("SELECT DISTINCT CustomerId FROM TrackedAppointments WHERE CustomerId<>0", TableName);
			var result = Db.Query<int>(sql);
			return result;
		}

		public int GetAppointmentUsage(string startTime, string endTime)
		{
			try
			{
				// Counts rows whose start equals startTime or whose range holds endTime; BETWEEN
				// includes both ends. For example, a stored 10:00–11:00 row is counted for a
				// request ending at 11:00, and also for one starting at exactly 10:00.
				var sql = string.Format(@"SELECT COUNT(Id) FROM {0} WHERE StartTimestamp = @StartTime OR((@EndTime BETWEEN StartTimestamp AND EndTimestamp)); ", TableName);
				// ExecuteScalar returns an object that Convert.ToInt32 turns into an int. On
				// failure 0 is returned, the same as no overlap.
				var count = Convert.ToInt32(Db.ExecuteScalar(sql, new { StartTime = startTime, EndTime = endTime }));
				return count;
			}
			catch (Exception ex)
			{
				ErrorLog.LogTheError(ex);
				return 0;
			}
		}

		public IEnumerable<TrackedAppointment> GetAllAppointmentstoRemoveFromCalendar()
		{
			try
			{
				// Returns every tracked row, without any filter.
				string sql = string.Format("SELECT * FROM {0}", TableName);
				var trackedRecords = Db.Query<TrackedAppointment>(sql);
				return trackedRecords;
			}
			catch (Exception ex)
			{
				ErrorLog.LogTheError(ex);
				return null;
			}
		}


		public TrackedAppointment GetItem(int recurringId, DateTime start, DateTime end, string subject)
		{
			// Looks for one occurrence by exact start and end, formatted with ToApiDateTimeString,
			// and by series id; the first match or null is returned.
			string sql = String.Format("SELECT * FROM {0} WHERE StartTimestamp = '{1}' AND EndTimestamp = '{2}' AND RecurringApId ={4}", TableName, start.ToApiDateTimeString(), end.ToApiDateTimeString(), subject, recurringId);
			var item = Db.Query<TrackedAppointment>(sql);
			return item.FirstOrDefault();
		}

		public void RemoveEntryId(string entryId)
		{
			// Same delete as Remove(string), but there is no return value and no catch.
			string sql = string.Format("DELETE FROM {0} WHERE OutlookId = @OutlookId", TableName);


			Db.Execute(sql, new { OutlookId = entryId });
		}


		public TrackedAppointment GetItemOccurence(MockAppointmentItem olkItem, string _offset)
		{
			// By default the Outlook item's own start and end are used as they are.
			DateTime Start = olkItem.Start;
			DateTime End = olkItem.End;
			if (Convert.ToDouble(_offset) != TimeZoneInfo.Local.BaseUtcOffset.TotalHours)
			{
				// The times go through their string form and back, so the parse has to accept the
				// format that TimeZoneConversion returns.
				Start = Convert.ToDateTime(TimeZoneConversion.ConvertNativeTimeZoneToClientTimeZone(olkItem.Start.ToString(), _offset));
				End = Convert.ToDateTime(TimeZoneConversion.ConvertNativeTimeZoneToClientTimeZone(olkItem.End.ToString(), _offset));
			}

			// Matches by start and end times only, so the first of several rows that share those
			// times is returned.
			string sql = String.Format("SELECT * FROM {0} WHERE StartTimestamp = '{1}' AND EndTimestamp = '{2}'", TableName, Start.ToApiDateTimeString(), End.ToApiDateTimeString());
			var item = Db.Query<TrackedAppointment>(sql);
			return item.FirstOrDefault();
		}

		/// <summary>
		/// Inserts a row with the same four INSERT statements as Add and the same sync flag
		/// stamping.
		/// </summary>
		public Boolean AddData(TrackedAppointment raptdetails)
		{
			var abc = raptdetails.ToString();
			string sql = String.Empty;
			try
			{
				// Like Add, this sets the caller's object flag from SessionState.SyncState before
				// the insert.
				raptdetails.SyncIsInProgress = (SessionState.SyncState.ToString() == "Syncing") ? true : false;
				if (String.IsNullOrEmpty(abc))
				{
					// For a non-recurring item, literal 0 is written for RecurringApId and
					// IsRecurring, as in Add.
					sql = (!raptdetails.IsRecurring)
						? "INSERT INTO {0}(OutlookId,ApiId,RecurringApId,TrackAppointmentType,IsRecurring,IsPrivate,ClientId,Services,ClientMasterId,EmployeeId,CustomerId,NumberInGroup,StartTimestamp,EndTimestamp,StatusId,CustomerNotes,Subject,Reason,LastUpdatedTimestamp,PONumber,VehicleOther,VIN,Odometer,DealerName,DealerAddress,SalvageReason,CertNumber,SyncIsInProgress,RoomId,RecurrenceRule,CalendarName) VALUES(@OutlookId,@ApiId,0,@TrackAppointmentType,0,@IsPrivate,@ClientId,@Services,@ClientMasterId,@EmployeeId,@CustomerId,@NumberInGroup,@StartTimestamp,@EndTimestamp,@StatusId,@CustomerNotes,@Subject,@Reason,@LastUpdatedTimestamp,@PONumber,@VehicleOther,@VIN,@Odometer,@DealerName,@DealerAddress,@SalvageReason,@CertNumber,@SyncIsInProgress,@RoomId,@RecurrenceRule,@CalendarName);"
						: "INSERT INTO {0}(OutlookId,ApiId,RecurringApId,TrackAppointmentType,IsRecurring,IsPrivate,ClientId,Services,ClientMasterId,EmployeeId,CustomerId,NumberInGroup,StartTimestamp,EndTimestamp,StatusId,CustomerNotes,Subject,Reason,LastUpdatedTimestamp,PONumber,VehicleOther,VIN,Odometer,DealerName,DealerAddress,SalvageReason,CertNumber,SyncIsInProgress,RoomId,RecurrenceRule,CalendarName) VALUES(@OutlookId,@ApiId,@RecurringApId,@TrackAppointmentType,@IsRecurring,@IsPrivate,@ClientId,@Services,@ClientMasterId,@EmployeeId,@CustomerId,@NumberInGroup,@StartTimestamp,@EndTimestamp,@StatusId,@CustomerNotes,@Subject,@Reason,@LastUpdatedTimestamp,@PONumber,@VehicleOther,@VIN,@Odometer,@DealerName,@DealerAddress,@SalvageReason,@CertNumber,@SyncIsInProgress,@RoomId,@RecurrenceRule,@CalendarName);";
				}
				else
				{
					sql = (!raptdetails.IsRecurring)
						? "INSERT INTO {0}(OutlookId,ApiId,RecurringApId,TrackAppointmentType,IsRecurring,IsPrivate,ClientId,Services,ClientMasterId,EmployeeId,CustomerId,NumberInGroup,StartTimestamp,EndTimestamp,StatusId,CustomerNotes,EmployeeNotes,Subject,Reason,LastUpdatedTimestamp,PONumber,VehicleOther,VIN,Odometer,DealerName,DealerAddress,SalvageReason,CertNumber,SyncIsInProgress,RoomId,RecurrenceRule,CalendarName) VALUES(@OutlookId,@ApiId,0,@TrackAppointmentType,0,@IsPrivate,@ClientId,@Services,@ClientMasterId,@EmployeeId,@CustomerId,@NumberInGroup,@StartTimestamp,@EndTimestamp,@StatusId,@CustomerNotes,@EmployeeNotes,@Subject,@Reason,@LastUpdatedTimestamp,@PONumber,@VehicleOther,@VIN,@Odometer,@DealerName,@DealerAddress,@SalvageReason,@CertNumber,@SyncIsInProgress,@RoomId,@RecurrenceRule,@CalendarName);"
						: "INSERT INTO {0}(OutlookId,ApiId,RecurringApId,TrackAppointmentType,IsRecurring,IsPrivate,ClientId,Services,ClientMasterId,EmployeeId,CustomerId,NumberInGroup,StartTimestamp,EndTimestamp,StatusId,CustomerNotes,EmployeeNotes,Subject,Reason,LastUpdatedTimestamp,PONumber,VehicleOther,VIN,Odometer,DealerName,DealerAddress,SalvageReason,CertNumber,SyncIsInProgress,RoomId,RecurrenceRule,CalendarName) VALUES(@OutlookId,@ApiId,@RecurringApId,@TrackAppointmentType,@IsRecurring,@IsPrivate,@ClientId,@Services,@ClientMasterId,@EmployeeId,@CustomerId,@NumberInGroup,@StartTimestamp,@EndTimestamp,@StatusId,@CustomerNotes,@EmployeeNotes,@Subject,@Reason,@LastUpdatedTimestamp,@PONumber,@VehicleOther,@VIN,@Odometer,@DealerName,@DealerAddress,@SalvageReason,@CertNumber,@SyncIsInProgress,@RoomId,@RecurrenceRule,@CalendarName);";
				}
				sql = string.Format(sql, TableName);

				// Returns true when the insert affected at least one row, and false when it
				// affected none or threw.
				var recsAdded = Db.Execute(sql, raptdetails);
				return recsAdded > 0;
			}
			catch (Exception ex)
			{
				ErrorLog.LogTheError(ex);
				return false;
			}
		}
	}
}
