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
            // 002's migrations ran once and were recorded; a later run applies none again.
            Assert.Equal(new BelraVio.Support.Config.MigrationsConfig().Migrations.Max(m => m.Id),
                BelraVio.OutlookConnectUp.DbRepositories.Db.Tables.DbMigrations.GetLatestVersion().MigrationId);
            new BelraVio.OutlookConnectUp.Migrations.MigrationRunner().Init();
            var db = new BelraVio.OutlookConnectUp.Contexts.LocalDbContext().Db;
            db.Open();
            try
            {
                Assert.Equal(0L, new System.Data.SQLite.SQLiteCommand("SELECT COUNT(*) - COUNT(DISTINCT MigrationId) FROM DbMigrations", db).ExecuteScalar());
            }
            finally
            {
                db.Close();
            }
            // The first sync after sign-in brought the service's appointments into the calendar.
            Assert.NotEmpty(_addIn.Host.Outlook.Calendar.Contents);
        }
    }
}
