/*
 * Writes reserve slots into an Outlook calendar from AppointmentRecurrentDto or TrackedAppointment
 * data. Add, both Update overloads and the rollback look up the client location's UTC offset in
 * the tracked-locations table, turn the stored timestamps into local Outlook times, and set
 * subject and category before saving. Add creates a new appointment in the configured calendar,
 * the Update overloads rewrite an existing item, RollbackReserveToPrevoiusSlot restores the
 * tracked times, and Remove deletes. Methods with a try block hand failures to ErrorLog and return
 * null or nothing. Each save sits either between SessionState's propagation calls or between Block
 * and UnBlock on the item's EntryID.
 */
using System;
using Microsoft.Office.Interop.Outlook;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Session;

namespace BelraVio.OutlookConnectUp.OutlookRespositories
{
    public class OlkReservesRepository : OlkBaseRepository
    {
        /// <summary>
        /// Add overwrites this on every call with the folder chosen from AppConfig.CalendarName, so
        /// it holds the calendar used by the most recent Add.
        /// </summary>
        MAPIFolder primaryCalendar;

        public AppointmentItem Add(AppointmentRecurrentDto appointmentRecurrent)
        {
            try
            {
                string timeZone = DbRepositories.Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(appointmentRecurrent.ClientId);

                string calendarName = AppConfig.CalendarName;

                // The exact name "Calendar" selects the mailbox's default calendar folder itself;
                // any other name is looked up as a subfolder of that default calendar.
                if (calendarName == "Calendar")
                {
                    primaryCalendar = Globals.ThisAddin.Application.ActiveExplorer().Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
                }
                else
                {
                    primaryCalendar = Globals.ThisAddin.Application.ActiveExplorer().Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar).Folders[calendarName];
                }


                var item = primaryCalendar.Items.Add(OlItemType.olAppointmentItem) as AppointmentItem;

                // BaseUtcOffset is the local standard offset without daylight saving. If it equals
                // the client offset (for example 2 and "2"), the timestamps are used as they are.
                // Otherwise (for example local 1 and client "-5"),
                // ConvertClientTimeZoneNativeTimeZone first shifts them into local time.
                if (!(Convert.ToDouble(timeZone) == TimeZoneInfo.Local.BaseUtcOffset.TotalHours))
                {
                    item.Start = Convert.ToDateTime(TimeZoneConversion.ConvertClientTimeZoneNativeTimeZone(appointmentRecurrent.StartTimestamp, timeZone));
                    item.End = Convert.ToDateTime(TimeZoneConversion.ConvertClientTimeZoneNativeTimeZone(appointmentRecurrent.EndTimestamp, timeZone));
                }
                else
                {
                    item.Start = Convert.ToDateTime(appointmentRecurrent.StartTimestamp);
                    item.End = Convert.ToDateTime(appointmentRecurrent.EndTimestamp);
                }
                
                // A null or empty description falls back to the subject "Reserved".
                item.Subject = string.IsNullOrEmpty(appointmentRecurrent.Description) ? "Reserved" : appointmentRecurrent.Description;
                item.Categories = AppConfig.ReservesCategory != "" ? AppConfig.ReservesCategory : "";
                // Save runs between the SessionState Prevent and Allow calls, in that order.
                SessionState.PreventOutlookEventsPropagation();
                item.Save();
                SessionState.AllowOutlookEventsPropagation();
                return item;
            }
            catch (System.Exception ex)
            {
                ErrorLog.LogTheError(ex);
                // Callers receive null rather than an exception when anything above fails,
                // including the folder lookup and timestamp parsing.
                return null;
            }
           

        }

        /// <summary>
        /// Refreshes an existing Outlook item from the DTO and saves only if start, end, subject or
        /// categories changed. The tracked row, found by Id, supplies the Outlook id for both the
        /// private-notes lookup and Outlook.Services.Appointments.GetItem. There is no try block,
        /// so lookup and conversion errors reach the caller.
        /// </summary>
        public AppointmentItem Update(AppointmentRecurrentDto appointmentRecurrent)
        {
           TrackedAppointment apItem =DbRepositories.Db.Tables.TrackedAppointments.GetItem(appointmentRecurrent.Id);

           string notes=DbRepositories.Db.Tables.PrivateAppointments.GetPrivateItemCustomerNotes(apItem.OutlookId);

           AppointmentItem oItem = Outlook.Services.Appointments.GetItem(apItem.OutlookId);
            // The old values are captured before any assignment, because the comparisons below
            // measure the DTO against what the item held before this call.
            DateTime oldStart = oItem.Start;
            DateTime oldEnd = oItem.End;
            string oldSubject = oItem.Subject;
            string oldCategories = oItem.Categories;
            string timeZone = DbRepositories.Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(appointmentRecurrent.ClientId);
            bool updateResult = true;
            if (!(Convert.ToDouble(timeZone) == TimeZoneInfo.Local.BaseUtcOffset.TotalHours))
            {
                oItem.Start = Convert.ToDateTime(TimeZoneConversion.ConvertClientTimeZoneNativeTimeZone(appointmentRecurrent.StartTimestamp, timeZone));
                oItem.End = Convert.ToDateTime(TimeZoneConversion.ConvertClientTimeZoneNativeTimeZone(appointmentRecurrent.EndTimestamp, timeZone));
                
                // This comparison checks the new times against the times the item held before
                // this update; updateResult decides whether Save runs at
                // all.
                if (oldStart == Convert.ToDateTime(TimeZoneConversion.ConvertClientTimeZoneNativeTimeZone(appointmentRecurrent.StartTimestamp, timeZone)) 
                                   && oldEnd ==Convert.ToDateTime(TimeZoneConversion.ConvertClientTimeZoneNativeTimeZone(appointmentRecurrent.EndTimestamp, timeZone)))
                {
                    updateResult = false;
                }
                else
                {
                    updateResult = true;
                }
            }
            else
            {
                oItem.Start = Convert.ToDateTime(appointmentRecurrent.StartTimestamp);
                oItem.End = Convert.ToDateTime(appointmentRecurrent.EndTimestamp);
                // Example: an item at 09:00 to 10:00 and a DTO with the same times gives false
                // here; the subject and category check below can still set it back to true.
                if (oldStart == Convert.ToDateTime(appointmentRecurrent.StartTimestamp) 
                    && oldEnd ==Convert.ToDateTime(appointmentRecurrent.EndTimestamp))
                {
                    updateResult = false;
                }
                else
                {
                    updateResult = true;
                }
            }

            // Private items take their subject from the stored customer notes and the appointment
            // category; all other items get the reserve subject and reserve category.
            if (!apItem.IsPrivate)
            {
                oItem.Subject = string.IsNullOrEmpty(appointmentRecurrent.Description) ? "Reserved" : appointmentRecurrent.Description;
                 oItem.Categories = AppConfig.ReservesCategory != "" ? AppConfig.ReservesCategory : "";
            }
            else
            {
                oItem.Subject = notes;
                oItem.Categories = AppConfig.AppointmentCategory != "" ? AppConfig.AppointmentCategory : "";
            }
            // Example: if the times are unchanged but the subject differs from oldSubject, the
            // item is still saved.
            if (oItem.Subject != oldSubject || oItem.Categories != oldCategories)
            {
                updateResult = true;
            }
            // When nothing changed, Save is skipped and the item is returned without being saved.
            if (updateResult)
            {
                // Save is bracketed by Block and UnBlock on the item's EntryID.
                oItem.EntryID.Block();
                oItem.Save();
                oItem.EntryID.UnBlock();
            }

            return oItem;
        }

        /// <summary>
        /// Overwrites times, category and subject on the given item and saves it, without checking
        /// whether anything changed. It returns null when any step fails.
        /// </summary>
        public AppointmentItem Update(AppointmentRecurrentDto apItem, AppointmentItem oItem)
        {
            try
            {
                string timeZone = DbRepositories.Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(apItem.ClientId);

                if (!(Convert.ToDouble(timeZone) == TimeZoneInfo.Local.BaseUtcOffset.TotalHours))
                {
                    oItem.Start = Convert.ToDateTime(TimeZoneConversion.ConvertClientTimeZoneNativeTimeZone(apItem.StartTimestamp, timeZone));
                    oItem.End = Convert.ToDateTime(TimeZoneConversion.ConvertClientTimeZoneNativeTimeZone(apItem.EndTimestamp, timeZone));
                }
                else
                {
                    oItem.Start = Convert.ToDateTime(apItem.StartTimestamp);
                    oItem.End = Convert.ToDateTime(apItem.EndTimestamp);
                }
                oItem.Categories = AppConfig.ReservesCategory != "" ? AppConfig.ReservesCategory : "";
                oItem.Subject = string.IsNullOrEmpty(apItem.Description) ? "Reserved" : apItem.Description;
                // The finally block pairs this Block with UnBlock whether Save succeeds or throws,
                // including after the catch returns null.
                oItem.EntryID.Block();
                oItem.Save();
                return oItem;
            }
            catch (System.Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
            finally
            {
                oItem.EntryID.UnBlock();
            }
            
        }

        /// <summary>
        /// Moves the reserve back to its tracked slot
        /// </summary>
        /// <param name="apItem"></param>
        /// <param name="oItem"></param>
        public void RollbackReserveToPrevoiusSlot(TrackedAppointment apItem, AppointmentItem oItem)
        {
            try
            {
                // Unlike Add and Update, the timestamps always pass through
                // ConvertClientTimeZoneNativeTimeZone, with no comparison against the local
                // offset. The subject comes from the tracked row's CustomerNotes and falls back to
                // "Reserved".
                string timeZone = DbRepositories.Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(apItem.ClientId);
                oItem.Start = Convert.ToDateTime(TimeZoneConversion.ConvertClientTimeZoneNativeTimeZone(apItem.StartTimestamp, timeZone));
                oItem.End = Convert.ToDateTime(TimeZoneConversion.ConvertClientTimeZoneNativeTimeZone(apItem.EndTimestamp, timeZone));
                oItem.Categories = AppConfig.ReservesCategory != "" ? AppConfig.ReservesCategory : "";
                oItem.Subject = string.IsNullOrEmpty(apItem.CustomerNotes) ? "Reserved" : apItem.CustomerNotes;
                SessionState.PreventOutlookEventsPropagation();
                oItem.Save();
                SessionState.AllowOutlookEventsPropagation();

            }
            catch (System.Exception ex)
            {
                // Failures are only logged; the caller gets no signal that the rollback did not
                // take place.
                ErrorLog.LogTheError(ex);
            }
            

        }

        public void Remove(AppointmentItem ol)
        {
            try
            {
                // Any exception from Delete is logged and not rethrown.
                ol.Delete();
            }
            catch (System.Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }


    }
}
