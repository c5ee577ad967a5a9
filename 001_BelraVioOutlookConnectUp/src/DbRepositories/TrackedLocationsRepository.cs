/*
 * Keeps a local copy of client locations and their time zones in the TrackedLocations table and
 * returns them as LocationsDto objects through Dapper. Add flattens the DTO's nested time zone
 * object into three columns, while Update writes only the id and name columns. Lookups by location
 * use the ClientID column, and the list queries build a display name of the form "Name (TimeZone -
 * OffSet)". Failures are logged and turned into false, null or a fallback string. RemoveRange and
 * RemoveAll open and close the shared connection themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Common;

namespace BelraVio.OutlookConnectUp.DbRepositories
{
    public class TrackedLocationsRepository : DbBaseRepository
    {
        private const string TableName = "TrackedLocations";
        /// <summary>
        /// Add location
        /// </summary>
        /// <param name="location"></param>
        public bool Add(LocationsDto location)
        {
            try
            {
                var sql = string.Format("INSERT INTO {0}(Id,ClientID,LocationName,ClientMasterId,TimeZoneId,TimeZone,OffSet) VALUES(@Id,@ClientID,@LocationName,@ClientMasterId,@TimeZoneId,@TimeZone,@OffSet)", TableName);

                // Properties are copied by hand because the time zone values sit on
                // location.timeZoneObject. If that object is null, the property access throws, the
                // exception is logged and Add returns false.
                var affectedRows = Db.Execute(sql, new
                {
                    Id = location.Id,
                    ClientID=location.clientID,
                    LocationName=location.LocationName,
                    ClientMasterId=location.clientMasterId,
                    TimeZoneId=location.timeZoneObject.Id,
                    TimeZone=location.timeZoneObject.timeZone,
                    OffSet=location.timeZoneObject.offset
                });
                return affectedRows > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Update location
        /// </summary>
        /// <param name="location"></param>
        public bool Update(LocationsDto location)
        {
            try
            {
                // The DTO is passed directly, so only ClientID, LocationName and ClientMasterId
                // change. TimeZoneId, TimeZone and OffSet keep the values written by Add, and Id
                // is assigned its own value, so the key stays the same.
                var sql = string.Format("UPDATE {0} SET ClientID =@ClientID,LocationName =@LocationName,Id=@Id, ClientMasterId = @ClientMasterId WHERE Id =@Id;", TableName);
                var affectedRows = Db.Execute(sql, location);
                return affectedRows > 0;

            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Get Item based on ClientID
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public LocationsDto GetItem(int id)
        {
            try
            {
                // The id argument is matched against the ClientID column, not the Id column.
                var sql = string.Format("SELECT * FROM {0} WHERE ClientID = @Id", TableName);
                var items = Db.Query<LocationsDto>(sql, new { Id = id }, buffered: true);
                return items.FirstOrDefault();
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        /// <summary>
        /// Get first Item
        /// </summary>
        /// <returns></returns>
        public LocationsDto GetFirstItem()
        {
            try
            {
               
                // LIMIT 0,1 skips no rows and takes one. Without ORDER BY the database may return
                // any row, and an empty table gives null.
                var sql = string.Format("SELECT * FROM {0} LIMIT 0,1", TableName);
                var items = Db.Query<LocationsDto>(sql,  buffered: true);
                return items.FirstOrDefault();
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }
        public string GetTimeZoneOffSetForTheLocation(int locationId)
        {
            try
            {
                var sql = string.Format("SELECT OffSet FROM {0} WHERE ClientID=@ClientID", TableName);
                // OffSet comes back as text. A stored value such as "+05:30" is returned
                // unchanged, and a missing location gives an empty string because Convert.ToString
                // turns null into "". Only a failure gives the fallback "0".
                var offSetVal = Convert.ToString(Db.ExecuteScalar(sql, new { ClientID=locationId }));
                return offSetVal;
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return "0";
            }
        }
        /// <summary>
        /// Get all tracked locations
        /// </summary>
        /// <returns></returns>
        public IEnumerable<LocationsDto> GetAll()
        {
            try
            {
                var sql = string.Format("SELECT * FROM {0}", TableName);
                var items = Db.Query<LocationsDto>(sql, buffered: true);
                return items;
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        public IEnumerable<LocationsDto> GetAssignedLocations()
        {
            try
            {
                // Lists only locations with at least one TrackedServices row of TypeId 1, once
                // each because of DISTINCT. Only ClientID and the built LocationName are selected,
                // so the other LocationsDto properties keep their defaults. For example, "North"
                // with time zone "UTC" and offset "+00:00" gives "North (UTC - +00:00)". In SQLite
                // a NULL time zone or offset makes the whole name NULL.
                var sql = string.Format("Select distinct l.ClientID, l.LocationName|| ' (' || l.TimeZone || ' - '||l.OffSet ||')' AS LocationName from {0} l inner join TrackedServices s on l.ClientID=s.ClientId where s.TypeId=1", TableName);
                var items = Db.Query<LocationsDto>(sql, buffered: true);
                return items;
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }
        public IEnumerable<LocationsDto> GetAllLocationsWithTimeZones()
        {
            try
            {
                // Same display name as GetAssignedLocations, but for every tracked location, with
                // no service filter.
                var sql = string.Format("SELECT DISTINCT ClientID, LocationName|| ' (' || TimeZone || ' - '||OffSet ||')' AS LocationName FROM {0}", TableName);
                var items = Db.Query<LocationsDto>(sql, buffered: true);
                return items;
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        /// <summary>
        /// To Remove a range of TrackedLocations
        /// </summary>
        /// <param name="unTrackIds"></param>
        public void RemoveRange(List<int> unTrackIds)
        {
            try
            {
                // BeginTransaction needs an open connection. The connection is closed after the
                // commit below, or in the catch when a delete fails.
                Db.Open();
                using (var transaction = Db.BeginTransaction())
                {
                    foreach (var item in unTrackIds)
                    {
                        var sql = string.Format("DELETE FROM {0} WHERE Id = @Id", TableName);
                        Db.Execute(sql, new { Id = item });
                    }

                    transaction.Commit();
                }

                Db.Close();
            }
            catch (Exception exception)
            {
                Db.Close();
                ErrorLog.LogTheError(exception);
            }
        }

        /// <summary>
        /// To Remove all TrackedLocations
        /// </summary>
        public void RemoveAll()
        {
            try
            {
                // Deletes every row in the table. The connection is opened first because
                // BeginTransaction requires it.
                Db.Open();
                using (var transaction = Db.BeginTransaction())
                {
                  
                    var sql = string.Format("DELETE FROM {0}", TableName);
                    Db.Execute(sql);
                    transaction.Commit();
                }

                // Closed by the catch when an exception occurs before this line.
                Db.Close();
            }
            catch (Exception exception)
            {
                Db.Close();
                ErrorLog.LogTheError(exception);
               
            }
        }

    }
}
