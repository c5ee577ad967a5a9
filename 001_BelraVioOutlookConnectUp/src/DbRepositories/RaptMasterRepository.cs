/*
 * Stores recurring-master rows in the RaptMaster table and reads them back, running SQL through
 * Dapper's Execute and Query on the inherited Db connection and mapping result columns onto
 * RaptMaster by name. Rows are keyed two ways, by the string EntryId and by the integer
 * RecurringId, so most operations come in one overload for each key. ObjectType splits rows into
 * two groups, 1 and 2, which the listing methods filter on. MarkForRevision sets a flag that
 * GetRevisionItems later collects, and the two update methods differ only in which columns they
 * overwrite.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using BelraVio.OutlookConnectUp.AppLogs;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Infraestructure.AppMessages;
using Dapper;

namespace BelraVio.OutlookConnectUp.DbRepositories
{
    public class RaptMasterRepository : DbBaseRepository
    {
        private const string TableName = "RaptMaster";

        /// <summary>
        /// Writes every mapped column except Id and returns the same instance it was given; no
        /// generated key is read back into it.
        /// </summary>
        public RaptMaster Add(RaptMaster raptMaster)
        {
            var sql = $"INSERT INTO {TableName}" +
                      "(RecurringId,EntryId,ClientId,CustomerId,EmployeeId,ClientMasterId,Services,Start,End,RoomId,RecurEnd,Subject,Body,RecurAt,RecurOn,RecurrenceRule,CalendarName,NumberInGroup,Status,DefaultStatusId,Override,Cost,IsEndless,MarkedForRevision,PONumber,VehicleMakeId,ModelYear,VehicleOther,VIN,Odometer,DealerName,DealerAddress,SalvageReason,CertNumber,LastUpdatedTimestamp,ObjectType) " +
                      "VALUES(@RecurringId,@EntryId,@ClientId,@CustomerId,@EmployeeId,@ClientMasterId,@Services,@Start,@End,@RoomId,@RecurEnd,@Subject,@Body,@RecurAt,@RecurOn,@RecurrenceRule,@CalendarName,@NumberInGroup,@Status,@DefaultStatusId,@Override,@Cost,@IsEndless,@MarkedForRevision,@PONumber,@VehicleMakeId,@ModelYear,@VehicleOther,@VIN,@Odometer,@DealerName,@DealerAddress,@SalvageReason,@CertNumber,@LastUpdatedTimestamp,@ObjectType)";

            Db.Execute(sql, raptMaster);
            return raptMaster;
        }


        /// <summary>
        /// Returns the first row with this EntryId, or null when none matches.
        /// </summary>
        public RaptMaster GetItem(string entryId)
        {
            var sql = $"SELECT * FROM {TableName} WHERE EntryId = @EntryId";
            var items = Db.Query<RaptMaster>(sql, new { EntryId = entryId });

            return items.FirstOrDefault();
        }

        /// <summary>
        /// Same lookup keyed by RecurringId, with the integer written into the SQL text as a quoted
        /// literal instead of a parameter.
        /// </summary>
        public RaptMaster GetItem(int recurringId)
        {
            var sql = $"SELECT * FROM {TableName} WHERE RecurringId = '{recurringId}'";
            var items = Db.Query<RaptMaster>(sql);

            return items.FirstOrDefault();
        }


        /// <summary>
        /// Overwrites the row matched by RecurringId, which itself is never changed; RoomId,
        /// CalendarName, MarkedForRevision, ObjectType and the vehicle and dealer columns keep
        /// their stored values.
        /// </summary>
        public void Update(RaptMaster master)
        {
            var sql =
                $"UPDATE {TableName} SET " +
                "EntryId = @EntryId," +
                "ClientId = @ClientId," +
                "CustomerId= @CustomerId," +
                "EmployeeId=@EmployeeId," +
                "ClientMasterId=@ClientMasterId," +
                "Services=@Services," +
                "Start=@Start," +
                "End=@End," +
                "RecurEnd=@RecurEnd," +
                "Subject=@Subject," +
                "Body=@Body," +
                "RecurAt=@RecurAt," +
                "RecurOn=@RecurOn," +
                "RecurrenceRule=@RecurrenceRule," +
                "NumberInGroup=@NumberInGroup," +
                "Status=@Status," +
                "DefaultStatusId=@DefaultStatusId," +
                "Override=@Override," +
                "Cost=@Cost," +
                "IsEndless=@IsEndless," +
                "LastUpdatedTimestamp=@LastUpdatedTimestamp" +
                " WHERE RecurringId=@RecurringId";

            Db.Execute(sql, master);
        }

        /// <summary>
        /// Same as Update except that RecurAt and RecurOn are left untouched, so only this method
        /// and Add ever write those two columns.
        /// </summary>
        public void SyncUpdate(RaptMaster master)
        {
            var sql =
               $"UPDATE {TableName} SET " +
               "EntryId = @EntryId," +
               "ClientId = @ClientId," +
               "CustomerId= @CustomerId," +
               "EmployeeId=@EmployeeId," +
               "ClientMasterId=@ClientMasterId," +
               "Services=@Services," +
               "Start=@Start," +
               "End=@End," +
               "RecurEnd=@RecurEnd," +
               "Subject=@Subject," +
               "Body=@Body," +
               "RecurrenceRule=@RecurrenceRule," +
               "NumberInGroup=@NumberInGroup," +
               "Status=@Status," +
               "DefaultStatusId=@DefaultStatusId," +
               "Override=@Override," +
               "Cost=@Cost," +
               "IsEndless=@IsEndless," +
               "LastUpdatedTimestamp=@LastUpdatedTimestamp" +
               " WHERE RecurringId=@RecurringId";

            Db.Execute(sql, master);
        }

        /// <summary>
        /// The flag goes into the SQL as a literal 1 or 0; rows set to 1 are the ones
        /// GetRevisionItems returns.
        /// </summary>
        public void MarkForRevision(string entryId, bool mark)
        {
            var sql = $"UPDATE {TableName} SET MarkedForRevision = {(mark ? 1 : 0)} WHERE EntryId = @EntryId";
            Db.Execute(sql, new { EntryId = entryId });
        }


        /// <summary>
        /// Returns the matching row rather than a bool, so callers test the result for null; the
        /// query is identical to GetItem(string).
        /// </summary>
        public RaptMaster Exist(string entryId)
        {
            var sql = $"SELECT * FROM {TableName} WHERE EntryId = @EntryId";
            var items = Db.Query<RaptMaster>(sql, new { EntryId = entryId });


            return items.FirstOrDefault();
        }

        /// <summary>
        /// Only the Id column is fetched, so the check returns true when at least one row has this
        /// RecurringId.
        /// </summary>
        public bool Exist(int recurringId)
        {
            var sql = $"SELECT Id FROM {TableName} WHERE RecurringId = '{recurringId}'";
            var items = Db.Query<int>(sql);

            return items.Any();
        }

        public IEnumerable<RaptMaster> GetRevisionItems()
        {
            var sql = $"SELECT * FROM {TableName} WHERE MarkedForRevision = 1";
            var items = Db.Query<RaptMaster>(sql);

            return items;
        }

        /// <summary>
        /// Returns true when at least one row was deleted; a missing EntryId yields false, and a
        /// database exception is logged and also yields false instead of propagating.
        /// </summary>
        public bool Remove(string entryId)
        {
            try
            {
                var sql = $"DELETE FROM {TableName} WHERE EntryId = @EntryId";
                var result = Db.Execute(sql, new { EntryId = entryId });

                return result != default(int);
            }
            catch (Exception e)
            {
                EventLogger.Error(FailMessages.RecurringAppointments.CouldNotRemoveRaptFromDb, e);
                return false;
            }
        }

        /// <summary>
        /// Unlike Remove(string), nothing is caught here and the affected-row count is discarded.
        /// </summary>
        public void Remove(int recurringId)
        {
            var sql = $"DELETE FROM {TableName} WHERE RecurringId = {recurringId}";
            Db.Execute(sql);
        }


        public IEnumerable<RaptMaster> GetAllRAppointmentMasters()
        {
            var sql = $"SELECT * FROM {TableName}  WHERE ObjectType = 1;";

            var items = Db.Query<RaptMaster>(sql);
            return items;
        }

        /// <summary>
        /// Keeps rows whose span overlaps the range at either end, both bounds inclusive: for a
        /// 9:00 to 17:00 range, a row from 8:00 to 9:30 matches because End 9:30 is at least 9:00
        /// and Start 8:00 is at most 17:00.
        /// </summary>
        public IEnumerable<RaptMaster> GetAllRAppointmentMasters(Tuple<DateTime, DateTime> dateRange)
        {
            var sql = $"SELECT * FROM {TableName}  WHERE End >= @Start AND Start <= @End AND ObjectType = 1;";

            var items = Db.Query<RaptMaster>(sql, new { Start = dateRange.Item1, End = dateRange.Item2 });
            return items;
        }

        public IEnumerable<RaptMaster> GetAllRReserveMasters()
        {
            var sql = $"SELECT * FROM {TableName} WHERE ObjectType = 2;";

            var items = Db.Query<RaptMaster>(sql);
            return items;
        }

        /// <summary>
        /// Here only Start must fall inside the range, so the same 8:00 to 9:30 row is left out of
        /// a 9:00 to 17:00 range, since Start 8:00 is before 9:00.
        /// </summary>
        public IEnumerable<RaptMaster> GetAllRReserveMasters(Tuple<DateTime, DateTime> dateRange)
        {
            var sql = $"SELECT * FROM {TableName}  WHERE Start >= @Start AND Start <= @End AND ObjectType = 2;";

            var items = Db.Query<RaptMaster>(sql, new { Start = dateRange.Item1, End = dateRange.Item2 });
            return items;
        }


        /// <summary>
        /// Deletes by RecurringId like Remove(int), but writes the value as a quoted literal.
        /// </summary>
        public void Delete(int recurringId)
        {
            var sql = $"DELETE FROM {TableName} WHERE RecurringId = '{recurringId}'";
            Db.Execute(sql);
        }


        /// <summary>
        /// Returns every row for the customer regardless of ObjectType, and an empty sequence when
        /// there are none.
        /// </summary>
        public IEnumerable<RaptMaster> GetCustomerRapts(int id)
        {
            var sql = $"SELECT * FROM {TableName} WHERE CustomerId = @CustomerId";

            var items = Db.Query<RaptMaster>(sql, new { CustomerId = id });
            return items;
        }


        /// <summary>
        /// Unfiltered read of the whole table, covering both ObjectType groups and any other value.
        /// </summary>
        public IEnumerable<RaptMaster> GetAllRapts()
        {
            var sql = $"SELECT * FROM {TableName}";
            return Db.Query<RaptMaster>(sql);
        }
    }
}
