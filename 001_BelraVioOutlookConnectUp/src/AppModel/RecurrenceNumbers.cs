using BelraVio.OutlookConnectUp.Common.Enums;

namespace BelraVio.OutlookConnectUp.AppModel
{
    /// <summary>
    /// One recurrence interval or ordinal option. Name is the display text and Value the lowercase
    /// key.
    /// </summary>
    public class RecurrenceNumbers
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public int Number { get; set; }
        public RecurAtTypes RecurAtType { get; set; }
        //postion in the array of individaul values recurence will fall on , poistion is based on month and its recurence
        public int Interval { set; get; }
    }
}
