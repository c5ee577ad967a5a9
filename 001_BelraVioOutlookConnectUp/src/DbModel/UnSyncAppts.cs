using System;
using System.Collections.Generic;
using BelraVio.OutlookConnectUp.Common.Enums;

namespace BelraVio.OutlookConnectUp.DbModel
{
    /// <summary>
    /// Appointment change that could not reach the booking service, queued in UnSyncItemsPool
    /// for a retry. Type is the action to repeat; ErrorText and ErrorCode hold the service's
    /// answer. The same shape is kept for private appointments in PrivateAppointments.
    /// </summary>
    public class UnSyncAppts
    {
        public int Id { get; set; }
        public int ClientId { get; set; }
        public int Services { get; set; }
        public int ClientMasterId { get; set; }
        public int EmployeeId { get; set; }
        public int CustomerId { get; set; }
        public int NumberInGroup { get; set; }
        public string StartTimestamp { get; set; }
        public string EndTimestamp { get; set; }
        public int StatusId { get; set; }
        public TrackAppointmentTypes TrackAppointmentType { get; set; }
        public string OutlookId { get; set; }
        public string Subject { get; set; }
        public string CustomerNotes { get; set; }
        public string ReserveDescription { get; set; }
        public ActionTypes Type { get; set; }
        public bool IsPrivate { get; set; }
        public DateTime DateCreated { get; set; }
        public string ErrorText { get; set; }
        public int ErrorCode { get; set; }
        public string PONumber { get; set; }
        public string VehicleOther { get; set; }
        public string VIN { get; set; }
        public string Odometer { get; set; }
        public string DealerName { get; set; }
        public string DealerAddress { get; set; }
        public string SalvageReason { get; set; }
        public string CertNumber { get; set; }
        public List<TrackedAddonService> TrackedAddonServices { get; set; }
    }
}
