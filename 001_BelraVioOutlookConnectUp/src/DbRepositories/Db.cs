/*
 * Gives callers one place, Db.Tables, from which to reach a repository for each table. The tables
 * cover appointments, RAPT master and detail rows, customers and their lookup types, services and
 * add-ons, employees, locations, rooms, unsynced items and actions, and migrations. Tables and
 * every repository accessor use the same null-coalescing pattern. Each returns its backing field
 * when that field is set, and otherwise constructs a new object with a parameterless constructor.
 * The static _tables field is the only state shared across callers.
 */
namespace BelraVio.OutlookConnectUp.DbRepositories
{
    public class Db
    {
        #region [  TRACKED TABLES REPOSITORY DECLARATIONS  ]

        /// <summary>
        /// Backing fields for the accessors below. This class never assigns them, so each
        /// accessor's null check decides whether a stored repository or a new one is returned.
        /// </summary>
        private TrackedAppointmentRepositoryDb _trackedAppointments;
        private UnSyncItemsRepositoryDb _unSyncItems;
        private PrivateAppointmentRepositoryDb _privateAppointments;
        private RaptMasterRepository _raptMaster;
        private RaptDetailRepository _raptDetail;
        private TrackedCustomersRepository _trackedCustomers;
        private TrackedServicesRepository _trackedServices;
        private TrackedEmployeeLocationsRepository _trackedEmployeeLocations;
        private UnSyncActionsRepository _unSyncActions;
        private TrackedCustomerFieldsRepository _trackedCustomerFields;
        private TrackedCustomerLeadTypesRepository _trackedCustomerLeadTypes;
        private TrackedClientPaymentTypesRepository _trackedClientPaymentTypes;
        private TrackedCustomerTypesRepository _trackedCustomerTypes;
        private TrackedCustomerStatusRepository _trackedCustomerStatus;
        /// <summary>
        /// Backs TrackedEmployees even though it lacks the _tracked prefix its neighbours use. Keep
        /// the field and the property paired when renaming either.
        /// </summary>
        private TrackedEmployeesRepository _employees;
        private TrackedLocationsRepository _trackedLocations;
        private TrackedAddonServicesRepositoryDb _trackedAddonServices;
        private RaptMasterAddonServicesRepositoryDb _trackedRaptMasterAddonServices;
        private TrackedAppointmentFieldSetRepository _trackedAppointmentFieldSet;
        private TrackedRoomsRespository _trackedRooms;
        private TrackedRoomServicesRepository _trackedRoomServices;
        private DbMigrationsRepository _dbMigrations;

        #endregion

        /// <summary>
        /// SINGLETON PATTERN
        /// </summary>
        private static Db _tables;
        /// <summary>
        /// Static entry point. It returns _tables when set and otherwise a Db built through the
        /// private constructor. The new instance is not written back to _tables.
        /// </summary>
        public static Db Tables
        {
            get
            {
                return _tables ?? new Db();
            }
        }

        /// <summary>
        /// Private, so code outside this class can obtain a Db only through Tables.
        /// </summary>
        private Db(){}

        /// <summary>
        /// Returns the stored field when it is non-null, otherwise a newly constructed repository.
        /// That new repository is not cached, so two reads can yield different objects.
        /// </summary>
        public TrackedAppointmentRepositoryDb TrackedAppointments
        {
            get { return _trackedAppointments ?? new TrackedAppointmentRepositoryDb(); }
        }
        public UnSyncItemsRepositoryDb UnSyncItems
        {
            get { return _unSyncItems ?? new UnSyncItemsRepositoryDb(); }
        }
        public PrivateAppointmentRepositoryDb PrivateAppointments
        {
            get { return _privateAppointments ?? new PrivateAppointmentRepositoryDb(); }
        }
        public RaptMasterRepository RaptMaster
        {
            get { return _raptMaster ?? new RaptMasterRepository(); }
        }
        /// <summary>
        /// Repository over the RaptDetails table. Its AddRange, UpdateRange and RemoveRange open
        /// the connection, run one statement per row inside a single transaction, then commit and
        /// close. Its single-row methods execute directly without opening the connection.
        /// </summary>
        public RaptDetailRepository RaptDetail
        {
            get { return _raptDetail ?? new RaptDetailRepository(); }
        }
        public TrackedCustomersRepository TrackedCustomers
        {
            get { return _trackedCustomers ?? new TrackedCustomersRepository(); }
        }
        public TrackedServicesRepository TrackedServices
        {
            get { return _trackedServices ?? new TrackedServicesRepository(); }
        }
        public UnSyncActionsRepository UnSyncActions
        {
            get { return _unSyncActions ?? new UnSyncActionsRepository(); }
        }
        public TrackedCustomerFieldsRepository TrackedCustomerFields
        {
            get { return _trackedCustomerFields ?? new TrackedCustomerFieldsRepository(); }
        }
        public TrackedAppointmentFieldSetRepository TrackedAppointmentFieldSet
        {
            get { return _trackedAppointmentFieldSet ?? new TrackedAppointmentFieldSetRepository(); }
        }
        public TrackedCustomerLeadTypesRepository TrackedCustomerLeadTypes
        {
            get { return _trackedCustomerLeadTypes ?? new TrackedCustomerLeadTypesRepository(); }
        }
        public TrackedClientPaymentTypesRepository TrackedClientPaymentTypes
        {
            get { return _trackedClientPaymentTypes ?? new TrackedClientPaymentTypesRepository(); }
        }
        public TrackedCustomerTypesRepository TrackedCustomerTypes
        {
            get { return _trackedCustomerTypes ?? new TrackedCustomerTypesRepository(); }
        }
        public TrackedCustomerStatusRepository TrackedCustomerStatus
        {
            get { return _trackedCustomerStatus ?? new TrackedCustomerStatusRepository(); }
        }
        public TrackedEmployeesRepository TrackedEmployees
        {
            // Reads _employees rather than a field named after the property.
            get { return _employees ?? new TrackedEmployeesRepository(); }
        }
        public TrackedEmployeeLocationsRepository TrackedEmployeeLocations
        {
            get { return _trackedEmployeeLocations ?? new TrackedEmployeeLocationsRepository(); }
        }
        public TrackedLocationsRepository TrackedLocations
        {
            get { return _trackedLocations ?? new TrackedLocationsRepository(); }
        }
        public TrackedAddonServicesRepositoryDb TrackedAddonServices
        {
            get { return _trackedAddonServices ?? new TrackedAddonServicesRepositoryDb(); }
        }
        public RaptMasterAddonServicesRepositoryDb RaptMasterAddonServices
        {
            // Backed by _trackedRaptMasterAddonServices although the property name drops the
            // Tracked prefix.
            get { return _trackedRaptMasterAddonServices ?? new RaptMasterAddonServicesRepositoryDb(); }
        }
        public TrackedRoomsRespository TrackedRooms
        {
            // Returns TrackedRoomsRespository, using the type name exactly as declared.
            get { return _trackedRooms ?? new TrackedRoomsRespository(); }
        }
        public TrackedRoomServicesRepository TrackedRoomServices
        {
            get { return _trackedRoomServices ?? new TrackedRoomServicesRepository(); }
        }
        public DbMigrationsRepository DbMigrations
        {
            // Follows the same field-or-new pattern as the other accessors.
            get { return _dbMigrations ?? new DbMigrationsRepository(); }
        }
    }
}
