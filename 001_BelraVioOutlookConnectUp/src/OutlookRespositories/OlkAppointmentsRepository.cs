/*
 * Creates Outlook appointment items from appointment DTOs and deletes Outlook items by their entry
 * id. Add builds the subject from the customer name, the first service title, any add-on titles
 * and an optional room name. It shifts the times into the local zone when the client location's
 * offset differs, then saves the item into the configured calendar folder while Outlook event
 * propagation is suspended. Delete maps a tracked appointment id to its Outlook id through the
 * database, while DeleteNapts takes the Outlook id directly. Add and Delete log exceptions instead
 * of rethrowing them.
 */
#region
using System;
using System.Linq;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.DbRepositories;
using BelraVio.OutlookConnectUp.Session;
using Microsoft.Office.Interop.Outlook;

#endregion

namespace BelraVio.OutlookConnectUp.OutlookRespositories
{
    public partial class OlkAppointmentsRepository : OlkBaseRepository
    {
        /// <summary>
        /// Returns null when the existence status is anything other than NotExist or Modified, or
        /// when any step throws. Passing an olStatus other than NotDefined skips the
        /// AppointmentExist lookup.
        /// </summary>
        public AppointmentItem Add(AppointmentRecurrentDto osAppt, ApptLocalStatus olStatus = ApptLocalStatus.NotDefined)
        {
            var serviceTitles = string.Empty;
            var title = string.Empty;

            try
            {
                if (osAppt.AddonServices != null)
                {
                    // Joins add-on titles with " + ", so add-ons A and B give "A + B". The first
                    // title is assigned without a separator.
                    for (int i = 0; i < osAppt.AddonServices.Count(); i++)
                    {
                        if (serviceTitles == string.Empty)
                        {
                            serviceTitles = osAppt.AddonServices.ToArray()[i].ToString();
                        }
                        else
                        {
                            serviceTitles = serviceTitles + " + " + osAppt.AddonServices.ToArray()[i].ToString();
                        }
                    }
                }
                var roomName = string.Empty;

                // A RoomId of zero or less leaves roomName empty, so the subject gets no room
                // prefix.
                if (osAppt.RoomId > 0)
                {
                    var room = Db.Tables.TrackedRooms.GetRoomById(osAppt.RoomId);
                    roomName = room.FirstOrDefault().DisplayName;
                }
                var currentExistStatus = olStatus == ApptLocalStatus.NotDefined ? AppointmentExist(osAppt, false) : olStatus;

                if (currentExistStatus != ApptLocalStatus.NotExist && currentExistStatus != ApptLocalStatus.Modified) return null;
                var current = AppConfig.CalendarName;
                MAPIFolder calendar;
                // The name "Calendar" selects the default calendar itself. Any other name is
                // looked up as a subfolder of that calendar.
                if (current == "Calendar")
                {
                    calendar = Globals.ThisAddin.Application.ActiveExplorer().Session.
                        GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
                }
                else
                {
                    calendar = Globals.ThisAddin.Application.ActiveExplorer().Session.
                        GetDefaultFolder(OlDefaultFolders.olFolderCalendar).Folders[current];
                }

                var olAppt = calendar.Items.Add(OlItemType.olAppointmentItem) as AppointmentItem;
                string clientTimeZoneOffSet = Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(osAppt.ClientId);

                // Compares the location offset in hours with the machine's base UTC offset, which
                // ignores daylight saving. For example, "2" against a local offset of 1 triggers
                // conversion, while equal offsets use the timestamps unchanged.
                if (Convert.ToDouble(clientTimeZoneOffSet) != TimeZoneInfo.Local.BaseUtcOffset.TotalHours)
                {
                    olAppt.Start = Convert.ToDateTime(TimeZoneConversion.ConvertClientTimeZoneNativeTimeZone(osAppt.StartTimestamp, clientTimeZoneOffSet));
                    olAppt.End = Convert.ToDateTime(TimeZoneConversion.ConvertClientTimeZoneNativeTimeZone(osAppt.EndTimestamp, clientTimeZoneOffSet));
                }
                else
                {
                    olAppt.Start = Convert.ToDateTime(osAppt.StartTimestamp);
                    olAppt.End = Convert.ToDateTime(osAppt.EndTimestamp);
                }

                olAppt.RequiredAttendees = SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Email;
                // Yields "FullName - FirstTitle" without add-ons and "FullName - FirstTitle +A +
                // B" with them. The customer is matched by CustomerId in the session's customer
                // list.
                if (serviceTitles == string.Empty) title = string.Format("{0} - {1}",
                       SessionState.Customers.First(s => s.Id == osAppt.CustomerId)
                                           .CustomerDetails.FullName, osAppt.Services.First().serviceDetails.title);
                else
                    title = string.Format("{0} - {1}",
                        SessionState.Customers.First(s => s.Id == osAppt.CustomerId)
                                                 .CustomerDetails.FullName, osAppt.Services.First().serviceDetails.title + " +" + serviceTitles);
                if (!string.IsNullOrEmpty(roomName))
                {
                    // With a room the subject becomes "RoomName | FullName - FirstTitle".
                    title = roomName + " | " + title;
                }


                olAppt.Subject = title;
                
                olAppt.Sensitivity = osAppt.IsPrivate ? OlSensitivity.olPrivate : OlSensitivity.olNormal;

                var body = string.Empty;

                // The prepared body text is preceded by a blank line from the leading CRLF.
                body = "\r\n" + PrepareOutlookMessageBody(osAppt, serviceTitles);

                olAppt.Body = body;

                olAppt.Categories = AppConfig.AppointmentCategory != ""
                    ? AppConfig.AppointmentCategory
                    : "";

                // Event propagation is suspended around Save so the add-in's own Outlook item
                // handlers do not react to this write; propagation is re-enabled even if Save
                // throws.
                SessionState.PreventOutlookEventsPropagation();
                try
                {
                    olAppt.Save();
                }
                finally
                {
                    SessionState.AllowOutlookEventsPropagation();
                }

                return olAppt;
            }
            catch (System.Exception exception)
            {
                ErrorLog.LogTheError(exception);
                // Callers cannot tell a failure from a skipped existing appointment, because both
                // return null.
                return null;
            }
        }

        public void Delete(int id)
        {
            try
            {
                // Only the first tracked record's OutlookId is used. When there is no record or no
                // item for it, nothing is deleted.
                string appointmentOutlookId = Db.Tables.TrackedAppointments.GetAppts(id).Select(a => a.OutlookId).FirstOrDefault();

                if (appointmentOutlookId != null)
                {
                    var item = GetItem(appointmentOutlookId);
                    if (item != null) item.Delete();
                }
            }
            catch (System.Exception exception)
            {
                ErrorLog.LogTheError(exception);
            }
        }

        public void DeleteNapts(string olId)
        {
            // Unlike Delete, this has no exception handling, so failures from GetItem or Delete
            // reach the caller.
            var item = GetItem(olId);
            if (item != null)
            {
                item.Delete();
            }
        }
    }
}
