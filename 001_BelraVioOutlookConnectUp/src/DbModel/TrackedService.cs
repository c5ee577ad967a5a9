namespace BelraVio.OutlookConnectUp.DbModel
{
    /// <summary>
    /// Service tracked locally for a client. TypeId tells services (1), add-ons (2) and events
    /// (3) apart.
    /// </summary>
    public class TrackedService
    {
        public int Id { get; set; }

        public int ClientId { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public int Duration { get; set; }

        public int TypeId { get; set; }
    }
}
