/*
 * Reads and writes rows of the TrackedRooms table through Dapper on the inherited Db member.
 * GetAllRooms returns active rooms that have at least one service linked through
 * TrackedRoomServices. The other methods fetch by Id, insert, update, or clear the table. Failures
 * are logged through ErrorLog.LogTheError and reported as null or false.
 */
using System;
using System.Collections.Generic;
using Dapper;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;

namespace BelraVio.OutlookConnectUp.DbRepositories
{
    public class TrackedRoomsRespository : DbBaseRepository
    {
        private const string TableName = "TrackedRooms";
        public IEnumerable<TrackedRoom> GetAllRooms()
        {
            try
            {

                // Example: room 5 linked to services 10 and 11 produces two joined rows, which
                // DISTINCT reduces to one. A room with Status 0, no link, or a link to a ServiceId
                // missing from TrackedServices is left out.
                string q =
                    string.Format(
                        "SELECT DISTINCT tr.Id, tr.ClientId,tr.Name,tr.DisplayName,tr.Status FROM TrackedRoomServices trs INNER JOIN {0} tr on trs.RoomId=tr.Id INNER JOIN TrackedServices ts on ts.Id = trs.ServiceId WHERE tr.Status = 1",TableName);

                var r = Db.Query<TrackedRoom>(q);

                return r;
            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }
        /// <summary>
        /// Returns a sequence rather than one room; no matching Id gives an empty sequence, while a
        /// failure gives null.
        /// </summary>
        public IEnumerable<TrackedRoom> GetRoomById(int roomId)
        {
            try
            {
                string query =string.Format("SELECT * FROM {0} WHERE Id = @Id",TableName);
                var r = Db.Query<TrackedRoom>(query, new { Id = roomId });

                return r;
            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        public bool AddRoom(RoomsDto roomsDto)
        {
            try
            {
                string insertQuery =string.Format("INSERT INTO {0}(Id,ClientId,Name,DisplayName,Status) Values(@Id,@ClientId,@Name,@DisplayName,@Status)",TableName);

                var rows = Db.Execute(insertQuery, roomsDto);

                return rows > 0;

            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                return false;
            }
        }

        public bool UpdateRoom(RoomsDto roomsDto)
        {
            try
            {
                // The key stays as it was because Id is set to the value it is matched on.
                string insertQuery =string.Format("UPDATE {0} SET Id=@Id,ClientId=@ClientId,Name=@Name,DisplayName=@DisplayName,Status=@Status WHERE Id=@Id",TableName);

                var rows = Db.Execute(insertQuery, roomsDto);

                return rows > 0;
            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                return false;
            }
        }

        public void ClearRooms()
        {
            try
            {
                // Deletes every room row, not only inactive ones.
                string query =string.Format("DELETE FROM {0}",TableName);
                Db.Execute(query);
            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
            }
        }


    }
}
