using BelraVio.OutlookConnectUp.AppModel;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Timers;
using BelraVio.OutlookConnectUp.Updates;

namespace BelraVio.OutlookConnectUp.Session
{
    /// <summary>
    /// Everything is static, so the values live for the whole process and are shared by every
    /// caller. The System.Timers handlers below run on thread-pool threads and write the same
    /// fields.
    /// </summary>
    public static class SessionState
    {
        #region Collection Properties
        /// <summary>
        /// Gets the id of the canceled appointment status.
        /// </summary>
        public static int GetCanceledStatus()
        {
            // Zero is the "not found" result, returned both when the list is empty and when no
            // status matches. AppointmentStatuses must be set before this is called, because
            // Count() is called on the field directly.
            int status = 0;
            if (_appointmentstatuses.Count() > 0)
            {
                // The enum member is cast to int and compared with each status's StatusType, and
                // the server-side Id of the first match is returned. For example, a list holding a
                // status with Id 7 and StatusType equal to CancelledByMerchant yields 7.
                AppointmentStatusDto canceled = _appointmentstatuses.Where(x => x.StatusType == (int)OutlookConnectUp.Common.Enums.BasicAppointmentStatus.CancelledByMerchant).FirstOrDefault();
                if (canceled != null)
                {
                    status = canceled.Id;
                }
            }

            return status;
        }
        /// <summary>
        /// Uses the same lookup as GetCanceledStatus but matches Confirmed, and returns 0 when no
        /// confirmed status is cached.
        /// </summary>
        public static int GetConfirmedStatus()
        {
            int status = 0;
            if (_appointmentstatuses.Count() > 0)
            {
                AppointmentStatusDto canceled = _appointmentstatuses.Where(x => x.StatusType == (int)OutlookConnectUp.Common.Enums.BasicAppointmentStatus.Confirmed).FirstOrDefault();
                if (canceled != null)
                {
                    status = canceled.Id;
                }
            }

            return status;
        }

        /// <summary>
        /// Uses the same lookup again but matches Scheduled, with 0 again meaning no such status is
        /// cached.
        /// </summary>
        public static int GetScheduledStatus()
        {
            int status = 0;
            if (_appointmentstatuses.Count() > 0)
            {
                AppointmentStatusDto canceled = _appointmentstatuses.Where(x => x.StatusType == (int)OutlookConnectUp.Common.Enums.BasicAppointmentStatus.Scheduled).FirstOrDefault();
                if (canceled != null)
                {
                    status = canceled.Id;
                }
            }

            return status;
        }
        public static List<AppointmentStatusDto> AppointmentStatuses
        {
            set
            {
                _appointmentstatuses = value;
            }
            get
            {
                return _appointmentstatuses;
            }
        }

        public static List<AppointmentSyncStatusDto> AppointmentSyncStatuses
        {
            set { _appointmentsyncstatuses = value; }
            get { return _appointmentsyncstatuses; }
        }


        /// <summary>
        /// Lets the user hide the current message. The UserMessage setter turns it back off when
        /// the text changes.
        /// </summary>
        private static bool _userMessageDisable = false;
        public static bool UserMesageDisable
        {
            get { return _userMessageDisable; }
            set { _userMessageDisable = value; }
        }

        public static string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        /// <summary>
        /// The stored message is shown to the user unless UserMesageDisable is set.
        /// </summary>
        public static string UserMessage
        {
            get
            {
                return _userMessage;
            }
            set
            {
                // Only a different text re-enables display. Assigning the same text again leaves
                // the user's choice to hide it in place, so a repeated update check does not
                // resurface a dismissed message.
                if (value != _userMessage)
                {
                    _userMessageDisable = false;
                }
                _userMessage = value;
            }
        }

        public static bool AllowedToRun
        {
            get
            {
                return _allowedToRun;
            }
            set
            {
                _allowedToRun = value;
            }
        }

        public static List<ServiceWrapperDto> Services
        {
            set
            {
                _services = value;
            }
            get
            {
                return _services;
            }
        }

        public static List<ServiceWrapperDto> ServicesAddons
        {
            set
            {
                _servicesAddons = value;
            }
            get
            {
                return _servicesAddons;
            }
        }

        public static List<CustomerDto> Customers
        {
            set
            {
                _customers = value;
            }
            get
            {
                return _customers;
            }
        }


        /// <summary>
        /// Builds a new list on every read, so changes to the returned list are not kept. Each
        /// customer's Id is also written into its CustomerDetails object, which changes the cached
        /// customers, and every customer must have non-null CustomerDetails. With no customers
        /// loaded the result is an empty list.
        /// </summary>
        public static List<CustomerDetailsDto> CustomerDetails
        {
            get
            {
                var details = new List<CustomerDetailsDto>();
                if (_customers != null)
                {
                    foreach (var customer in _customers)
                    {
                        customer.CustomerDetails.Id = customer.Id;
                        details.Add(customer.CustomerDetails);
                    }
                }
                return details;
            }
        }


        public static List<AppointmentItem> CurrentAppointments
        {
            set
            {
                _currentAppointments = value;
            }
            get
            {
                return _currentAppointments;
            }
        }

        public static List<LocationsDto> Locations
        {
            set
            {
                _locations = value;
            }
            get
            {
                return _locations;
            }
        }

        public static string CurrentMasterId
        {
            set
            {
                _currentMasterId = value;
            }
            get
            {
                return _currentMasterId;
            }
        }

        public static bool BtnFinalClick
        {
            set
            {
                _btnFinalClick = value;
            }
            get
            {
                return _btnFinalClick;
            }
        }

        public static bool DoNotListen
        {
            set
            {
                _doNotListen = value;
            }
            get
            {
                return _doNotListen;
            }
        }


        public static bool DoNotListenCustomer
        {
            set
            {
                _doNotListenCustomer = value;
            }
            get
            {
                return _doNotListenCustomer;
            }
        }

        /// <summary>
        /// When no timer is stored, this returns a fresh 15000 ms timer that is not saved in the
        /// field, so each such read yields a different, unstarted timer until StartDoNotListenTimer
        /// assigns one.
        /// </summary>
        public static Timer DoNotListenTimer
        {
            get
            {
                return _doNotListenTimer ?? new Timer(15000);
            }
            set { _doNotListenTimer = value; }
        }

        /// <summary>
        /// Follows the same rule as DoNotListenTimer, but for the customer timer field.
        /// </summary>
        public static Timer DoNotListenTimerCustomers
        {
            get
            {
                return _doNotListenTimerCustomer ?? new Timer(15000);
            }
            set { _doNotListenTimerCustomer = value; }
        }

        public static SyncStatus SyncState
        {
            set
            {
                _syncState = value;
            }
            get
            {
                return _syncState;
            }
        }

        public static ResponseCodes ResponseCode
        {
            set { _responseCode = value; }
            get { return _responseCode; }
        }

        public static CancelAppointment CancelApt
        {
            set { _isCancelApt = value; }
            get { return _isCancelApt; }
        }

        public static AuthenticationStatus AuthenticationState
        {
            set
            {
                _authenticationState = value;
            }
            get
            {
                return _authenticationState;
            }
        }

        public static AppStatus AppStatus
        {
            get
            {
                return _appStatus;
            }
            set { _appStatus = value; }
        }

        public static SyncResources SyncProcessState
        {
            get
            {
                return _syncProcessState;
            }
            set { _syncProcessState = value; }
        }

        public static SyncResourcesStates ServicesState
        {
            get
            {
                return _servicesState;
            }
            set { _servicesState = value; }
        }

        public static SyncResourcesStates CustomersState
        {
            get
            {
                return _customerState;
            }
            set { _customerState = value; }
        }

        public static SyncResourcesStates LocationsState
        {
            get
            {
                return _locationsState;
            }
            set { _locationsState = value; }
        }

        public static SyncResourcesStates ReservesState
        {
            get
            {
                return _reservesState;
            }
            set { _reservesState = value; }
        }

        public static SyncResourcesStates AppointmentsState
        {
            get
            {
                return _appointmentsState;
            }
            set { _appointmentsState = value; }
        }

        /// <summary>
        /// No code in this class assigns _recurEvery, so each read constructs a new RecurAt1. The
        /// same holds for the three properties that follow.
        /// </summary>
        public static RecurAt1 RecurEvery
        {
            get { return _recurEvery ?? new RecurAt1(); }
        }

        public static RecurAt2 RecurNumber
        {
            get { return _recurNumber ?? new RecurAt2(); }
        }

        public static RecurOn1 RecurPeriod
        {
            get { return _recurPeriod ?? new RecurOn1(); }
        }

        public static RecurOn2 RecurDay
        {
            get { return _recurDay ?? new RecurOn2(); }
        }

        public static int AppointmentMethod { get; set; }
        public static string CalendarName { get; set; }
        public static string RoomSharing { get; set; }
        public static int SlotDuration { get; set; }

        /// <summary>
        /// Filled lazily on the first read that finds the list empty, by concatenating the
        /// RecurEvery and RecurNumber collections. Later reads return the same list instance. If
        /// both collections are empty, the fill is attempted again on every read.
        /// </summary>
        public static IEnumerable<RecurrenceNumbers> RecurrenceNumbers
        {
            get
            {
                _recurrenceNumbers = _recurrenceNumbers ?? new List<RecurrenceNumbers>();
                if (_recurrenceNumbers.Any())
                    return _recurrenceNumbers;

                _recurrenceNumbers.AddRange(RecurEvery.Collection);
                _recurrenceNumbers.AddRange(RecurNumber.Collection);
                return _recurrenceNumbers;
            }
        }

        /// <summary>
        /// Uses the same lazy fill as RecurrenceNumbers, built from the RecurPeriod and RecurDay
        /// collections.
        /// </summary>
        public static IEnumerable<RecurrencePeriods> RecurrencePeriods
        {
            get
            {
                _recurrencePeriods = _recurrencePeriods ?? new List<RecurrencePeriods>();
                if (_recurrencePeriods.Any())
                    return _recurrencePeriods;

                _recurrencePeriods.AddRange(RecurPeriod.Collection);
                _recurrencePeriods.AddRange(RecurDay.Collection);
                return _recurrencePeriods;
            }
        }

        public static bool UpdateExist
        {
            set { _updateExist = value;  }
            get { return _updateExist; }
        }

        /// <summary>
        /// Writes the same field as the UpdateExist setter.
        /// </summary>
        public static void SetUpdateExist(bool value)
        {
            _updateExist = value;
        }

        /// <summary>
        /// Recomputed from the stored configuration on every read. The range runs from today's
        /// midnight to 23:59:59 on the day limitDay days ahead. For example, with a limit of 7 read
        /// on day D, the result is D 00:00:00 to D+7 23:59:59.
        /// </summary>
        public static Tuple<DateTime, DateTime> RecurringDateRange
        {
            get
            {
                var config = ConfigContext.ReadConfiguration();
                var limitDay = config.LimitNumberOfDays.ToLimitDayNumber();
                var now = DateTime.Now;
                var startDate = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
                var endDateAux = new DateTime(now.Year, now.Month, now.Day, 23, 59, 59);
                var endDate = endDateAux.AddDays(limitDay);
                _recurringDateRange = Tuple.Create(startDate, endDate);
                return _recurringDateRange;
            }
        }

        public static void SetAppointmentsState(SyncResourcesStates appointmentsState)
        {
            _appointmentsState = appointmentsState;
        }

        public static void SetReservesState(SyncResourcesStates reservesState)
        {
            _reservesState = reservesState;
        }

        public static void SetCustomerState(SyncResourcesStates customerState)
        {
            _customerState = customerState;
        }

        public static void SetLocationState(SyncResourcesStates locationState)
        {
            _locationsState = locationState;
        }

        public static void SetServicesState(SyncResourcesStates servicesState)
        {
            _servicesState = servicesState;
        }

        public static void SetSyncProcessState(SyncResources syncResource)
        {
            _syncProcessState = syncResource;
        }

        public static void SetAppStatus(AppStatus appStatus)
        {
            _appStatus = appStatus;
        }

        public static void SetSyncStatus(SyncStatus status)
        {
            _syncState = status;
        }

        public static void SetResponseCode(ResponseCodes response)
        {
            _responseCode = response;
        }

        public static void SetAuthenticationStatus(AuthenticationStatus status)
        {
            _authenticationState = status;
        }

        /// <summary>
        /// Creates the set on first use. Adding an id that is already present has no effect, so one
        /// UnBlockOutlookItemId call releases it whatever the number of block calls.
        /// </summary>
        public static void BlockOutlookItemId(string entryId)
        {
            _blockedOutlookItemsId = _blockedOutlookItemsId ?? new HashSet<string>();
            _blockedOutlookItemsId.Add(entryId);
        }

        public static void UnBlockOutlookItemId(string entryId)
        {
            // Unblocking before anything was blocked is a no-op.
            if (_blockedOutlookItemsId != null)
            {
                _blockedOutlookItemsId.Remove(entryId);
            }
        }

        public static void UnBlockAllOutlookItems()
        {
            _blockedOutlookItemsId = _blockedOutlookItemsId ?? new HashSet<string>();
            _blockedOutlookItemsId.Clear();
        }

        /// <summary>
        /// Scans the set for an equal string. A miss yields null and therefore false, so the result
        /// matches a Contains check.
        /// </summary>
        public static bool IsOutlookItemBlocked(string entryId)
        {
            _blockedOutlookItemsId = _blockedOutlookItemsId ?? new HashSet<string>();
            var blocked = _blockedOutlookItemsId.FirstOrDefault(x => x == entryId);
            return blocked != null;
        }

        /// <summary>
        /// The flag is raised before the timer starts, so handlers see it at once. The seconds
        /// value only takes effect when a new timer is created: an existing timer keeps its
        /// interval. For example, seconds = 15 gives a 15000 ms timer.
        /// </summary>
        public static void StartDoNotListenTimer(int seconds = 15)
        {
            _doNotListen = true;
            _doNotListenTimer = _doNotListenTimer ?? new Timer(seconds * 1000);
            _doNotListenTimer.Start();
            _doNotListenTimer.Elapsed += DoNotListenTimerOnElapsed;
        }

        /// <summary>
        /// Clears the flag, then stops, closes and drops the timer, so the next Start call builds a
        /// new timer with the requested interval.
        /// </summary>
        public static void StopDoNotListenTimer()
        {
            _doNotListen = false;
            if (_doNotListenTimer == null)
                return;
            _doNotListenTimer.Stop();
            _doNotListenTimer.Close();
            _doNotListenTimer = null;
        }

        /// <summary>
        /// The customer timer always uses 15000 ms and has no interval parameter.
        /// </summary>
        public static void StartDoNotListenTimerCustomer()
        {
            _doNotListenCustomer = true;
            _doNotListenTimerCustomer = _doNotListenTimerCustomer ?? new Timer(15000);
            _doNotListenTimerCustomer.Start();
            _doNotListenTimerCustomer.Elapsed += DoNotListenTimerCustomerOnElapsed;
        }

        public static void StopDoNotListenTimerCustomer()
        {
            _doNotListenCustomer = false;
            if (_doNotListenTimerCustomer == null)
                return;
            _doNotListenTimerCustomer.Stop();
            _doNotListenTimerCustomer.Close();
            _doNotListenTimerCustomer = null;
        }

        /// <summary>
        /// Runs when the interval elapses. It clears the flag and disposes the timer through
        /// StopDoNotListenTimer, so one Start gives one expiry.
        /// </summary>
        private static void DoNotListenTimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            _doNotListen = false;
            StopDoNotListenTimer();
        }

        private static void DoNotListenTimerCustomerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            _doNotListenCustomer = false;
            StopDoNotListenTimerCustomer();
        }

        /// <summary>
        /// Appends to the existing list without clearing it, unlike AddCustomers and AddLocations,
        /// which replace the contents.
        /// </summary>
        public static void AddServices(IEnumerable<ServiceWrapperDto> services)
        {
            _services = _services ?? new List<ServiceWrapperDto>();
            _services.AddRange(services);
        }

        public static void AddServicesAddons(IEnumerable<ServiceWrapperDto> servicesAddons)
        {
            _servicesAddons = _servicesAddons ?? new List<ServiceWrapperDto>();
            _servicesAddons.AddRange(servicesAddons);
        }

        public static void AddService(ServiceWrapperDto services)
        {
            _services = _services ?? new List<ServiceWrapperDto>();
            _services.Add(services);
        }

        public static void AddServicesAddon(ServiceWrapperDto servicesAddons)
        {
            _servicesAddons = _servicesAddons ?? new List<ServiceWrapperDto>();
            _servicesAddons.Add(servicesAddons);
        }

        /// <summary>
        /// Empties the list in place instead of assigning a new one, so callers holding the list
        /// returned by Services see it empty. A null field is first replaced with an empty list.
        /// </summary>
        public static void ClearServices()
        {
            _services = _services ?? new List<ServiceWrapperDto>();
            _services.Clear();
            if (!_services.Any())
                return;

            foreach (var s in _services)
            {
                _services.Remove(s);
            }
            
        }

        /// <summary>
        /// Uses the same in-place emptying as ClearServices, for the add-ons list.
        /// </summary>
        public static void ClearServicesAddons()
        {
            _servicesAddons = _servicesAddons ?? new List<ServiceWrapperDto>();
            _servicesAddons.Clear();
            if (!_servicesAddons.Any())
                return;

            foreach (var s in _servicesAddons)
            {
                _servicesAddons.Remove(s);
            }
        }

        /// <summary>
        /// Replaces the contents in place, clearing and then adding, so the list instance behind
        /// Customers stays the same.
        /// </summary>
        public static void AddCustomers(IEnumerable<CustomerDto> customers)
        {
            _customers = _customers ?? new List<CustomerDto>();
            _customers.Clear();
            _customers.AddRange(customers);
        }

        public static void ClearCustomers()
        {
            _customers = _customers ?? new List<CustomerDto>();
            _customers.Clear();
        }

        /// <summary>
        /// Replaces the location contents in place, in the same clear-then-add way as AddCustomers.
        /// </summary>
        public static void AddLocations(IEnumerable<LocationsDto> locations)
        {
            _locations = _locations ?? new List<LocationsDto>();
            _locations.Clear();
            _locations.AddRange(locations);
        }

        public static void ClearLocations()
        {
            _locations = _locations ?? new List<LocationsDto>();
            _locations.Clear();
        }

        /// <summary>
        /// Replaces the cached Outlook appointments in place. The previous items are dropped from
        /// the list but not otherwise released here.
        /// </summary>
        public static void AddCurrentAppointments(IEnumerable<AppointmentItem> appointments)
        {
            _currentAppointments = _currentAppointments ?? new List<AppointmentItem>();
            _currentAppointments.Clear();
            _currentAppointments.AddRange(appointments);
        }

        public static void ClearCurrentAppointments()
        {
            _currentAppointments = _currentAppointments ?? new List<AppointmentItem>();
            _currentAppointments.Clear();
        }

        public static void SetCurrentMasterId(string masterId)
        {
            _currentMasterId = masterId;
        }

        public static void SetDoNotListen(bool value)
        {
            _doNotListen = value;
        }

        public static void SetDoNotListenCustomer(bool value)
        {
            _doNotListenCustomer = value;
        }

        /// <summary>
        /// The end is the start timestamp moved forward limitDay days, taking its hour from the
        /// finish timestamp and zeroing minutes and seconds. For example, a start on day D at 10:30
        /// with a finish at 14:45 and a limit of 7 gives D+7 at 14:00:00. The returned start is
        /// today's date from DateTime.Now, not startTimeStamp.
        /// </summary>
        public static Tuple<string, string> GetDateTimeRangeToSync(string startTimeStamp, string endTimeStamp)
        {
            var config = ConfigContext.ReadConfiguration();

            var limitDay = config.LimitNumberOfDays.ToLimitDayNumber();
            var start = startTimeStamp.ToDateTime();
            var finish = endTimeStamp.ToDateTime();
            var startDate = start.AddDays(limitDay);
            var endDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, finish.Hour, 0, 0);
            var endTime = endDate.ToApiDateTimeString();

            var now = DateTime.Now;
            string startTime = now.ToApiDateString();

            return Tuple.Create(startTime, endTime);
        }

        /// <summary>
        /// Returns today's midnight, 23:59:59 on the day limitDay days ahead, and the limit itself.
        /// For example, a limit of 30 gives today 00:00:00, day +30 23:59:59 and 30. Adding the
        /// days to now rather than to midnight lands on the same calendar day.
        /// </summary>
        public static Tuple<string, string, int> GetDateTimeRangeToSync()
        {
            var config = ConfigContext.ReadConfiguration();
            var limitDay = config.LimitNumberOfDays.ToLimitDayNumber();
            var now = DateTime.Now;
            var startDate = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
            var endDateAux = now.AddDays(limitDay);
            var endDate = new DateTime(endDateAux.Year, endDateAux.Month, endDateAux.Day, 23, 59, 59);

            return Tuple.Create(startDate.ToApiDateTimeString(), endDate.ToApiDateTimeString(), config.LimitNumberOfDays.ToLimitDayNumber());
        }

        public static bool PreventPropagation
        {
            get
            {
                return _preventPropagation;
            }
            set
            {
                _preventPropagation = value;
            }
        }


        /// <summary>
        /// Dropping the reference to any pending allow timer makes that timer's identity check fail
        /// when it fires. A block raised after an earlier Allow call is therefore not cleared by
        /// the older timer.
        /// </summary>
        public static void PreventOutlookEventsPropagation()
        {
            _preventPropagation = true;
            _allowPropagationTimer = null;
        }

        /// <summary>
        /// Each call makes its own one-second timer and stores it as the latest. The lambda
        /// captures that instance, so its handler can tell whether it is still current. For
        /// example, with Allow at 0 s and Prevent at 0.5 s, the timer firing at 1 s finds the field
        /// null and the flag stays set.
        /// </summary>
        public static void AllowOutlookEventsPropagation()
        {
            
            var allowPropagationTimer = new Timer(1000);
            _allowPropagationTimer = allowPropagationTimer;
            allowPropagationTimer.Elapsed += (sender, args) => UnBlockOutlookId(allowPropagationTimer);
            allowPropagationTimer.Start();
        }

        /// <summary>
        /// Stops the timer passed in before clearing the flag, so each timer clears the flag at
        /// most once, and only while it is the latest one.
        /// </summary>
        private static void UnBlockOutlookId(Timer allowPropagationTimer)
        {
            allowPropagationTimer.Stop();
            if (allowPropagationTimer == _allowPropagationTimer)
                _preventPropagation = false;
        }


        #endregion

        public static AppConfigDto AppConfig
        {
            get  { return _appConfig; }
            set { _appConfig = value; }
        }

        /// <summary>
        /// Replaces AppConfig with a fresh read, discarding any unsaved changes made to the
        /// previous object.
        /// </summary>
        public static void LoadAppConfiguration()
        {
            _appConfig = ConfigContext.ReadConfiguration();
        }

        public static string CustomerId { get; set; }

        /// <summary>
        /// Any exception, such as a version string that cannot be parsed, is logged and swallowed.
        /// Fields assigned before the failure keep their new values. Nothing changes when
        /// RunCheckForUpdate returns null.
        /// </summary>
        public static void CheckForUpdates()
        {
            try
            {
                var updateService = new UpdateApplication();
                _updates = updateService.RunCheckForUpdate();
                if (_updates != null)
                {
                    // Version parses dotted numeric strings such as "1.2.3".
                    Version minimunVersion = new Version(_updates.minimumVersion);
                    Version currentVersion = new Version(_updates.currentVersion);
                    var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    Version lastVersion = new Version(version);
                    SessionState.Version = lastVersion.Major.ToString() + "." + lastVersion.Minor.ToString() + "." + lastVersion.Build.ToString();
                    // An assembly version below the server's minimum disables the add-in. An equal
                    // or higher version enables it.
                    if (lastVersion.CompareTo(minimunVersion) < 0)
                    {
                        _updates.enable = false;
                    }
                    else
                    {
                        _updates.enable = true;
                    }

                    if (!string.IsNullOrEmpty(_updates.userMessage))
                    {
                        // IMPORTANTE SI HAY UN USER MESSAGE NO MOSTRAMOS EL UPDATE SOLO LA NOTIFICACION  
                        SetUpdateExist(false);
                    }
                    else
                    {
                        // UpdateExist is raised only when the running version is older than the
                        // server's current version. Otherwise it keeps its previous value.
                        if (lastVersion.CompareTo(currentVersion) < 0)
                        {
                            SetUpdateExist(true);
                        }
                    }
                
                    // These settings are written whenever update information is received, whether
                    // or not a newer version exists.
                    AppConfig.Update = true; 
                    AppConfig.UpdateUrl = _updates.pathToCurrentVersion;
                    var completeUpdateUrl = _updates.pathToCurrentVersion;
                    // Takes the text after the last '/'. For example, "a/b/setup.msi" gives
                    // "setup.msi". A path with no '/' makes LastIndexOf return -1 and yields the
                    // whole string.
                    var updateFileName = completeUpdateUrl.Substring(completeUpdateUrl.LastIndexOf("/") + 1, completeUpdateUrl.Length - completeUpdateUrl.LastIndexOf("/") - 1);
                    AppConfig.UpdateFileName = updateFileName;
                    // Saving and then reloading makes AppConfig reflect exactly what was stored.
                    ConfigContext.SaveConfiguration(AppConfig);
                    LoadAppConfiguration();
                    // Assigned through the property, so a changed message re-enables display.
                    UserMessage = _updates.userMessage;
                    AllowedToRun = _updates.enable;
                    if (!AllowedToRun)
                    {
                        // A version below the minimum also marks sync as disabled.
                        SetSyncStatus(OutlookConnectUp.Common.Enums.SyncStatus.Disabled);
                    }
                    
                }
            }
            catch (System.Exception ex)
            {
                Common.ErrorLog.LogTheError(ex);
            }
            
        }

        #region Global properties

        private static List<ServiceWrapperDto> _services;
        private static List<ServiceWrapperDto> _servicesAddons;
        private static List<CustomerDto> _customers;
        private static List<AppointmentItem> _currentAppointments;
        private static List<LocationsDto> _locations;
        private static string _currentMasterId;
        private static bool _btnFinalClick;
        /// <summary>
        /// True while Outlook change events should be ignored. It is set by StartDoNotListenTimer
        /// and cleared by the timer or by StopDoNotListenTimer.
        /// </summary>
        private static bool _doNotListen;
        private static bool _doNotListenCustomer;
        private static Timer _doNotListenTimer;
        private static Timer _doNotListenTimerCustomer;
        private static SyncStatus _syncState;
        private static AuthenticationStatus _authenticationState;
        private static AppStatus _appStatus;
        private static SyncResources _syncProcessState; 
        private static SyncResourcesStates _servicesState;
        private static SyncResourcesStates _customerState;
        private static SyncResourcesStates _reservesState;
        private static SyncResourcesStates _appointmentsState;
        private static SyncResourcesStates _locationsState;
        private static bool _updateExist;
        private static RecurAt1 _recurEvery;
        private static RecurAt2 _recurNumber;
        private static RecurOn1 _recurPeriod;
        private static RecurOn2 _recurDay;
        private static List<RecurrenceNumbers> _recurrenceNumbers;
        private static List<RecurrencePeriods> _recurrencePeriods;
        private static Tuple<DateTime, DateTime> _recurringDateRange;
        /// <summary>
        /// Outlook item ids that handlers should skip, created lazily by the methods that use it.
        /// </summary>
        private static HashSet<string> _blockedOutlookItemsId;
        private static bool _preventPropagation;
        /// <summary>
        /// The most recent allow timer. Only the timer stored here may clear _preventPropagation.
        /// </summary>
        private static Timer _allowPropagationTimer;
        private static AppConfigDto _appConfig;
        private static string _userMessage;
        private static bool _allowedToRun;
        private static string _version;
        /// <summary>
        /// The last result of RunCheckForUpdate. Its enable field is overwritten from the version
        /// comparison before being copied to AllowedToRun.
        /// </summary>
        private static UpdateAppDto _updates;
        private static List<AppointmentStatusDto> _appointmentstatuses;
        private static List<AppointmentSyncStatusDto> _appointmentsyncstatuses;
        private static ResponseCodes _responseCode;
        private static CancelAppointment _isCancelApt;
        #endregion
    }
}
