using System;
using System.Collections.Generic;
using BelraVio.OutlookConnectUp.Common.Enums;

namespace BelraVio.OutlookConnectUp.DbModel
{
    /// <summary>
    /// Appointment or reserve tracked locally, linking the Outlook item (OutlookId) to the
    /// booking-service record (ApiId). Occurrences of a series carry the series id in
    /// RecurringApId; single items keep 0 there. Start and end are kept as API timestamp strings.
    /// </summary>
    public class TrackedAppointment
    {
        public int Id { get; set; }
        public string OutlookId { get; set; }
        public int ApiId { get; set; }
        public int RecurringApId { get; set; }
        public TrackAppointmentTypes TrackAppointmentType { get; set; }
        public bool IsRecurring { get; set; }
        public bool IsPrivate { get; set; }
        public int ClientId { get; set; }
        public int Services { get; set; }
        public int ClientMasterId { get; set; }
        public int EmployeeId { get; set; }
        public int CustomerId { get; set; }
        public int NumberInGroup { get; set; }
        public string StartTimestamp { get; set; }
        public string EndTimestamp { get; set; }
        public int StatusId { get; set; }
        public string CustomerNotes { get; set; }
        public string EmployeeNotes { get; set; }
        public string Subject { get; set; }
        public string Reason { get; set; }
        public DateTime LastUpdatedTimestamp { get; set; }
        public string PONumber { get; set; }
        public int VehicleMakeId { get; set; }
        public int VehicleModelId { get; set; }
        public string ModelYear { get; set; }
        public string VehicleOther { get; set; }
        public string VIN { get; set; }
        public string Odometer { get; set; }
        public string DealerName { get; set; }
        public string DealerAddress { get; set; }
        public string SalvageReason { get; set; }
        public string CertNumber { get; set; }
        public bool SyncIsInProgress { get; set; }
        public int RoomId { get; set; }
        public string RecurrenceRule { get; set; }
        public string CalendarName { get; set; }
        public int TrackedAddonServicesId { get; set; }
        public RecurringObjectTypes ObjectType { get; set; }
        public List<TrackedAddonService> TrackedAddonServices { get; set; }

        /// <summary>
        /// Starts with an empty add-on list so callers can add items without a null check.
        /// </summary>
        public TrackedAppointment()
        {
            TrackedAddonServices = new List<TrackedAddonService>();
        }
    }
}
