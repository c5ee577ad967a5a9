using System.Collections.Generic;

namespace BelraVio.OutlookConnectUp.AppModel
{
 /// <summary>
 /// Ordinal choices for monthly and yearly patterns. "Last" takes Number 5, following after
 /// "Fourth".
 /// </summary>
 public class RecurAt2
 {
    public IEnumerable<RecurrenceNumbers> Collection { get; set; }

        public RecurAt2()
        {
            var temp = new List<RecurrenceNumbers>
            {
              
               new RecurrenceNumbers { Name = "First", Value="first",Number=1, RecurAtType= Common.Enums.RecurAtTypes.Number},
               new RecurrenceNumbers { Name = "Second", Value="second" ,Number=2,RecurAtType= Common.Enums.RecurAtTypes.Number},
               new RecurrenceNumbers { Name = "Third", Value="third",Number=3,RecurAtType= Common.Enums.RecurAtTypes.Number},
               new RecurrenceNumbers { Name = "Fourth", Value="fourth",Number=4,RecurAtType= Common.Enums.RecurAtTypes.Number},
               new RecurrenceNumbers { Name = "Last", Value="last",Number=5,RecurAtType= Common.Enums.RecurAtTypes.Number}

            };
            Collection = temp;
        }
    
 }
}
