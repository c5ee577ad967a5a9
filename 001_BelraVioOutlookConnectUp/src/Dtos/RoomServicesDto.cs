/*
 * Links a service to a room; RoomId is a string while the other ids are ints.
 */
namespace BelraVio.OutlookConnectUp.Dtos
{
    public class RoomServicesDto
    {
        public int Id { get; set; }

        public int ClientId { get; set; }

        public int ServiceId { get; set; }

        public string RoomId { get; set; }
    }
}
