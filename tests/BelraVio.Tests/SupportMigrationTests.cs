using System.Data.SQLite;
using System.IO;
using BelraVio.Support.Migrations;
using Xunit;

namespace BelraVio.Tests
{
    public class SupportMigrationTests
    {
        [Fact]
        public void Migration_adds_its_column_to_the_encrypted_database()
        {
            using var profile = new Profile();
            var file = Path.Combine(profile.Folder, "aplus.db");
            using (var db = new SQLiteConnection($"Data Source ={file};Password=DB_PASSWORD_PLACEHOLDER"))
            {
                db.Open();
                new SQLiteCommand("CREATE TABLE UnSyncItemsPool (Id INTEGER PRIMARY KEY);", db).ExecuteNonQuery();
            }

            new Migration_20160113_AddErrorCodeToUnSyncItemsTable().Migrate();

            using (var db = new SQLiteConnection($"Data Source ={file};Password=DB_PASSWORD_PLACEHOLDER"))
            {
                db.Open();
                new SQLiteCommand("INSERT INTO UnSyncItemsPool (ErrorCode) VALUES (7);", db).ExecuteNonQuery();
                Assert.Equal(7L, new SQLiteCommand("SELECT ErrorCode FROM UnSyncItemsPool;", db).ExecuteScalar());
            }
            using (var plain = new SQLiteConnection($"Data Source ={file}"))
            {
                plain.Open();
                Assert.Throws<SQLiteException>(() => new SQLiteCommand("SELECT * FROM UnSyncItemsPool;", plain).ExecuteScalar());
            }
        }
    }
}
