/*
 * Holds one unsynced item: its kind, start date, subject, action type and problems, all as strings
 * apart from the id.
 */
using System;

namespace BelraVio.OutlookConnectUp.Dtos
{
    public class UnSyncItemDto
    {
        public Int32 UnSyncItemId { get; set; }
        public string AppointmentReserve { get; set; }
        public string StartDate { get; set; }
        public string SubjectReason { get; set; }
        public string ActionType { get; set; }
        public string Problems { get; set; }
        
    }
}
