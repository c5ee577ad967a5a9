/*
 * Formats dates into the zero-padded text used for API timestamps, parses strings back into
 * DateTime, builds times on a given day, and checks whether an Outlook appointment still matches
 * an API appointment. Matching works on formatted text, so API timestamps must follow the exact
 * ToApiDateTimeString layout to compare equal.
 */
using System;
using System.Linq;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Dtos;
using Microsoft.Office.Interop.Outlook;

namespace BelraVio.OutlookConnectUp.Extensions
{
    public static class DatesExtensions
    {
        /// <summary>
        /// Pads month, day, hour, minute and second to two digits using the 24-hour hour, and
        /// leaves the year as it is; for example month 3, day 7, hour 9, minute 5 and second 0
        /// become "03", "07", "09", "05" and "00" in year-MM-DD HH:mm:ss order.
        /// </summary>
        public static string ToApiDateTimeString(this DateTime date)
        {
            var converted = string.Format("{0}-{1}-{2} {3}:{4}:{5}", date.Year,
                date.Month.ToString().Length == 1 ? "0" + date.Month : date.Month.ToString(),
                date.Day.ToString().Length == 1 ? "0" + date.Day : date.Day.ToString(),
                date.Hour.ToString().Length == 1 ? "0" + date.Hour : date.Hour.ToString(),
                date.Minute.ToString().Length == 1 ? "0" + date.Minute : date.Minute.ToString(),
                date.Second.ToString().Length == 1 ? "0" + date.Second : date.Second.ToString()
                );

            return converted;
        }

        public static string ToApiDateString(this DateTime date)
        {
            var converted = string.Format("{0}-{1}-{2}", date.Year,
                date.Month.ToString().Length == 1 ? "0" + date.Month : date.Month.ToString(),
                date.Day.ToString().Length == 1 ? "0" + date.Day : date.Day.ToString()
                );

            return converted;
        }


        /// <summary>
        /// Keeps the date, sets the time to hour:minutes:00, then adds minutesToAdd; hour 9,
        /// minutes 30 and minutesToAdd 45 give 10:15 the same day, and a large enough value rolls
        /// into the next day. An out-of-range hour or minute throws ArgumentOutOfRangeException.
        /// </summary>
        public static DateTime ToRangeDateTime(this DateTime date, int hour, int minutes = 00, int minutesToAdd = 0)
        {
            return new DateTime(date.Year, date.Month, date.Day, hour, minutes, 0).AddMinutes(minutesToAdd);
        }

        /// <summary>
        /// Parses with the current culture; a null string gives DateTime.MinValue and unparseable
        /// text throws FormatException.
        /// </summary>
        public static DateTime ToDateTime(this string value)
        {
            return Convert.ToDateTime(value);
        }

        /// <summary>
        /// True only when start, end, subject and body all match; the subject is rebuilt from the
        /// customer id and the first service id, so Services must hold at least one entry or First
        /// throws.
        /// </summary>
        public static bool AreDatesEquals(this AppointmentItem olItem, AppointmentRecurrentDto apItem)
        {

            var serviceId = apItem.Services.Select(x => x.id).First();
            var subject = AppointmentUtils.GetSubject(apItem.CustomerId, serviceId);
            var notes = apItem.CustomerNotes;
            var bodyresult = olItem.Body == notes;
            var subjresult = olItem.Subject == subject;
            var olItmstartdate = olItem.Start.ToApiDateTimeString();
            var resultstart = olItmstartdate == apItem.StartTimestamp;
            var olItmendstart = olItem.End.ToApiDateTimeString();
            var resultend = olItmendstart == apItem.EndTimestamp;


            return (olItem.Start.ToApiDateTimeString() == apItem.StartTimestamp) &&
                   (olItem.End.ToApiDateTimeString() == apItem.EndTimestamp) &&
                   (olItem.Subject == subject) &&
                   (olItem.Body == notes);
        }

        public static bool AreDatesEquals(this AppointmentItem olItem, AppointmentSingleDto apItem)
        {
            return (olItem.Start.ToApiDateTimeString() == apItem.StartTimestamp) &&
                   (olItem.End.ToApiDateTimeString() == apItem.EndTimestamp);
        }

        /// <summary>
        /// Compares calendar dates only, so two times on the same day count as equal.
        /// </summary>
        public static bool AreLessOrEquar(this DateTime value1, DateTime value2)
        {
            return value1.Date <= value2.Date;
        }

        /// <summary>
        /// Parses the value, adds slotDuration minutes and formats the result as 12-hour time,
        /// dropping the date; "09:30 AM" with 45 gives "10:15 AM".
        /// </summary>
        public static string GetNextTimeValue(this string value, int slotDuration)
        {
            var nextDate = value.ToDateTime().AddMinutes(slotDuration);
            return nextDate.ToString("hh:mm tt");
        }

        public static string GetReserveTimeValue(this DateTime value)
        {
            return value.ToString("hh:mm tt");
        }
    }
}
