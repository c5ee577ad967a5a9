/*
 * Creates and edits recurring Outlook reservation appointments from service DTOs and links each
 * Outlook occurrence back to its service entry. Add and UpdateRrsrvMaster fill one master
 * appointment: SetRecurrenceDates picks the base recurrence type and interval, and SetDaysMask
 * then refines or overrides it from the RecurOnObject value. Only after that are the pattern's
 * start and end dates and times applied. MatchReserves and RematchReserves then walk the saved
 * master's pattern, fetch each occurrence by its service start time, write the service Id into an
 * "APX" user property and return one RaptDetail per linked occurrence. UpdateRapt and
 * UpdateOccurrence change a saved master or a single occurrence in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Extensions;

namespace BelraVio.OutlookConnectUp.OutlookRespositories
{
    /// <summary>
    /// Recurring reserves.
    /// </summary>
    public class OlkRecurringReservesRepository : OlkBaseRepository
    {
        /// <summary>
        /// Builds and saves a new recurring appointment and returns a mock copy of it. It returns
        /// null when any step throws, so callers must check for null. isEndless decides whether the
        /// series has an end date.
        /// </summary>
        public Dtos.MockAppointmentItem Add(Dtos.RecurringAppointmentDto apiRrsrvMaster, bool isEndless = false)
        {
            try
            {
                string subject;
                // The subject comes from the first recurring object's description when the list is
                // present, otherwise from Reason. Either way an empty value becomes "Reserved", as
                // it does for an empty list.
                if (apiRrsrvMaster.RecurringObjects != null)
                {
                    var reason = apiRrsrvMaster.RecurringObjects.FirstOrDefault()?.Description;
                    subject = string.IsNullOrEmpty(reason) ? "Reserved" : reason;
                }
                else
                {
                    subject = string.IsNullOrEmpty(apiRrsrvMaster.Reason) ? "Reserved" : apiRrsrvMaster.Reason;
                }

                Microsoft.Office.Interop.Outlook.AppointmentItem appointment = (Microsoft.Office.Interop.Outlook.AppointmentItem)Globals.ThisAddin.Application.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olAppointmentItem);
                appointment.Subject = subject;
                appointment.Categories = AppConfig.RrsrvCategory != "" ? AppConfig.RrsrvCategory : "";

                // The pattern is filled in a fixed order: type, interval and day rules first
                // through SetRecurrenceDates, then the dates and times below.
                var recurrence = appointment.GetRecurrencePattern();

                SetRecurrenceDates(recurrence, apiRrsrvMaster);

                // With isEndless true, NoEndDate is set and PatternEndDate is never written; with
                // false, PatternEndDate is written a few lines later.
                recurrence.NoEndDate = isEndless;

                recurrence.PatternStartDate = apiRrsrvMaster.StartTimestamp.ToDateTime();
                recurrence.StartTime = apiRrsrvMaster.StartTimestamp.ToDateTime();
                // EndTimestamp is used twice: here for the occurrences' end time and below, unless
                // endless, as the pattern's end date. So one value bounds both each occurrence and
                // the whole series.
                recurrence.EndTime = apiRrsrvMaster.EndTimestamp.ToDateTime();

                if (!isEndless)
                {
                    recurrence.PatternEndDate = apiRrsrvMaster.EndTimestamp.ToDateTime();
                }

                // ShutDownAllInstances runs on the pattern before the appointment is saved. On the
                // appointment itself it runs only after its values have been copied into the mock
                // item below.
                recurrence.ShutDownAllInstances();

                appointment.Save();

                // The mock is built after Save, so it reflects the saved item. Start and End are
                // then overwritten with the service timestamps instead of the values the
                // appointment reports.
                var reserveMaster = appointment.ToMockAppointmentItem();
                reserveMaster.Start = apiRrsrvMaster.StartTimestamp.ToDateTime();
                reserveMaster.End = apiRrsrvMaster.EndTimestamp.ToDateTime();
                appointment.ShutDownAllInstances();

                return reserveMaster;
            }
            catch (Exception exception)
            {
                // The error is logged and swallowed; no partially built appointment is closed or
                // discarded here.
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        /// <summary>
        /// Match reserves occurrences with apx schedule occurences - add apx property.
        /// </summary>
        /// <param name="rrsrvSeries">RecurrentDto.</param>
        /// <param name="mockOlkItem">MockAppointmentItem.</param>
        public IEnumerable<DbModel.RaptDetail> MatchReserves(IList<Dtos.AppointmentRecurrentDto> rrsrvSeries, Dtos.MockAppointmentItem mockOlkItem)
        {
            // The master is found again by the EntryId stored in the mock item. If it is missing,
            // the method returns null rather than an empty list.
            var apm = Outlook.Services.Appointments.GetItem(mockOlkItem.EntryId);

            if (apm != null)
            {
                // The pattern is taken before the master appointment is shut down, and this single
                // pattern serves every occurrence lookup in the loop.
                var recurrencePattern = apm.GetRecurrencePattern();
                apm.ShutDownAllInstances();

                var rapDets = new List<DbModel.RaptDetail>();

                int count = 0;
                foreach (var rrsrvApxMaster in rrsrvSeries)
                {
                    var date = rrsrvApxMaster.StartTimestamp.ToDateTime();
                    var appId = rrsrvApxMaster.Id;

                    try
                    {
                        // Each service entry is matched by its exact start timestamp. When no
                        // occurrence can be fetched at that time, the exception goes to the catch
                        // below and the entry is skipped.
                        Microsoft.Office.Interop.Outlook.AppointmentItem occurrence = recurrencePattern.GetOccurrence(date);
                        // Adds a text user property named "APX" that holds the service Id.
                        // RematchReserves later reads the property under the same name, so the two
                        // names must stay identical.
                        var appAppId = occurrence.UserProperties.Add("APX", Microsoft.Office.Interop.Outlook.OlUserPropertyType.olText, 1);
                        appAppId.Value = appId;
                        appAppId.ShutDownAllInstances();
                        occurrence.Save();

                        // Links the Outlook master EntryId with the service ids. PropertyId and
                        // APId both carry the same service Id, and Body and Subject come from the
                        // saved occurrence.
                        var data = new DbModel.RaptDetail
                        {
                            RaptMasterEntryId = mockOlkItem.EntryId,
                            PropertyId = appId,
                            Body = occurrence.Body,
                            Subject = occurrence.Subject,
                            Start = occurrence.Start.ToApiDateTimeString(),
                            End = occurrence.End.ToApiDateTimeString(),
                            APId = rrsrvApxMaster.Id,
                            ClientMasterId = rrsrvApxMaster.ClientMasterId,
                            EmployeeId = rrsrvApxMaster.EmployeeId,
                            NumberInGroup = rrsrvApxMaster.NumberInGroup,
                            RecurringId = rrsrvApxMaster.RecurringId,
                            StatusId = rrsrvApxMaster.StatusId,
                            ObjectType = Common.Enums.RecurringObjectTypes.Reserve
                        };
                        occurrence.ShutDownAllInstances();
                        rapDets.Add(data);
                    }
                    catch (Exception e)
                    {
                        // A failed entry is logged and left out, so the returned list can be
                        // shorter than rrsrvSeries.
                        AppLogs.EventLogger.Error("", e);
                    }
                    finally
                    {
                        // The counter sits in finally, so failed entries count toward the cap as
                        // well as saved ones.
                        count++;
                    }

                    // At most 180 entries are processed. For example, with 200 entries of which 10
                    // fail among the first 180, the loop stops after the 180th entry and returns
                    // 170 details; the last 20 entries are never touched.
                    if (count == 180) break;
                }

                recurrencePattern.ShutDownAllInstances();
                return rapDets;
            }

            return null;
        }

        /// <summary>
        /// Reapplies the master's subject and time of day to each listed occurrence, rewrites its
        /// APX value and returns the refreshed details. Unlike MatchReserves, it returns an empty
        /// list rather than null when nothing matches.
        /// </summary>
        public IEnumerable<DbModel.RaptDetail> RematchReserves(IEnumerable<Dtos.AppointmentRecurrentDto> rrsrvDetails, string entryId)
        {
            var raps = new List<DbModel.RaptDetail>();

            var apm = Outlook.Services.Appointments.GetItem(entryId);
            var mockMaster = apm.ToMockAppointmentItem();

            if (apm != null)
            {
                var recPattern = apm.GetRecurrencePattern();
                apm.ShutDownAllInstances();

                foreach (var rapDet in rrsrvDetails)
                {
                    try
                    {
                        var appId = rapDet.Id;
                        // Occurrences are looked up by the service start timestamp, as in
                        // MatchReserves. The time set on an earlier pass must therefore still
                        // match what the service sends.
                        var occurrence = recPattern.GetOccurrence(rapDet.StartTimestamp.ToDateTime());

                        // Every occurrence takes the master's subject, not the description from
                        // the service entry.
                        occurrence.Subject = mockMaster.Subject;
                        // Every occurrence keeps its own date and gets the master's time of day and
                        // duration, not times taken from the service entry.
                        var occurrenceStart = occurrence.Start.Date + mockMaster.Start.TimeOfDay;
                        occurrence.Start = occurrenceStart;
                        // Example: with a master from 09:30 to 10:15 and an occurrence dated on
                        // some day, Start becomes that day at 09:30 and End becomes that day at
                        // 10:15, 45 minutes later.
                        occurrence.End = occurrenceStart + (mockMaster.End - mockMaster.Start);

                        // Reads the existing APX property that MatchReserves added instead of
                        // adding a new one. An occurrence where this step fails ends in the catch
                        // and is left out.
                        var appAppId = occurrence.UserProperties["APX"];
                        appAppId.Value = appId;
                        appAppId.ShutDownAllInstances();
                        
                        occurrence.Save();

                        // Unlike the record built in MatchReserves, this one sets neither Body nor
                        // ObjectType.
                        var data = new DbModel.RaptDetail
                        {
                            RaptMasterEntryId = mockMaster.EntryId,
                            PropertyId = appId,
                            Subject = occurrence.Subject,
                            Start = occurrence.Start.ToApiDateTimeString(),
                            End = occurrence.End.ToApiDateTimeString(),
                            APId = rapDet.Id,
                            ClientMasterId = rapDet.ClientMasterId,
                            EmployeeId = rapDet.EmployeeId,
                            NumberInGroup = rapDet.NumberInGroup,
                            RecurringId = rapDet.RecurringId,
                            StatusId = rapDet.StatusId
                        };
                        occurrence.ShutDownAllInstances();
                        raps.Add(data);
                    }
                    catch (Exception ex)
                    {
                        // Each failed entry is logged and skipped, and processing continues with
                        // the rest. There is no 180-entry cap here.
                        AppLogs.EventLogger.Error("Error rematching rapt deail", ex);
                    }
                }
            }

            return raps;
        }

        /// <summary>
        /// Update master reserve properties and save.
        /// </summary>
        public void UpdateRapt(Dtos.RecurringAppointmentDto rsrv, string entryId)
        {
            // Only the category is rewritten and saved. The rsrv argument is not read, and a
            // missing EntryId is silently ignored.
            var mstr = Outlook.Services.Appointments.GetItem(entryId);

            if (mstr != null)
            {
                mstr.Categories = AppConfig.RrsrvCategory != "" ? AppConfig.RrsrvCategory : "";
                mstr.Save();
                mstr.ShutDownAllInstances();
            }
        }

        /// <summary>
        /// Sets the base recurrence type and count from RecurAtObject, then passes to SetDaysMask,
        /// which may replace the type set here.
        /// </summary>
        private void SetRecurrenceDates(Microsoft.Office.Interop.Outlook.RecurrencePattern recurrence, Dtos.RecurringAppointmentDto apItem)
        {
            var recurAtType = apItem.RecurAtObject.RecurAtType;
            var recurOnType = apItem.RecurOnObject.RecurrenceType;

            if (recurAtType == Common.Enums.RecurAtTypes.Every)
            {
                // For "Every", a Year recurrence type gives a yearly pattern; any other type gives
                // a weekly one.
                recurrence.RecurrenceType = recurOnType == Common.Enums.RecurrenceTypes.Year ? Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursYearly : Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursWeekly;

                // When Number is 1, Interval keeps whatever value the pattern already has. Any
                // other number is written as the interval.
                if (apItem.RecurAtObject.Number != 1)
                {
                    recurrence.Interval = apItem.RecurAtObject.Number;
                }
            }
            else
            {
                // Any RecurAtType other than Every becomes an nth-weekday-of-month pattern. Number
                // goes into Instance unless it is 5, in which case Instance is left as it is.
                recurrence.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursMonthNth;

                if (apItem.RecurAtObject.Number != 5)
                {
                    recurrence.Instance = apItem.RecurAtObject.Number;
                }
            }

            // This must run after the base type is set: the "day" (with a non-zero Number),
            // "month" and "year" cases overwrite RecurrenceType. Example: Every, Number 2, Value
            // "month", start on the 15th gives weekly, then monthly with Interval 2 and DayOfMonth
            // 15.
            SetDaysMask(recurrence, apItem);
        }

        /// <summary>
        /// Maps the weekday of the start timestamp to the matching single-day flag. It relies on
        /// ToInt32 giving Sunday as 0 through Saturday as 6, with Monday for any other number.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.OlDaysOfWeek SetDayToRecur(Dtos.RecurringAppointmentDto apItem)
        {
            switch (apItem.StartTimestamp.ToDateTime().DayOfWeek.ToInt32())
            {
                case 0:
                    return Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSunday;
                case 1:
                    return Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olMonday;
                case 2:
                    return Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olTuesday;
                case 3:
                    return Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olWednesday;
                case 4:
                    return Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olThursday;
                case 5:
                    return Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olFriday;
                case 6:
                    return Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSaturday;
                default:
                    return Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olMonday;
            }
        }

        /// <summary>
        /// Sets the day rules from the RecurOnObject.Value string, which must match a case exactly.
        /// Any other value leaves the pattern as SetRecurrenceDates left it.
        /// </summary>
        private void SetDaysMask(Microsoft.Office.Interop.Outlook.RecurrencePattern recurrence, Dtos.RecurringAppointmentDto apItem)
        {
            switch (apItem.RecurOnObject.Value)
            {
                case "day":
                    // A non-zero Number makes the pattern daily with that interval. Zero keeps the
                    // earlier type and sets all seven days in the weekday mask.
                    if (apItem.RecurAtObject.Number != 0)
                    {
                        recurrence.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursDaily;
                        recurrence.Interval = apItem.RecurAtObject.Number;
                    }
                    else
                    {
                        recurrence.DayOfWeekMask = Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSunday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olMonday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olTuesday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olWednesday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olThursday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olFriday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSaturday;
                    }
                    break;
                case "week":
                    // For "week", the single recurring day comes from the start timestamp's
                    // weekday, so a series starting on a Thursday repeats on Thursdays.
                    Microsoft.Office.Interop.Outlook.OlDaysOfWeek day = SetDayToRecur(apItem);
                    recurrence.DayOfWeekMask = day;
                    break;
                case "month":
                    recurrence.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursMonthly;
                    int dayOfMonth = apItem.StartTimestamp.ToDateTime().Day;

                    // A Number of 0 keeps the interval set earlier; any other value replaces it.
                    // The day of month always comes from the start, so a start on the 15th recurs
                    // on the 15th.
                    if (apItem.RecurAtObject.Number != 0)
                    {
                        recurrence.Interval = apItem.RecurAtObject.Number;
                    }

                    recurrence.DayOfMonth = dayOfMonth;
                    break;
                case "year":
                    // Yearly recurrence repeats on the start timestamp's day and month.
                    recurrence.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursYearly;
                    int month = apItem.StartTimestamp.ToDateTime().Month;
                    recurrence.DayOfMonth = apItem.StartTimestamp.ToDateTime().Day;
                    recurrence.MonthOfYear = month;
                    break;
                case "mon,wed,fri":
                    // The remaining cases set fixed weekday masks without changing RecurrenceType.
                    // The order of the flags inside each mask does not matter because they are
                    // combined with OR.
                    recurrence.DayOfWeekMask = Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olWednesday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olMonday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olFriday;
                    break;
                case "mon,tue":
                    recurrence.DayOfWeekMask = Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olMonday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olTuesday;
                    break;
                case "mon,wed":
                    recurrence.DayOfWeekMask = Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olMonday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olWednesday;
                    break;
                case "mon,thu":
                    recurrence.DayOfWeekMask = Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olMonday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olThursday;
                    break;
                case "tue,thu":
                    recurrence.DayOfWeekMask = Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olThursday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olTuesday;
                    break;
                case "tue,fri":
                    recurrence.DayOfWeekMask = Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olTuesday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olFriday;
                    break;
                case "tue,wed":
                    recurrence.DayOfWeekMask = Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olTuesday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olWednesday;
                    break;
                case "tue,thu,sat":
                    recurrence.DayOfWeekMask = Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olTuesday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olThursday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSaturday;
                    break;
                case "tue,thu,sun":
                    recurrence.DayOfWeekMask = Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSunday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olTuesday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olThursday;
                    break;
                case "wed,fri":
                    recurrence.DayOfWeekMask = Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olWednesday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olFriday;
                    break;
                case "mon,tue,wed,thu,fri":
                    recurrence.DayOfWeekMask = Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olMonday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olTuesday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olWednesday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olThursday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olFriday;
                    break;
                case "sun":
                    recurrence.DayOfWeekMask = Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSunday;
                    break;
                case "mon":
                    recurrence.DayOfWeekMask = Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olMonday;
                    break;
                case "tue":
                    recurrence.DayOfWeekMask = Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olTuesday;
                    break;
                case "wed":
                    recurrence.DayOfWeekMask = Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olWednesday;
                    break;
                case "thu":
                    recurrence.DayOfWeekMask = Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olThursday;
                    break;
                case "fri":
                    recurrence.DayOfWeekMask = Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olFriday;
                    break;
                case "sat":
                    recurrence.DayOfWeekMask = Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSaturday;
                    break;
            }
        }

        /// <summary>
        /// Update recurring reserve in Microsoft Outlook.
        /// </summary>
        public Dtos.MockAppointmentItem UpdateRrsrvMaster(Dtos.RecurringAppointmentDto apiRrsrvMaster, string entryId, bool isEndless = false)
        {
            // Rewrites an existing master from the service DTO using the same pattern steps as
            // Add. It returns null when the EntryId is not found or the update fails.
            var apMaster = Outlook.Services.Appointments.GetItem(entryId);
            if (apMaster == null) return null;

            try
            {
                // The subject uses only the first recurring object's description, never Reason. An
                // empty or missing description gives "Reserved".
                var firstOrDefault = apiRrsrvMaster.RecurringObjects.FirstOrDefault();
                var reason = firstOrDefault != null ? firstOrDefault.Description : "";

                // Attendees are rebuilt from CustomerId on every update. Add does not set
                // attendees at all.
                apMaster.RequiredAttendees = AppointmentUtils.GetAttendies(apiRrsrvMaster.CustomerId);
                apMaster.Subject = string.IsNullOrEmpty(reason) ? "Reserved" : reason;
                apMaster.Categories = AppConfig.RrsrvCategory != "" ? AppConfig.RrsrvCategory : "";

                var recurPattern = apMaster.GetRecurrencePattern();

                SetRecurrenceDates(recurPattern, apiRrsrvMaster);

                // As in Add, the type and day rules are set before the dates, and EndTimestamp
                // supplies both the end time and, unless endless, the end date. NoEndDate is not
                // written here.
                recurPattern.PatternStartDate = apiRrsrvMaster.StartTimestamp.ToDateTime();
                recurPattern.StartTime = apiRrsrvMaster.StartTimestamp.ToDateTime();
                recurPattern.EndTime = apiRrsrvMaster.EndTimestamp.ToDateTime();

                if (!isEndless)
                {
                    recurPattern.PatternEndDate = apiRrsrvMaster.EndTimestamp.ToDateTime();
                }

                recurPattern.ShutDownAllInstances();

                apMaster.Save();

                // The returned mock carries the service start and end, not the values the
                // appointment reports.
                var reserveMaster = apMaster.ToMockAppointmentItem();
                reserveMaster.Start = apiRrsrvMaster.StartTimestamp.ToDateTime();
                reserveMaster.End = apiRrsrvMaster.EndTimestamp.ToDateTime();
                apMaster.ShutDownAllInstances();

                return reserveMaster;
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);

                // The fallback discards whatever changes were applied before the failure and
                // returns null.
                try
                {
                    // The cleanup has its own catch, so a failing Close is logged too and the
                    // method still returns null instead of throwing.
                    apMaster.Close(Microsoft.Office.Interop.Outlook.OlInspectorClose.olDiscard);
                    apMaster.ShutDownAllInstances();

                    return null;
                }
                catch (Exception ex)
                {
                    ErrorLog.LogTheError(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Moves a single occurrence to the service's times and description. Returns false when
        /// any step fails.
        /// </summary>
        public bool UpdateOccurrence(Microsoft.Office.Interop.Outlook.AppointmentItem occurrence, Dtos.AppointmentRecurrentDto updatedReserveDetail)
        {
            try
            {
                // The timestamps are converted with Convert.ToDateTime, not the ToDateTime
                // extension the rest of this class uses.
                occurrence.Start = Convert.ToDateTime(updatedReserveDetail.StartTimestamp);
                occurrence.End = Convert.ToDateTime(updatedReserveDetail.EndTimestamp);
                // Only an exactly empty description becomes "Reserve"; any other value, null
                // included, is assigned as it is.
                occurrence.Subject = updatedReserveDetail.Description == "" ? "Reserve" : updatedReserveDetail.Description;
                occurrence.Save();
                occurrence.ShutDownAllInstances();
                return true;
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                // A failed edit is discarded and reported as false.
                try
                {
                    occurrence.Close(Microsoft.Office.Interop.Outlook.OlInspectorClose.olDiscard);
                    occurrence.ShutDownAllInstances();
                    return false;
                }
                catch (Exception ex)
                {
                    ErrorLog.LogTheError(ex);
                    return false;
                }
            }
        }
    }
}
