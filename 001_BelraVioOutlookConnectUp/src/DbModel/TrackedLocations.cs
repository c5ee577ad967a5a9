/*
 * Holds a named location for a client along with its client master id.
 */
namespace BelraVio.OutlookConnectUp.DbModel
{
    public class TrackedLocations
    {
        public int Id { get; set; }

        public string LocationName { get; set; }

        public int ClientId { get; set; }

        public int ClientMasterId { get; set; }
    }
}
