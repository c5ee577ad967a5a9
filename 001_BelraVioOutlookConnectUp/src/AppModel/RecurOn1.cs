using System.Collections.Generic;
using BelraVio.OutlookConnectUp.Common.Enums;

namespace BelraVio.OutlookConnectUp.AppModel
{
   /// <summary>
   /// Period choices. The day-combination masks are sums of the bit values in RecurOn2, for example
   /// Mon, Wed and Fri give 2 + 8 + 32 = 42.
   /// </summary>
   public class RecurOn1
    {
        public IEnumerable<RecurrencePeriods> Collection { get; set; }

        public RecurOn1()
        {
            var temp = new List<RecurrencePeriods>
            {
                new RecurrencePeriods{ Name = "Day", Value = "day" ,RecurrenceType=RecurrenceTypes.Week, OlkDayOfWeekMask=127 },
                new RecurrencePeriods{ Name = "Week", Value = "week",RecurrenceType=RecurrenceTypes.Week},
                new RecurrencePeriods{Name = "Month", Value = "month",RecurrenceType=RecurrenceTypes.Month},
                new RecurrencePeriods{Name = "Year", Value = "year",RecurrenceType=RecurrenceTypes.Year},
                new RecurrencePeriods{ Name = "Mon,Wed,Fri", Value = "mon,wed,fri",RecurrenceType=RecurrenceTypes.Week, OlkDayOfWeekMask=42},
                new RecurrencePeriods{ Name = "Mon,Tue", Value = "mon,tue",RecurrenceType=RecurrenceTypes.Week, OlkDayOfWeekMask=6},
                new RecurrencePeriods{ Name = "Mon,Wed", Value = "mon,wed",RecurrenceType=RecurrenceTypes.Week, OlkDayOfWeekMask=10},
                new RecurrencePeriods{ Name = "Mon,Thu", Value = "mon,thu",RecurrenceType=RecurrenceTypes.Week, OlkDayOfWeekMask=18},
                new RecurrencePeriods{ Name = "Tue,Thu", Value = "tue,thu",RecurrenceType=RecurrenceTypes.Week, OlkDayOfWeekMask=20},
                new RecurrencePeriods{ Name = "Tue,Fri", Value = "tue,fri",RecurrenceType=RecurrenceTypes.Week, OlkDayOfWeekMask=36},
                new RecurrencePeriods{ Name = "Tue,Wed", Value = "tue,wed",RecurrenceType=RecurrenceTypes.Week, OlkDayOfWeekMask=12},
                new RecurrencePeriods{ Name = "Tue,Thu,Sat", Value = "tue,thu,sat",RecurrenceType=RecurrenceTypes.Week, OlkDayOfWeekMask=84},
                new RecurrencePeriods{ Name = "Tue,Thu,Sun", Value = "tue,thu,sun",RecurrenceType=RecurrenceTypes.Week, OlkDayOfWeekMask=21},
                new RecurrencePeriods{ Name = "Wed,Fri", Value = "wed,fri",RecurrenceType=RecurrenceTypes.Week, OlkDayOfWeekMask=40},
                new RecurrencePeriods{ Name = "Monday to Friday", Value = "mon,tue,wed,thu,fri",RecurrenceType=RecurrenceTypes.Week, OlkDayOfWeekMask=62},
            };
            Collection = temp;
        }
    }
}
