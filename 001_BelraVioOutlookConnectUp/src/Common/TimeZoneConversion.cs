using System;

namespace BelraVio.OutlookConnectUp.Common
{
    public static class TimeZoneConversion
    {

        /// <summary>
        /// Parses the text with the current culture, converts it from local time to UTC, then adds
        /// the client offset in hours. For example, "2021-01-10 09:00" in a zone at UTC-8 with
        /// offset "-5" becomes "2021-01-10 12:00:00".
        /// </summary>
        public static string ConvertNativeTimeZoneToClientTimeZone(string dateTime, string offSet)
        {
            DateTime sourceTime = System.Convert.ToDateTime(dateTime);
            bool isDayLightLight =  TimeZoneInfo.Local.IsDaylightSavingTime(sourceTime);
            // The result uses the 24-hour pattern with the invariant culture, so the text does not
            // depend on the user's regional settings.
            return sourceTime.ToUniversalTime()
                        .AddHours(Convert.ToDouble(offSet))
                        .ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Takes a client wall-clock time and its hour offset and returns local time as 12-hour
        /// text with an AM/PM marker.
        /// </summary>
        public static string ConvertClientTimeZoneNativeTimeZone(this string dateTime, string offSet)
        {
            string _offSet = offSet;
            DateTime sourceTime = System.Convert.ToDateTime(dateTime);
            DateTime tempTime;
            // A leading minus is handled by splitting on '-' and adding the magnitude. This gives
            // the same result as subtracting the signed offset. An empty offset throws at the
            // index.
            if (_offSet[0].ToString() == "-")
            {
                string[] a = _offSet.Split('-');
                tempTime = sourceTime.AddHours(Convert.ToDouble(a[1]));
            }
            else
            {
                tempTime = sourceTime.AddHours(Convert.ToDouble(offSet) * -1);
            }
            // Only the standard offset is added here. Daylight saving is applied afterwards.
            DateTime result = tempTime.AddHours(TimeZoneInfo.Local.BaseUtcOffset.TotalHours);

            // Daylight status is taken from the current moment, not from the appointment date. An
            // appointment on the other side of a transition gets today's adjustment.
            bool isDayLightLight = TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.Now);
            if (!isDayLightLight)
            {
                return result.ToString("yyyy-MM-dd hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {

                // Delta is the daylight-saving shift for the current year, typically one hour.
                var span =
               System.TimeZone.CurrentTimeZone.GetDaylightChanges(DateTime.Now.DayOfYear).Delta;
                result = result.AddHours(span.TotalHours);
                return result.ToString("yyyy-MM-dd hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Returns the given time as local 24-hour text. It normalises through UTC and the standard
        /// offset, and adds the daylight delta only when the offset differs from the standard
        /// offset and daylight saving is in effect now.
        /// </summary>
        public static string ConvertClientTimeZoneToNativeForRepo(DateTime dateTime, string _offset)
        {
            DateTime sourceTime = dateTime;
            DateTime utc = sourceTime.ToUniversalTime();

            bool isDayLightLight = TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.Now);
            // Offsets are compared as doubles, so "-8" and "-8.0" both match a standard offset of
            // -8 hours.
            if (Convert.ToDouble(_offset) == TimeZoneInfo.Local.BaseUtcOffset.TotalHours)
            {
                sourceTime = utc.AddHours(TimeZoneInfo.Local.BaseUtcOffset.TotalHours);
            }
            else
            {
                if (!isDayLightLight)
                {
                    sourceTime = utc.AddHours(TimeZoneInfo.Local.BaseUtcOffset.TotalHours);
                }
                else
                {
                    sourceTime = utc.AddHours(TimeZoneInfo.Local.BaseUtcOffset.TotalHours);
                    var span =
                       System.TimeZone.CurrentTimeZone.GetDaylightChanges(DateTime.Now.DayOfYear).Delta;
                    sourceTime = sourceTime.AddHours(span.TotalHours);
                }
            }
           
            string updateTime = sourceTime.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            return updateTime;
        }

        /// <summary>
        /// Converts an appointment end time, adjusting for daylight saving by checking where the
        /// start and end fall relative to this year's table window.
        /// </summary>
        public static string ConvertClientTimeZoneToNativeForRepoEndDate(DateTime startDateTime, DateTime endDateTime, string _offset)
        {
            // The window always comes from the current year. The lookup throws for years with no
            // entry in the table.
            var dstDates = GetDstDetails(DateTime.Now.Year.ToString());
            bool IsStartDateDst = false;
            bool IsEndDateDst = false;
            // False - Day light saving was not started/finishec at that time, if it is true then vice versa
            DateTime sourceTime = endDateTime;
            DateTime utc = sourceTime.ToUniversalTime();
            bool isDayLightSaving = TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.Now);
            // The start counts as daylight time when it falls in the window, with both bounds
            // inclusive.
            if (startDateTime >= dstDates.Item1 && startDateTime <= dstDates.Item2)
            {
                IsStartDateDst = true;
            }
            else
            {
                IsStartDateDst = false;
            }
            if (endDateTime >= dstDates.Item1 && endDateTime <= dstDates.Item2)
            {
                IsEndDateDst = true;
            }
            else
            {
                IsEndDateDst = false;
            }

            if (Convert.ToDouble(_offset) == TimeZoneInfo.Local.BaseUtcOffset.TotalHours)
            {
                sourceTime = utc.AddHours(TimeZoneInfo.Local.BaseUtcOffset.TotalHours);

                // The appointment starts inside the window but ends outside it. One delta is
                // removed so the end matches the standard-time side.
                if (IsStartDateDst && !IsEndDateDst && isDayLightSaving)
                {
                    var span =
                       System.TimeZone.CurrentTimeZone.GetDaylightChanges(DateTime.Now.DayOfYear).Delta;
                    var hours = span.TotalHours*-1;
                    sourceTime = sourceTime.AddHours(hours);                
                }
            }
            else
            {
                if (!isDayLightSaving)
                {
                    sourceTime = utc.AddHours(TimeZoneInfo.Local.BaseUtcOffset.TotalHours);
                }
                else
                {                 

                    sourceTime = utc.AddHours(TimeZoneInfo.Local.BaseUtcOffset.TotalHours);
                    var span =
                       System.TimeZone.CurrentTimeZone.GetDaylightChanges(DateTime.Now.DayOfYear).Delta;

                    // When the offset differs, the delta is added only if both ends fall inside
                    // the window.
                    if(IsStartDateDst && IsEndDateDst)
                    {
                        sourceTime = sourceTime.AddHours(span.TotalHours);
                    }
                    
                }
            }

            string updateTime = sourceTime.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            return updateTime;
        }

        /// <summary>
        /// Maps a year string to its daylight-saving start and end dates, both shifted to 02:00.
        /// Any year outside the cases leaves the strings empty, and ParseExact then throws a
        /// FormatException.
        /// </summary>
        public static Tuple<DateTime, DateTime> GetDstDetails(string year)
        {
            string startDate = string.Empty;
            string endDate = string.Empty;
            switch (year)
            {
                case "2020":
                    startDate = DSTDetails.Year2020.Item1;
                    endDate = DSTDetails.Year2020.Item2;
                    break;
                case "2021":
                    startDate = DSTDetails.Year2021.Item1;
                    endDate = DSTDetails.Year2021.Item2;
                    break;
                case "2022":
                    startDate = DSTDetails.Year2022.Item1;
                    endDate = DSTDetails.Year2022.Item2;
                    break;
                case "2023":
                    startDate = DSTDetails.Year2023.Item1;
                    endDate = DSTDetails.Year2023.Item2;
                    break;
                case "2024":
                    startDate = DSTDetails.Year2024.Item1;
                    endDate = DSTDetails.Year2024.Item2;
                    break;
                case "2025":
                    startDate = DSTDetails.Year2025.Item1;
                    endDate = DSTDetails.Year2025.Item2;
                    break;
            }
            // As per PST/UTC -8 Hours, DST Time => UTC - 7 Hours (Add 2 Hours to Current Timezone)
            return Tuple.Create<DateTime, DateTime>(
                DateTime.ParseExact(startDate, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture).AddHours(2),
                DateTime.ParseExact(endDate, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture).AddHours(2));
        }
    }

    /// <summary>
    /// Fixed daylight-saving start and end dates per year, written as dd-MM-yyyy to match the
    /// ParseExact pattern in GetDstDetails.
    /// </summary>
    public static class DSTDetails
    {
        
        /// <summary>
        /// Item1 - StartDate, Item2 - EndDate 
        /// </summary>
        public static Tuple<string, string> Year2020 { get { return Tuple.Create("08-03-2020", "01-11-2020"); } }

        /// <summary>
        /// Item1 - StartDate, Item2 - EndDate 
        /// </summary>
        public static Tuple<string, string> Year2021 { get { return Tuple.Create("14-03-2021", "07-11-2021"); } }

        /// <summary>
        /// Item1 - StartDate, Item2 - EndDate 
        /// </summary>
        public static Tuple<string, string> Year2022 { get { return Tuple.Create("13-03-2022", "06-11-2022"); } }

        /// <summary>
        /// Item1 - StartDate, Item2 - EndDate 
        /// </summary>
        public static Tuple<string, string> Year2023 { get { return Tuple.Create("12-03-2023", "05-11-2023"); } }

        /// <summary>
        /// Item1 - StartDate, Item2 - EndDate 
        /// </summary>
        public static Tuple<string, string> Year2024 { get { return Tuple.Create("10-03-2024", "03-11-2024"); } }

        /// <summary>
        /// Item1 - StartDate, Item2 - EndDate 
        /// </summary>
        public static Tuple<string, string> Year2025 { get { return Tuple.Create("09-03-2025", "03-11-2025"); } }

    }
    
}
