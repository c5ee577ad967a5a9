/*
 * Holds a plain snapshot of Outlook appointment fields as simple properties: entry id, subject,
 * body, start and end, recurrence flag, attendees, categories, sensitivity, name and busy status.
 * Only Sensitivity keeps an Outlook type, and busy status is a plain string.
 */
using System;
using BelraVio.OutlookConnectUp.Common.Enums;
using Microsoft.Office.Interop.Outlook;
using Attachment = Microsoft.Office.Interop.Outlook.Attachment;

namespace BelraVio.OutlookConnectUp.Dtos
{
    public class MockAppointmentItem
    {
        public string EntryId { get; set; }
        public string Body { get; set; }
        public string Subject { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public bool IsRecurring { get; set; }
        public OpenApponintmentTypes ItemType { get; set; }
        public string RequiredAttendies { get; set; }
        public string Categories { get; set; }
        public OlSensitivity Sensitivity { get; set; }
        public string Name { get; set; }
        public string BusyStatus { get; set; }
    }
}
