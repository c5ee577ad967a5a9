using System;
using BelraVio.OutlookConnectUp.ApiRepositories;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.DbRepositories;

namespace BelraVio.OutlookConnectUp.Controllers
{
    /// <summary>
    /// Mirrors the rooms of the session locations into the local rooms table.
    /// </summary>
    public class RoomsController
    {
        public void Sync()
        {
            try
            {
                var config = ConfigContext.ReadConfiguration();
                var response = Api.Services.Rooms.GetAllRooms(config.EmployeeId);
                // A failed call keeps the stored rooms.
                if (response == null || response.ResponseObject == null)
                    throw new Exception("Error Getting Rooms");

                Db.Tables.TrackedRooms.ClearRooms();
                foreach (var room in response.ResponseObject)
                {
                    Db.Tables.TrackedRooms.AddRoom(room);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }
    }
}
