using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.Session;
using BelraVio.OutlookConnectUp.SyncWorker;
using Xunit;

namespace BelraVio.Tests
{
    [Collection("AddIn")]
    public class SignInTests
    {
        private readonly AddIn _addIn;

        public SignInTests(AddIn addIn)
        {
            _addIn = addIn;
        }

        /// <summary>The settings view as the ribbon's Settings button opens it.</summary>
        private Form OpenSettings()
        {
            _addIn.Host.Invoke("OnAppSettings", "AppSettings");
            var view = Application.OpenForms["ApplicationSetting"];
            Assert.NotNull(view);
            return view;
        }

        private static void SignIn(Form view, string user, string password)
        {
            Ui.Type(view, "txUserName", user);
            Ui.Type(view, "txPassword", password);
            Ui.Click(view, "btnSignIn");
        }

        [Fact]
        public void Signing_in_stores_the_credentials_encrypted_and_fetches_the_token()
        {
            var view = OpenSettings();
            SignIn(view, AddIn.User, AddIn.Password);
            AddIn.WaitForSync();
            view.Close();

            Assert.Equal(AuthenticationStatus.Authenticated, SessionState.AuthenticationState);
            Assert.Equal("Signed in. The synchronization has started.", Ui.Field<Label>(view, "lbStatus").Text);
            var config = ConfigContext.ReadConfiguration();
            Assert.Equal("c8a1f0e4-5b7d-4e2a-9f13-6d0b2a7c4e91", config.CurrentToken);
            Assert.Equal(11, config.EmployeeId);
            // The repository decrypted what the view encrypted (the token came back), and the file
            // holds neither the user name nor the password in plain text.
            Assert.False(string.IsNullOrEmpty(config.UserName));
            var file = File.ReadAllText(Path.Combine(_addIn.Profile.Folder, "aplus.config"));
            Assert.DoesNotContain(AddIn.User, file);
            Assert.DoesNotContain(AddIn.Password, file);
        }

        [Fact]
        public void A_restarted_add_in_is_signed_in_with_the_stored_credentials()
        {
            // Outlook closes: the add-in stops, its item event handlers go with it, and the next
            // process starts with no session and no add-in globals.
            _addIn.Host.AddIn.OnShutdown();
            const BindingFlags hidden = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic;
            foreach (var folder in new[] { _addIn.Host.Outlook.Calendar, _addIn.Host.Outlook.Contacts })
            {
                ((System.Collections.IList)typeof(Outlook.StandIn.OutlookFolder).GetField("_listeners", hidden).GetValue(folder)).Clear();
                typeof(Outlook.StandIn.OutlookFolder).GetField("BeforeItemMove", hidden).SetValue(folder, null);
            }
            var globals = typeof(BelraVio.OutlookConnectUp.ThisAddin).Assembly.GetType("BelraVio.OutlookConnectUp.Globals");
            globals.GetField("_factory", hidden).SetValue(null, null);
            globals.GetField("_ThisAddin", hidden).SetValue(null, null);
            SessionState.SetAuthenticationStatus(AuthenticationStatus.NotAuthenticated);
            SessionState.CalendarName = null;
            SessionState.RoomSharing = null;

            _addIn.Host.Start();
            AddIn.WaitForSync();

            Assert.Equal(AuthenticationStatus.Authenticated, SessionState.AuthenticationState);
            Assert.Equal("Calendar", SessionState.CalendarName);
            Assert.NotNull(SessionState.RoomSharing);
            // The ribbon's New Appointment opens the booking's customer search, not the sign-in.
            _addIn.Host.Invoke("OnNewApointment", "NewAppointment");
            var search = AddIn.Opened<BelraVio.OutlookConnectUp.Views.Search>();
            Assert.NotNull(search);
            search.Dispose();
        }

        [Fact]
        public void A_wrong_password_is_refused_with_the_views_message_and_no_token()
        {
            var view = OpenSettings();
            // Opening the settings renewed the token with the stored credentials; it is dropped so
            // that the refused sign-in can be seen fetching none.
            var config = ConfigContext.ReadConfiguration();
            config.CurrentToken = "";
            ConfigContext.SaveConfiguration(config);
            try
            {
                SignIn(view, AddIn.User, "not-the-password");

                Assert.Equal("The user name or password is not correct.", Ui.Field<Label>(view, "lbStatus").Text);
                Assert.Equal(AuthenticationStatus.NotAuthenticated, SessionState.AuthenticationState);
                Assert.Equal(ResponseCodes.AuthenticationFailed, SessionState.ResponseCode);
                Assert.True(string.IsNullOrEmpty(ConfigContext.ReadConfiguration().CurrentToken));
                Assert.Equal(SyncTimerStatus.Inactive, SyncApp.SyncTimerStatus);
            }
            finally
            {
                // The next tests run signed in.
                SignIn(view, AddIn.User, AddIn.Password);
                AddIn.WaitForSync();
                view.Close();
            }
        }
    }
}
