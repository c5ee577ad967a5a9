/*
 * Compares server appointment data with locally tracked appointment rows and their Outlook
 * calendar items, rewrites Outlook subjects, times and bodies from that data, and queries the
 * configured calendar folder for items in a time window. Each AppointmentExist overload looks up
 * the tracked row by server id, checks that the Outlook item stored under its OutlookId still
 * exists, releases that item, and then sends the row to ValidateAppointment or ValidateReserve
 * according to its TrackAppointmentType. The two update methods build a subject of the form "Room
 * | Customer - Service +Addon" from the room table, the addon data and the SessionState lists. The
 * range queries pick the calendar folder from AppConfig.CalendarName, restrict its items with a
 * Start/End filter that includes recurrences, and release the COM objects once the results are
 * built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.DbRepositories;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Session;
using BelraVio.OutlookConnectUp.Extensions;
using Enums = BelraVio.OutlookConnectUp.Common.Enums;

namespace BelraVio.OutlookConnectUp.OutlookRespositories
{
    public partial class OlkAppointmentsRepository : OlkBaseRepository
    {
        /// <summary>
        /// Check if the recurring master appointment with the matching Id exists in the OutlookConnect database
        /// with matching fields
        /// </summary>
        /// <param name="masterAppointment"></param>
        /// <returns></returns>
        public Enums.ApptLocalStatus AppointmentExist(Dtos.RecurringMasterDto.MasterAppointment masterAppointment)
        {
            // The tracked row is looked up by the master's server id, and its addon services are
            // loaded only when the row exists, so that ValidateAppointment can count them.
            var track = Db.Tables.TrackedAppointments.GetItem(masterAppointment.id);
            if (track != null)
            {
                track.LoadAddonServices();
            }

            // A missing tracked row returns NotExist before Outlook is touched at all.
            if (track == null)
            {
                return Enums.ApptLocalStatus.NotExist;
            }

            // A tracked row whose Outlook item can no longer be found also returns NotExist, so
            // callers treat a deleted calendar item the same as an untracked one.
            var olkItem = Outlook.Services.Appointments.GetItem(track.OutlookId);
            if (olkItem == null)
            {
                return Enums.ApptLocalStatus.NotExist;
            }

            // The Outlook item only proves that the appointment exists. It is released right away,
            // and the comparison below uses only the tracked row.
            olkItem.ShutDownAllInstances();

            // The tracked row's own type decides which comparison applies, not anything in the
            // incoming DTO.
            return track.TrackAppointmentType == Enums.TrackAppointmentTypes.Appointment
                ? ValidateAppointment(masterAppointment, track)
                : ValidateReserve(masterAppointment, track);
        }

        /// <summary>
        /// Validate if the recurring master appointment matches the local appt
        /// </summary>
        /// <param name="masterAppointment"></param>
        /// <param name="localAppointment"></param>
        /// <returns></returns>
        private Enums.ApptLocalStatus ValidateAppointment(Dtos.RecurringMasterDto.MasterAppointment masterAppointment,
            TrackedAppointment localAppointment)
        {
            // Only the first appointmentService entry of the master is compared, so the master
            // must carry at least one service entry or the index below throws.
            var countLocalAddons = 0;
            var countMasterAddons = 0;
            // A null addon collection on either side counts as zero, so null and empty compare as
            // equal.
            if (localAppointment.TrackedAddonServices != null)
                countLocalAddons = localAppointment.TrackedAddonServices.Count();
            else
                countLocalAddons = 0;

            if (masterAppointment.appointmentService[0].appointmentServiceAddon != null)
                countMasterAddons = masterAppointment.appointmentService[0].appointmentServiceAddon.Count();
            else
                countMasterAddons = 0;

            // All six fields must match for Exist. For example, identical times and service but
            // different external notes give Modified, and so do 2 tracked addons against 3 master
            // addons. Only the number of addons is compared, not which addons they are.
            if (localAppointment.StartTimestamp == masterAppointment.startTimeStamp &&
                localAppointment.EndTimestamp == masterAppointment.endTimeStamp &&
                localAppointment.Services == Convert.ToInt32(masterAppointment.appointmentService[0].serviceId) &&
                countLocalAddons == countMasterAddons &&
                localAppointment.CustomerId == Convert.ToInt32(masterAppointment.customerId) &&
                localAppointment.CustomerNotes == masterAppointment.externalNotes)
            {
                return Enums.ApptLocalStatus.Exist;
            }
            return Enums.ApptLocalStatus.Modified;
        }

        /// <summary>
        /// Validate if the recurring master reserve matches the local reserve
        /// </summary>
        /// <param name="masterAppointment"></param>
        /// <param name="localAppointment"></param>
        /// <returns></returns>
        private Enums.ApptLocalStatus ValidateReserve(Dtos.RecurringMasterDto.MasterAppointment masterAppointment,
            TrackedAppointment localAppointment)
        {
            // A reserve compares only its start, end and last-update timestamps. Service, customer
            // and notes play no part.
            if (localAppointment.StartTimestamp == masterAppointment.startTimeStamp &&
                localAppointment.EndTimestamp == masterAppointment.endTimeStamp &&
                localAppointment.LastUpdatedTimestamp == masterAppointment.lastUpdateTimestamp)
            {
                return Enums.ApptLocalStatus.Exist;
            }
            return Enums.ApptLocalStatus.Modified;
        }

        /// <summary>
        /// Update the Outlook subject
        /// </summary>
        /// <param name="olkItem"></param>
        /// <param name="osAppt"></param>
        public void UpdateApptSubject(AppointmentItem olkItem, AppointmentSingleDto osAppt)
        {
            // These two strings build the subject. setServiceAddons collects the addon names
            // joined with " +", and resultantService holds the final text.
            var setServiceAddons = string.Empty;
            var resultantService = string.Empty;
            try
            {
                var roomName = string.Empty;
                // A room name is looked up only for a positive RoomId. If the room table returns
                // no row, reading DisplayName throws, the outer catch logs it, and the subject
                // stays as it was.
                if (osAppt.RoomId > 0)
                {
                    var rooms = Db.Tables.TrackedRooms.GetRoomById(osAppt.RoomId);
                    var tachedRoom = rooms.FirstOrDefault();
                    roomName = tachedRoom.DisplayName;
                }

                // The tracked addons come back as one '~'-separated string. For example,
                // "Wax~Trim" becomes "Wax +Trim", and an empty string leaves setServiceAddons
                // empty.
                var tachedAddons = Db.Tables.TrackedAddonServices.GetTrackedAddons(osAppt.Id);
                if (Convert.ToString(tachedAddons) != string.Empty)
                {
                    var strArray = tachedAddons.Split('~');
                    foreach (var t in strArray)
                    {
                        if (setServiceAddons == string.Empty)
                            setServiceAddons = Convert.ToString(t);
                        else
                            setServiceAddons = setServiceAddons + " +" + Convert.ToString(t);
                    }
                }

                // The subject is written to the item that GetItem returns for olkItem's EntryID,
                // not directly to olkItem.
                var serivceOutlookItem = GetItem(olkItem.EntryID);
                // The customer name and service title are looked up in SessionState by id, and the
                // service is the first id in osAppt.Services. For example, "Ann Lee - Cut" becomes
                // "Ann Lee - Cut +Wax +Trim" when there are addons. First throws if either id is
                // missing from the session, and the catch logs it.
                if (setServiceAddons == string.Empty)
                    resultantService = string.Format("{0} - {1}",
                        SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.FullName,
                        SessionState.Services.First(s => s.id == osAppt.Services.Select(sx => sx).First())
                            .title);
                else
                    resultantService = string.Format("{0} - {1}",
                        SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.FullName, SessionState.Services.First(s => s.id == osAppt.Services.Select(sx => sx).First()).title + " +" + setServiceAddons);

                // A room name, when found, is prefixed. For example, "Room A | Ann Lee - Cut".
                if (!string.IsNullOrEmpty(roomName))
                    resultantService = roomName + " | " + resultantService;

                serivceOutlookItem.Subject = resultantService;
                serivceOutlookItem.Save();
            }
            catch (System.Exception e)
            {
                // Every failure in this method is logged and swallowed, so the caller gets no
                // signal and the Outlook item keeps its old subject.
                ErrorLog.LogTheError(e);
            }
        }

        /// <summary>
        /// Updates the single non-recurring appointment
        /// </summary>
        /// <param name="osAppt"></param>
        public void UpdateOutlookApptsAsperSettings(AppointmentRecurrentDto osAppt)
        {
            // First() throws when no tracked row exists for the id. This line is outside any try
            // block, so that exception reaches the caller.
            var olkEntryId = Db.Tables.TrackedAppointments.GetAppts(osAppt.Id).Select(a => a.OutlookId).First();
            var olkItem = GetItem(olkEntryId);
            // Body is read only when the Outlook item exists; a missing item skips the update below.
            var body = olkItem != null ? olkItem.Body : string.Empty;

            // These strings follow the same subject-building scheme as UpdateApptSubject, except
            // that the addon names come from the DTO and not from the tracked addon table.
            string setServiceAddons = string.Empty, resultantService = string.Empty;

            if (olkItem != null)
            {
                // Each addon's ToString value is joined with " +". For example, two addons Wax and
                // Trim give "Wax +Trim".
                if (osAppt.AddonServices != null)
                {
                    for (var i = 0; i < osAppt.AddonServices.Count(); i++)
                    {
                        if (setServiceAddons == string.Empty)
                        {
                            setServiceAddons = osAppt.AddonServices.ToArray()[i].ToString();
                        }
                        else
                        {
                            setServiceAddons = setServiceAddons + " +" +
                                               osAppt.AddonServices.ToArray()[i].ToString();
                        }
                    }
                }
                // The room lookup works as in UpdateApptSubject. A positive RoomId with no
                // matching room row throws here, before the try block, and so reaches the caller.
                var roomName = string.Empty;
                if (osAppt.RoomId > 0)
                {
                    var rooms = Db.Tables.TrackedRooms.GetRoomById(osAppt.RoomId);
                    var tachedRoom = rooms.FirstOrDefault();
                    roomName = tachedRoom.DisplayName;
                }

                // The EntryID is captured before the try block so that the same value can be
                // passed to UnBlock in the finally block.
                var olkEntryid = olkItem.EntryID;
                try
                {
                    // The client location's offset, in hours, is compared with the machine's base
                    // UTC offset, which ignores daylight saving. For example, a location offset of
                    // 5.5 on a machine at +5:30 uses the timestamps as they are, while an offset
                    // of 0 on that machine converts them first.
                    var tCoOffSet =
                        Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(osAppt.ClientId);

                    // Block is paired with UnBlock in the finally block, so it is undone even if
                    // the time conversion, body build or Save throws.
                    olkEntryid.Block();
                    if (Convert.ToDouble(tCoOffSet) != TimeZoneInfo.Local.BaseUtcOffset.TotalHours)
                    {
                        olkItem.Start =
                            TimeZoneConversion.ConvertClientTimeZoneNativeTimeZone(
                                    osAppt.StartTimestamp,
                                    tCoOffSet)
                                .ToDateTime();

                        olkItem.End = TimeZoneConversion.ConvertClientTimeZoneNativeTimeZone(osAppt.EndTimestamp,
                            tCoOffSet).ToDateTime();
                    }
                    else
                    {
                        // When the offsets are equal, the server timestamps are parsed straight
                        // into Outlook's start and end times with no conversion.
                        olkItem.Start = Convert.ToDateTime(osAppt.StartTimestamp);
                        olkItem.End = Convert.ToDateTime(osAppt.EndTimestamp);
                    }
                    // Unlike UpdateApptSubject, the service title here comes from the DTO's first
                    // service details and not from SessionState. Only the customer name is looked
                    // up in the session.
                    if (setServiceAddons == string.Empty)
                        resultantService = string.Format("{0} - {1}",
                            SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.FullName,
                            osAppt.Services.First().serviceDetails.title);
                    else
                        resultantService = string.Format("{0} - {1}",
                            SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.FullName,
                            osAppt.Services.First().serviceDetails.title + " +" + setServiceAddons);

                    if (!string.IsNullOrEmpty(roomName))
                        resultantService = roomName + " | " + resultantService;

                    olkItem.Subject = resultantService;

                    var msgBody = string.Empty;
                    // The new details text is built from the DTO and the joined addon names, and
                    // it replaces the old details section below.
                    msgBody = PrepareOutlookMessageBody(osAppt, setServiceAddons);

                    // Only the text before the first "Appointment Details :" marker is kept, with
                    // its line breaks removed, and the fresh details are appended after it. For
                    // example, "Note\r\nAppointment Details :\r\nold" becomes "\r\nNote\r\nnew
                    // details". Repeated updates therefore replace the details section instead of
                    // stacking new copies. Without the marker, the whole old body is kept as a
                    // single flattened line.
                    var updateMsgBody = body.Split(new[] { "Appointment Details :" },
                        StringSplitOptions.None)[0].Replace("\r", "").Replace("\n", "").ToString() +
                               "\r\n" + msgBody;

                    olkItem.Body = "\r\n" + updateMsgBody;

                    //Outlook Category
                    olkItem.Categories = AppConfig.AppointmentCategory != ""
                        ? AppConfig.AppointmentCategory
                        : "";

                    olkItem.Save();
                }
                catch (System.Exception ex)
                {
                    ErrorLog.LogTheError(ex);
                }
                finally
                {
                    // The block is lifted and the COM item released whether or not Save succeeded.
                    // An error is only logged.
                    olkEntryid.UnBlock();
                    olkItem.ShutDownAllInstances();
                }
            }
        }

        /// <summary>
        /// Check if the appointment with the matching Id from OutlookConnect database
        /// with matching fields
        /// </summary>
        /// <param name="apItem"></param>
        /// <param name="isReserve"></param>
        /// <returns></returns>
        public Enums.ApptLocalStatus AppointmentExist(AppointmentRecurrentDto apItem, bool isReserve = false)
        {
            // This follows the same lookup pattern as the master overload, but the row's addon
            // services are not loaded before validation.
            var track = Db.Tables.TrackedAppointments.GetItem(apItem.Id);
            if (track == null)
            {
                return Enums.ApptLocalStatus.NotExist;
            }

            var olkItem = Outlook.Services.Appointments.GetItem(track.OutlookId);
            if (olkItem != null)
            {
                olkItem.ShutDownAllInstances();

                // The comparison is chosen by the tracked row's TrackAppointmentType, as in the
                // master overload.
                return track.TrackAppointmentType == Enums.TrackAppointmentTypes.Appointment
                    ? ValidateAppointment(apItem, track)
                    : ValidateReserve(apItem, track);
            }
            return Enums.ApptLocalStatus.NotExist;
        }
        /// <summary>
        /// Check if the reserve with the matching Id from OutlookConnect database with matching fields
        /// </summary>
        /// <param name="apItem"></param>
        /// <param name="localAppointment"></param>
        /// <returns></returns>
        private Enums.ApptLocalStatus ValidateReserve(AppointmentRecurrentDto apItem, TrackedAppointment localAppointment)
        {
           // Here the DTO's WhenUpdated stands in for the master's lastUpdateTimestamp. Any
           // mismatch in start, end or update time gives Modified.
           if (localAppointment.StartTimestamp == apItem.StartTimestamp && localAppointment.EndTimestamp == apItem.EndTimestamp && localAppointment.LastUpdatedTimestamp == apItem.WhenUpdated)
            {
                return Enums.ApptLocalStatus.Exist;
            }
            return Enums.ApptLocalStatus.Modified;
        }

        /// <summary>
        /// Validate if the Appt timestamps match with the core local appt [no fiddling done after round trip]
        /// </summary>
        /// <param name="apItem"></param>
        /// <param name="localAppointment"></param>
        /// <returns></returns>
        private static Enums.ApptLocalStatus ValidateAppointment(AppointmentRecurrentDto apItem,
            TrackedAppointment localAppointment)
        {
            var countLocalAddons = 0;
            var countLocalCurrentAddons = 0;
            if (localAppointment.TrackedAddonServices != null)
                countLocalAddons = localAppointment.TrackedAddonServices.Count();
            else
                countLocalAddons = 0;

            if (apItem.AddonServices != null)
                countLocalCurrentAddons = apItem.AddonServices.Count();
            else
                countLocalCurrentAddons = 0;

            // The result depends only on start, end and the last-update timestamp. For example, a
            // changed WhenUpdated with the same times still gives Modified.
            if (localAppointment.StartTimestamp == apItem.StartTimestamp &&
                    localAppointment.EndTimestamp == apItem.EndTimestamp && localAppointment.LastUpdatedTimestamp == apItem.WhenUpdated)
            {
                return Enums.ApptLocalStatus.Exist;
            }
            return Enums.ApptLocalStatus.Modified;
        }



        /// <summary>
        /// Get all the appointments falling between the range, including the occurrences
        /// of recurring appointments
        /// </summary>
        public void GetAppointmentByProperty()
        {
            // A CalendarName of exactly "Calendar" means the default calendar folder. Any other
            // name is looked up as a subfolder of the default calendar. This lookup sits outside
            // the try block, so a failure here reaches the caller.
            var calendarName = AppConfig.CalendarName;
            MAPIFolder calendarFolder;
            if (calendarName != "Calendar")
            {
                calendarFolder =
                    Globals.ThisAddin.Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar).Folders[
                        calendarName] as Folder;
            }
            else
            {
                calendarFolder = Globals.ThisAddin.Application.Session.GetDefaultFolder(
                    OlDefaultFolders.olFolderCalendar) as MAPIFolder;
            }

            try
            {
                // The query window is fixed in the code and not taken from parameters.
                var startTime = Convert.ToDateTime("2015-12-14 10:00:00".ToDateTime());
                var endTime = Convert.ToDateTime("2015-12-18 11:00:00".ToDateTime());

                // The "g" format writes a short date and short time in the current culture, which
                // is the form this Restrict filter compares against.
                string filter = "[Start] >= '" + startTime.ToString("g") + "' AND [End] <= '" +
                    endTime.ToString("g") + "'";

                var calendarItems = calendarFolder.Items;
                // IncludeRecurrences and the sort on [Start] are applied before Restrict, so the
                // restricted set expands recurring series into their individual occurrences.
                calendarItems.IncludeRecurrences = true;
                calendarItems.Sort("[Start]", Type.Missing);
                calendarItems = calendarItems.Restrict(filter);
            }
            catch (System.Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Get all the recurring appointments in the range
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public IList<AppointmentItem> GetRecurringAppointmentsInRange(DateTime startTime, DateTime endTime)
        {
            // The folder is chosen as in GetAppointmentByProperty, outside the try block, so
            // folder lookup errors reach the caller.
            var calendarName = AppConfig.CalendarName;
            MAPIFolder calendarFolder;
            if (calendarName != "Calendar")
            {
                calendarFolder =
                    Globals.ThisAddin.Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar).Folders[
                        calendarName] as Folder;
            }
            else
            {
                calendarFolder = Globals.ThisAddin.Application.Session.GetDefaultFolder(
                    OlDefaultFolders.olFolderCalendar) as MAPIFolder;
            }

            // [IsRecurring] = 1 keeps only occurrences of recurring series. Start >= and End <=
            // require each occurrence to lie wholly inside the window, so a 16:30–17:30 occurrence
            // is excluded from a 09:00–17:00 window.
            string filter = "[Start] >= '" + startTime.ToString("g") + "' AND [End] <= '" +
                endTime.ToString("g") + "' AND [IsRecurring] = 1";

            try
            {
                var calendarItems = calendarFolder.Items;
                calendarItems.IncludeRecurrences = true;
                calendarItems.Sort("[Start]", Type.Missing);
                var restrictedItems = calendarItems.Restrict(filter);

                // OfType keeps only AppointmentItem entries and skips any other item kinds in the
                // calendar. ToList enumerates the restricted set once.
                var lstItem = restrictedItems.OfType<AppointmentItem>().ToList();
                // The two collections are released once the list exists. The AppointmentItems in
                // the list stay with the caller.
                calendarItems.ShutDownAllInstances();
                restrictedItems.ShutDownAllInstances();

                // An empty result returns null instead of an empty list, as does any logged
                // exception, so callers must check for null.
                return lstItem.Any() ? lstItem : null;
            }
            catch (System.Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// Convert an Outlook Recurring Item into mock occurrences -- non-existing actual items and occurring in the current range specified
        /// Formulate a MockItem Type with all details I would need.
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public IList<MockAppointmentItem> GetMockOccurrences(DateTime startTime, DateTime endTime)
        {
            var calendarName = AppConfig.CalendarName;
            MAPIFolder calendarFolder;
            if (calendarName != "Calendar")
            {
                calendarFolder =
                    Globals.ThisAddin.Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar)
                        .Folders[
                            calendarName] as Folder;
            }
            else
            {
                calendarFolder = Globals.ThisAddin.Application.Session.GetDefaultFolder(
                    OlDefaultFolders.olFolderCalendar) as MAPIFolder;
            }

            // The filter is the same as in GetRecurringAppointmentsInRange, so only recurring
            // occurrences lying wholly inside the window are returned.
            string filter = "[Start] >= '" + startTime.ToString("g") + "' AND [End] <= '" +
                endTime.ToString("g") + "' AND [IsRecurring] = 1";

            try
            {
                var calendarItems = calendarFolder.Items;
                calendarItems.IncludeRecurrences = true;
                calendarItems.Sort("[Start]", Type.Missing);
                var restrictedItems = calendarItems.Restrict(filter);

                var lstItem = restrictedItems.OfType<AppointmentItem>().ToList();
                calendarItems.ShutDownAllInstances();
                restrictedItems.ShutDownAllInstances();

                // No matching occurrences returns null, not an empty list.
                if (!lstItem.Any())
                    return null;

                // Each occurrence is copied into a MockAppointmentItem first, so the results stay
                // usable after the underlying COM items are released on the next line.
                var mockItems = lstItem.Select(x => x.ToMockAppointmentItem()).ToList();
                lstItem.ShutDownAllInstances();
                return mockItems;
            }
            catch (System.Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// Get the set of appointments in the range as mock ones.
        /// </summary>
        /// <returns></returns>
        public IList<MockAppointmentItem> GetMockAppointmentsInRange(DateTime startTime, DateTime endTime)
        {
            var calendarName = AppConfig.CalendarName;
            MAPIFolder calendarFolder;
            if (calendarName != "Calendar")
            {
                calendarFolder =
                    Globals.ThisAddin.Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar)
                        .Folders[
                            calendarName] as Folder;
            }
            else
            {
                calendarFolder = Globals.ThisAddin.Application.Session.GetDefaultFolder(
                    OlDefaultFolders.olFolderCalendar) as MAPIFolder;
            }

            // There is no [IsRecurring] clause here, so single appointments and expanded recurring
            // occurrences are both returned, as long as they lie wholly within the window.
            string filter = "[Start] >= '" + startTime.ToString("g") + "' AND [End] <= '" +
                endTime.ToString("g") + "'";

            try
            {
                var calendarItems = calendarFolder.Items;
                calendarItems.IncludeRecurrences = true;
                calendarItems.Sort("[Start]", Type.Missing);
                var restrictedItems = calendarItems.Restrict(filter);

                var lstItem = restrictedItems.OfType<AppointmentItem>().ToList();
                calendarItems.ShutDownAllInstances();

                if (!lstItem.Any())
                    return null;

                // The mock items are built before the restricted set and the list items are shut
                // down, so the returned data does not depend on those COM objects.
                var mockItems = lstItem.Select(x => x.ToMockAppointmentItem()).ToList();
                restrictedItems.ShutDownAllInstances();
                lstItem.ShutDownAllInstances();

                // After the shutdown calls, the restricted collection, the folder and the items
                // collection are also released through Marshal.ReleaseComObject, each guarded by
                // IsComObject.
                if (restrictedItems != null && Marshal.IsComObject(restrictedItems))
                    Marshal.ReleaseComObject(restrictedItems);
                if (calendarFolder != null && Marshal.IsComObject(calendarFolder))
                    Marshal.ReleaseComObject(calendarFolder);
                if (calendarItems != null && Marshal.IsComObject(calendarItems))
                    Marshal.ReleaseComObject(calendarItems);

                return mockItems;
            }
            catch
            {
                // On any failure the same query is run once more, without logging. Any exception
                // raised during this second attempt goes to the caller, and an empty result still
                // returns null.
                var calendarItems = calendarFolder.Items;
                calendarItems.IncludeRecurrences = true;
                calendarItems.Sort("[Start]", Type.Missing);
                var restrictedItems = calendarItems.Restrict(filter);

                var lstItem = restrictedItems.OfType<AppointmentItem>().ToList();
                if (!lstItem.Any())
                    return null;

                var mockItems = lstItem.Select(x => x.ToMockAppointmentItem()).ToList();
                restrictedItems.ShutDownAllInstances();
                lstItem.ShutDownAllInstances();
                calendarItems.ShutDownAllInstances();

                if (restrictedItems != null && Marshal.IsComObject(restrictedItems))
                    Marshal.ReleaseComObject(restrictedItems);
                if (calendarFolder != null && Marshal.IsComObject(calendarFolder))
                    Marshal.ReleaseComObject(calendarFolder);
                if (calendarItems != null && Marshal.IsComObject(calendarItems))
                    Marshal.ReleaseComObject(calendarItems);

                return mockItems;
            }
        }

    }
}
