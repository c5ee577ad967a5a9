using System;
using System.Linq;
using BelraVio.OutlookConnectUp.ApiRepositories;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.DbRepositories;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Session;
using BelraVio.OutlookConnectUp.SyncWorker;
using Microsoft.Office.Interop.Outlook;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BelraVio.Tests
{
    /// <summary>Job 13: changes made in Outlook reach the booking service through the add-in's item events.</summary>
    [Collection("AddIn")]
    public class OutlookEventTests
    {
        private readonly AddIn _addIn;

        public OutlookEventTests(AddIn addIn)
        {
            _addIn = addIn;
            Listening();
        }

        /// <summary>
        /// Waits until the add-in listens to Outlook again: its own writes (a sync's) hold the
        /// item events back for a second after they end.
        /// </summary>
        internal static void Listening()
        {
            Assert.True(AddIn.Wait(() => !SessionState.PreventPropagation, 10));
        }

        /// <summary>An appointment booked at the service and brought into Outlook by a sync, for a test to change.</summary>
        internal static AppointmentItem Booked(AddIn addIn, DateTime start, int customerId)
        {
            var id = addIn.BookedAtService(customerId, 2, start, 30);
            SyncApp.InitSyncProcessManually();
            AddIn.WaitForSync();
            Listening();
            var outlookId = Db.Tables.TrackedAppointments.GetAppts(id).Single().OutlookId;
            return addIn.OutlookItem<AppointmentItem>(outlookId);
        }

        [Fact]
        public void A_native_appointment_added_in_Outlook_becomes_a_reserve_at_the_service()
        {
            var item = (AppointmentItem)_addIn.Host.Outlook.CreateItem(OlItemType.olAppointmentItem);
            item.Subject = "Dentist";
            item.Start = DateTime.Today.AddDays(4).AddHours(8);
            item.End = item.Start.AddMinutes(45);
            item.Save();

            // SyncNativeAppointments is on and the item is Busy: it is sent as a reserve and tracked.
            var reserve = _addIn.ServiceItems("reserves").SingleOrDefault(r => ((string)r["description"] ?? "").Contains("Dentist"));
            Assert.NotNull(reserve);
            Assert.Equal(item.Start.ToString("yyyy-MM-dd HH:mm:ss"), (string)reserve["startTimestamp"]);
            Assert.Equal((int)reserve["id"], DbNapts.Tables.TrackedNapts.GetItem(item.EntryID).ApiId);
        }

        [Fact]
        public void A_contact_changed_in_Outlook_updates_its_customer_at_the_service()
        {
            // A customer created with an Outlook contact is linked to it (CustomersController.Add).
            var contact = (ContactItem)_addIn.Host.Outlook.CreateItem(OlItemType.olContactItem);
            contact.FirstName = "Greta";
            contact.LastName = "Lind";
            contact.Save();
            var config = ConfigContext.ReadConfiguration();
            var created = new BelraVio.OutlookConnectUp.Contexts.AppContext().Customers.Add(new CustomerDetailsDto
            {
                FirstName = "Greta", LastName = "Lind", ClientId = config.ClientId, LocationId = config.ClientId, EmployeeId = config.EmployeeId
            }, contact);
            Assert.NotEqual(0, created.ResponseObject.Id);

            contact.LastName = "Lindqvist";
            contact.MobileTelephoneNumber = "555-0199";
            contact.Save();

            var customer = _addIn.ServiceItems("customers").Single(c => (int)c["id"] == created.ResponseObject.Id)["customerDetails"];
            Assert.Equal("Lindqvist", (string)customer["lastName"]);
            Assert.Equal("555-0199", (string)customer["mobilePhone"]);
        }

        [Fact]
        public void An_appointment_moved_in_Outlook_is_moved_at_the_service()
        {
            var item = Booked(_addIn, DateTime.Today.AddDays(5).AddHours(10), 202);
            var start = DateTime.Today.AddDays(5).AddHours(16);
            item.Start = start;
            item.Save();

            var id = Db.Tables.TrackedAppointments.GetAppts(item.EntryID).Single().ApiId;
            var appointment = _addIn.ServiceItems("appointments").Single(a => (int)a["id"] == id);
            Assert.Equal(start.ToString("yyyy-MM-dd HH:mm:ss"), (string)appointment["startTimestamp"]);
            Assert.Equal(start.AddMinutes(30).ToString("yyyy-MM-dd HH:mm:ss"), (string)appointment["endTimestamp"]);
        }

        [Fact]
        public void An_appointment_deleted_in_Outlook_is_deleted_at_the_service()
        {
            var item = Booked(_addIn, DateTime.Today.AddDays(5).AddHours(12), 203);
            var id = Db.Tables.TrackedAppointments.GetAppts(item.EntryID).Single().ApiId;

            item.Delete();

            Assert.DoesNotContain(_addIn.ServiceItems("appointments"), a => (int)a["id"] == id);
            Assert.False(Db.Tables.TrackedAppointments.Exist(id));
        }

        [Fact]
        public void A_view_only_account_cannot_move_a_reserve_in_Outlook()
        {
            // maria's employee is in the service's view-only group (5): account type 2.
            AddIn.SignIn("maria", "salon456");
            try
            {
                AddIn.WaitForSync();
                Listening();
                var item = _addIn.Host.Outlook.Calendar.Contents.Cast<AppointmentItem>().Single(x => x.Subject == "Stock count");
                var start = DateTime.Today.AddDays(2).AddHours(12);
                Assert.Equal(start, item.Start);

                using (var dialogs = new Dialogs())
                {
                    item.Start = start.AddHours(3);
                    item.Save();
                    Assert.Contains(dialogs.Texts, t => t.Contains("Drag and drop for reserve is not allowed"));
                }

                Assert.Equal(start, item.Start);
                Assert.Equal(start.AddMinutes(30), item.End);
                var reserve = _addIn.ServiceItems("reserves").Single(r => (int)r["id"] == 402);
                Assert.Equal(start.ToString("yyyy-MM-dd HH:mm:ss"), (string)reserve["startTimestamp"]);
            }
            finally
            {
                AddIn.SignIn(AddIn.User, AddIn.Password);
                AddIn.WaitForSync();
            }
        }
    }
}
