using System;
using System.Linq;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.DbRepositories;
using BelraVio.OutlookConnectUp.Views;
using Microsoft.Office.Interop.Outlook;
using Microsoft.VisualBasic.PowerPacks;
using Xunit;

namespace BelraVio.Tests
{
    /// <summary>Job 12: what fails to reach the service waits in the unsynced pool, is shown, and leaves it on retry.</summary>
    [Collection("AddIn")]
    public class UnSyncedTests
    {
        private readonly AddIn _addIn;

        public UnSyncedTests(AddIn addIn)
        {
            _addIn = addIn;
        }

        [Fact]
        public void An_appointment_moved_while_the_service_is_down_waits_in_the_pool_and_leaves_it_on_retry()
        {
            var item = OutlookEventTests.Booked(_addIn, DateTime.Today.AddDays(6).AddHours(10), 201);
            var id = Db.Tables.TrackedAppointments.GetAppts(item.EntryID).Single().ApiId;
            var start = DateTime.Today.AddDays(6).AddHours(15);

            var port = _addIn.Service.Port;
            _addIn.Service.Stop();
            try
            {
                item.Start = start;
                item.Save();
            }
            finally
            {
                _addIn.Service.Start(port);
            }
            var pooled = Db.Tables.UnSyncItems.GetAll().Single(x => x.OutlookId == item.EntryID);
            Assert.Equal(ActionTypes.UpdateAppointment, pooled.Type);

            // The ribbon's Unsynced Items view lists it; its row shows the details.
            _addIn.Host.Invoke("OpenUnSyncedItemsView", "UnSyncedItems");
            var view = System.Windows.Forms.Application.OpenForms.OfType<UnSyncItemsView>().Single();
            var rows = Ui.Field<DataRepeater>(view, "drUnSyncItems");
            rows.CurrentItemIndex = rows.Controls.OfType<DataRepeaterItem>().Single(r => r.Controls["lbUnSyncId"].Text == pooled.Id.ToString()).ItemIndex;
            Assert.Equal("Appointment", Ui.Field<Label>(view, "lbDetailsAppointmentReserve").Text);
            Assert.Equal(start.ToString("yyyy-MM-dd HH:mm:ss"), Ui.Field<Label>(view, "lbDetailsStartTime").Text);
            view.Close();

            // The sync's retry sends it now that the service is back.
            new UnSyncContext().UnSyncPool.Sync();
            Assert.DoesNotContain(Db.Tables.UnSyncItems.GetAll(), x => x.OutlookId == item.EntryID);
            var appointment = _addIn.ServiceItems("appointments").Single(a => (int)a["id"] == id);
            Assert.Equal(start.ToString("yyyy-MM-dd HH:mm:ss"), (string)appointment["startTimestamp"]);
        }
    }
}
