using System.Collections.Generic;

namespace BelraVio.OutlookConnectUp.AppModel
{
   /// <summary>
   /// Interval choices from "Every" through "Every Eighth". Number is the repeat interval, from 1
   /// to 8.
   /// </summary>
   public class RecurAt1
    {
        public IEnumerable<RecurrenceNumbers> Collection { get; set; } 

        public RecurAt1()
        {
            var temp = new List<RecurrenceNumbers>
            {
               new RecurrenceNumbers { Name = "Every", Value="every",Number=1,RecurAtType= Common.Enums.RecurAtTypes.Every},
               new RecurrenceNumbers { Name = "Every Other", Value="every other",Number=2,RecurAtType= Common.Enums.RecurAtTypes.Every},
               new RecurrenceNumbers { Name = "Every Third", Value="every third",Number=3,RecurAtType= Common.Enums.RecurAtTypes.Every},
               new RecurrenceNumbers { Name = "Every Fourth", Value="every fourth",Number=4,RecurAtType= Common.Enums.RecurAtTypes.Every},
               new RecurrenceNumbers { Name = "Every Fifth", Value="every fifth",Number=5,RecurAtType= Common.Enums.RecurAtTypes.Every},
               new RecurrenceNumbers { Name = "Every Sixth", Value="every sixth",Number=6,RecurAtType= Common.Enums.RecurAtTypes.Every},
               new RecurrenceNumbers { Name = "Every Seventh", Value="every sevent",Number=7,RecurAtType= Common.Enums.RecurAtTypes.Every},
               new RecurrenceNumbers { Name = "Every Eighth", Value="every eighth",Number=8,RecurAtType= Common.Enums.RecurAtTypes.Every}

            };

            Collection = temp;
        }
    
    }
}
