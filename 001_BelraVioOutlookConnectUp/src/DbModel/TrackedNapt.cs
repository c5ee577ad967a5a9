/*
 * Holds one tracked item with a subject or reason, start and end times, an API id and an Outlook
 * id, flags for synced and private, a calendar name and a text sync status.
 */
using System;

namespace BelraVio.OutlookConnectUp.DbModel
{
    public class TrackedNapt
    {
        public int Id { get; set; }
        public string SubjectReason { get; set; }
        public DateTime StartTimeStamp { get; set; }
        public DateTime EndTimeStamp { get; set; }
        public int ApiId { get; set; }
        public string OutlookId { get; set; }
        public bool Synced { get; set; }
        public bool IsPrivate { get; set; }
        public string CalendarName { get; set; }
        public string SyncAppStatus { get; set; }
    }
}
