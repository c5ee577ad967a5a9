namespace BelraVio.OutlookConnectUp.Common.Enums
{
   /// <summary>
   /// Name constants used when building recurrence choices.
   /// </summary>
   public static class EveryOnTypes
    {
       public static string Day { get { return "Day"; } }
    }
}
