using System;
using System.Drawing;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Session;
using BelraVio.OutlookConnectUp.SyncWorker;

namespace BelraVio.OutlookConnectUp.Views
{
    /// <summary>
    /// Shows the state of the synchronisation: the overall status, the resource being synced now
    /// and whether each resource is online or offline. It refreshes itself every second, and can
    /// start a sync when none is running.
    /// </summary>
    public class SyncState : Form
    {
        private readonly Label lbSyncStatus;
        private readonly Label lbCurrentResource;
        private readonly ListView lvResources;
        private readonly Button btnSyncNow;
        private readonly Button btnClose;
        private readonly Timer tmRefresh;

        public SyncState()
        {
            Name = "SyncState";
            Text = AppEnviroment.ProductName + " - Sync";
            Icon = Properties.Resources.BelraVioIcon;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            BackColor = Color.White;
            Font = new Font("Segoe UI", 10F);
            ClientSize = new Size(420, 330);

            lbSyncStatus = new Label
            {
                Font = new Font("Segoe UI", 11F, FontStyle.Bold),
                Location = new Point(20, 15),
                Size = new Size(380, 26)
            };
            lbCurrentResource = new Label { Location = new Point(20, 45), Size = new Size(380, 24) };
            lvResources = new ListView
            {
                View = View.Details,
                FullRowSelect = true,
                HeaderStyle = ColumnHeaderStyle.Nonclickable,
                Location = new Point(20, 75),
                Size = new Size(380, 180)
            };
            lvResources.Columns.Add("Resource", 220);
            lvResources.Columns.Add("State", 150);
            btnSyncNow = new Button
            {
                Text = "Sync now",
                Location = new Point(80, 275),
                Size = new Size(120, 32),
                FlatStyle = FlatStyle.Flat,
                BackColor = Color.FromArgb(0, 174, 219),
                ForeColor = Color.White
            };
            btnClose = new Button
            {
                Text = "Close",
                Location = new Point(220, 275),
                Size = new Size(120, 32),
                FlatStyle = FlatStyle.Flat
            };
            btnSyncNow.Click += btnSyncNow_Click;
            btnClose.Click += (sender, e) => Close();

            Controls.AddRange(new Control[] { lbSyncStatus, lbCurrentResource, lvResources, btnSyncNow, btnClose });

            tmRefresh = new Timer { Interval = 1000 };
            tmRefresh.Tick += (sender, e) => ShowState();
            ShowState();
            tmRefresh.Start();
        }

        private void ShowState()
        {
            var syncing = SessionState.SyncState == SyncStatus.Syncing || SyncApp.SyncTimerStatus == SyncTimerStatus.Syncing;

            lbSyncStatus.Text = "Sync status: " + SessionState.SyncState;
            lbCurrentResource.Text = syncing
                ? "Synchronizing: " + SessionState.SyncProcessState
                : "Last step: " + SessionState.SyncProcessState;

            lvResources.BeginUpdate();
            lvResources.Items.Clear();
            AddResource("Authentication", SessionState.AuthenticationState.ToString());
            AddResource("Services", SessionState.ServicesState.ToString());
            AddResource("Customers", SessionState.CustomersState.ToString());
            AddResource("Locations", SessionState.LocationsState.ToString());
            AddResource("Reserves", SessionState.ReservesState.ToString());
            AddResource("Appointments", SessionState.AppointmentsState.ToString());
            lvResources.EndUpdate();

            // A sync is started only when none runs and the add-in may run.
            btnSyncNow.Enabled = !syncing && SessionState.AllowedToRun;
        }

        private void AddResource(string name, string state)
        {
            var item = new ListViewItem(name);
            item.SubItems.Add(state);
            lvResources.Items.Add(item);
        }

        private void btnSyncNow_Click(object sender, EventArgs e)
        {
            btnSyncNow.Enabled = false;
            SyncApp.InitSyncProcessManually();
            ShowState();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            tmRefresh.Stop();
            tmRefresh.Dispose();
            base.OnFormClosed(e);
        }
    }
}
