using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Configuration;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Session;
using BelraVio.OutlookConnectUp.Updates;

namespace BelraVio.OutlookConnectUp.Views
{
    /// <summary>
    /// Checks the update file and offers the newer version. With isRequired the running version
    /// is no longer allowed to run, and the view says so.
    /// </summary>
    public class UpdateAppView : Form
    {
        private readonly bool _isRequired;
        private UpdateAppDto _update;

        private readonly Label lbHeader;
        private readonly Label lbInstalled;
        private readonly Label lbAvailable;
        private readonly Label lbMessage;
        private readonly Button btnUpdate;
        private readonly Button btnClose;

        public UpdateAppView(bool isRequired)
        {
            _isRequired = isRequired;

            Name = "UpdateAppView";
            Text = AppEnviroment.ProductName;
            Icon = Properties.Resources.BelraVioIcon;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            BackColor = Color.White;
            Font = new Font("Segoe UI", 10F);
            ClientSize = new Size(460, 260);

            lbHeader = new Label
            {
                Font = new Font("Segoe UI", 12F, FontStyle.Bold),
                TextAlign = ContentAlignment.MiddleCenter,
                Location = new Point(10, 15),
                Size = new Size(440, 28)
            };
            lbInstalled = new Label { Location = new Point(30, 60), Size = new Size(400, 24) };
            lbAvailable = new Label { Location = new Point(30, 86), Size = new Size(400, 24) };
            lbMessage = new Label
            {
                ForeColor = Color.FromArgb(56, 56, 56),
                Location = new Point(30, 115),
                Size = new Size(400, 70)
            };
            btnUpdate = new Button
            {
                Text = "Update",
                Location = new Point(110, 205),
                Size = new Size(110, 32),
                FlatStyle = FlatStyle.Flat,
                BackColor = Color.FromArgb(0, 174, 219),
                ForeColor = Color.White
            };
            btnClose = new Button
            {
                Text = isRequired ? "Close" : "Later",
                Location = new Point(240, 205),
                Size = new Size(110, 32),
                FlatStyle = FlatStyle.Flat
            };
            btnUpdate.Click += btnUpdate_Click;
            btnClose.Click += (sender, e) => Close();

            Controls.AddRange(new Control[] { lbHeader, lbInstalled, lbAvailable, lbMessage, btnUpdate, btnClose });

            LoadUpdate();
        }

        private void LoadUpdate()
        {
            try
            {
                _update = new UpdateApplication().RunCheckForUpdate();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                _update = null;
            }

            var installed = string.IsNullOrEmpty(SessionState.Version) ? About.CurrentVersion : SessionState.Version;
            lbInstalled.Text = "Installed version: " + installed;

            if (_update == null)
            {
                lbHeader.Text = "Update check failed";
                lbAvailable.Text = "";
                lbMessage.Text = "The update information could not be read. Please try again later.";
                btnUpdate.Enabled = false;
                return;
            }

            lbHeader.Text = _isRequired ? "An update is required" : "An update is available";
            lbAvailable.Text = "Available version: " + _update.currentVersion;
            lbMessage.Text = _isRequired
                ? "This version is no longer allowed to run (minimum version " + _update.minimumVersion + "). Please install the new version."
                : "A newer version of " + AppEnviroment.ProductName + " can be installed.";
            if (!string.IsNullOrEmpty(_update.userMessage))
                lbMessage.Text += Environment.NewLine + _update.userMessage;
            btnUpdate.Enabled = !string.IsNullOrEmpty(_update.pathToCurrentVersion);
        }

        /// <summary>
        /// Opens the new version's download address.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(_update.pathToCurrentVersion);
                Close();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                MessageBox.Show(this, "The update could not be opened: " + _update.pathToCurrentVersion,
                    AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
