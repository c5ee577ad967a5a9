/*
 * Holds the room-to-service link rows of TrackedRoomServices, each pairing a RoomId with a
 * ServiceId under a ClientId. It can read every link, insert one, or delete them all. Errors are
 * logged through ErrorLog.LogTheError and surface as null, false or nothing.
 */
using System;
using System.Collections.Generic;
using Dapper;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;

namespace BelraVio.OutlookConnectUp.DbRepositories
{
    public class TrackedRoomServicesRepository : DbBaseRepository
    {
        private const string TableName = "TrackedRoomServices";
        public IEnumerable<TrackedRoomService> GetAllRoomServices()
        {
            try
            {
                string query =string.Format("SELECT * from {0}",TableName);
                var r = Db.Query<TrackedRoomService>(query);

                return r;

            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        public bool AddRoomService(RoomServicesDto roomServicesDto)
        {
            try
            {
                // Every column, Id included, comes from the DTO, so the caller supplies the key.
                string insertQuery =string.Format("INSERT INTO {0}(Id,ClientId,ServiceId,RoomId) Values(@Id,@ClientId,@ServiceId,@RoomId)",TableName);

                var rows = Db.Execute(insertQuery, roomServicesDto);

                return rows > 0;

            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                return false;
            }
        }

        public void ClearRoomServices()
        {
            try
            {
                // No WHERE clause: every link row is deleted whatever its ClientId.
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
