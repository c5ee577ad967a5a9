using System;
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.ApiRepositories;
using BelraVio.OutlookConnectUp.DbRepositories;
using BelraVio.OutlookConnectUp.Dtos;

namespace BelraVio.OutlookConnectUp.Controllers
{
    /// <summary>
    /// Open time slots come from the service's appointment grid; the rooms that can host a
    /// service come from the local rooms and room services tables.
    /// </summary>
    public class AppointmentGridController
    {
        /// <summary>
        /// Null when the service could not be asked.
        /// </summary>
        public IEnumerable<TimeSlotsDto> GetAvailableTimeSlots(int[] serviceIds, DateTime start, DateTime end, int locationId)
        {
            return Api.Services.AppointmentsGrid.GetAvailableTimeSlots(serviceIds, start, end, locationId);
        }

        public IEnumerable<TimeSlotsDto> GetAvailableTimeSlots(DateTime start, DateTime end, int locationId)
        {
            return Api.Services.AppointmentsGrid.GetAvailableTimeSlots(start, end, locationId);
        }

        /// <summary>
        /// Active rooms of the location that offer the service. The result is a list, so it can
        /// be bound as a combo box data source.
        /// </summary>
        public IEnumerable<RoomsData> GetAvailableRooms(int serviceId, int locationId)
        {
            return GetRoomsOffering(new[] { serviceId }, locationId);
        }

        /// <summary>
        /// Active rooms of the location that offer every add-on in addonIds, a comma-separated
        /// list of service ids such as "12,15".
        /// </summary>
        public IEnumerable<RoomsData> GetAvailableRoomsByAddons(string addonIds, int locationId)
        {
            var ids = addonIds.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => Convert.ToInt32(x.Trim())).ToArray();
            return GetRoomsOffering(ids, locationId);
        }

        private static List<RoomsData> GetRoomsOffering(int[] serviceIds, int locationId)
        {
            var rooms = Db.Tables.TrackedRooms.GetAllRooms() ?? Enumerable.Empty<DbModel.TrackedRoom>();
            var roomServices = (Db.Tables.TrackedRoomServices.GetAllRoomServices() ?? Enumerable.Empty<DbModel.TrackedRoomService>()).ToList();
            return rooms
                .Where(room => room.ClientId == locationId &&
                               serviceIds.All(serviceId => roomServices.Any(rs => rs.RoomId == room.Id && rs.ServiceId == serviceId)))
                .Select(room => new RoomsData { Id = room.Id, DisplayName = room.DisplayName })
                .ToList();
        }
    }
}
