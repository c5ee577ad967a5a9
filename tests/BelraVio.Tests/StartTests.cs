using System.IO;
using System.Linq;
using Xunit;

namespace BelraVio.Tests
{
    [Collection("AddIn")]
    public class StartTests
    {
        private readonly AddIn _addIn;

        public StartTests(AddIn addIn)
        {
            _addIn = addIn;
        }

        [Fact]
        public void Outlook_starts_the_add_in_with_its_databases_and_ribbon()
        {
            Assert.True(File.Exists(Path.Combine(_addIn.Profile.Folder, "aplus.db")));
            Assert.True(File.Exists(Path.Combine(_addIn.Profile.Folder, "naptplus.db")));
            Assert.True(File.Exists(Path.Combine(_addIn.Profile.Folder, "aplus.config")));
            Assert.Contains(_addIn.Host.RibbonButtons(), b => (string)b.Attribute("onAction") == "OnNewApointment");
            // 002's migrations ran once and were recorded.
            Assert.Equal(new BelraVio.Support.Config.MigrationsConfig().Migrations.Max(m => m.Id),
                BelraVio.OutlookConnectUp.DbRepositories.Db.Tables.DbMigrations.GetLatestVersion().MigrationId);
            // The first sync after sign-in brought the service's appointments into the calendar.
            Assert.NotEmpty(_addIn.Host.Outlook.Calendar.Contents);
        }
    }
}
