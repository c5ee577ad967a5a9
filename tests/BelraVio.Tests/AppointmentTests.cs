using System;
using System.Linq;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.ApiRepositories;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.CustomControls;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.DbRepositories;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Infraestructure.AppMessages;
using BelraVio.OutlookConnectUp.SyncWorker;
using BelraVio.OutlookConnectUp.Views;
using Newtonsoft.Json.Linq;
using Xunit;
using OutlookInterop = Microsoft.Office.Interop.Outlook;

namespace BelraVio.Tests
{
    /// <summary>Jobs 4, 5 and 6: book, modify and cancel an appointment from the ribbon.</summary>
    [Collection("AddIn")]
    public class AppointmentTests : IDisposable
    {
        private const int Laura = 201, WomensHaircut = 1;
        private readonly AddIn _addIn;

        public AppointmentTests(AddIn addIn)
        {
            _addIn = addIn;
        }

        public void Dispose()
        {
            // Views a test left open (the hidden customer search, a refused booking) are closed.
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Assembly == typeof(Search).Assembly).ToList())
                form.Dispose();
        }

        /// <summary>The service stand-in can't be reached while this lives.</summary>
        private sealed class Offline : IDisposable
        {
            private readonly string _server = Environment.GetEnvironmentVariable("BELRAVIO_SERVER");

            public Offline()
            {
                Environment.SetEnvironmentVariable("BELRAVIO_SERVER", "http://127.0.0.1:9");
            }

            public void Dispose()
            {
                Environment.SetEnvironmentVariable("BELRAVIO_SERVER", _server);
            }
        }

        /// <summary>
        /// Ribbon New Appointment on the day selected in the calendar: the customer picked in the
        /// search, then the first booking step.
        /// </summary>
        private BN1SelectService OpenServices(string lastName, DateTime day, Dialogs dialogs)
        {
            _addIn.Host.Outlook.Explorer.SelectTime(day.Date.AddHours(8));
            _addIn.Host.Invoke("OnNewApointment", "NewAppointment");
            var search = AddIn.Opened<Search>();
            Assert.NotNull(search);
            Ui.Type(search, "txPrimaryFilter", lastName);
            Ui.Click(search, "btnSearch");
            Ui.Click(search, "btnBook");
            var services = AddIn.Opened<BN1SelectService>();
            Assert.True(services != null, string.Join(" | ", dialogs.Texts));
            return services;
        }

        /// <summary>Picks the service, finds the times and opens the time step.</summary>
        private BN2SelectTime OpenTimes(string lastName, int serviceId, DateTime day, Dialogs dialogs, out BN1SelectService services)
        {
            services = OpenServices(lastName, day, dialogs);
            Ui.Field<ComboBox>(services, "cbServices").SelectedValue = serviceId;
            Ui.Click(services, "btnFindAvailableTimes");
            var times = AddIn.Opened<BN2SelectTime>();
            Assert.True(times != null, string.Join(" | ", dialogs.Texts));
            return times;
        }

        private static void PickSlot(ListControl slots, TimeSpan at)
        {
            var items = slots is ListBox list ? list.Items.Cast<object>() : ((ComboBox)slots).Items.Cast<object>();
            var item = items.First(s => DateTime.Parse(s.ToString()).TimeOfDay == at);
            if (slots is ListBox box) box.SelectedItem = item; else ((ComboBox)slots).SelectedItem = item;
        }

        /// <summary>Books the service for the customer at the given time, as job 4 does.</summary>
        private TrackedAppointment Book(string lastName, int customerId, int serviceId, DateTime at, Dialogs dialogs, string notes = "")
        {
            var times = OpenTimes(lastName, serviceId, at, dialogs, out var services);
            PickSlot(Ui.Field<ListBox>(times, "lbTimeSlots"), at.TimeOfDay);
            Ui.Type(times, "txCustomerNotes", notes);
            Ui.Click(times, "btnBook");
            Assert.True(AddIn.Wait(() => services.IsDisposed), string.Join(" | ", dialogs.Texts));
            return Tracked(customerId, at);
        }

        private static TrackedAppointment Tracked(int customerId, DateTime at)
        {
            return Db.Tables.TrackedAppointments.GetAll(TrackAppointmentTypes.Appointment)
                .SingleOrDefault(a => a.CustomerId == customerId && a.StartTimestamp == at.ToApiDateTimeString());
        }

        /// <summary>An appointment made at the service and brought into Outlook by a sync.</summary>
        private TrackedAppointment Synced(int customerId, int serviceId, int minutes, DateTime at, string notes)
        {
            var id = _addIn.BookedAtService(customerId, serviceId, at, minutes, notes);
            SyncApp.InitSyncProcessManually();
            AddIn.WaitForSync();
            var tracked = Db.Tables.TrackedAppointments.GetAppts(id).Single();
            Assert.NotNull(_addIn.OutlookItem<OutlookInterop.AppointmentItem>(tracked.OutlookId));
            return tracked;
        }

        /// <summary>Selects the booked item in the calendar and calls the context-menu action.</summary>
        private ModifyAppointment OpenFromCalendar(TrackedAppointment tracked, string callback, string controlId, Dialogs dialogs)
        {
            _addIn.Host.Outlook.Explorer.Select(_addIn.OutlookItem<OutlookInterop.AppointmentItem>(tracked.OutlookId));
            _addIn.Host.Invoke(callback, controlId);
            var view = AddIn.Opened<ModifyAppointment>();
            Assert.True(view != null, string.Join(" | ", dialogs.Texts));
            return view;
        }

        [Fact]
        public void New_appointment_is_booked_at_the_service_in_the_calendar_and_the_local_db()
        {
            var at = DateTime.Today.AddDays(5).AddHours(11);
            using (var dialogs = new Dialogs())
            {
                var tracked = Book("Fischer", Laura, WomensHaircut, at, dialogs, "First visit");

                Assert.True(tracked != null, string.Join(" | ", dialogs.Texts));
                Assert.Contains(dialogs.Texts, t => t.Contains(SucceedMessages.Appointments.CreateAppointment));
                var booked = Api.Services.Appointments.GetApiAppt(tracked.ApiId).ResponseObject;
                Assert.Equal(Laura, booked.CustomerId);
                Assert.Equal(WomensHaircut, booked.Services[0]);
                Assert.Equal(at, booked.StartTimestamp.ToDateTime());
                Assert.Equal(at.AddMinutes(45), booked.EndTimestamp.ToDateTime());
                Assert.Equal("First visit", booked.CustomerNotes);
                var item = _addIn.OutlookItem<OutlookInterop.AppointmentItem>(tracked.OutlookId);
                Assert.NotNull(item);
                Assert.Equal(at, item.Start);
                Assert.Equal(at.AddMinutes(45), item.End);
            }
        }

        [Fact]
        public void New_appointment_with_a_checked_add_on_books_both_services_in_a_room_offering_it()
        {
            const int ScalpMassage = 7;
            var at = DateTime.Today.AddDays(9).AddHours(10);
            using (var dialogs = new Dialogs())
            {
                var services = OpenServices("Fischer", at, dialogs);
                Ui.Field<ComboBox>(services, "cbServices").SelectedValue = WomensHaircut;
                var addons = Ui.Field<CheckedListBox>(services, "clbServicesAddons");
                var index = addons.Items.Cast<ServiceWrapperDto>().ToList().FindIndex(a => a.id == ScalpMassage);
                Assert.True(index >= 0, "Scalp massage is not offered with the haircut");
                addons.SetItemChecked(index, true);
                addons.SelectedIndex = index;
                Ui.Click(services, "btnFindAvailableTimes");
                var times = AddIn.Opened<BN2SelectTime>();
                Assert.True(times != null, string.Join(" | ", dialogs.Texts));
                PickSlot(Ui.Field<ListBox>(times, "lbTimeSlots"), at.TimeOfDay);
                Ui.Click(times, "btnBook");

                Assert.True(AddIn.Wait(() => services.IsDisposed), string.Join(" | ", dialogs.Texts));
                var booked = Api.Services.Appointments.GetApiAppt(Tracked(Laura, at).ApiId).ResponseObject;
                Assert.Equal(new[] { WomensHaircut, ScalpMassage }, booked.Services);
                Assert.Equal(1, booked.RoomId);
                Assert.Equal(at.AddMinutes(55), booked.EndTimestamp.ToDateTime());
            }
        }

        [Fact]
        public void Recurring_booking_makes_the_series_at_the_service_in_the_local_db_and_the_calendar()
        {
            const int Daniel = 202, MensHaircut = 2;
            var at = DateTime.Today.AddDays(8).AddHours(12);
            using (var dialogs = new Dialogs())
            {
                var times = OpenTimes("Weber", MensHaircut, at, dialogs, out var services);
                PickSlot(Ui.Field<ListBox>(times, "lbTimeSlots"), at.TimeOfDay);
                // Weekly on the booked weekday, for a month: the view's defaults.
                Ui.Field<CheckBox>(times, "chkRecurring").Checked = true;
                Ui.Click(times, "btnBook");

                Assert.True(AddIn.Wait(() => services.IsDisposed), string.Join(" | ", dialogs.Texts));
                var item = _addIn.Host.Outlook.Calendar.Contents.OfType<OutlookInterop.AppointmentItem>().Single(i => i.IsRecurring && i.Start == at);
                var master = Db.Tables.RaptMaster.GetItem(item.EntryID);
                Assert.Equal(Daniel, master.CustomerId);
                Assert.Equal("FREQ=WEEKLY;BYDAY=" + at.DayOfWeek.ToString().Substring(0, 2).ToUpper(), master.RecurrenceRule);
                var occurrences = Api.Services.RecurringAppointments.GetOccurrencesByRecurringId(master.RecurringId).Item1.ToList();
                Assert.True(occurrences.Count > 1);
                Assert.All(occurrences, o => Assert.Equal(Daniel, o.CustomerId));
                Assert.Equal(occurrences.Select(o => o.Id).OrderBy(x => x), Db.Tables.TrackedAppointments.GetAll(master.RecurringId).Select(t => t.ApiId).OrderBy(x => x));
            }
        }

        [Fact]
        public void Finding_times_without_a_service_stops_with_the_views_messages()
        {
            using (var dialogs = new Dialogs())
            {
                var services = OpenServices("Fischer", DateTime.Today.AddDays(5), dialogs);
                Ui.Click(services, "btnFindAvailableTimes");

                Assert.Contains(dialogs.Texts, t => t.Contains("Room selection is required."));
                Assert.Contains(dialogs.Texts, t => t.Contains("Please select the service"));
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is BN2SelectTime);
            }
        }

        [Fact]
        public void Going_back_from_the_service_step_opens_the_customer_search_again()
        {
            using (var dialogs = new Dialogs())
            {
                var services = OpenServices("Fischer", DateTime.Today.AddDays(5), dialogs);
                Ui.Click(services, "pbBackChevron");

                Assert.True(services.IsDisposed);
                var search = AddIn.Opened<Search>();
                Assert.True(search != null, string.Join(" | ", dialogs.Texts));
                search.Close();
            }
        }

        [Fact]
        public void Booking_while_the_service_is_unreachable_leaves_no_item_behind()
        {
            var at = DateTime.Today.AddDays(5).AddHours(15);
            using (var dialogs = new Dialogs())
            {
                var times = OpenTimes("Fischer", WomensHaircut, at, dialogs, out var services);
                PickSlot(Ui.Field<ListBox>(times, "lbTimeSlots"), at.TimeOfDay);
                var items = _addIn.Host.Outlook.Calendar.Contents.Count;
                using (new Offline())
                {
                    Ui.Click(times, "btnBook");
                    Assert.True(AddIn.Wait(() => dialogs.Texts.Any()));
                }

                // The calendar item made before the call is taken out again; the view stays open.
                Assert.Contains(BelraVio.OutlookConnectUp.Session.AppEnviroment.ResponseFromAPNotReceived, dialogs.Texts.Single());
                Assert.Equal(items, _addIn.Host.Outlook.Calendar.Contents.Count);
                Assert.Null(Tracked(Laura, at));
                Assert.False(services.IsDisposed);
            }
        }

        [Fact]
        public void Modify_appointment_changes_service_and_time_at_the_service_in_the_calendar_and_the_local_db()
        {
            const int HairColouring = 3;
            var at = DateTime.Today.AddDays(6).AddHours(10);
            var moved = at.AddHours(4);
            var tracked = Synced(Laura, WomensHaircut, 45, at, "First visit");
            using (var dialogs = new Dialogs())
            {
                var view = OpenFromCalendar(tracked, "OnModifyAppointment", "ModifyAppointment", dialogs);
                Assert.Equal("First visit", Ui.Field<MetroUITextBox>(view, "txCustomerNotes").CustomText);

                // Another service asks for its times and a room again.
                Ui.Field<ComboBox>(view, "cbServices").SelectedValue = HairColouring;
                Ui.Click(view, "btnFindAvailableTimes");
                PickSlot(Ui.Field<ComboBox>(view, "cbTime"), moved.TimeOfDay);
                Ui.Field<ComboBox>(view, "cbRoom").SelectedIndex = 0;
                Ui.Field<MetroUITextBox>(view, "txCustomerNotes").CustomText = "Colour instead";
                Ui.Click(view, "btnSaveAppointment");

                Assert.True(AddIn.Wait(() => view.IsDisposed), string.Join(" | ", dialogs.Texts));
                Assert.Contains(dialogs.Texts, t => t.Contains(SucceedMessages.Appointments.ModifyAppointment));
                var booked = Api.Services.Appointments.GetApiAppt(tracked.ApiId).ResponseObject;
                Assert.Equal(HairColouring, booked.Services[0]);
                Assert.Equal(moved, booked.StartTimestamp.ToDateTime());
                Assert.Equal(moved.AddMinutes(105), booked.EndTimestamp.ToDateTime());
                Assert.Equal("Colour instead", booked.CustomerNotes);
                var row = Db.Tables.TrackedAppointments.GetItem(tracked.OutlookId);
                Assert.Equal(HairColouring, row.Services);
                Assert.Equal(moved.ToApiDateTimeString(), row.StartTimestamp);
                Assert.Equal(moved.AddMinutes(105).ToApiDateTimeString(), row.EndTimestamp);
                var item = _addIn.OutlookItem<OutlookInterop.AppointmentItem>(tracked.OutlookId);
                Assert.Equal(moved, item.Start);
                Assert.Equal(moved.AddMinutes(105), item.End);
                Assert.Contains("Hair colouring", item.Subject);
            }
        }

        [Fact]
        public void Modify_with_a_required_field_left_empty_is_not_saved()
        {
            var at = DateTime.Today.AddDays(10).AddHours(15);
            var field = Db.Tables.TrackedAppointmentFieldSet.GetAll().Single(f => f.FieldName == "poNumber");
            using (var dialogs = new Dialogs())
            {
                var tracked = Book("Fischer", Laura, WomensHaircut, at, dialogs);
                field.AdminCreateAppointment = "required";
                Db.Tables.TrackedAppointmentFieldSet.Update(field);
                try
                {
                    var view = OpenFromCalendar(tracked, "OnModifyAppointment", "ModifyAppointment", dialogs);
                    PickSlot(Ui.Field<ComboBox>(view, "cbTime"), at.AddHours(1).TimeOfDay);
                    Ui.Click(view, "btnSaveAppointment");

                    Assert.Contains(dialogs.Texts, t => t.Contains("There are errors in the form"));
                    Assert.False(view.IsDisposed);
                    Assert.Equal(at, Api.Services.Appointments.GetApiAppt(tracked.ApiId).ResponseObject.StartTimestamp.ToDateTime());
                    Assert.Equal(at, _addIn.OutlookItem<OutlookInterop.AppointmentItem>(tracked.OutlookId).Start);
                }
                finally
                {
                    field.AdminCreateAppointment = "hidden";
                    Db.Tables.TrackedAppointmentFieldSet.Update(field);
                }
            }
        }

        [Fact]
        public void Cancel_appointment_removes_it_at_the_service_from_the_calendar_and_the_local_db()
        {
            var tracked = Synced(Laura, WomensHaircut, 45, DateTime.Today.AddDays(7).AddHours(15), "");
            using (var dialogs = new Dialogs())
            {
                var view = OpenFromCalendar(tracked, "OnCancelAppointment", "CancelAppointment", dialogs);
                // The dialogs answer the view's question with its Cancel Appointment button.
                Ui.Click(view, "lnkCancelAppointment");

                Assert.True(view.IsDisposed, string.Join(" | ", dialogs.Texts));
                Assert.Contains(dialogs.Texts, t => t.Contains("Do you want to cancel your appointment?"));
                Assert.Null(Api.Services.Appointments.GetApiAppt(tracked.ApiId).ResponseObject);
                Assert.Null(_addIn.OutlookItem<OutlookInterop.AppointmentItem>(tracked.OutlookId));
                Assert.Null(Db.Tables.TrackedAppointments.GetItem(tracked.OutlookId));
            }
        }

        [Fact]
        public void Cancel_while_the_service_is_unreachable_keeps_the_appointment_everywhere()
        {
            var at = DateTime.Today.AddDays(7).AddHours(16);
            using (var dialogs = new Dialogs())
            {
                var tracked = Book("Fischer", Laura, WomensHaircut, at, dialogs);
                var view = OpenFromCalendar(tracked, "OnCancelAppointment", "CancelAppointment", dialogs);
                using (new Offline())
                    Ui.Click(view, "lnkCancelAppointment");

                // Only a cancel the service confirmed is reported and removes the calendar item and the local row.
                Assert.False(view.IsDisposed);
                Assert.DoesNotContain(dialogs.Texts, t => t.Contains("cancelled successfully"));
                Assert.NotNull(Api.Services.Appointments.GetApiAppt(tracked.ApiId).ResponseObject);
                Assert.NotNull(_addIn.OutlookItem<OutlookInterop.AppointmentItem>(tracked.OutlookId));
                Assert.NotNull(Db.Tables.TrackedAppointments.GetItem(tracked.OutlookId));
            }
        }
    }
}
