using System.Collections.Generic;
using BelraVio.OutlookConnectUp.Common.Enums;

namespace BelraVio.OutlookConnectUp.AppModel
{
     /// <summary>
     /// Single weekdays, each a distinct power of two, Sunday = 1 up to Saturday = 64, so they can
     /// be OR-combined.
     /// </summary>
     public class RecurOn2
    {
        public IEnumerable<RecurrencePeriods> Collection { get; set; }

        public RecurOn2()
        {
            var temp = new List<RecurrencePeriods>
            {
                new RecurrencePeriods{ Name = "Sunday", Value = "sun" ,RecurrenceType=RecurrenceTypes.Week, OlkDayOfWeekMask=1 },
                new RecurrencePeriods { Name = "Monday" , Value = "mon", RecurrenceType = RecurrenceTypes.Week, OlkDayOfWeekMask = 2 },
                new RecurrencePeriods { Name = "Tuesday" , Value = "tue", RecurrenceType = RecurrenceTypes.Week, OlkDayOfWeekMask = 4 },
                new RecurrencePeriods { Name = "Wednesday" , Value = "wed", RecurrenceType = RecurrenceTypes.Week, OlkDayOfWeekMask = 8 },
                new RecurrencePeriods { Name = "Thursday" , Value = "thu", RecurrenceType = RecurrenceTypes.Week, OlkDayOfWeekMask = 16 },
                new RecurrencePeriods { Name = "Friday" , Value = "fri", RecurrenceType = RecurrenceTypes.Week, OlkDayOfWeekMask = 32 },
                new RecurrencePeriods { Name = "Saturday" , Value = "sat", RecurrenceType = RecurrenceTypes.Week, OlkDayOfWeekMask = 64 },
            };
            Collection = temp;
        }
    }
}
