/*
 * Carries one recurring record: its ownership ids (client, client master, customer, employee),
 * room, start and end times, recurrence settings, status, cost and a group of vehicle and dealer
 * fields. Start and End are DateTime, while RecurAt, RecurOn, RecurEnd, RecurrenceRule and
 * LastUpdatedTimestamp stay strings that callers must parse and format themselves. Status comes
 * both as the text Status and as the ids statusId and DefaultStatusId. Extra services hang off
 * TrackedAddonServices, each entry pointing back through its TrackedRecurringId.
 */
using System;
using System.Collections.Generic;
using BelraVio.OutlookConnectUp.Common.Enums;

namespace BelraVio.OutlookConnectUp.DbModel
{
    public class RaptMaster
    {
        public int Id { get; set; }
        public int RecurringId { get; set; }
        public string EntryId { get; set; }
        public int ClientId { get; set; }
        public int CustomerId { get; set; }
        public int EmployeeId { get; set; }
        public int ClientMasterId { get; set; }
        public int Services { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public int RoomId { get; set; }
        public string RecurAt { get; set; }
        public string RecurOn { get; set; }
        public string RecurEnd { get; set; }
        public string RecurrenceRule { get; set; }
        public string CalendarName { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public int NumberInGroup { get; set; }
        public string Status { get; set; }
        public int statusId { get; set; }
        public int DefaultStatusId { get; set; }
        public string Override { get; set; }
        public int Cost { get; set; }
        public bool IsEndless { get; set; }
        public bool MarkedForRevision { get; set; }
        public string LastUpdatedTimestamp { get; set; }
        public RecurringObjectTypes ObjectType { get; set; }
        public List<RaptMasterAddonServices> TrackedAddonServices { get; set; }
        public string PONumber { get; set; }
        public string ConfirmationNumber { get; set; }
        public int VehicleMakeId { get; set; }
        public string ModelYear { get; set; }
        public string VehicleOther { get; set; }
        public string VIN { get; set; }
        public string Odometer { get; set; }
        public string DealerName { get; set; }
        public string DealerAddress { get; set; }
        public string SalvageReason { get; set; }
        public string CertNumber { get; set; }

        /// <summary>
        /// Fills TrackedAddonServices with an empty list so a record built without services is
        /// never left holding a null list.
        /// </summary>
        public RaptMaster()
        {
            TrackedAddonServices = new List<RaptMasterAddonServices>();
        }
    }
}
