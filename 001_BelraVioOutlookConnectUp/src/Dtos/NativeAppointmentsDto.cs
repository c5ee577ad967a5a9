/*
 * Describes an appointment kept on the native side: its Outlook id, client, master and employee
 * ids, calendar name, privacy flag and sync status. Timestamps and sync status are strings, so
 * callers parse them.
 */
namespace BelraVio.OutlookConnectUp.Dtos
{
    public class NativeAppointmentsDto
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public string StartTimestamp { get; set; }
        public string EndTimestamp { get; set; }
        public bool IsPrivate { get; set; }
        public string OutlookId { get; set; }
        public int ClientMasterId { get; set; }
        public int EmployeeId { get; set; }
        public int ClientId { get; set; }
        public string CalendarName { get; set; }
        public string SyncStatus { get; set; }
    }
}
