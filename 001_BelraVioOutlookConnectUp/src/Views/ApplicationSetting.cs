using System;
using System.Drawing;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.Session;
using BelraVio.OutlookConnectUp.SyncWorker;

namespace BelraVio.OutlookConnectUp.Views
{
    /// <summary>
    /// Settings and sign-in. The credentials are stored encrypted in the configuration file, the
    /// token is fetched through the authentication controller, and a sync starts once signed in.
    /// In the restricted mode (access not allowed) only the credentials can be changed.
    /// </summary>
    public class ApplicationSetting : Form
    {
        // The same values the authentication repository decrypts the stored credentials with.
        private const string PassPhrase = "PASSPHRASE_PLACEHOLDER";
        private const string SaltValue = "SALT_PLACEHOLDER";
        private const string HashAlgorithm = "SHA1";
        private const int PasswordIterations = 3;
        private const string InitVector = "IV_PLACEHOLDER16";
        private const int KeySize = 256;

        private readonly Contexts.AppContext _context;
        private readonly bool _accessNotAllowed;

        private readonly Label lbHeader;
        private readonly Label lbUserName;
        private readonly TextBox txUserName;
        private readonly Label lbPassword;
        private readonly TextBox txPassword;
        private readonly CheckBox chkSyncNativeAppointments;
        private readonly Label lbStatus;
        private readonly Button btnSignIn;
        private readonly Button btnClose;

        public ApplicationSetting() : this(false, true)
        {
        }

        /// <param name="accessNotAllowed">The service refused this account: the view says so.</param>
        /// <param name="showSyncOptions">Whether the sync options are offered besides the credentials.</param>
        public ApplicationSetting(bool accessNotAllowed, bool showSyncOptions)
        {
            _accessNotAllowed = accessNotAllowed;
            _context = new Contexts.AppContext();

            Name = "ApplicationSetting";
            Text = AppEnviroment.ProductName + " - Settings";
            Icon = Properties.Resources.BelraVioIcon;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            BackColor = Color.White;
            Font = new Font("Segoe UI", 10F);
            ClientSize = new Size(420, 330);

            lbHeader = new Label
            {
                Text = "Sign in to BelraVio",
                Font = new Font("Segoe UI", 12F, FontStyle.Bold),
                Location = new Point(30, 15),
                Size = new Size(360, 28)
            };
            lbUserName = new Label { Text = "User name", Location = new Point(30, 55), Size = new Size(360, 22) };
            txUserName = new TextBox { Name = "txUserName", Location = new Point(30, 78), Size = new Size(360, 25) };
            lbPassword = new Label { Text = "Password", Location = new Point(30, 110), Size = new Size(360, 22) };
            txPassword = new TextBox { Name = "txPassword", Location = new Point(30, 133), Size = new Size(360, 25), UseSystemPasswordChar = true };
            chkSyncNativeAppointments = new CheckBox
            {
                Text = "Sync my own Outlook appointments",
                Location = new Point(30, 170),
                Size = new Size(360, 24),
                Visible = showSyncOptions && !accessNotAllowed
            };
            lbStatus = new Label
            {
                ForeColor = Color.FromArgb(200, 92, 92),
                Location = new Point(30, 200),
                Size = new Size(360, 60)
            };
            btnSignIn = new Button
            {
                Text = "Sign in",
                Location = new Point(90, 275),
                Size = new Size(110, 32),
                FlatStyle = FlatStyle.Flat,
                BackColor = Color.FromArgb(0, 174, 219),
                ForeColor = Color.White
            };
            btnClose = new Button
            {
                Text = "Close",
                Location = new Point(220, 275),
                Size = new Size(110, 32),
                FlatStyle = FlatStyle.Flat
            };
            btnSignIn.Click += btnSignIn_Click;
            btnClose.Click += (sender, e) => Close();

            Controls.AddRange(new Control[] { lbHeader, lbUserName, txUserName, lbPassword, txPassword, chkSyncNativeAppointments, lbStatus, btnSignIn, btnClose });
            AcceptButton = btnSignIn;

            LoadSettings();
        }

        private void LoadSettings()
        {
            var config = ConfigContext.ReadConfiguration();
            if (config != null)
            {
                txUserName.Text = CryptCredentials.Decrypt(config.UserName, PassPhrase, SaltValue, HashAlgorithm, PasswordIterations, InitVector, KeySize) ?? "";
                chkSyncNativeAppointments.Checked = config.SyncNativeAppointments;
            }

            if (_accessNotAllowed)
                lbStatus.Text = "This account is not allowed to use " + AppEnviroment.ProductName + ". Please sign in with another account.";
            else if (SessionState.AuthenticationState == AuthenticationStatus.Authenticated)
            {
                lbStatus.ForeColor = Color.FromArgb(0, 130, 60);
                lbStatus.Text = "Signed in.";
            }
        }

        private void btnSignIn_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txUserName.Text) || string.IsNullOrEmpty(txPassword.Text))
            {
                ShowStatus("Please enter your user name and password.", false);
                return;
            }

            try
            {
                Cursor = Cursors.WaitCursor;
                btnSignIn.Enabled = false;

                var config = ConfigContext.ReadConfiguration();
                config.UserName = CryptCredentials.Encrypt(txUserName.Text.Trim(), PassPhrase, SaltValue, HashAlgorithm, PasswordIterations, InitVector, KeySize);
                config.Password = CryptCredentials.Encrypt(txPassword.Text, PassPhrase, SaltValue, HashAlgorithm, PasswordIterations, InitVector, KeySize);
                if (chkSyncNativeAppointments.Visible)
                    config.SyncNativeAppointments = chkSyncNativeAppointments.Checked;
                ConfigContext.SaveConfiguration(config);

                _context.Authentication.CheckAuthentication();

                if (SessionState.AuthenticationState == AuthenticationStatus.Authenticated)
                {
                    config = ConfigContext.ReadConfiguration();
                    config.ConnectedToApptPlus = true;
                    ConfigContext.SaveConfiguration(config);

                    ShowStatus("Signed in. The synchronization has started.", true);
                    SyncApp.InitSyncProcessManually();
                }
                else
                {
                    ShowStatus(StatusMessage(SessionState.ResponseCode), false);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                ShowStatus(AppEnviroment.CantConnectToApMessage, false);
            }
            finally
            {
                btnSignIn.Enabled = true;
                Cursor = Cursors.Default;
            }
        }

        private static string StatusMessage(ResponseCodes code)
        {
            switch (code)
            {
                case ResponseCodes.AuthenticationFailed:
                    return "The user name or password is not correct.";
                case ResponseCodes.AccessNotAllowed:
                    return "This account is not allowed to use " + AppEnviroment.ProductName + ".";
                default:
                    return AppEnviroment.CantConnectToApMessage;
            }
        }

        private void ShowStatus(string message, bool succeed)
        {
            lbStatus.ForeColor = succeed ? Color.FromArgb(0, 130, 60) : Color.FromArgb(200, 92, 92);
            lbStatus.Text = message;
        }
    }
}
