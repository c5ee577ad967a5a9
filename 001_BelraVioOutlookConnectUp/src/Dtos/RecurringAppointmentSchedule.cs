/*
 * Recurrence window and rule, all kept as raw strings with no date parsing.
 */
using Newtonsoft.Json;

namespace BelraVio.OutlookConnectUp.Dtos
{
    public class RecurringAppointmentSchedule
    {
        public string startDate { get; set; }
        public string endDate { get; set; }
        public string recurrenceRule { get; set; }
    }
}
