namespace BelraVio.OutlookConnectUp.Common.Enums
{
   /// <summary>
   /// Text constant for the "Every" recurrence choice.
   /// </summary>
   public static class EveryTypes
    {

       public static string Every { get { return "Every"; } }
    }
}
