/*
 * Turns display strings such as "30 Days", "15 Minutes" or AM/PM clock times into numbers,
 * including a 24-hour hour of day.
 */
using System;
using System.Text.RegularExpressions;

namespace BelraVio.OutlookConnectUp.Extensions
{
  public static class IntegerExtensions
  {
      /// <summary>
      /// Removes " Days" case-sensitively and parses the rest, so "30 Days" gives 30; any other
      /// leftover text throws FormatException.
      /// </summary>
      public static int ToLimitDayNumber(this string value)
      {
          return Convert.ToInt32(value.Replace(" Days", ""));
      }

      public static int ToSyncFrecuencyNumber(this string value)
      {
          return Convert.ToInt32(value.Replace(" Minutes", ""));
      }

      public static int ToInt32(this object value)
      {
          return Convert.ToInt32(value);
      }

      /// <summary>
      /// Keeps only digits: "10:00 AM" gives "1000", cut to "10"; "9:00 AM" gives "900" with zeros
      /// removed to "9"; an all-zero "000" maps to "12".
      /// </summary>
      public static string GetIntValueOnString(this string value)
      {
          var numberValue = Regex.Replace(value, @"[^\d]", string.Empty);
          if (numberValue != "000")
          {
              return numberValue.Length==4?numberValue.Remove(2,2):numberValue.Replace("0","");
          }
          return "12";
      }

      /// <summary>
      /// A "P" in the text marks PM: "3:00 PM" gives 15 while 12 PM stays 12; without it 12 becomes
      /// 0, so "12:00 AM" is hour 0.
      /// </summary>
      public static int GetAbsoluteTimeValue(this string value)
      {
          int convertedTime;
          if (value.Contains("P"))
          {
              convertedTime = GetIntValueOnString(value).ToInt32();
              convertedTime = convertedTime + (convertedTime != 12 ? 12 : 0);    
          }
          else
          {
              convertedTime = GetIntValueOnString(value).ToInt32();
              convertedTime = convertedTime != 12 ? convertedTime : 0;
          }
          return convertedTime;
      }

      /// <summary>
      /// Parses with the current culture and returns the 24-hour hour and the minute, discarding
      /// the date.
      /// </summary>
      public static Tuple<int,int> GetTimeValue(this string value)
      {
          var dateValue =  value.ToDateTime();
          return Tuple.Create(dateValue.Hour,dateValue.Minute);
      }



  }
}
