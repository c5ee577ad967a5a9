using System;
using System.Linq;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.CustomControls;
using BelraVio.OutlookConnectUp.DbRepositories;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.SyncWorker;
using BelraVio.OutlookConnectUp.Views;
using Newtonsoft.Json.Linq;
using Xunit;
using OutlookInterop = Microsoft.Office.Interop.Outlook;

namespace BelraVio.Tests
{
    /// <summary>Jobs 3 and 11 for recurring appointments: a series made at the service synced into Outlook; its series and one occurrence opened.</summary>
    [Collection("AddIn")]
    public class RecurringAppointmentTests
    {
        private readonly AddIn _addIn;

        public RecurringAppointmentTests(AddIn addIn)
        {
            _addIn = addIn;
        }

        /// <summary>A weekly series at the service for the signed-in employee, then a sync.</summary>
        private int CreateWeeklySeries(DateTime first, int customerId, string day)
        {
            int id;
            lock (_addIn.Service.Store)
                id = (int)_addIn.Service.Store.Create("recurringappointments", JObject.FromObject(new
                {
                    clientId = 1, clientMasterId = 100, employeeId = 11, customerId, roomId = 1, services = new[] { 1 },
                    startTimestamp = first.ToApiDateTimeString(), endTimestamp = first.AddHours(1).ToApiDateTimeString(),
                    endDate = first.AddDays(21).ToApiDateString(), recurrenceRule = "FREQ=WEEKLY;BYDAY=" + day,
                    statusId = 1, numberInGroup = 1
                }))["id"];
            SyncApp.InitSyncProcessManually();
            AddIn.WaitForSync();
            return id;
        }

        [Fact]
        public void A_series_made_at_the_service_lands_in_Outlook_as_one_recurring_item_with_its_pattern()
        {
            var first = DateTime.Today.AddDays(22).AddHours(9);
            var id = CreateWeeklySeries(first, 203, first.DayOfWeek.ToString().Substring(0, 2).ToUpper());

            var master = Db.Tables.RaptMaster.GetItem(id);
            Assert.Equal(203, master.CustomerId);
            Assert.Equal(RecurringObjectTypes.Appointment, master.ObjectType);
            var occurrences = _addIn.Service.Store.Query("appointments", new JObject()).Where(a => (int)a["recurringId"] == id).Select(a => (int)a["id"]);
            Assert.Equal(4, occurrences.Count());
            Assert.Equal(occurrences.OrderBy(x => x), Db.Tables.TrackedAppointments.GetAll(id).Select(t => t.ApiId).OrderBy(x => x));
            var olk = _addIn.OutlookItem<OutlookInterop.AppointmentItem>(master.EntryId);
            Assert.True(olk.IsRecurring);
            Assert.Equal("Styling chair 1 | Sofia Rossi- Women's haircut", olk.Subject);
            var pattern = olk.GetRecurrencePattern();
            Assert.Equal(OutlookInterop.OlRecurrenceType.olRecursWeekly, pattern.RecurrenceType);
            Assert.Equal((OutlookInterop.OlDaysOfWeek)(1 << (int)first.DayOfWeek), pattern.DayOfWeekMask);
            Assert.Equal(first.Date, pattern.PatternStartDate.Date);
            Assert.Equal(first.AddDays(21).Date, pattern.PatternEndDate.Date);
            Assert.Equal(first.TimeOfDay, pattern.StartTime.TimeOfDay);
            Assert.Equal(first.AddHours(1).TimeOfDay, pattern.EndTime.TimeOfDay);

            // The next sync finds it unchanged and keeps it as it is.
            SyncApp.InitSyncProcessManually();
            AddIn.WaitForSync();
            Assert.Equal(master.Id, Db.Tables.RaptMaster.GetItem(id).Id);
            Assert.Single(_addIn.Host.Outlook.Calendar.Contents.OfType<OutlookInterop.AppointmentItem>(), a => a.Subject == olk.Subject);
        }

        [Fact]
        public void Cancelling_an_occurrence_the_service_no_longer_has_keeps_it_in_the_calendar_and_the_local_db()
        {
            var first = DateTime.Today.AddDays(24).AddHours(11);
            var day = first.AddDays(7);
            var id = CreateWeeklySeries(first, 202, first.DayOfWeek.ToString().Substring(0, 2).ToUpper());
            var olk = _addIn.OutlookItem<OutlookInterop.AppointmentItem>(Db.Tables.RaptMaster.GetItem(id).EntryId);
            lock (_addIn.Service.Store)
            {
                var occurrence = _addIn.Service.Store.Query("appointments", new JObject()).Single(a => (int)a["recurringId"] == id && ((string)a["startTimestamp"]).StartsWith(day.ToApiDateString()));
                _addIn.Service.Store.Delete("appointments", new JObject { ["id"] = occurrence["id"] });
            }
            using (var dialogs = new Dialogs())
            {
                _addIn.Host.Outlook.Explorer.Select(olk.GetRecurrencePattern().GetOccurrence(day));
                _addIn.Host.Invoke("OnCancelAppointment", "CancelAppointment");
                var view = AddIn.Opened<ModifyAppointment>();
                Assert.True(view != null, string.Join(" | ", dialogs.Texts));
                Ui.Click(view, "lnkCancelAppointment");

                // The service refused the removal: nothing is reported cancelled or removed here.
                Assert.False(view.IsDisposed);
                Assert.DoesNotContain(dialogs.Texts, t => t.Contains("cancelled successfully"));
                Assert.Equal(day, olk.GetRecurrencePattern().GetOccurrence(day).Start);
                Assert.Equal(4, Db.Tables.TrackedAppointments.GetAll(id).Count());
                view.Close();
            }
        }

        [Fact]
        public void Open_occurrence_and_series_load_them_and_save_changes_to_the_service()
        {
            var first = DateTime.Today.AddDays(23).AddHours(14);
            var day = first.AddDays(7);
            var id = CreateWeeklySeries(first, 201, first.DayOfWeek.ToString().Substring(0, 2).ToUpper());
            var olk = _addIn.OutlookItem<OutlookInterop.AppointmentItem>(Db.Tables.RaptMaster.GetItem(id).EntryId);
            using (var dialogs = new Dialogs())
            {
                // One occurrence: its day, service and time, then moved an hour later with a note.
                _addIn.Host.Outlook.Explorer.Select(olk.GetRecurrencePattern().GetOccurrence(day));
                Assert.True((bool)_addIn.Host.Invoke("IsRecurringMenuVisible", "OpenOccurrence"));
                _addIn.Host.Invoke("OnOpenOcurrence", "OpenOccurrence");
                var view = AddIn.Opened<ModifyAppointment>();
                Assert.True(view != null, string.Join(" | ", dialogs.Texts));
                Assert.Equal(day.Date, Ui.Field<DateTimePicker>(view, "dpDate").Value.Date);
                Assert.Equal(1, Ui.Field<ComboBox>(view, "cbServices").SelectedValue);
                var cbTime = Ui.Field<ComboBox>(view, "cbTime");
                Assert.Equal(day.TimeOfDay, DateTime.Parse(cbTime.Text).TimeOfDay);
                cbTime.SelectedItem = cbTime.Items.Cast<object>().First(t => DateTime.Parse(t.ToString()).TimeOfDay == day.AddHours(1).TimeOfDay);
                Ui.Field<MetroUITextBox>(view, "txCustomerNotes").CustomText = "Bring photos";
                Ui.Click(view, "btnSaveAppointment");
                Assert.True(AddIn.Wait(() => view.IsDisposed), string.Join(" | ", dialogs.Texts));
                var occurrence = _addIn.Service.Store.Query("appointments", new JObject()).Single(a => (int)a["recurringId"] == id && ((string)a["startTimestamp"]).StartsWith(day.ToApiDateString()));
                Assert.Equal(day.AddHours(1).ToApiDateTimeString(), (string)occurrence["startTimestamp"]);
                Assert.Equal("Bring photos", (string)occurrence["customerNotes"]);
                Assert.Equal(day.AddHours(1), olk.GetRecurrencePattern().GetOccurrence(day.AddHours(1)).Start);

                // The series: its first day, end and weekly pattern, then a note for all of it.
                _addIn.Host.Invoke("OnOpenSeries", "OpenSeries");
                view = AddIn.Opened<ModifyAppointment>();
                Assert.True(view != null, string.Join(" | ", dialogs.Texts));
                Assert.Equal(first.Date, Ui.Field<DateTimePicker>(view, "dpDate").Value.Date);
                Assert.Equal(first.AddDays(21).Date, Ui.Field<DateTimePicker>(view, "dtEndDate").Value.Date);
                Assert.Equal("Week", Ui.Field<ComboBox>(view, "Cbfreq").SelectedItem);
                Assert.True(Ui.Field<CheckBox>(view, "chk" + first.DayOfWeek).Checked);
                Ui.Field<MetroUITextBox>(view, "txCustomerNotes").CustomText = "Series note";
                Ui.Click(view, "btnSaveAppointment");
                Assert.True(AddIn.Wait(() => view.IsDisposed), string.Join(" | ", dialogs.Texts));
                Assert.Contains("Successfully modified Recurring Appointment series", dialogs.Texts.Last());
                var series = _addIn.Service.Store.Query("recurringappointments", new JObject()).Single(a => (int)a["id"] == id);
                Assert.Equal("Series note", (string)series["body"]);
                Assert.Equal(first.AddDays(21).ToApiDateString(), (string)series["endDate"]);
                Assert.Equal("Series note", olk.Body);
                Assert.Equal("Series note", Db.Tables.RaptMaster.GetItem(olk.EntryID).Body);

                // Opened again, the series still ends where it did.
                _addIn.Host.Invoke("OnOpenSeries", "OpenSeries");
                view = AddIn.Opened<ModifyAppointment>();
                Assert.Equal(first.AddDays(21).Date, Ui.Field<DateTimePicker>(view, "dtEndDate").Value.Date);
                view.Close();
            }
        }
    }
}
