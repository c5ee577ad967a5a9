/*
 * Holds one room of a client, with an internal name, a display name and an integer status.
 */
namespace BelraVio.OutlookConnectUp.DbModel
{
    public class TrackedRoom
    {
        public int Id { get; set; }

        public int ClientId { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public int Status { get; set; }
    }
}
