using System;
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.ApiRepositories;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.DbRepositories;
using BelraVio.OutlookConnectUp.Dtos;

namespace BelraVio.OutlookConnectUp.Controllers
{
    /// <summary>
    /// Mirrors which room serves which service into the local room services table.
    /// </summary>
    public class RoomServicesController
    {
        public void Sync()
        {
            try
            {
                var config = ConfigContext.ReadConfiguration();
                var roomServices = new List<RoomServicesDto>();
                var page = 0;
                int pageCount;
                // Pages of 100 are read until a shorter one comes back.
                do
                {
                    var response = Api.Services.RoomServices.GetAllRoomServices(config.EmployeeId, page);
                    if (response == null || response.ResponseObject == null)
                        throw new Exception("Error Getting Room Services");
                    roomServices.AddRange(response.ResponseObject);
                    pageCount = response.ResponseObject.Count();
                    page++;
                } while (pageCount >= 100);

                // The table is replaced only after every page has been read.
                Db.Tables.TrackedRoomServices.ClearRoomServices();
                foreach (var roomService in roomServices)
                {
                    Db.Tables.TrackedRoomServices.AddRoomService(roomService);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }
    }
}
