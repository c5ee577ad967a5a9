/*
 * Links one extra service id to a tracked recurring record by id.
 */
namespace BelraVio.OutlookConnectUp.DbModel
{
    public class RaptMasterAddonServices
    {
        public int Id { get; set; }
        public int TrackedRecurringId { get; set; }
        public int ServiceId { get; set; }
    }
}
