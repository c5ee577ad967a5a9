namespace BelraVio.OutlookConnectUp.ApiRepositories
{
    public class Api
    {
        ReservesRepository _reserves;
        AuthenticationRepository _authentication;
        AppointmentsRepository _appointments;
        CustomersRepository _customers;
        ServicesRepository _servicesAp;
        AppointmentGridRepository _appointmentsGrid;
        RecurringAppointmentsRepository _recurringAppointments;
        EmployeesRepository _employees;
        UpdateRepository _updates;
        RecurringReservesRepository _recurringReserves;
        NativeAppointmentsRepository _nativeAppointments;
        LocationsRepository _locations;
        AppointmentStatusRepository _statuses;
        RoomsRepository _rooms;
        RoomServicesRepository _roomServices;

        /// <summary>
        /// Each access builds a new Api and new instances of every repository. Nothing is shared
        /// between calls.
        /// </summary>
        public static Api Services { get { return new Api(); } }
        Api()
        {
            // Every field is null inside the constructor, so each check always passes.
            if (_reserves == null) _reserves = new ReservesRepository();
            if (_authentication == null) _authentication = new AuthenticationRepository();
            if (_appointments == null) _appointments = new AppointmentsRepository();
            if (_customers == null) _customers = new CustomersRepository();
            if (_servicesAp == null) _servicesAp = new ServicesRepository();
            if (_appointmentsGrid == null) _appointmentsGrid = new AppointmentGridRepository();
            if (_recurringAppointments == null) _recurringAppointments = new RecurringAppointmentsRepository();
            if (_employees == null) _employees = new EmployeesRepository();
            if (_updates == null) _updates = new UpdateRepository();
            if (_recurringReserves == null) _recurringReserves = new RecurringReservesRepository();
            if (_nativeAppointments == null) _nativeAppointments = new NativeAppointmentsRepository();
            if (_locations == null) _locations = new LocationsRepository();
            if (_statuses == null) _statuses = new AppointmentStatusRepository();
            if (_rooms == null) _rooms = new RoomsRepository();
            if (_roomServices == null) _roomServices = new RoomServicesRepository();
        }

        /// <summary>
        /// The fields are set in the constructor, so the ?? fallbacks in these getters never create
        /// a new repository.
        /// </summary>
        public AppointmentStatusRepository AppointmentStatuses { get { return _statuses ?? new AppointmentStatusRepository(); } }

        public ReservesRepository Reserves
        {
            get { return _reserves ?? new ReservesRepository(); }
        }
        public AuthenticationRepository Authentication
        {
            get { return _authentication ?? new AuthenticationRepository(); }
        }
        public AppointmentsRepository Appointments
        {
            get { return _appointments ?? new AppointmentsRepository(); }
        }
        public CustomersRepository Customers
        {
            get { return _customers ?? new CustomersRepository(); }
        }
        public ServicesRepository ServicesAp
        {
            get { return _servicesAp ?? new ServicesRepository(); }
        }
        public AppointmentGridRepository AppointmentsGrid
        {
            get { return _appointmentsGrid ?? new AppointmentGridRepository(); }
        }
        public RecurringAppointmentsRepository RecurringAppointments
        {
            get { return _recurringAppointments ?? new RecurringAppointmentsRepository(); }
        }
        public RecurringReservesRepository RecurringReserves
        {
            get { return _recurringReserves ?? new RecurringReservesRepository(); }
        }
        public EmployeesRepository Employees
        {
            get { return _employees ?? new EmployeesRepository(); }
        }
        public UpdateRepository Updates
        {
            get { return _updates ?? new UpdateRepository(); }
        }
        public NativeAppointmentsRepository NativeAppointments
        {
            get { return _nativeAppointments ?? new NativeAppointmentsRepository(); }
        }
        public LocationsRepository Locations
        {
            get { return _locations ?? new LocationsRepository(); }
        }
        public RoomsRepository Rooms {
            get { return _rooms ?? new RoomsRepository(); }
        }
        public RoomServicesRepository RoomServices {
            get { return _roomServices ?? new RoomServicesRepository(); }
        }

    }
}
