/*
 * Links one extra service id to a tracked appointment by id.
 */
namespace BelraVio.OutlookConnectUp.DbModel
{
    public class TrackedAddonService
    {
        public int Id { get; set; }
        public int TrackedAppointmentId { get; set; }
        public int ServiceId { get; set; }
    }
}
