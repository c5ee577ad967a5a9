using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using BelraVio.OutlookConnectUp.Common;
using System.Runtime.InteropServices;

namespace BelraVio.OutlookConnectUp.Contexts
{
    /// <summary>
    /// Owns the local database file naptplus.db and creates its tables from embedded scripts the
    /// first time.
    /// </summary>
    public class NapsContext
    {
        private SQLiteConnection _db;
        [System.Flags]
        enum Win32ProfileType : uint
        {
            Local = 0,
            Temporary = 1,
            Roaming = 2,
            Mandatory = 4,
        }

        /// <summary>
        /// Static and shared by all instances. It is set by each constructor call before DbFile is
        /// used.
        /// </summary>
        private static uint type = 0;

        [DllImport("Userenv.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool GetProfileType(ref uint pdwflags);

        private string DbFile
        {
            get
            {
                // Uses the same Roaming/Local rule as the configuration file: only an exact
                // profile type of 2 picks "Roaming".
                var appDataPath = Path.Combine((new Uri(Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)))).LocalPath, type == (uint)Win32ProfileType.Roaming ? "Roaming" : "Local", "BelraVio", "naptplus.db");

                return appDataPath;
            }
        }

        public SQLiteConnection Db
        {
            get
            {
                // Returns null while the file does not exist, so callers must not rely on Db
                // before the constructor has created it.
                if (!File.Exists(DbFile)) return null;

                if (_db == null)
                {
                    try
                    {
                        // The connection is opened and closed once to test it, and is cached
                        // closed. Callers open it themselves.
                        _db = new SQLiteConnection(string.Format("Data Source ={0}", DbFile));

                        _db.Open();
                        _db.Close();
                    }
                    catch
                    {
                        // A failed first attempt is retried once with a new connection. A second
                        // failure propagates out of the getter.
                        _db = new SQLiteConnection(string.Format("Data Source ={0}", DbFile));

                        _db.Open();
                        _db.Close();
                    }
                }
                return _db;
            }
        }

        public NapsContext()
        {

            try
            {
                GetProfileType(ref type);
                // Tables are created only when the file is new. An existing file is never migrated
                // here.
                if (!File.Exists(DbFile))
                {
                    var dir = Path.GetDirectoryName(DbFile);
                    if (dir == null) return;

                    var directoryExists = Directory.Exists(dir);

                    if (!directoryExists)
                    {
                        Directory.CreateDirectory(dir);
                    }

                    // The empty file has to exist before Db returns a connection, which
                    // CreateTables relies on.
                    SQLiteConnection.CreateFile(DbFile);
                    var scripts = new List<string>
        {
            Properties.Resources.Naps,
            Properties.Resources.RecurringNapts,
			};


                    // The scripts run in list order, so a script that depends on another table
                    // must come after it.
                    CreateTables(scripts);
                }
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
        }

        /// <summary>
        /// Each script runs on its own. A failing script is logged and skipped, so the database may
        /// end up with only some of its tables.
        /// </summary>
        private void CreateTables(IEnumerable<string> scripts)
        {
            Db.Open();
            foreach (var item in scripts)
            {
                try
                {
                    var cmd = new SQLiteCommand(item, Db);
                    cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    ErrorLog.LogTheError(e);
                }
            }
            Db.Close();
        }
    }

    /// <summary>
    /// Exposes the controllers. Each getter returns a new controller on every access, because the
    /// backing fields are never assigned.
    /// </summary>
    public class AppContext
    {
        #region Controllers

        private Controllers.ServicesController _services;
        private Controllers.ServicesController _servicesAddons;
        private Controllers.ServicesController _servicesEvents;

        private Controllers.CustomersController _customers;
        private Controllers.LocationsController _locations;
        private Controllers.ReservesController _reserves;
        private Controllers.AppointmentsController _appointments;
        private Controllers.AppointmentGridController _appointmentGrid;
        private Controllers.PrivateAppointmentsController _privateAppointments;
        private Controllers.RecurringAppointments.RecurringAppointmentsController _recurringAppointments;
        private Controllers.EmployeesController _employees;
        private Controllers.RecurringReserves.RecurringReservesController _recurringReserves;

        private Controllers.NativeAppointmentsController _nativeAppointments;

        private Controllers.DbUtilitiesController _dbUtilities;
        private Controllers.AuthenticationController _authentication;
        private Controllers.AppointmentStatusController _appointmentstatus;
        private Controllers.RoomsController _rooms;
        private Controllers.RoomServicesController _roomSerives;

        public Controllers.AppointmentStatusController AppointmentStatuses
        {
            get { return _appointmentstatus ?? new Controllers.AppointmentStatusController(); }
        }

        public Controllers.ServicesController Services
        {
            get { return _services ?? new Controllers.ServicesController(); }
        }

        public Controllers.CustomersController Customers
        {
            get { return _customers ?? new Controllers.CustomersController(); }
        }

        public Controllers.LocationsController Locations
        {
            get { return _locations ?? new Controllers.LocationsController(); }
        }

        public Controllers.ReservesController Reserves
        {
            get { return _reserves ?? new Controllers.ReservesController(); }
        }

        public Controllers.AppointmentsController Appointments
        {
            get { return _appointments ?? new Controllers.AppointmentsController(); }
        }

        public Controllers.AppointmentGridController AppointmentGrid
        {
            get { return _appointmentGrid ?? new Controllers.AppointmentGridController(); }
        }

        public Controllers.PrivateAppointmentsController PrivateAppointments
        {
            get { return _privateAppointments ?? new Controllers.PrivateAppointmentsController(); }
        }

        public Controllers.RecurringAppointments.RecurringAppointmentsController RecurringAppointments
        {
            get { return _recurringAppointments ?? new Controllers.RecurringAppointments.RecurringAppointmentsController(); }
        }

        public Controllers.RecurringReserves.RecurringReservesController RecurringReserves
        {
            get { return _recurringReserves ?? new Controllers.RecurringReserves.RecurringReservesController(); }
        }

        public Controllers.EmployeesController Employees
        {
            get { return _employees ?? new Controllers.EmployeesController(); }
        }

        public Controllers.NativeAppointmentsController NativeAppointments
        {
            get { return _nativeAppointments ?? new Controllers.NativeAppointmentsController(); }
        }

        public Controllers.DbUtilitiesController DbUtilities
        {
            get { return _dbUtilities ?? new Controllers.DbUtilitiesController(); }
        }

        public Controllers.AuthenticationController Authentication
        {
            get { return _authentication ?? new Controllers.AuthenticationController(); }
        }

        public Controllers.RoomsController Rooms
        {
            get { return _rooms ?? new Controllers.RoomsController(); }
        }
        public Controllers.RoomServicesController RoomServices
        {
            get { return _roomSerives ?? new Controllers.RoomServicesController(); }
        }

        #endregion
    }

    /// <summary>
    /// Owns the password-protected local database aplus.db, creating its tables and its seed row on
    /// first run.
    /// </summary>
    public class LocalDbContext
    {
        #region Database Context

        private SQLiteConnection _db;
        [System.Flags]
        enum Win32ProfileType : uint
        {
            Local = 0,
            Temporary = 1,
            Roaming = 2,
            Mandatory = 4,
        }

        /// <summary>
        /// Static and shared. It is refreshed from GetProfileType in each constructor before DbFile
        /// is evaluated.
        /// </summary>
        private static uint type = 0;

        [DllImport("Userenv.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool GetProfileType(ref uint pdwflags);

        private string DbFile
        {
            get
            {
                var appDataPath = Path.Combine((new Uri(Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)))).LocalPath, type == (uint)Win32ProfileType.Roaming ? "Roaming" : "Local", "BelraVio", "aplus.db");

                return appDataPath;
            }
        }

        public SQLiteConnection Db
        {
            get
            {
                if (!File.Exists(DbFile)) return null;


                if (_db == null)
                {
                    try
                    {
                        // Pooling allows up to 100 pooled connections. The password in the string
                        // has to match the one set below, or Open fails.
                        _db = new SQLiteConnection(string.Format("Data Source ={0};Pooling=True;Max Pool Size=100;Password=DB_PASSWORD_PLACEHOLDER", DbFile));

                        // A new connection is closed at this point, so in practice the else branch
                        // is the one taken. It sets the password and then opens.
                        if (_db.State.ToString().ToLower() == "open")
                        {
                            _db.ChangePassword("DB_PASSWORD_PLACEHOLDER");
                        }
                        else
                        {
                            _db.SetPassword("DB_PASSWORD_PLACEHOLDER");
                            _db.Open();
                        }

                        // The cached connection is left closed, and users must open it again.
                        _db.Close();
                    }
                    catch
                    {
                        // A single retry after any failure. An exception on this second attempt
                        // escapes to the caller.
                        _db = new SQLiteConnection(string.Format("Data Source ={0};Pooling=True;Max Pool Size=100;Password=DB_PASSWORD_PLACEHOLDER", DbFile));

                        if (_db.State.ToString().ToLower() == "open")
                        {
                            _db.ChangePassword("DB_PASSWORD_PLACEHOLDER");
                        }
                        else
                        {
                            _db.SetPassword("DB_PASSWORD_PLACEHOLDER");
                            _db.Open();
                        }
                        _db.Close();
                    }
                    
                    return _db;
                }
                return _db;
            }
        }

        public LocalDbContext()
        {

            try
            {
                GetProfileType(ref type);

                // Setup runs only for a missing file. The database is never upgraded here.
                if (!File.Exists(DbFile))
                {
                    var dir = Path.GetDirectoryName(DbFile);
                    if (dir == null) return;

                    var directoryExists = Directory.Exists(dir);

                    if (!directoryExists) { Directory.CreateDirectory(dir); }

                    SQLiteConnection.CreateFile(DbFile);
                    // The migrations table is created first, because RunSeeders inserts into it
                    // right after the tables exist.
                    var scripts = new List<string>
        {
            Properties.Resources.DbMigrations,
            Properties.Resources.TrackedAppointments,
            Properties.Resources.PrivateAppointments,
            Properties.Resources.RaptDetails,
            Properties.Resources.RaptMaster,
            Properties.Resources.RaptMasterAddonServices,
            Properties.Resources.TrackedCustomers,
            Properties.Resources.TrackedServices,
            Properties.Resources.UnSyncItemsPool,
            Properties.Resources.TrackedClientPaymentTypes,
            Properties.Resources.TrackedCustomerFields,
            Properties.Resources.TrackedCustomerLeadTypes,
            Properties.Resources.TrackedCustomerStatus,
            Properties.Resources.TrackedCustomerTypes,
            Properties.Resources.UnSyncedActions,
            Properties.Resources.TrackedEmployees,
            Properties.Resources.TrackedEmployeeLocations,
            Properties.Resources.TrackedLocations,
            Properties.Resources.TrackedAddonServices,
            Properties.Resources.TrackedAppointmentFieldSet,
            Properties.Resources.TrackedRooms,
			Properties.Resources.TrackedRoomServices,
        };


                    CreateTables(scripts);
                    // Runs after CreateTables, since the seed row needs the migrations table to be
                    // present.
                    RunSeeders();
                }
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
        }

        private void RunSeeders()
        {

            try
            {
                // Records migration 0 as the starting point for a fresh database.
                var migration = new DbModel.DbMigration { MigrationId = 0, DateCreated = DateTime.Now, DateUpdated = DateTime.Now };

                var repository = new DbRepositories.DbMigrationsRepository();
                repository.Add(migration);
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
        }

        private void CreateTables(IEnumerable<string> scripts)
        {

            // The password is applied before any script runs, so the tables are created in the
            // protected database.
            if (Db.State.ToString().ToLower() == "open")
            {
                Db.ChangePassword("DB_PASSWORD_PLACEHOLDER");
            }
            else
            {
                Db.SetPassword("DB_PASSWORD_PLACEHOLDER");
                Db.Open();
            }

            // Each script runs separately. A failure is logged and the loop continues, which can
            // leave tables missing.
            foreach (var item in scripts)
            {
                try
                {

                    var cmd = new SQLiteCommand(item, Db);
                    cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    ErrorLog.LogTheError(e);
                }
            }
            Db.Close();
        }

        #endregion
    }

    /// <summary>
    /// Exposes the repositories and controllers for items not yet synced. Every getter returns a
    /// new instance on each access.
    /// </summary>
    public class UnSyncContext
    {
        #region UnSyncReposiotries

        private UnSyncRepositories.AppointmentsUnSyncRepository _appointments;
        private SyncWorker.UnSyncPool _unSyncPool;
        private UnSyncRepositories.ReservesUnSyncRepositories _reserves;
        private UnSyncRepositories.PrivateAppointmentsUnSyncRepository _privateAppointments;
        private UnSyncRepositories.CustomersUnSyncRepository _actions;
        private Controllers.UnSyncAppointmentsController _unSyncItems;
        private Controllers.UnSyncActionsController _unSyncActions;

        public UnSyncRepositories.AppointmentsUnSyncRepository Appointments
        {
            get { return _appointments ?? new UnSyncRepositories.AppointmentsUnSyncRepository(); }
        }

        public SyncWorker.UnSyncPool UnSyncPool
        {
            get { return _unSyncPool ?? new SyncWorker.UnSyncPool(); }
        }

        public UnSyncRepositories.ReservesUnSyncRepositories Reserves
        {
            get { return _reserves ?? new UnSyncRepositories.ReservesUnSyncRepositories(); }
        }

        public UnSyncRepositories.PrivateAppointmentsUnSyncRepository PrivateAppointments
        {
            get { return _privateAppointments ?? new UnSyncRepositories.PrivateAppointmentsUnSyncRepository(); }
        }

        public UnSyncRepositories.CustomersUnSyncRepository Customers
        {
            get { return _actions ?? new UnSyncRepositories.CustomersUnSyncRepository(); }
        }

        public Controllers.UnSyncAppointmentsController UnSyncAppointments
        {
            get { return _unSyncItems ?? new Controllers.UnSyncAppointmentsController(); }
        }

        public Controllers.UnSyncActionsController UnSyncActions
        {
            get { return _unSyncActions ?? new Controllers.UnSyncActionsController(); }
        }

        #endregion
    }
}
