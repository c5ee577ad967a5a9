using System;
using System.Linq;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.CustomControls;
using BelraVio.OutlookConnectUp.DbRepositories;
using BelraVio.OutlookConnectUp.Views;
using Newtonsoft.Json.Linq;
using Xunit;
using OutlookInterop = Microsoft.Office.Interop.Outlook;

namespace BelraVio.Tests
{
    /// <summary>Jobs 7 and 11: create a reserve (single or recurring); open a recurring series or one occurrence.</summary>
    [Collection("AddIn")]
    public class ReserveTests
    {
        private readonly AddIn _addIn;

        public ReserveTests(AddIn addIn)
        {
            _addIn = addIn;
        }

        /// <summary>The ribbon's Create Reserve, then the day picked and its free times looked up.</summary>
        private ModifyReserve OpenCreate(DateTime day)
        {
            _addIn.Host.Invoke("OnCreateReserve", "CreateReserve");
            var view = AddIn.Opened<ModifyReserve>();
            Assert.NotNull(view);
            Ui.Field<DateTimePicker>(view, "dtStartDate").Value = day;
            Ui.Click(view, "btnFindAvailableTimes");
            return view;
        }

        /// <summary>Picks the From and To times as a user does (From first, which rebuilds the To list) and the reason.</summary>
        private static void Fill(ModifyReserve view, string from, string to, string reason)
        {
            foreach (var pair in new[] { Tuple.Create("cbTimeFrom", from), Tuple.Create("cbTimeTo", to) })
            {
                var combo = Ui.Field<ComboBox>(view, pair.Item1);
                if (pair.Item2 != null) combo.SelectedIndex = combo.FindStringExact(pair.Item2);
                Assert.Equal(pair.Item2 ?? combo.Text, combo.Text);
            }
            Ui.Field<MetroUITextBox>(view, "txReason").CustomText = reason;
        }

        private static void Save(ModifyReserve view, Dialogs dialogs)
        {
            var shown = dialogs.Texts.Count;
            Ui.Click(view, "btnSaveAppointment");
            AddIn.Wait(() => view.IsDisposed || dialogs.Texts.Count > shown, 20);
        }

        private static string At(DateTime day, int hour, int minute = 0)
        {
            return day.AddHours(hour).AddMinutes(minute).ToString("yyyy-MM-dd HH:mm:ss");
        }

        private OutlookInterop.AppointmentItem Series(string subject)
        {
            return _addIn.Host.Outlook.Calendar.Contents.OfType<OutlookInterop.AppointmentItem>().Single(a => a.IsRecurring && a.Subject == subject);
        }

        /// <summary>Job 7's recurring path: a daily series from the given day, a month long.</summary>
        private void CreateDailySeries(DateTime day, string from, string to, string reason, Dialogs dialogs)
        {
            var view = OpenCreate(day);
            Ui.Field<CheckBox>(view, "chkRecurringReserve").Checked = true;
            Ui.Field<ComboBox>(view, "cbRecurPeriod").SelectedValue = "day";
            Fill(view, from, to, reason);
            Save(view, dialogs);
            Assert.True(view.IsDisposed, string.Join(" | ", dialogs.Texts));
        }

        [Fact]
        public void Create_reserve_is_saved_at_the_service_in_the_local_db_and_in_the_calendar()
        {
            var day = DateTime.Today.AddDays(13);
            using (var dialogs = new Dialogs())
            {
                var view = OpenCreate(day);
                Fill(view, "10:00 AM", "11:00 AM", "Staff training");
                Save(view, dialogs);

                Assert.Contains("Successfully created Reserve", dialogs.Texts.Last());
                var saved = _addIn.ServiceItems("reserves").Where(r => (string)r["description"] == "Staff training").Single();
                Assert.Equal(At(day, 10), (string)saved["startTimestamp"]);
                Assert.Equal(At(day, 11), (string)saved["endTimestamp"]);
                var tracked = Db.Tables.TrackedAppointments.GetItem((int)saved["id"]);
                Assert.Equal(TrackAppointmentTypes.Reserve, tracked.TrackAppointmentType);
                var item = _addIn.Host.Outlook.Calendar.Contents.OfType<OutlookInterop.AppointmentItem>().Single(a => a.EntryID == tracked.OutlookId);
                Assert.Equal("Staff training", item.Subject);
                Assert.Equal(day.AddHours(10), item.Start);
                Assert.Equal(day.AddHours(11), item.End);
            }
        }

        [Fact]
        public void Create_recurring_reserve_makes_the_series_at_the_service_in_the_local_db_and_in_the_calendar()
        {
            var day = DateTime.Today.AddDays(15);
            using (var dialogs = new Dialogs())
            {
                var view = OpenCreate(day);
                Ui.Field<CheckBox>(view, "chkRecurringReserve").Checked = true;
                Ui.Field<ComboBox>(view, "cbRecurPeriod").SelectedValue = "week";
                Fill(view, "11:00 AM", "12:00 PM", "Weekly inventory");
                Save(view, dialogs);

                Assert.Contains("Successfully created Recurring Reserve", dialogs.Texts.Last());
                var series = _addIn.ServiceItems("recurringreserves").Where(r => (string)r["reason"] == "Weekly inventory").Single();
                Assert.Equal("week", (string)series["recurOn"]);
                var occurrences = _addIn.ServiceItems("reserves").Where(r => (int)r["recurringId"] == (int)series["id"]);
                // Weekly from its first day until a month later, as the view proposes.
                Assert.Equal(Enumerable.Range(0, 5).Select(w => At(day.AddDays(7 * w), 11)), occurrences.Select(o => (string)o["startTimestamp"]));

                var olk = Series("Weekly inventory");
                var pattern = olk.GetRecurrencePattern();
                Assert.Equal(OutlookInterop.OlRecurrenceType.olRecursWeekly, pattern.RecurrenceType);
                Assert.Equal(day, pattern.PatternStartDate);
                Assert.Equal(day.AddMonths(1), pattern.PatternEndDate);
                Assert.Equal(day.AddHours(12), olk.End);
                var master = Db.Tables.RaptMaster.GetItem(olk.EntryID);
                Assert.Equal(RecurringObjectTypes.Reserve, master.ObjectType);
                Assert.Equal((int)series["id"], master.RecurringId);
                Assert.Equal(occurrences.Select(o => (int)o["id"]), Db.Tables.RaptDetail.GetAll(master.RecurringId).Select(d => d.APId).OrderBy(i => i));

                // The next sync keeps it as one series: its occurrences are not added again as single reserves.
                BelraVio.OutlookConnectUp.SyncWorker.SyncApp.InitSyncProcessManually();
                AddIn.WaitForSync();
                Assert.Single(_addIn.Host.Outlook.Calendar.Contents.OfType<OutlookInterop.AppointmentItem>(), a => a.Subject == "Weekly inventory");
            }
        }

        [Fact]
        public void Open_occurrence_and_series_of_a_recurring_reserve_load_them_and_save_changes_to_the_service()
        {
            var first = DateTime.Today.AddDays(17);
            var day = first.AddDays(2);
            using (var dialogs = new Dialogs())
            {
                CreateDailySeries(first, "03:00 PM", "04:00 PM", "Cleaning", dialogs);
                var olk = Series("Cleaning");
                var recurringId = Db.Tables.RaptMaster.GetItem(olk.EntryID).RecurringId;

                // One occurrence: its own day and times, then a later end and a new reason.
                _addIn.Host.Outlook.Explorer.Select(olk.GetRecurrencePattern().GetOccurrence(day.AddHours(15)));
                Assert.True((bool)_addIn.Host.Invoke("IsRecurringMenuVisible", "OpenOccurrence"));
                _addIn.Host.Invoke("OnOpenOcurrence", "OpenOccurrence");
                var view = AddIn.Opened<ModifyReserve>();
                Assert.Equal("Modify reserve occurrence", Ui.Field<Control>(view, "lbReserveType").Text);
                Assert.Equal(day, Ui.Field<DateTimePicker>(view, "dtStartDate").Value.Date);
                Assert.Equal("Cleaning", Ui.Field<MetroUITextBox>(view, "txReason").CustomText);
                Assert.Equal("03:00 PM", Ui.Field<ComboBox>(view, "cbTimeFrom").Text);
                Fill(view, null, "04:30 PM", "Deep cleaning");
                Save(view, dialogs);
                Assert.Contains("Successfully modified Reserve", dialogs.Texts.Last());
                var occurrence = _addIn.ServiceItems("reserves").Where(r => (int)r["recurringId"] == recurringId && (string)r["startTimestamp"] == At(day, 15)).Single();
                Assert.Equal(At(day, 16, 30), (string)occurrence["endTimestamp"]);
                Assert.Equal("Deep cleaning", (string)occurrence["description"]);
                var changed = olk.GetRecurrencePattern().GetOccurrence(day.AddHours(15));
                Assert.Equal(day.AddHours(16.5), changed.End);
                Assert.Equal("Deep cleaning", changed.Subject);

                // The series: its first day, end and pattern, then a new reason for all of it.
                _addIn.Host.Invoke("OnOpenSeries", "OpenSeries");
                view = AddIn.Opened<ModifyReserve>();
                Assert.Equal("Modify reserve series", Ui.Field<Control>(view, "lbReserveType").Text);
                Assert.Equal(first, Ui.Field<DateTimePicker>(view, "dtStartDate").Value.Date);
                Assert.Equal(first.AddMonths(1), Ui.Field<DateTimePicker>(view, "dtEndDate").Value.Date);
                Assert.Equal("day", Ui.Field<ComboBox>(view, "cbRecurPeriod").SelectedValue);
                Fill(view, "03:00 PM", "04:00 PM", "Window cleaning");
                Save(view, dialogs);
                Assert.Contains("Successfully modified Recurring Reserve", dialogs.Texts.Last());
                var series = _addIn.ServiceItems("recurringreserves").Where(r => (int)r["id"] == recurringId).Single();
                Assert.Equal("Window cleaning", (string)series["reason"]);
                Assert.Equal(1, (int)series["clientId"]);
                Assert.Equal("Window cleaning", olk.Subject);
                Assert.Equal("Window cleaning", Db.Tables.RaptMaster.GetItem(olk.EntryID).Subject);
            }
        }

        [Fact]
        public void Create_view_refuses_a_day_already_passed()
        {
            using (var dialogs = new Dialogs())
            {
                var view = OpenCreate(DateTime.Today.AddDays(-1));
                Assert.Contains(dialogs.Texts, t => t.Contains("Please pick a time that has not already passed"));
                Assert.Equal("No Available Slots", Ui.Field<ComboBox>(view, "cbTimeFrom").Text);
                Save(view, dialogs);
                Assert.Contains("Please select a valid Time Slot", dialogs.Texts.Last());
                Assert.Empty(_addIn.ServiceItems("reserves").Where(r => ((string)r["startTimestamp"]).StartsWith(At(DateTime.Today.AddDays(-1), 0).Substring(0, 10))));
                view.Close();
            }
        }

        [Fact]
        public void Create_view_refuses_a_recurring_reserve_that_ends_on_its_first_day()
        {
            var day = DateTime.Today.AddDays(20);
            using (var dialogs = new Dialogs())
            {
                var view = OpenCreate(day);
                Ui.Field<CheckBox>(view, "chkRecurringReserve").Checked = true;
                Ui.Field<DateTimePicker>(view, "dtEndDate").Value = day;
                Fill(view, "01:00 PM", "02:00 PM", "One day only");
                Save(view, dialogs);

                Assert.False(view.IsDisposed);
                Assert.Contains("Start date must be earlier than end date for recurring reserves", dialogs.Texts.Last());
                Assert.True(Ui.Field<Control>(view, "btnSaveAppointment").Enabled);
                Assert.Empty(_addIn.ServiceItems("recurringreserves").Where(r => (string)r["reason"] == "One day only"));
                view.Close();
            }
        }

        [Fact]
        public void Reserve_created_while_the_service_is_down_stays_in_the_calendar_and_waits_unsynced()
        {
            var day = DateTime.Today.AddDays(19);
            using (var dialogs = new Dialogs())
            {
                var view = OpenCreate(day);
                Fill(view, "02:00 PM", "03:00 PM", "Offline block");
                var port = _addIn.Service.Port;
                _addIn.Service.Stop();
                try
                {
                    Save(view, dialogs);
                }
                finally
                {
                    _addIn.Service.Start(port);
                }

                Assert.Contains("Successfully created Reserve", dialogs.Texts.Last());
                var item = _addIn.Host.Outlook.Calendar.Contents.OfType<OutlookInterop.AppointmentItem>().Single(a => a.Subject == "Offline block");
                Assert.Equal(day.AddHours(14), item.Start);
                Assert.Contains(Db.Tables.UnSyncItems.GetAll(), x => x.OutlookId == item.EntryID && x.Type == ActionTypes.NewReserve);
                Assert.Empty(_addIn.ServiceItems("reserves").Where(r => (string)r["description"] == "Offline block"));
            }
        }
    }
}
