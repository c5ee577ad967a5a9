using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.DbRepositories;
using BelraVio.Support.Contracts;


namespace BelraVio.OutlookConnectUp.Migrations
{
    /// <summary>
    /// Brings the local SQLite database up to the newest migration in the configured migration
    /// list.
    /// </summary>
    public class MigrationRunner
    {
        [Flags]
        enum Win32ProfileType : uint
         {
            Local = 0,
            Temporary = 1,
            Roaming = 2,
            Mandatory = 4
        }

        /// <summary>
        /// Stays Local until Init fills it from GetProfileType, which happens only when a migration
        /// is pending.
        /// </summary>
        private static uint type = (uint)Win32ProfileType.Local;

        private SQLiteConnection _db;
        private List<IMigration> _masterCollection;
        private DbMigrationsRepository _migrationContext;

        [DllImport("Userenv.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool GetProfileType(ref
        uint pdwflags);
      
        /// <summary>
        /// Goes up one level from the application data folder, then into Roaming or Local, so for a
        /// roaming profile this is Roaming\BelraVio\aplus.db.
        /// </summary>
        private string DbFile
        {
            get
            {
                // The equality test means a profile reporting both Roaming and another flag (for
                // example 2 | 4 = 6) resolves to the Local folder.
                return Path.Combine(new Uri(Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData))).LocalPath,
                    type == (uint)Win32ProfileType.Roaming ? "Roaming" : "Local"
                    , @"BelraVio\aplus.db");
            }
        }
        public SQLiteConnection Db
        {
            get
            {
                // Returns null when the file does not exist, so callers must check for null before
                // using the connection.
                if (!File.Exists(DbFile))
                    return null;
                // Creates the connection once and reuses it on later reads.
                return _db = _db ??
                                 new SQLiteConnection(string.Format("Data Source ={0}", DbFile));
            }
        }

        /// <summary>
        /// Runs every migration newer than the recorded version; any exception is logged and never
        /// reaches the caller.
        /// </summary>
        public void Init()
        {
            try
            {
                _migrationContext = new DbMigrationsRepository();
                CreateMasterCollection();
                var dbDelta = GetDbDelta();
                // A migration runs only when its Id is greater than the highest recorded Id, so
                // migrations must have ascending, unique Ids.
                var pendingMigrations = _masterCollection.Where(x => x.Id > dbDelta);
                if (!pendingMigrations.Any())
                    return;


                // The profile type has to be known before ApplyMigrations, because it decides
                // which folder holds the database.
                GetProfileType(ref type);
                ApplyMigrations(dbDelta);




            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }





        }

        /// <summary>
        /// Runs pending migrations in list order and records each one only after it succeeds.
        /// </summary>
        private void ApplyMigrations(int dbDelta)
        {
            var pendingMigrations = _masterCollection.Where(x => x.Id > dbDelta);

            foreach (var m in pendingMigrations)
            {
                try
                {

                    // The version record is written after Migrate returns, so a failed migration
                    // is not recorded and is attempted again on the next start.
                    RunMigration(m);
                    ApplyDbDelta(m);

                }
                catch (Exception e)
                {
                    ErrorLog.LogTheError(e);
                    // Db is null when the database file is missing, in which case this Close call
                    // throws from inside the catch block.
                    Db.Close();
                    // Stops at the first failure so that later migrations never run on top of an
                    // incomplete one.
                    break;
                }
            }
        }

        private void ApplyDbDelta(IMigration m)
        {
            _migrationContext.Add(new DbMigration()
            {
                MigrationId = m.Id,
                DateCreated = System.DateTime.Now,
                DateUpdated = System.DateTime.Now
            });
        } 
        private void RunMigration(IMigration m)
        {
            m.Migrate();
        }
        /// <summary>
        /// Returns the highest applied migration Id, or 0 when nothing is recorded or the lookup
        /// fails, in which case every migration counts as pending.
        /// </summary>
        private int GetDbDelta()
        {
            try
            {
                var latestMigration = _migrationContext.GetLatestVersion();
                if (latestMigration != null)
                {
                    return latestMigration.MigrationId;
                }




            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);

            }
            return 0;
        }

        private void CreateMasterCollection()
        {
           _masterCollection = new Support.Config.MigrationsConfig().Migrations;
        }
    }
}
