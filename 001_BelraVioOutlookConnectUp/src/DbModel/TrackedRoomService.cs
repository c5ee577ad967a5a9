/*
 * Links a service to a room within one client, using ids only.
 */
namespace BelraVio.OutlookConnectUp.DbModel
{
    public class TrackedRoomService
    {
        public int Id { get; set; }

        public int ClientId { get; set; }

        public int ServiceId { get; set; }

        public int RoomId { get; set; }
    }
}
