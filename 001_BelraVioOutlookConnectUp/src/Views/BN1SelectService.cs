/*
 * Runs the first step of an appointment-booking wizard. The user picks a location, a main service,
 * optional add-on services, an optional room and a date, and the form asks the app context for
 * that day's free time slots. Locations come from the context, while services and add-ons come
 * from SessionState lists filtered by cbLocation.SelectedValue; the updatingForm flag keeps the
 * combo-box and date handlers quiet while code itself changes those controls. When slots exist,
 * btnFindAvailableTimes_Click fills appointment and recurringAppointment, hides this form and
 * opens BN2SelectTime, and bnTimes_Closed reads that form's results and saves on breadcrumb 10.
 * Each save runs on a BackgroundWorker that stores the repository response in a field, which the
 * completion handler reads before reporting through BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Contexts;
using AppContext = BelraVio.OutlookConnectUp.Contexts.AppContext;
using BelraVio.OutlookConnectUp.CustomControls;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Infraestructure;
using RestSharp;
using Newtonsoft.Json;
using BelraVio.OutlookConnectUp.Infraestructure.AppMessages;
using BelraVio.OutlookConnectUp.Session;
using BelraVio.OutlookConnectUp.ApiRepositories;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Infraestructure.AppDialogs;
using MetroFramework;
using MetroFramework.Forms;

namespace BelraVio.OutlookConnectUp.Views
{
    public partial class BN1SelectService : MetroForm
    {
        #region Fields

        /// <summary>
        /// Created in InitCreateAppointmentForm and used for customer lookup, locations, time
        /// slots, rooms and the three save repositories.
        /// </summary>
        AppContext _context;
        /// <summary>
        /// The second-step form opened by btnFindAvailableTimes_Click; bnTimes_Closed copies its
        /// appointment, recurringAppointment, isRecurring and breadcrumbClick back into this form.
        /// </summary>
        BN2SelectTime bnTimes;
        /// <summary>
        /// Written on the worker thread by SaveAppointmentAsync and read by
        /// SaveAppointmentCompleted, which BackgroundWorker raises only after DoWork has returned.
        /// </summary>
        private ResponseHandlerDto<AppointmentRecurrentDto> _response;
        /// <summary>
        /// Same hand-off as _response, but for the private-appointment save: written in
        /// SavePrivateAppointmentAsync, read in SavePrivateAppointmentCompleted.
        /// </summary>
        private ResponseHandlerDto<AppointmentRecurrentDto> _responsePrivate;
        /// <summary>
        /// Loaded from ConfigContext during initialisation; supplies EmployeeId and ClientMasterId
        /// to every DTO built for saving.
        /// </summary>
        private AppConfigDto _appConfig;
        /// <summary>
        /// Set by CreateRecurringAppointmentAsync; its completion handler treats a non-null value
        /// as success.
        /// </summary>
        private ResponseHandlerDto<Dtos.Repo.RootObject> _raptResponse;

        private const string SearchWatermark = "Start typing to search customers";
        private const string NoAvailableSlotsMessage = "There are no available timeslots using the selected items.";
        private const string NoAvailableSlotsForThisDateMessage = "There are no available timeslots using the date selected items.";
        /// <summary>
        /// Shown by CheckRoomSelection when room sharing is on but the rooms panel is hidden.
        /// </summary>
        private const string NoRoomMessage = "Room selection is required.";
        /// <summary>
        /// Shown by both room loaders when room sharing is on and the lookup returns no rooms.
        /// </summary>
        private const string RoomsValidationMessage = "There are no rooms that offer the service you have selected.";

        #endregion

        #region Properties
        /// <summary>
        /// Set true around code-driven control changes so the SelectedIndexChanged and ValueChanged
        /// handlers return at once instead of reloading lists or validating the date.
        /// </summary>
        bool updatingForm = false;
        /// <summary>
        /// Result of the last CheckRoomSelection call; btnFindAvailableTimes_Click goes on to the
        /// time step only when it is true.
        /// </summary>
        bool roomValidation = true;
        /// <summary>
        /// Every slot start for the chosen day, formatted "hh:mm tt".
        /// </summary>
        List<string> times = new List<string>();
        /// <summary>
        /// The slots handed to BN2SelectTime: for today only those not earlier than now, for later
        /// days the same list object as times.
        /// </summary>
        List<string> actualSlots = new List<string>();
        /// <summary>
        /// Set true just before closing when the user goes back through the chevron or breadcrumb
        /// 4, so a plain close can be told apart from a return to search.
        /// </summary>
        public bool boolBackToSearch = false;
        /// <summary>
        /// Filled by btnFindAvailableTimes_Click for a one-off booking and replaced by the copy
        /// from BN2SelectTime when that form closes.
        /// </summary>
        public AppointmentRecurrentDto appointment = new AppointmentRecurrentDto();
        public RecurringAppointmentDto recurringAppointment = new RecurringAppointmentDto();
        public bool isRecurring = false;
        /// <summary>
        /// The picker value passed to BN2SelectTime.
        /// </summary>
        public DateTime datePicked;
        /// <summary>
        /// Assigned only by the customer constructor; SaveAppointment reads customer.Id, so saving
        /// depends on that constructor having found the customer.
        /// </summary>
        CustomerDto customer;
        public string recurrenceRule;
        private int customerId = 0;

        #endregion

        /// <summary>
        /// Parameterless delegate that ShowResponseMessage passes to BeginInvoke to queue its
        /// message box on the form's thread.
        /// </summary>
        private delegate void InvokeDelegate();

        #region Setup

        /// <summary>
        /// Builds the controls and loads locations and services while updatingForm is true, so the
        /// events raised by data binding do nothing; any exception is logged and the form is still
        /// created.
        /// </summary>
        public BN1SelectService()
        {
            try
            {
                updatingForm = true;
                InitializeComponent();
                LoadForm();
                updatingForm = false;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Same as the default constructor but presets the picker; the date is set while
        /// updatingForm is true, so dtStartDate_ValueChanged skips its past-date check here.
        /// </summary>
        public BN1SelectService(DateTime dateselected)
        {
            try
            {
                updatingForm = true;
                InitializeComponent();
                dtStartDate.Value = dateselected;
                LoadForm();
                updatingForm = false;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }

        }

        /// <summary>
        /// Opens the form for a known customer, whose id is stamped on both DTOs and whose full
        /// name is shown in lbCustomer.
        /// </summary>
        public BN1SelectService(int customerId, DateTime datePassedIn)
        {
           
            try
            {
                updatingForm = true;
                InitializeComponent();
                LoadForm();
                // Searches all customers by Id and converts the match with ToCustomerDto; the
                // null-conditional gives null when there is no match.
                Dtos.CustomerDto customerFinded = _context.Customers.GetAllCustomers().FirstOrDefault(x => x.Id == customerId)?.ToCustomerDto();
                if (customerFinded != null)
                {
                    customer = customerFinded;
                }
                else
                {
                    // Without a match the form is closed and construction stops before the lines
                    // below dereference customer.
                    Close();
                    return;
                }
                // Both DTOs get the id so the one-off and the recurring save paths each carry the
                // customer.
                appointment.CustomerId = customerId;
                recurringAppointment.CustomerId = customerId;
                
                lbCustomer.Text = customer.CustomerDetails.FullName;
                // Set after LoadForm but still under updatingForm, so the date is taken as given
                // without the past-date check.
                dtStartDate.Value = datePassedIn;
                updatingForm = false;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        #region Events loaded and closed
        
        /// <summary>
        /// Thin wrapper over InitCreateAppointmentForm; the bare rethrow hands failures to the
        /// calling constructor, which logs them.
        /// </summary>
        private void LoadForm()
        {
            try
            {
                InitCreateAppointmentForm();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// The context and configuration must exist before InitForm, because LoadLocations queries
        /// _context; add-ons start hidden until a service is chosen.
        /// </summary>
        private void InitCreateAppointmentForm()
        {
            _context = new AppContext();
            _appConfig = ConfigContext.ReadConfiguration();
            InitForm();
            displayAddons();
            pnAddons.Visible = false;
        }

        /// <summary>
        /// On failure the user can Retry, which reruns the whole initialisation with a new context
        /// and configuration, or Cancel, which disposes the form.
        /// </summary>
        private void InitForm()
        {
            try
            {
                LoadLocations();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                if (MetroMessageBox.Show(this, Infraestructure.AppMessages.FailMessages.Appointments.CouldNotLoadAppointmentsView, AppEnviroment.ProductName, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Retry)
                {
                    InitCreateAppointmentForm();
                }
                else
                {
                    Dispose();
                }
            }
        }

        #endregion

        #endregion

        #region Events Form

        #region Controls

        /// <summary>
        /// Fills the location combo with an Id 0 "Select Location" placeholder at index 0 followed
        /// by the assigned locations, then loads the services for whichever location ends up
        /// selected.
        /// </summary>
        private void LoadLocations()
        {
            try
            {
                var dummyList = new List<LocationsDto>(new[] {
                    new LocationsDto() {Id = 0, LocationName = "Select Location"}
                });
                // Assigned locations are fetched only when SessionState.Locations is non-null;
                // otherwise the combo holds the placeholder alone.
                if (SessionState.Locations != null)
                {
                    var locations = _context.Appointments.GetAssignedLocations();
                    dummyList.AddRange(locations);
                }

                // ValueMember clientId is what LoadServices, the slot lookup and the room lookups
                // read back through SelectedValue.
                cbLocation.ValueMember = "clientId";
                cbLocation.DisplayMember = "LocationName";
                cbLocation.DataSource = dummyList;
                // One assigned location gives a count of 2: it is selected and the combo is
                // locked, because displayLocations() defaults to false; with, say, three locations
                // (count 4) the first real one is selected and the combo stays enabled.
                if (dummyList.Count == 2)
                {
                    cbLocation.SelectedIndex = 1;
                    displayLocations();
                    cbServices.Enabled = true;
                }
                else if (dummyList.Count > 2)
                {
                    cbLocation.SelectedIndex = 1;
                    displayLocations(true);
                    cbServices.Enabled = true;
                }
                // Services are loaded only after the location is chosen, because LoadServices
                // filters on cbLocation.SelectedValue; index 0 then selects the service
                // placeholder.
                LoadServices();
                cbServices.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Sets Enabled rather than Visible; the default false locks the location combo.
        /// </summary>
        private void displayLocations(bool visible = false)
        {
            cbLocation.Enabled = visible;
        }

        /// <summary>
        /// Shows or hides the add-on label and checked list together; the enclosing pnAddons panel
        /// is shown or hidden separately by the service handler.
        /// </summary>
        private void displayAddons(bool visible = false)
        {
            if(visible)
            {
                lbAddOnServices.Visible = true;
                clbServicesAddons.Visible = true;
            }
            else
            {
                lbAddOnServices.Visible = false;
                clbServicesAddons.Visible = false;
            }
        }

        /// <summary>
        /// A real location enables the service combo, while the placeholder disables it; in both
        /// cases add-ons are hidden and the date stays disabled until a service is picked.
        /// </summary>
        private void cbLocation_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (updatingForm) return;
                updatingForm = true;

                if (cbLocation.SelectedIndex > 0)
                {
                    cbServices.Enabled = true;
                    displayAddons(false);
                    dtStartDate.Enabled = false;
                }
                else
                {
                    dtStartDate.Enabled = false;
                    displayAddons(false);
                    cbServices.Enabled = false;
                }
                // Reloading services and selecting the placeholder happens under updatingForm, so
                // cbServices_SelectedIndexChanged does not run for this change.
                LoadServices();
                cbServices.SelectedIndex = 0;
                updatingForm = false;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
            finally
            {
                // Runs even when the handler returns early on updatingForm, because a return
                // inside try still executes finally.
                btnFindAvailableTimes.Enabled = true;
            }
        }

        /// <summary>
        /// Rebinds the service combo to an id 0 "Select Service" placeholder plus every session
        /// service whose serviceDetails.clientId equals the selected location value; for a location
        /// value of 7, only services with clientId 7 are listed.
        /// </summary>
        private void LoadServices()
        {
            // Clearing DataSource first makes the combo rebuild its items from the new list.
            cbServices.DataSource = null;
            var dummyList = new List<ServiceWrapperDto>(new[] {
                    new ServiceWrapperDto() {id = 0, title = "Select Service"}
                });
            if (SessionState.Services != null)
            {
                var services = SessionState.Services.ToList();
                foreach (ServiceWrapperDto item in services)
                {
                    if (item.serviceDetails.clientId == cbLocation.SelectedValue.ToInt32())
                    {
                        dummyList.Add(item);
                    }
                }
            }

            cbServices.ValueMember = "Id";
            cbServices.DisplayMember = "TitleDuration";
            cbServices.DataSource = dummyList;
            // Called with the default serviceId 0, which clears and hides the add-on list until a
            // real service is chosen.
            LoadServiceAddons();
            btnFindAvailableTimes.Enabled = true;
        }

        /// <summary>
        /// Fills the add-on list for a main service, taking each id in its assignedServiceIds and
        /// keeping the session add-on with that id at the current location; a serviceId of 0, no
        /// add-on list, or no matches leaves the list cleared and hidden.
        /// </summary>
        private void LoadServiceAddons(int serviceId = 0)
        {
            try
            {
                clbServicesAddons.Items.Clear();
                List<ServiceWrapperDto> addonsDummy = new List<ServiceWrapperDto>();
                if (SessionState.ServicesAddons != null && serviceId != 0)
                {
                    var addons = SessionState.ServicesAddons.ToList();
                    var temp = SessionState.Services.First(x => x.id == serviceId);
                    if (temp == null || addons == null)
                    {
                        displayAddons(false);
                        return;
                    }

                    // Each assigned id is converted with Convert.ToInt32 before it is matched
                    // against the add-on ids.
                    foreach (int addon in temp.serviceDetails.assignedServiceIds.Select(Convert.ToInt32))
                    {
                        try
                        {
                            int locationId = Convert.ToInt32(cbLocation.SelectedValue);
                            // Both the id and the location must match, so an add-on with the same
                            // id at another location is excluded; the inner catch lets one failing
                            // id be skipped without stopping the rest.
                            var service = addons.FirstOrDefault(x => x.id == addon && x.serviceDetails.clientId == locationId);
                            if (service != null)
                            {
                                addonsDummy.Add(service);
                            }
                        }
                        catch{}
                    }
                }
                else
                {
                    clbServicesAddons.Items.Clear();
                    displayAddons(false);
                    return;
                }

                if (addonsDummy.Count == 0)
                {
                    clbServicesAddons.Items.Clear();
                    displayAddons(false);
                    return;
                }

                foreach (ServiceWrapperDto item in addonsDummy)
                {
                    // Entries without a title are skipped; because the designer sets Sorted, the
                    // list shows items in text order rather than in assignedServiceIds order.
                    if (item.serviceDetails.title == null) continue;
                    clbServicesAddons.Items.Add(item);
                }

                AdjustListSize(clbServicesAddons);
                displayAddons(true);
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Sizes the list to its items: item height times item count, plus the border (Height minus
        /// ClientSize.Height), capped at 91; with an ItemHeight of 15, no border and three items
        /// this asks for 45, while ten items ask for 150 and get 91; the designer's MinimumSize 44
        /// and MaximumSize 64 still bound the height WinForms applies.
        /// </summary>
        private static void AdjustListSize(CheckedListBox lst)
        {
            int height = lst.ItemHeight * lst.Items.Count;           
            var currentHeight = height + lst.Height - lst.ClientSize.Height;

            if (currentHeight > 91)
            {
                lst.Height = 91;
            }
            else
            {
                lst.Height = currentHeight;
            }
        }

        /// <summary>
        /// Reacts to a service choice: a real service shows the add-on panel, enables the date,
        /// reloads rooms and loads the service's add-ons; the placeholder hides add-ons and rooms
        /// and unbinds the room combo.
        /// </summary>
        private void cbServices_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reset on every service change, before the updatingForm guard, so a new selection no
            // longer counts as a finished booking.
            SessionState.BtnFinalClick = false;
            try
            {
                if (updatingForm) return;
                updatingForm = true;

                if (cbServices.SelectedIndex > 0)
                {
                    pnAddons.Visible = true;
                    dtStartDate.Enabled = true;
                    // Unchecks whatever was ticked for the previous service so its add-ons are not
                    // carried into the next duration or room lookup.
                    foreach (int x in clbServicesAddons.CheckedIndices)
                    {
                        clbServicesAddons.SetItemCheckState(x, CheckState.Unchecked);
                    }
                    int serviceId = cbServices.SelectedValue.ToInt32();
                    bool hasAddon = false;
                    ServiceWrapperDto services = null;
                    if (SessionState.Services != null)
                    {
                        // Rooms are reloaded for the new service first; LoadRoomsCombobox decides
                        // whether the rooms panel is shown.
                        LoadRoomsCombobox();
                        services = SessionState.Services.First(x => x.id == serviceId);
                        if (services != null)
                        {
                            if (services.serviceDetails.assignedServiceIds != null)
                            {
                                // A service counts as having add-ons only when assignedServiceIds
                                // is non-null and holds at least one id.
                                if (services.serviceDetails.assignedServiceIds.Count() > 0)
                                {
                                    hasAddon = true;
                                }
                            }
                            else
                            {
                                hasAddon = false;
                            }
                        }
                        else
                        {
                            hasAddon = false;
                        }
                    }

                    if (hasAddon)
                    {
                        clbServicesAddons.Enabled = true;
                        displayAddons(true);
                        // LoadServiceAddons can still hide the list again if none of the assigned
                        // ids match an add-on at this location.
                        LoadServiceAddons(cbServices.SelectedValue.ToInt32());
                    }
                    else
                    {
                        clbServicesAddons.Enabled = false;
                        displayAddons(false);
                    }
                    

                    if (SessionState.BtnFinalClick)
                    {
                        btnFindAvailableTimes.Enabled = false;
                    }
                    else
                    {
                        btnFindAvailableTimes.Enabled = true;
                    }
                }
                else
                {
                    // Back on the placeholder, the room binding is dropped and the panel hidden,
                    // so CheckRoomSelection will fail until a service is chosen again.
                    displayAddons(false);
                    pnAddons.Visible = false;
                    cbRooms.DataSource = null;
                    pnlRooms.Visible = false;
                }
                updatingForm = false;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Toggles the Find button from SessionState.BtnFinalClick under the updatingForm guard.
        /// </summary>
        private void clbServicesAddons_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (updatingForm) return;
            updatingForm = true;

            if (SessionState.BtnFinalClick)
            {
                btnFindAvailableTimes.Enabled = false;
            }
            else
            {
                btnFindAvailableTimes.Enabled = true;
            }
            updatingForm = false;
        }

        /// <summary>
        /// Validates a user-picked date: any time on or after midnight today is accepted, and an
        /// earlier date shows an error and resets the picker to now.
        /// </summary>
        private void dtStartDate_ValueChanged(object sender, EventArgs e)
        {          
            if (updatingForm) return;
           
            // Sends a Tab keystroke to the active window, moving focus away from the picker after
            // a change.
            SendKeys.Send("\t");
            if (dtStartDate.Value >= DateTime.Now.Date)
            {
                if (SessionState.BtnFinalClick)
                {
                    btnFindAvailableTimes.Enabled = false;
                }
                else
                {
                    btnFindAvailableTimes.Enabled = true;
                }
            }
            else
            {
                // The guard stops the reset on the next line from re-entering this handler.
                updatingForm = true;
                MetroMessageBox.Show(this, Infraestructure.AppMessages.FailMessages.Appointments.NotInPast, AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                dtStartDate.Value = DateTime.Now;
                updatingForm = false;
            }
        }

        /// <summary>
        ///  Takes the selected date, and services (include addons) and looksup the correct slots from the DB.
        /// </summary>
        public void LoadAvailableTimeSlots()
        {
            try
            {
                actualSlots.Clear();
                updatingForm = true;
                // Slots are looked up only for a date not before today, a bound service value and
                // a real location; anything else goes straight to the no-slots message.
                if (dtStartDate.Value.Date >= DateTime.Now.Date && cbServices.SelectedValue != null && cbLocation.SelectedIndex != 0)
                {
                    // The query window covers the whole selected day, from 00:00:00 to 23:59:59.
                    var start = new DateTime(dtStartDate.Value.Year, dtStartDate.Value.Month, dtStartDate.Value.Day, 0, 0, 0);
                    var end = new DateTime(dtStartDate.Value.Year, dtStartDate.Value.Month, dtStartDate.Value.Day, 23, 59, 59);
                    List<int> servicesHererogeneousList = new List<int>();
                    int duration = 0;

                    // se chequean los addons
                    if (cbServices.SelectedValue.ToInt32() != 0)
                    {
                        // The main service's id goes first in the id list; its duration is added
                        // to those of the checked add-ons below.
                        var service = SessionState.Services.First(x => x.id == cbServices.SelectedValue.ToInt32());
                        servicesHererogeneousList.Add(service.id);
                        duration = duration + service.serviceDetails.duration;
                    }
                    else
                    {
                        MetroMessageBox.Show(this, "Please select the service", AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    foreach (ServiceWrapperDto service in clbServicesAddons.CheckedItems)
                    {
                        duration = duration + service.serviceDetails.duration;
                        servicesHererogeneousList.Add(service.id);
                    }

                    // The main service and all checked add-on ids are sent together with the day
                    // window and the location, so the returned slots fit the combined booking.
                    var availableTimeSlots = _context.AppointmentGrid.GetAvailableTimeSlots(servicesHererogeneousList.ToArray(), start, end, cbLocation.SelectedValue.ToInt32()).ToList();

                    if (availableTimeSlots != null && availableTimeSlots.Count != 0)
                    {
                        var durationList = availableTimeSlots.Select(s => s.Duration).ToList();

                        // The Duration of the first returned entry becomes
                        // SessionState.SlotDuration.
                        var timeSlotSelected = durationList[0].ToInt32();

                        SessionState.SlotDuration = timeSlotSelected;

                        if (availableTimeSlots.Any())
                        {
                            // Only the first entry of availableTimeSlots is read. Slots from any
                            // further entries are ignored, and the start timestamps are turned
                            // into "hh:mm tt" strings for display, the form the filter below parses.
                            var query = availableTimeSlots.Select(s => s.Slots.Select(sx => sx.StartTimestamp.ToDateTime().ToString("hh:mm tt", CultureInfo.InvariantCulture)).Select(sx => sx)).Select(s => new { Slots = s }).First();
                            times = query.Slots.ToList();
                            actualSlots = new List<string>();
                            // For today only: each slot string is parsed back to a time;
                            // ParseExact with a time-only pattern gives today's date, so comparing
                            // with DateTime.Now keeps only slots not yet started, e.g. at 10:15 AM
                            // "09:30 AM" is dropped and "10:30 AM" kept.
                            if(dtStartDate.Value.ToShortDateString() == DateTime.Now.ToShortDateString())
                            {
                                DateTime dt;
                                string padZero = string.Empty;
                                string combno = string.Empty;
                                for (int counter = 0; counter < times.Count(); counter++ )
                                {
                                    string[] time = times[counter].ToString().Split(':');
                                    // A one-digit hour is padded so the exact "hh" pattern
                                    // matches, e.g. "9:30 AM" becomes "09:30 AM".
                                    if ((time[0].Length) < 2)
                                    {
                                        padZero = "0" + time[0];
                                        combno = padZero + ":" + time[1];
                                        dt = DateTime.ParseExact(combno, "hh:mm tt", CultureInfo.InvariantCulture);
                                    }
                                    else
                                    {
                                        dt = DateTime.ParseExact(times[counter].ToString(), "hh:mm tt", CultureInfo.InvariantCulture);
                                    }

                                    int result = DateTime.Compare(dt, DateTime.Now);
                                    if (result >= 0)
                                    {
                                        actualSlots.Add(times[counter].ToString());
                                    }   
                                    
                                }
                                
                            }
                            else
                            {
                                // Later days keep every slot, and actualSlots then refers to the
                                // same list as times.
                                actualSlots = times;
                            }

                            
                        }
                        else
                        {
                            NoAvailableTimeSlots();
                        }
                    }
                }
                else
                {
                    NoAvailableTimeSlots();
                }
                updatingForm = false;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        

        /// <summary>
        /// Clears the finished-booking flag and tells the user no slots matched.
        /// </summary>
        private void NoAvailableTimeSlots()
        {
            SessionState.BtnFinalClick = false;
            MetroMessageBox.Show(this, NoAvailableSlotsMessage, AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        #endregion
        #region Button event handlers
        
        /// <summary>
        /// With SessionState.RoomSharing set to "yes", a visible rooms panel is required; the room
        /// loaders show it only when rooms were found.
        /// </summary>
        private void CheckRoomSelection()
        {
            if (SessionState.RoomSharing == "yes" && !pnlRooms.Visible)
            {
                roomValidation = false;
                MetroMessageBox.Show(this, NoRoomMessage, AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                roomValidation = true;
            }
        }

        /// <summary>
        /// Hides the tray icon before closing so it is not left in the notification area.
        /// </summary>
        private void pbClose_Click(object sender, EventArgs e)
        {
            notifyIconNewAppointment.Visible = false;
            Close();
        }

        /// <summary>
        /// Marks the close as a return to search before closing.
        /// </summary>
        private void pbBackChevron_Click(object sender, EventArgs e)
        {
            boolBackToSearch = true;
            notifyIconNewAppointment.Visible = false;
            Close();
        }

        /// <summary>
        /// Runs the room check and the slot lookup, and moves to the time step only when slots
        /// exist and the room check passed.
        /// </summary>
        private void btnFindAvailableTimes_Click(object sender, EventArgs e)
        {
            try
            {

                // After a finished booking the inputs and the button are locked again before the
                // lookups run.
                if (SessionState.BtnFinalClick)
                {
                    btnFindAvailableTimes.Enabled = false;
                    cbServices.Enabled = false;
                    dtStartDate.Enabled = false;
                }
                CheckRoomSelection();
                LoadAvailableTimeSlots();

                if (actualSlots.Any() && roomValidation)
                {
                    // The duration adds the main service to every checked add-on, e.g. a 30-minute
                    // service with 15- and 10-minute add-ons gives 65.
                    int dur = 0;
                    ServiceWrapperDto mainservice = SessionState.Services.First(x => x.id == cbServices.SelectedValue.ToInt32());
                    List<ServiceWrapperDto> mainServices = new List<ServiceWrapperDto>();
                    List<ServiceWrapperDto> addOnServices = new List<ServiceWrapperDto>();
                    mainServices.Add(mainservice);
                    dur = dur + mainservice.serviceDetails.duration;
                    foreach (ServiceWrapperDto addon in clbServicesAddons.CheckedItems)
                    {
                        dur = dur + addon.serviceDetails.duration;
                        addOnServices.Add(addon);
                    }
                    appointment.ClientId = cbLocation.SelectedValue.ToInt32();
                    appointment.Services = mainServices;
                    appointment.AddonServices = addOnServices;
                    // The chosen room id is used only when room sharing is "yes"; otherwise the
                    // DTO carries 0.
                    appointment.RoomId = SessionState.RoomSharing == "yes" ? cbRooms.SelectedValue.ToInt32() : 0; // we pass room selected
                    datePicked = dtStartDate.Value;
                    appointment.Duration = dur;
                    appointment.CustomerId = customerId;

                    recurringAppointment.ClientId = cbLocation.SelectedValue.ToInt32();

                    recurringAppointment.ServicesA = mainServices.ToArray();
                    recurringAppointment.AddonServices = addOnServices.ToArray();
                    recurringAppointment.CustomerId = customerId;
                    recurringAppointment.ServiceId = mainServices.First().id;
                    recurringAppointment.RoomId = SessionState.RoomSharing == "yes" ? cbRooms.SelectedValue.ToInt32() : 0;
                    // This form is hidden, not closed, so bnTimes_Closed can show it again or save
                    // from it.
                    Hide();
                    // The same actualSlots list object is handed to the time form.
                    bnTimes = new BN2SelectTime(datePicked, actualSlots, appointment, recurringAppointment);
                    bnTimes.Show();
                    // Subscribing to Closed is how control returns to this form once the time step
                    // ends.
                    bnTimes.Closed += bnTimes_Closed;
                    bnTimes.Show();
                    notifyIconNewAppointment.Visible = false;
                }
                else
                {
                    // The no-slots message is shown only when the list is empty; a failed room
                    // check has already shown its own message.
                    if (!actualSlots.Any())
                    {
                        MetroMessageBox.Show(this, NoAvailableSlotsForThisDateMessage, AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        dtStartDate.Enabled = true;
                    }
                    
                }

            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Copies the time form's DTOs and recurrence flag back, then acts on its breadcrumbClick:
        /// 1 shows this form again, 4 returns to search, 10 saves, and any other value closes.
        /// </summary>
        private void bnTimes_Closed(object sender, EventArgs e)
        {
            if (SessionState.BtnFinalClick)
            {
                btnFindAvailableTimes.Enabled = false;
                cbServices.Enabled = false;
                dtStartDate.Enabled = false;
            }
            appointment = bnTimes.appointment;
            recurringAppointment = bnTimes.recurringAppointment;
            isRecurring = bnTimes.isRecurring;
            if (bnTimes.breadcrumbClick == 1)
            {
                notifyIconNewAppointment.Visible = true;
                Show();
            }
            else if (bnTimes.breadcrumbClick == 4)
            {
                boolBackToSearch = true;
                Close();
            }
            else if (bnTimes.breadcrumbClick == 10)
            {
                SaveAppointment();
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Passing true hides the Find button and disables every input while a save starts; passing
        /// false restores them.
        /// </summary>
        private void DisableInterface(bool value = true)
        {
            btnFindAvailableTimes.Visible = !value;
            cbLocation.Enabled = !value;
            cbServices.Enabled = !value;
            clbServicesAddons.Enabled = !value;
            dtStartDate.Enabled = !value; 
        }

        /// <summary>
        /// Validates and dispatches a save: the start time from the recurring or the one-off DTO
        /// must not be in the past, and the DTO's customer is set from customer.Id.
        /// </summary>
        private void SaveAppointment()
        {
            DisableInterface(true);
            Show();
            DateTime dateToValidate;
            DateTime dateTimeNow = DateTime.Now;

            if (isRecurring)
            {
                dateToValidate = recurringAppointment.StartTimestamp.ToDateTime();
                recurringAppointment.CustomerId = customer.Id;
            }
            else
            {
                dateToValidate = appointment.StartTimestamp.ToDateTime();
                appointment.CustomerId = customer.Id;
            }

            // A start earlier than now skips every save and shows the default validation message.
            if (dateToValidate >= dateTimeNow)
            {
                if (!isRecurring)
                {
                    if (appointment.IsPrivate)
                    {
                        CreatePrivateAppointment();
                    }
                    else
                    {
                        CreateRegularAppointment();
                    }
                }
                if (isRecurring)
                {
                    DateTime endDateApt = recurringAppointment.EndTimestamp.ToDateTime();
                    DateTime startDateApt = recurringAppointment.StartTimestamp.ToDateTime();
                    // A recurring series must start before it ends and on a different calendar
                    // day, so a start and end on the same day, even hours apart, is rejected.
                    if(startDateApt > endDateApt || (startDateApt.Date == endDateApt.Date))
                    {
                        ShowValidationError(Dialogs.RecurringAppointments.ValidateStartAndEndDate);
                    }
                    else
                    {
                        CreateRecurringAppointment();
                    }

                }
            }
            else
            {
                ShowValidationError();
            }
            // Runs as soon as the background save has been started, not when it finishes, since
            // the create methods return right after RunWorkerAsync.
            DisableInterface(false);
        }

        /// <summary>
        /// An empty errorMessage selects the default appointment validation text; the active
        /// Outlook explorer window is brought forward after the box closes.
        /// </summary>
        private void ShowValidationError(string errorMessage = "")
        {
            if(errorMessage == "")
            {
                errorMessage = Dialogs.Appointments.ValidationMessage;
            }
            MetroMessageBox.Show(this, errorMessage, BelraVio.OutlookConnectUp.Session.AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            Globals.ThisAddin.Application.ActiveExplorer().Activate();
        }

        /// <summary>
        /// Saves the private appointment
        /// </summary>
        private void CreatePrivateAppointment()
        {
            // Copies the one-off booking into a new private DTO with a scheduled status and config
            // ids; no room is copied, and Description repeats CustomerNotes.
            var privateAppointment = new AppointmentRecurrentDto()
            {
                Services = appointment.Services,
                AddonServices = appointment.AddonServices,
                ClientId = appointment.ClientId,
                CustomerId = appointment.CustomerId,
                NumberInGroup = 1,
                StatusId = SessionState.GetScheduledStatus(),
                EmployeeId = _appConfig.EmployeeId,
                ClientMasterId = _appConfig.ClientMasterId,
                StartTimestamp = appointment.StartTimestamp,
                EndTimestamp = appointment.EndTimestamp,
                CustomerNotes = appointment.CustomerNotes,
                Description = appointment.CustomerNotes, //same as customerNotes
                IsPrivate = true
            };
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += SavePrivateAppointmentAsync;
            bw.RunWorkerCompleted += SavePrivateAppointmentCompleted;
            // The DTO is passed as the worker argument, so the worker thread reads its own object
            // rather than the form field.
            bw.RunWorkerAsync(privateAppointment);
        }

        /// <summary>
        /// Re-enables Outlook event propagation first, then treats a non-null ResponseObject as
        /// success and otherwise maps ResponseStatusId to an error text.
        /// </summary>
        private void SavePrivateAppointmentCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SessionState.AllowOutlookEventsPropagation();
            bool succeed = _responsePrivate.ResponseObject != null;
            string message = succeed ? Infraestructure.AppMessages.SucceedMessages.PrivateAppointments.CreatePrivateAppointment : _responsePrivate.ResponseStatusId.GetErrorMessage();
            ShowResponseMessage(message, succeed);
        }

        private void SavePrivateAppointmentAsync(object sender, DoWorkEventArgs e)
        {

            //only publish the event in the calendar
            SessionState.PreventOutlookEventsPropagation();
            // The local appointment shadows the field, so the save uses the argument passed to
            // RunWorkerAsync.
            AppointmentRecurrentDto appointment = (AppointmentRecurrentDto)e.Argument;
            _responsePrivate = _context.PrivateAppointments.Add(appointment);
        }

        private void CreateRegularAppointment()
        {
            try
            {
                // Builds the regular DTO with room, scheduled status and config ids; null text
                // fields become empty strings, while the vehicle make and model ids pass through
                // unchanged.
                var newAppointment = new AppointmentRecurrentDto()
                {
                    Services = appointment.Services,
                    AddonServices = appointment.AddonServices,
                    ClientId = appointment.ClientId,
                    CustomerId = appointment.CustomerId,
                    NumberInGroup = 1,
                    RoomId = appointment.RoomId, //room
                    StatusId = SessionState.GetScheduledStatus(),

                    EmployeeId = _appConfig.EmployeeId,
                    ClientMasterId = _appConfig.ClientMasterId,
                    StartTimestamp = appointment.StartTimestamp,
                    EndTimestamp = appointment.EndTimestamp,
                    IsPrivate = false,
                    CustomerNotes = appointment.CustomerNotes ?? "",
                    PONumber = appointment.PONumber ?? "",
                    ConfirmationNumber = appointment.ConfirmationNumber ?? "",
                    VehicleMakeId = appointment.VehicleMakeId,
                    VehicleModelId = appointment.VehicleModelId,
                    ModelYear = appointment.ModelYear ?? "",
                    VehicleOther = appointment.VehicleOther ?? "",
                    VIN = appointment.VIN ?? "",
                    Odometer = appointment.Odometer ?? "",
                    DealerName = appointment.DealerName ?? "",
                    DealerAddress = appointment.DealerAddress ?? "",
                    SalvageReason = appointment.SalvageReason ?? "",
                    CertNumber = appointment.CertNumber ?? ""
                };
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += SaveAppointmentAsync;
                bw.RunWorkerCompleted += SaveAppointmentCompleted;
                bw.RunWorkerAsync(newAppointment);
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// A non-zero status whose mapped message is empty falls back to the server's
        /// ResponseMessage; the finished-booking flag is then cleared.
        /// </summary>
        private void SaveAppointmentCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SessionState.AllowOutlookEventsPropagation();
            bool succeed = _response.ResponseObject != null;
            string message = succeed ? Infraestructure.AppMessages.SucceedMessages.Appointments.CreateAppointment : _response.ResponseStatusId.GetErrorMessage();
            if (_response.ResponseStatusId != 0)
            {
                message = message == string.Empty ? _response.ResponseMessage : message;
            }
            ShowResponseMessage(message, succeed);
            SessionState.BtnFinalClick = false;
        }


        /// <summary>
        /// Queues the result box on the form's thread with BeginInvoke; success closes the form,
        /// failure returns focus to the date picker, and any exception from queuing, such as a form
        /// without a window handle, is swallowed.
        /// </summary>
        private void ShowResponseMessage(string message, bool succeed)
        {
            try
            {
                BeginInvoke(new InvokeDelegate(() =>
                {
                    MetroMessageBox.Show(this, message, AppEnviroment.ProductName, MessageBoxButtons.OK, succeed ? MessageBoxIcon.Information : MessageBoxIcon.Error);
                    if (succeed)
                    {
                        Globals.ThisAddin.Application.ActiveExplorer().Activate();
                        this.Close();
                    }
                    else
                    {
                       Globals.ThisAddin.Application.ActiveExplorer().Activate();
                       this.dtStartDate.Focus();
                    }

                }));
            }
            catch { }
        }

        /// <summary>
        /// Runs on the worker thread; updatingForm is held true for the duration of the repository
        /// call.
        /// </summary>
        private void SaveAppointmentAsync(object sender, DoWorkEventArgs e)
        {
            updatingForm = true;
            //only publish the event in the calendar
            SessionState.PreventOutlookEventsPropagation();

            AppointmentRecurrentDto appointment = (AppointmentRecurrentDto)e.Argument;
            _response = _context.Appointments.Add(appointment);
            updatingForm = false;
        }

        /// <summary>
        /// Saves a recurring appointment
        /// </summary>
        private void CreateRecurringAppointment()
        {
            // With the room combo hidden the series is saved without a room.
            if (!cbRooms.Visible)
            {
                recurringAppointment.RoomId = 0;
            }

            // Builds the recurring DTO with Cost 0, an empty Override, Status "Active", the
            // scheduled status as default and the session calendar name, copying every other field
            // from recurringAppointment.
            var newRecurringAppointment = new RecurringAppointmentDto
            {
                ClientId = recurringAppointment.ClientId,
                Cost = 0,
                CustomerId = recurringAppointment.CustomerId,
                EmployeeId = _appConfig.EmployeeId,
                NumberInGroup = 1,
                Override = "",
                Status = "Active",
                DefaultStatusId = SessionState.GetScheduledStatus(),
                ServicesA = recurringAppointment.ServicesA,
                ServiceId = recurringAppointment.ServiceId,
                AddonServices = recurringAppointment.AddonServices,
                StartTimestamp = recurringAppointment.StartTimestamp,
                EndTimestamp = recurringAppointment.EndTimestamp,
                RecurEnd = recurringAppointment.RecurEnd,
                RecurrenceRule = recurringAppointment.RecurrenceRule,
                CalendarName = SessionState.CalendarName,
                EndDate = recurringAppointment.EndDate,
                RoomId = recurringAppointment.RoomId,
                RecurAtObject = recurringAppointment.RecurAtObject,
                RecurOnObject = recurringAppointment.RecurOnObject,
                RecurAt = recurringAppointment.RecurAt,
                RecurOn = recurringAppointment.RecurOn,
                poNumber = recurringAppointment.poNumber,
                vehicleOther = recurringAppointment.vehicleOther,
                vin = recurringAppointment.vin,
                odometer = recurringAppointment.odometer,
                dealerName = recurringAppointment.dealerName,
                dealerAddress = recurringAppointment.dealerAddress,
                salvageReason = recurringAppointment.salvageReason,
                certNumber = recurringAppointment.certNumber,
                Body= recurringAppointment.Body
            };

            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += CreateRecurringAppointmentAsync;
            bw.RunWorkerCompleted += CreateRecurringAppointmentAsyncCompleted;
            bw.RunWorkerAsync(newRecurringAppointment);
        }

        /// <summary>
        /// Success here means the response object itself is non-null; on failure the Find button is
        /// re-enabled, and the finished-booking flag is set true in both cases.
        /// </summary>
        private void CreateRecurringAppointmentAsyncCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SessionState.AllowOutlookEventsPropagation();
            bool success = _raptResponse != null;
            string message = success ? Infraestructure.AppMessages.SucceedMessages.RecurringAppointments.CreateRecurringAppointment : Infraestructure.AppMessages.SucceedMessages.RecurringAppointments.CreateRecurringAppointmentFail;
            if (message != Infraestructure.AppMessages.SucceedMessages.RecurringAppointments.CreateRecurringAppointment)
            {
                Control.CheckForIllegalCrossThreadCalls = false;
                btnFindAvailableTimes.Enabled = true;
            }
            ShowResponseMessage(message, success);
            SessionState.BtnFinalClick = true;
        }

        private void CreateRecurringAppointmentAsync(object sender, DoWorkEventArgs e)
        {
            SessionState.PreventOutlookEventsPropagation();
            var newRecurringAppointment = (RecurringAppointmentDto)e.Argument;
            _raptResponse = _context.RecurringAppointments.Add(newRecurringAppointment, false);
        }
        #endregion
        #region Tray

        /// <summary>
        /// A left click on the tray icon toggles the form between hidden and shown.
        /// </summary>
        private void notifyIconNewAppointment_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if(Visible)
                    Hide();
                else
                    Show();            
            }
        }

        /// <summary>
        /// Converting through the long date string drops the time of day, leaving the selected day
        /// at midnight.
        /// </summary>
        private void showcallender_DateSelected(object sender, DateRangeEventArgs e)
        {
            dtStartDate.Value = Convert.ToDateTime(e.Start.ToLongDateString());
        }

        /// <summary>
        /// Sends Alt+Down so a click anywhere on the picker opens its drop-down calendar.
        /// </summary>
        private void dtStartDate_MouseDown(object sender, MouseEventArgs e)
        {
            SendKeys.Send("%{DOWN}");
        }

        private void dtStartDate_CloseUp(object sender, EventArgs e)
        {
        }

        #endregion
        #endregion

        /// <summary>
        /// Binds the rooms that offer the selected service at the selected location; with room
        /// sharing "yes" the panel is shown when rooms exist, or hidden with an error when none do;
        /// without room sharing the panel's visibility is left as it is.
        /// </summary>
        private void LoadRoomsCombobox()
        {
            try
            {
                var availableRoomsList = _context.AppointmentGrid.GetAvailableRooms(Convert.ToInt32(cbServices.SelectedValue), Convert.ToInt32(cbLocation.SelectedValue));
                cbRooms.ValueMember = "Id";
                cbRooms.DisplayMember = "DisplayName";
                cbRooms.DataSource = availableRoomsList;

                if (availableRoomsList.Count() > 0 && SessionState.RoomSharing == "yes")
                {
                    pnlRooms.Visible = true;
                }
                else if (SessionState.RoomSharing == "yes")
                {
                    pnlRooms.Visible = false;
                    MetroMessageBox.Show(this, RoomsValidationMessage, AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Looks up rooms for the checked add-ons instead, joining their ids with commas (add-ons
        /// 12 and 40 give "12,40"); with none checked it falls back to the main-service rooms.
        /// </summary>
        private void LoadRoomsComboboxByClbAddons()
        {
            try
            {
                var addonIds = String.Empty;

                foreach (var item in clbServicesAddons.CheckedItems)
                {
                    ServiceWrapperDto currentAddOn = (ServiceWrapperDto)item;
                    if (addonIds == string.Empty)
                    {
                        addonIds = currentAddOn.id.ToString();
                    }
                    else
                    {
                        addonIds = addonIds + "," + currentAddOn.id;
                    }
                }
                
                // The old binding is dropped before the lookup, so a failure leaves the combo
                // empty rather than showing stale rooms.
                cbRooms.DataSource = null;

                if (!string.IsNullOrEmpty(addonIds))
                {
                    var availableRoomsList = _context.AppointmentGrid.GetAvailableRoomsByAddons(addonIds, Convert.ToInt32(cbLocation.SelectedValue));
                    cbRooms.ValueMember = "Id";
                    cbRooms.DisplayMember = "DisplayName";
                    cbRooms.DataSource = availableRoomsList;
                    if (availableRoomsList.Count() > 0 && SessionState.RoomSharing == "yes")
                    {
                        pnlRooms.Visible = true;
                    }
                    else if (SessionState.RoomSharing == "yes")
                    {
                        pnlRooms.Visible = false;
                        MetroMessageBox.Show(this, RoomsValidationMessage, AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    LoadRoomsCombobox();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Wired to the add-on list in the designer; rooms are refreshed from the add-ons only when
        /// room sharing is "yes".
        /// </summary>
        private void clbServicesAddons_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            if (SessionState.RoomSharing == "yes") LoadRoomsComboboxByClbAddons();
        }
    }
}
