using System;
using System.Linq;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.DbRepositories;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Session;
using BelraVio.OutlookConnectUp.SyncWorker;
using Newtonsoft.Json.Linq;
using Xunit;
using OutlookAppointment = Microsoft.Office.Interop.Outlook.AppointmentItem;

namespace BelraVio.Tests
{
    [Collection("AddIn")]
    public class SyncTests
    {
        private readonly AddIn _addIn;

        public SyncTests(AddIn addIn)
        {
            _addIn = addIn;
        }

        [Fact]
        public void The_first_sync_brings_the_service_data_into_the_local_database_and_the_calendar()
        {
            var tables = Db.Tables;
            // The seed's four appointments, its reserve, customers, employees and location (other
            // tests of the collection may add more); the signed-in employee offers services 1-3
            // (add-ons 6, 7) in rooms 1 and 2.
            var appointments = tables.TrackedAppointments.GetAll(TrackAppointmentTypes.Appointment).Select(x => x.ApiId).ToList();
            Assert.All(new[] { 301, 302, 303, 304 }, id => Assert.Contains(id, appointments));
            Assert.Contains(tables.TrackedAppointments.GetAll(TrackAppointmentTypes.Reserve), x => x.ApiId == 401);
            var customers = tables.TrackedCustomers.GetAll().Select(x => x.Id).ToList();
            Assert.All(new[] { 201, 202, 203, 204 }, id => Assert.Contains(id, customers));
            Assert.Equal(new[] { 10, 11, 12 }, tables.TrackedEmployees.GetAll().Select(x => x.Id).OrderBy(x => x));
            Assert.Equal(new[] { 1, 2, 3 }, tables.TrackedServices.GetServices().Select(x => x.Id).OrderBy(x => x));
            Assert.Equal(new[] { 6, 7 }, tables.TrackedServices.GetServicesAddons().Select(x => x.Id).OrderBy(x => x));
            Assert.Equal(new[] { 1, 2 }, tables.TrackedRooms.GetAllRooms().Select(x => x.Id).OrderBy(x => x));
            Assert.Equal(1, tables.TrackedLocations.GetAll().Single().Id);

            var calendar = _addIn.Host.Outlook.Calendar.Contents.Cast<OutlookAppointment>().ToList();
            Assert.Contains(calendar, x => x.Subject == "Lunch break");
            Assert.Contains(calendar, x => x.Subject.Contains("Laura Fischer - Women's haircut")
                && x.Start == DateTime.Today.AddDays(1).AddHours(10) && x.End == DateTime.Today.AddDays(1).AddHours(11));
        }

        [Fact]
        public void An_appointment_made_at_the_service_reaches_Outlook_on_a_manual_sync_from_the_sync_view()
        {
            var start = DateTime.Today.AddDays(4).AddHours(15);
            var id = _addIn.BookedAtService(202, 2, start, 30);
            Assert.False(Db.Tables.TrackedAppointments.Exist(id));

            _addIn.Host.Invoke("OnSyncProcessState", "SyncState");
            var view = Application.OpenForms["SyncState"];
            Assert.NotNull(view);
            Assert.True(Ui.Field<Button>(view, "btnSyncNow").Enabled);
            Ui.Click(view, "btnSyncNow");
            Assert.Equal(SyncTimerStatus.Syncing, SyncApp.SyncTimerStatus);
            AddIn.WaitForSync();

            Assert.True(Db.Tables.TrackedAppointments.Exist(id));
            Assert.Contains(_addIn.Host.Outlook.Calendar.Contents.Cast<OutlookAppointment>(),
                x => x.Subject.Contains("Daniel Weber - Men's haircut") && x.Start == start && x.End == start.AddMinutes(30));
            // The view shows the finished run once it refreshes.
            Assert.True(AddIn.Wait(() => Ui.Field<Label>(view, "lbSyncStatus").Text == "Sync status: Done", 5));
            Assert.Contains(Ui.Field<ListView>(view, "lvResources").Items.Cast<ListViewItem>(),
                x => x.Text == "Appointments" && x.SubItems[1].Text == "Online");
            view.Close();
        }

        [Fact]
        public void A_sync_that_cannot_reach_the_service_reports_it_offline_and_keeps_the_local_copy()
        {
            var calendar = _addIn.Host.Outlook.Calendar.Contents.Count;
            var server = Environment.GetEnvironmentVariable("BELRAVIO_SERVER");
            Environment.SetEnvironmentVariable("BELRAVIO_SERVER", "http://127.0.0.1:1");
            try
            {
                SyncApp.InitSyncProcessManually();
                AddIn.WaitForSync();

                Assert.Equal(SyncResourcesStates.Offline, SessionState.AppointmentsState);
                Assert.Equal(SyncResourcesStates.Offline, SessionState.ServicesState);
                Assert.Equal(calendar, _addIn.Host.Outlook.Calendar.Contents.Count);
                Assert.Equal(new[] { 1, 2, 3 }, Db.Tables.TrackedServices.GetServices().Select(x => x.Id).OrderBy(x => x));
                // New Appointment still offers the stored services.
                Assert.Equal(new[] { 1, 2, 3 }, SessionState.Services.Select(x => x.id).OrderBy(x => x));
                Assert.Equal("Women's haircut", SessionState.Services.Single(x => x.id == 1).title);
                Assert.Contains(Db.Tables.TrackedAppointments.GetAll(TrackAppointmentTypes.Appointment), x => x.ApiId == 301);
            }
            finally
            {
                Environment.SetEnvironmentVariable("BELRAVIO_SERVER", server);
                SyncApp.InitSyncProcessManually();
                AddIn.WaitForSync();
            }
            Assert.Equal(SyncResourcesStates.Online, SessionState.AppointmentsState);
        }

        [Fact]
        public void A_lead_type_removed_at_the_service_is_removed_from_the_local_copy_on_the_next_sync()
        {
            int id;
            lock (_addIn.Service.Store)
                id = (int)_addIn.Service.Store.Create("customerleadtypes", JObject.FromObject(new { clientId = 1, description = "Flyer", sortOrder = 4 }))["id"];
            SyncApp.InitSyncProcessManually();
            AddIn.WaitForSync();
            Assert.Contains(Db.Tables.TrackedCustomerLeadTypes.GetAll(), x => x.Id == id);

            lock (_addIn.Service.Store)
                _addIn.Service.Store.Delete("customerleadtypes", new JObject { ["id"] = id });
            SyncApp.InitSyncProcessManually();
            AddIn.WaitForSync();
            Assert.DoesNotContain(Db.Tables.TrackedCustomerLeadTypes.GetAll(), x => x.Id == id);
        }
    }
}
