using BelraVio.OutlookConnectUp.Common.Enums;

namespace BelraVio.OutlookConnectUp.AppModel
{
    /// <summary>
    /// A period option. OlkDayOfWeekMask is zero when no weekdays apply.
    /// </summary>
    public class RecurrencePeriods
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public RecurrenceTypes RecurrenceType { get; set; }

        public int OlkDayOfWeekMask { get; set; }
    }
}
