/*
 * Looks up a calendar appointment by entry ID and deletes it, logging any exception and returning
 * null or false instead of throwing. GetItem opens a table on the default calendar, or on a
 * subfolder named by the session's calendar name, to get a store ID for the lookup. The string
 * overload of Remove builds on GetItem.
 */
using System;
using OutlookInterop = Microsoft.Office.Interop.Outlook;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Extensions;

namespace BelraVio.OutlookConnectUp.OutlookRespositories
{
    public partial class OlkAppointmentsRepository : OlkBaseRepository
    {
        public OutlookInterop.AppointmentItem GetItem(string entryId)
        {
            try
            {
                OutlookInterop.Table table;

                var calendarFolder = (string)Session.SessionState.CalendarName;

                // Only the exact name "Calendar" uses the default calendar folder itself; any
                // other name is looked up as a child folder of it.
                if (calendarFolder == "Calendar")
                {
                    table = Globals.ThisAddin.Application.ActiveExplorer().Session
                    .GetDefaultFolder(OutlookInterop.OlDefaultFolders.olFolderCalendar)
                    .GetTable();
                }
                else
                {
                    table = Globals.ThisAddin.Application.ActiveExplorer().Session
                   .GetDefaultFolder(OutlookInterop.OlDefaultFolders.olFolderCalendar)
                   .Folders[calendarFolder]
                   .GetTable();
                }

                // The column must be added before GetNextRow so that the row carries this binary
                // property.
                table.Columns.Add("http://schemas.microsoft.com/mapi/proptag/0x0FFB0102");

                // The first row's value, turned into a string, is passed as the store ID; an item
                // that is not an appointment yields null.
                var olk = Globals.ThisAddin.Application.Session.GetItemFromID(entryId, table.GetNextRow().BinaryToString("http://schemas.microsoft.com/mapi/proptag/0x0FFB0102")) as OutlookInterop.AppointmentItem;

                return olk;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        public void Remove(OutlookInterop.AppointmentItem olk)
        {
            try
            {
                olk.Delete();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        public bool Remove(string outlookId)
        {
            try
            {
                var item = GetItem(outlookId);

                // A failed lookup returns false without deleting anything.
                if (item == null) return false;

                item.Delete();

                // If this throws, the catch returns false even though the item was already
                // deleted.
                item.ShutDownAllInstances();

                return true;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);

                return false;
            }
        }

    }
}
