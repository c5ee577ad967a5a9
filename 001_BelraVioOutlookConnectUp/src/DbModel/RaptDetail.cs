/*
 * Holds one detail record linked to its master through RaptMasterEntryId, carrying its own
 * subject, body, status and ownership ids (client, client master, employee, customer) plus an
 * Exception flag. Start and End are strings here, not DateTime, so callers parse and format them.
 */
using BelraVio.OutlookConnectUp.Common.Enums;
using System;
using System.Collections.Generic;

namespace BelraVio.OutlookConnectUp.DbModel
{
    public class RaptDetail
    {
        public int Id { get; set; }
        public string RaptMasterEntryId { get; set; }
        public bool Exception { get; set; }
        public string Start { get; set; }
        public string End { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public int PropertyId { get; set; }
        public RecurringObjectTypes ObjectType { get; set; }
        public int APId { get; set; }
        public int RecurringId { get; set; }
        public List<TrackedAddonService> TrackedAddonServices { get; set; }
        public int Services { get; set; }
        public int ClientId { get; set; }
        public int ClientMasterId { get; set; }
        public int EmployeeId { get; set; }
        public int CustomerId { get; set; }
        public int NumberInGroup { get; set; }
        public int StatusId { get; set; }

        /// <summary>
        /// Starts TrackedAddonServices as an empty list so callers can add to it or loop over it
        /// without a null check.
        /// </summary>
        public RaptDetail()
        {
            TrackedAddonServices = new List<TrackedAddonService>();
        }
    }
}
