using System.Windows.Forms;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Session;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BelraVio.Tests
{
    [Collection("AddIn")]
    public class UpdateAboutTests
    {
        private readonly AddIn _addIn;

        public UpdateAboutTests(AddIn addIn)
        {
            _addIn = addIn;
        }

        /// <summary>Serves another update file while the action runs, then the seed's again.</summary>
        private void WithUpdateFile(string minimumVersion, string currentVersion, System.Action action)
        {
            var file = (JObject)_addIn.Service.Store.UpdateFile;
            var seed = (JObject)file.DeepClone();
            lock (_addIn.Service.Store)
            {
                file["minimumVersion"] = minimumVersion;
                file["currentVersion"] = currentVersion;
                file["pathToCurrentVersion"] = "http://127.0.0.1:" + _addIn.Service.Port + "/setup/BelraVioSetup-" + currentVersion + ".exe";
            }
            try
            {
                action();
            }
            finally
            {
                foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
                    if (form.Name == "UpdateAppView") form.Close();
                lock (_addIn.Service.Store) file.Replace(seed);
                SessionState.CheckForUpdates();
                SessionState.SetUpdateExist(false);
            }
        }

        [Fact]
        public void A_newer_version_shows_the_update_button_and_its_view()
        {
            Assert.False((bool)_addIn.Host.Invoke("UpdateVisisble", "UpdateApp"));
            WithUpdateFile("1.0.0.0", "9.9.0.0", () =>
            {
                // Every ribbon action checks for updates first.
                _addIn.Host.Invoke("OnSyncProcessState", "SyncState");
                Assert.True((bool)_addIn.Host.Invoke("UpdateVisisble", "UpdateApp"));
                Assert.True(SessionState.AllowedToRun);

                _addIn.Host.Invoke("OnUpdateExist", "UpdateApp");
                var view = Application.OpenForms["UpdateAppView"];
                Assert.Equal("An update is available", Ui.Field<Label>(view, "lbHeader").Text);
                Assert.Equal("Available version: 9.9.0.0", Ui.Field<Label>(view, "lbAvailable").Text);
                Assert.True(Ui.Field<Button>(view, "btnUpdate").Enabled);
                Assert.Equal("BelraVioSetup-9.9.0.0.exe", SessionState.AppConfig.UpdateFileName);
            });
        }

        [Fact]
        public void A_version_below_the_minimum_is_disabled_and_asked_to_update()
        {
            WithUpdateFile("9.9.0.0", "9.9.0.0", () =>
            {
                _addIn.Host.Invoke("OnNewApointment", "NewAppointment");
                Assert.False(SessionState.AllowedToRun);
                var view = Application.OpenForms["UpdateAppView"];
                Assert.NotNull(view);
                Assert.Equal("An update is required", Ui.Field<Label>(view, "lbHeader").Text);
                Assert.Null(Application.OpenForms["BN1SelectService"]);
            });
            Assert.True(SessionState.AllowedToRun);
        }

        [Fact]
        public void About_shows_the_product_and_its_version_once()
        {
            _addIn.Host.Invoke("OnClickAbout", "About");
            _addIn.Host.Invoke("OnClickAbout", "About");
            var views = 0;
            foreach (Form form in Application.OpenForms)
                if (form.Name == "AboutView") views++;
            Assert.Equal(1, views);
            var view = Application.OpenForms["AboutView"];
            Assert.Equal(AppEnviroment.ProductName, Ui.Field<Label>(view, "lbProduct").Text);
            Assert.Equal("Version " + BelraVio.OutlookConnectUp.Configuration.About.CurrentVersion, Ui.Field<Label>(view, "lbVersion").Text);
            Ui.Click(view, "btnClose");
            Assert.Null(Application.OpenForms["AboutView"]);
        }
    }
}
