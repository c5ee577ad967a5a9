/*
 * Holds a room's id, client id, name, display name and numeric status.
 */
namespace BelraVio.OutlookConnectUp.Dtos
{
    public class RoomsDto
    {
        public int Id { get; set; }

        public int ClientId { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public int Status { get; set; }
    }
}
