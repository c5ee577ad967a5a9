/*
 * Opens an existing booking from an Outlook appointment, loads its details from local storage and
 * fills a form so the user can view or change it. The constructor sets up the storage contexts and
 * reads the configuration, then InitializeForm picks the source: the unsynced store keyed by the
 * Outlook EntryID, or the synced stores keyed by the API id. The load steps run in a fixed order:
 * locations, then services and customers, then rooms, then the stored values of the appointment.
 * Services and add-ons are filtered by the selected location, and rooms by the selected service
 * and location. Most methods log any exception and carry on, so a failed step leaves its controls
 * as they were.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MetroFramework;
using MetroFramework.Controls;
using Microsoft.VisualBasic.PowerPacks;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.CustomControls;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Session;
using ApiAppointment = BelraVio.OutlookConnectUp.Dtos.AppointmentSingleDto;
using RaptModel = BelraVio.OutlookConnectUp.Dtos.AppointmentRecurrentDto;
using Outlook = Microsoft.Office.Interop.Outlook;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Infraestructure;
using static BelraVio.OutlookConnectUp.Dtos.Repo;

namespace BelraVio.OutlookConnectUp.Views
{
    public partial class ModifyAppointment : MetroFramework.Forms.MetroForm
    {
        public readonly Outlook.AppointmentItem _outlookItem;
        private readonly int _apiApptId;
        private readonly LocalApptSource _localApptSource;
        /// <summary>
        /// The appointment being shown; null until InitializeForm has loaded it, and left null if
        /// loading fails.
        /// </summary>
        private ApiAppointment _osAppt;

        public MockAppointmentItem outlookAppointment;
        public ApiAppointment _CancelAppt;

        private readonly AppConfigDto _appConfig;
        private readonly Contexts.AppContext _context;
        private readonly UnSyncContext _unSyncContext;

        private RaptModel _responsesetToUnprivate;

        private ResponseHandlerDto<ApiAppointment> _responseUpdateAppointment;

        /// <summary>
        /// Backing list for the time combobox; it is cleared before each reload of the slots.
        /// </summary>
        private readonly List<string> _availableTimeSlots;
        private RaptMaster _localRaptMaster;
        private bool _timeValid = true;
        private bool _responseSetToPrivate;

        private ResponseHandlerDto<UnSyncAppts> _responseUpdatePrivateAppointments;
        private ResponseHandlerDto<ApiAppointment> _raptOccurrenceResponse;
        private ResponseHandlerDto<RecurringAppointmentDto> _raptSeriesResponse;
        private ResponseHandlerDto<RootObject> _raptResponse;

        private OpenApponintmentTypes _openType = OpenApponintmentTypes.Regular;

        public RaptDetail _localRaptDetail;
        public TrackedAppointment _localTrackedAppDetails;
        public MockAppointmentItem _mockAppointment;

        private const string NoAvailableSlotsMessage = "No Available Slots";
        private const string RoomsValidationMessage = "There are no rooms that offer the service you have selected.";

        private int saveAppt;
        private ApiAppointment _saveAppt;
        private int closeform;
        private IEnumerable<CustomerFieldsDto> _appointmentFields;
        private IList<Control> _formControls;
        public DateTime datePicked;
        public string rdtext;
        private string Recval;
        private Outlook.RecurrencePattern recurrence;
        private string loadDayofweek;
        private string rrule;
        private int IntervelVal;
        private string FreqVal;
        private string BysetposVal;
        private string ByDayVal;
        /// <summary>
        /// Set to true only while InitializeForm runs its load sequence, and reset to false right
        /// after it.
        /// </summary>
        private bool updatingForm = false;
        public List<string> selecteddays = new List<string>();

        private System.ComponentModel.IContainer components = null;
        private MetroPanel metroPanel1;
        private Panel panel7;
        private Button btnOfflineMode;
        private PictureBox pictureBox2;
        private ShapeContainer shapeContainer2;
        private LineShape lineShape2;
        private Panel pnSaveAppointment;
        private MetroProgressSpinner mSpiner;
        private Button btnCancel;
        private MetroLabel lbMessage;
        private Button btnSaveAppointment;
        private Panel pnLocation;
        private MetroComboBox cbLocation;
        private SmoothLabel lbLocation;
        private Panel pnRoom;
        private MetroComboBox cbRoom;
        private SmoothLabel lbRoom;
        private Panel pnAppointmentPanelHeader;
        private SmoothLabel lbHeader;
        private Panel pnMain;
        private ShapeContainer shapeContainer1;
        private LineShape lineShape1;
        private Panel pnRecurringAppointments;
        private MetroPanel metroPanel3;
        private MetroDateTime dtEndDate;
        private Panel panel3;
        private SmoothLabel lbRecurring;
        private MetroComboBox cbRecurDay;
        private MetroRadioButton rdbRecur2;
        private SmoothLabel label7;
        private MetroComboBox cbRecurNumber;
        private MetroRadioButton rdbRecur1;
        private MetroComboBox cbRecurPeriod;
        private MetroComboBox cbRecurEvery;
        private Panel pnAppointment;
        private MetroCheckBox chkPrivateAppointment;
        private SmoothLabel label5;
        private MetroUITextBox txCustomerNotes;
        private Panel pnCustomer;
        private MetroComboBox cbClients;
        private SmoothLabel label1;
        private Panel pnTime;
        private MetroComboBox cbTime;
        private SmoothLabel label4;
        private Panel pnFindSlots;
        private MetroUIButton btnFindAvailableTimes;
        private Panel pnDate;
        private SmoothLabel label3;
        private MetroDateTime dpDate;
        private Panel pnServiceAddon;
        private CheckedListBox clbServicesAddons;
        private SmoothLabel smoothLabel7;
        private MetroUIButton btnModify;
        private NotifyIcon notifyIconModifyApp;
        private Panel pnService;
        private MetroComboBox cbServices;
        private SmoothLabel label2;
        private LinkLabel lnkCancelAppointment;
        private PictureBox pbClose;
        public Panel pnappointmentfields;
        private Panel pncertNumber;
        private TextBox txtCertificateNumber;
        private Panel pnodometer;
        private TextBox txtOdoMeter;
        private Panel pnsalvageReason;
        private TextBox txtSalvageReason;
        private Panel pnvin;
        private TextBox txtVin;
        private Panel pndealerAddress;
        private TextBox txtDealerAddress;
        private Panel pnvehicleOther;
        private TextBox txtOtherVehicle;
        private Panel pndealerName;
        private TextBox txtDealerName;
        private Panel pnpoNumber;
        private TextBox txtPoNumber;
        private ErrorProvider errorProviderApt;
        private SmoothLabel lbpoNumber;
        private SmoothLabel lbdealerName;
        private SmoothLabel lbvehicleOther;
        private SmoothLabel lbdealerAddress;
        private SmoothLabel lbvin;
        private SmoothLabel lbsalvageReason;
        private SmoothLabel lbodometer;
        private SmoothLabel lbcertNumber;
        private Panel pnMonthSelection;
        private RadioButton rdOnDay;
        private RadioButton rdOnTheDay;
        private ComboBox cbByWeekDay;
        private ComboBox cbSelect;
        private Panel pnWeekSelection;
        private CheckBox chkMonday;
        private CheckBox chkTuesday;
        private CheckBox chkWednesday;
        private CheckBox chkThursday;
        private CheckBox chkFriday;
        private CheckBox chkSunday;
        private CheckBox chkSaturday;
        private ComboBox Cbfreq;
        private TextBox txtIntervel;
        private Label txtEvery;


        /// <summary>
        /// Exceptions here are logged and not rethrown, so the form can still be shown with only
        /// part of its setup done. InitializeComponent must run before InitializeForm, because
        /// InitializeForm uses the designer controls.
        /// </summary>
        public ModifyAppointment(Outlook.AppointmentItem outlookItem, int apiApptId, LocalApptSource localApptSource)
        {
            try
            {
                _outlookItem = outlookItem;
                _apiApptId = apiApptId;
                _localApptSource = localApptSource;
                _context = new Contexts.AppContext();
                _unSyncContext = new UnSyncContext();
                _appConfig = Contexts.ConfigContext.ReadConfiguration();
                _availableTimeSlots = new List<string>();

                InitializeComponent();
                Icon = Properties.Resources.BelraVioIcon;
                InitializeForm();       
                
                // The private checkbox is enabled only when SessionState.AppointmentMethod is 1;
                // for any other value it is disabled.
                if(SessionState.AppointmentMethod == 1) chkPrivateAppointment.Enabled = true;
                else chkPrivateAppointment.Enabled = false;

                // In offline mode the offline button is shown with a tooltip that holds the
                // offline message; otherwise it is hidden.
                if (SessionState.AppointmentsState == SyncResourcesStates.Offline)
                {
                    ToolTip t = new ToolTip();
                    t.SetToolTip(btnOfflineMode, Infraestructure.AppMessages.FailMessages.Outlook.OfflineModeMessage);
                    btnOfflineMode.Visible = true;
                }
                else
                {
                    btnOfflineMode.Visible = false;
                }
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
        }

        private void InitializeForm()
        {
            try
            {
                // The size is set in code, so it overrides any size set in the designer.
                Width = 800;
                Height = 600;

                if (SessionState.AppointmentsState == SyncResourcesStates.Offline) btnOfflineMode.Visible = true;

                // Unsynced items are looked up by the Outlook EntryID and all others by the API
                // id. LoadUnSyncedAppt throws when nothing is found, so that case is logged and
                // treated as null, which leads to the retry prompt.
                try
                {
                    _osAppt = _localApptSource == LocalApptSource.UnSyncItems
                        ? LoadUnSyncedAppt(_outlookItem.EntryID)
                        : LoadLocalAppointment(_apiApptId);
                }
                catch (Exception loadError)
                {
                    ErrorLog.LogTheError(loadError);
                    _osAppt = null;
                }

                // Private appointments get the read-only style header text.
                if (_osAppt != null && _osAppt.IsPrivate)
                {
                    lbHeader.Text = "Appointment Details";
                }
                if (_osAppt != null)
                {
                    // The order of these calls matters. LoadServicesCustomers filters services by
                    // cbLocation's value, and LoadRoomsCombobox reads both cbServices and
                    // cbLocation, so locations must load first. LoadAppointmentSettings then
                    // replaces the default selections with the stored ones.
                    updatingForm = true;
                    btnModify.Visible = false;
                    DisplayFields(true);
                    LoadLocations();
                    LoadServicesCustomers();
                    LoadRoomsCombobox();
                    LoadAppointmentSettings();
                    LoadAppointmentfields();
                    OrderControls();
                    GetControlList();
                    ValidateForm(true);
                    updatingForm = false;
                }
                else if (MetroMessageBox.Show(this, @"Error getting appointment information from BelraVio",
                    AppEnviroment.ProductName,
                    MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Retry)
                {
                    // Retry calls this method again on the same form. Each retry adds one more
                    // level of nesting until a load works or the user cancels.
                    InitializeForm();
                }
                else
                {
                    Dispose();
                }

                // The cancel link depends only on the session setting, so it is set even when the
                // appointment could not be loaded.
                if (SessionState.CancelApt == CancelAppointment.CancelAppointment)
                {
                    lbHeader.Text = "Appointment Details";
                    lnkCancelAppointment.Visible = true;
                }
                else
                {
                    lnkCancelAppointment.Visible = false;
                }
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
        }

        private void LoadRoomsCombobox()
        {
            try
            {
                // Rooms are fetched for the currently selected service and location. If either
                // combobox has no selection, Convert.ToInt32 turns the null value into 0.
                IEnumerable<RoomsData> rooms = _context.AppointmentGrid.GetAvailableRooms(System.Convert.ToInt32(cbServices.SelectedValue), System.Convert.ToInt32(cbLocation.SelectedValue));
                // The value and display members are set before the data source, so the items bind
                // to Id and DisplayName as soon as they are added.
                cbRoom.ValueMember = "Id";
                cbRoom.DisplayMember = "DisplayName";
                cbRoom.DataSource = rooms;

                // The room panel is shown only when at least one room exists and room sharing is
                // "yes"; any other value of that setting hides it.
                if (rooms.Count() > 0 && SessionState.RoomSharing == "yes")
                {
                    pnRoom.Visible = true;
                }
                else
                {
                    pnRoom.Visible = false;
                }
                if (_osAppt != null)
                {
                    // This selects the room stored on the appointment. If that id is not in the
                    // list, no room matches it.
                    cbRoom.SelectedValue = _osAppt.RoomId;
                }
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
        }

        /// <summary>
        /// Shows, hides or marks the optional extra-field panels. A panel is matched by name: "pn"
        /// plus the field name, and its label by "lb" plus the field name. For example, a field
        /// named vin maps to panel pnvin and label lbvin. Only direct children of
        /// pnappointmentfields are searched for panels.
        /// </summary>
        private void LoadAppointmentfields()
        {
            try
            {
                _appointmentFields = DbRepositories.Db.Tables.TrackedAppointmentFieldSet.GetAll();
              
                List<Control> panels = pnappointmentfields.Controls.Cast<Control>().ToList();
                foreach (CustomerFieldsDto AppointmentField in _appointmentFields)
                {
                    string panelName = string.Format("{0}{1}", "pn", AppointmentField.FieldName);
                    string panelLabel = string.Format("{0}{1}", "lb", AppointmentField.FieldName);

                    Control panel = panels
                        .FirstOrDefault(x => x.Name == panelName);

                    // Fields with no matching panel on the form are skipped.
                    if (panel == null) continue;

                    panel.Visible = true;
                    
                    // "hidden" hides the panel. Any other value leaves it visible.
                    if (AppointmentField.AdminCreateAppointment == "hidden")
                    {
                        panel.Visible = false;
                        panel.Hide();
                    }
                    else
                    {
                        ///this block will make the control required if the fields is required
                        if (AppointmentField.AdminCreateAppointment == "required")
                        {
                            // For a "required" field, the error icon is put on the panel's first
                            // child control. This relies on the input control being first in the
                            // panel's Controls collection.
                            List<Control> controls = panel.Controls.Cast<Control>().ToList();
                            errorProviderApt.SetError(controls[0], AppointmentField.DisplayName + " is a required field".ToString());
                        }

                        // The label is searched for under the panel. If it is not found, the field
                        // is still shown, but its label text stays unchanged.
                        Control labelControl = FindControlRecursive(panel, panelLabel);
                        if (labelControl == null) continue;

                        // Display names are cut to 22 characters to fit the label. A 30-character
                        // name keeps only its first 22.
                        if (AppointmentField.DisplayName.Length > 22)
                            labelControl.Text = AppointmentField.DisplayName.Substring(0, 22);
                        else
                            labelControl.Text = AppointmentField.DisplayName;
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
        }

        /// <summary>
        /// Returns the unsynced appointment for the given Outlook EntryID. It throws when none is
        /// found, and InitializeForm catches that and treats it as a failed load.
        /// </summary>
        private ApiAppointment LoadUnSyncedAppt(string entryId)
        {
            var unsyncedAppointment = _unSyncContext.UnSyncAppointments.GetAppt(entryId);
            if (unsyncedAppointment == null) throw new Exception("Error Loading Local Appointment");
            return unsyncedAppointment;
        }

        private void LoadAppointmentSettings()
        {
            try
            {
                // The cancel link is set again here with the same rule that InitializeForm applies
                // after loading.
                if (SessionState.CancelApt == CancelAppointment.CancelAppointment)
                {
                    lnkCancelAppointment.Visible = true;
                }
                else
                {
                    lnkCancelAppointment.Visible = false;
                }

                // The start time is captured as a short time string before the time list is
                // rebuilt. It is used below to preselect the matching slot.
                string time = _osAppt.StartTimestamp.ToDateTime().ToShortTimeString();
                cbClients.SelectedValue = _osAppt.CustomerId;
                // The customer is fixed when an appointment is modified, so the combobox is
                // disabled.
                cbClients.Enabled = false;

                //Services
                cbServices.SelectedValue = _osAppt.Services[0];
                // Add-ons are loaded for the main service before the stored add-ons are checked,
                // because the checks look items up in this list.
                LoadServiceAddons(_osAppt.Services[0]);
                for (int i = 0; i < _osAppt.AddonServices.Count(); i++)
                {
                    //services with addons
                    if(SessionState.ServicesAddons != null  && SessionState.Services != null) { 
                        // An add-on id with no match for this location is skipped.
                        ServiceWrapperDto selectedService = SessionState.ServicesAddons
                        .Where(item => item.serviceDetails.clientId == _osAppt.ClientId)
                        .FirstOrDefault(item => item.id == _osAppt.AddonServices[i]);
                        if (selectedService != null)
                        {
                            // IndexOf looks for the found add-on object among the items added by
                            // LoadServiceAddons. If it is not there, the result is -1 and nothing
                            // is checked.
                            int index = clbServicesAddons.Items.IndexOf(selectedService);
                            if (index >= 0) clbServicesAddons.SetItemCheckState(index, CheckState.Checked);
                        }
                    }
                }
                if(clbServicesAddons.Items.Count > 0)
                {
                    pnServiceAddon.Visible = true;
                }
                //Date
                dpDate.Value = _osAppt.StartTimestamp.ToDateTime();
                
                chkPrivateAppointment.Checked = _osAppt.IsPrivate;
                txCustomerNotes.CustomText = _osAppt.CustomerNotes;
                //Time
                _availableTimeSlots.Clear();
                // The data source is set to null before the slots are reloaded, so the combobox
                // does not keep its old binding.
                cbTime.DataSource = null;
                LoadAvailableTimeSlots(time);
                // FindString matches by prefix and returns -1 when nothing starts with the stored
                // time. That leaves no time selected, for example when the original slot is no
                // longer offered.
                cbTime.SelectedIndex = cbTime.FindString(time);

                //Location
                cbLocation.SelectedItem = _osAppt.ClientId;
                
                // Appointment Extra Field
                txtPoNumber.Text = _osAppt.PONumber;
                txtOtherVehicle.Text = _osAppt.VehicleOther;
                txtDealerName.Text = _osAppt.DealerName;
                txtDealerAddress.Text = _osAppt.DealerAddress;
                txtVin.Text = _osAppt.VIN;
                txtOdoMeter.Text = _osAppt.Odometer;
                txtSalvageReason.Text = _osAppt.SalvageReason;
                txtCertificateNumber.Text = _osAppt.CertNumber;
                // The room is set again after the other fields, so the stored room is selected
                // last.
                cbRoom.SelectedValue = _osAppt.RoomId;

            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
        }

        /// <summary>
        /// Private appointments are stored apart from the others. Privacy is taken from the Outlook
        /// item's sensitivity: olPrivate appointments are looked up by EntryID and API id, and all
        /// others by API id only.
        /// </summary>
        private ApiAppointment LoadLocalAppointment(int apId)
        {
            try
            {
                var isPrivate = _outlookItem.Sensitivity == Outlook.OlSensitivity.olPrivate;
                var appt = (!isPrivate)
                    ? _context.Appointments.GetLocalAppt(apId)
                    : _context.PrivateAppointments.GetAppt(_outlookItem.EntryID, apId);

                if (appt != null)
                {
                    // IsPrivate comes from the Outlook item, not from the stored record.
                    appt.IsPrivate = isPrivate;
                    return appt;
                }
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
            // Returns null when no record is found or the lookup throws. InitializeForm turns that
            // into the retry prompt.
            return null;
        }

        private void LoadServicesCustomers()
        {
            try
            {
                // A placeholder with id 0 is put first in the customer list, so an unselected
                // customer has value 0.
                var customers = new List<Tuple<int, string>> { Tuple.Create(0, "Select Customer") };

                customers.AddRange(SessionState.Customers.Select(c => Tuple.Create(c.Id, c.CustomerDetails.FullName)).ToList());

                cbClients.DataSource = customers;
                // Item1 and Item2 are the Tuple properties that hold the id and the full name.
                cbClients.ValueMember = "Item1";
                cbClients.DisplayMember = "Item2";
                List<ServiceWrapperDto> services = new List<ServiceWrapperDto>();
                List<ServiceWrapperDto> auxservices = SessionState.Services.ToList();

                foreach (var serv in  auxservices)
                {
                    // Only services whose clientId equals the selected location are kept.
                    if(serv.serviceDetails.clientId == cbLocation.SelectedValue.ToInt32())
                    {
                        services.Add(serv);
                    }
                    
                }
                // If no service matches the location, a placeholder with id 0 is added. Because of
                // this the list always has at least one entry.
                if (services.Count == 0)
                {
                    services = new List<ServiceWrapperDto>
                    {
                        new ServiceWrapperDto()
                        {
                            id = 0,
                            title = "No services available"
                        }
                    };
                }

                cbServices.ValueMember = "Id";
                cbServices.DisplayMember = "TitleDuration";
                cbServices.DataSource = services;

                if (services.Count > 0)
                {
                    cbServices.SelectedIndex = 0;
                }


                // With exactly one entry, add-ons load for that service; a placeholder with id 0
                // hides the add-on panel. With more than one entry, the call with no argument uses
                // serviceId 0, which also hides the panel.
                if(services.Count == 1)
                {
                    LoadServiceAddons(System.Convert.ToInt32(cbServices.SelectedValue));
                }
                else
                {
                    LoadServiceAddons();
                }
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
        }

        /// <summary>
        /// Fills the add-on checklist. A serviceId of 0 or no add-ons in the session clears the
        /// list and hides the panel. Otherwise add-ons are kept by location only: serviceId decides
        /// whether the list is shown, not which add-ons it holds.
        /// </summary>
        private void LoadServiceAddons(int serviceId = 0)
        {
            try
            {
                clbServicesAddons.Items.Clear();
                var addonServices = new List<ServiceWrapperDto>();
                if(SessionState.ServicesAddons != null && serviceId != 0) {
                    List<ServiceWrapperDto> auxservicesAddons = SessionState.ServicesAddons.ToList();
                    foreach (var serv in auxservicesAddons)
                    {
                        if (serv.serviceDetails.clientId == System.Convert.ToInt32(cbLocation.SelectedValue))
                        {
                            addonServices.Add(serv);
                        }

                    }
                }
                else
                {
                    clbServicesAddons.Items.Clear();
                    pnServiceAddon.Visible = false;
                    return;
                }
                // If no add-on matches the location, the panel is hidden and the list is not
                // resized.
                if (addonServices.Count == 0)
                {
                    
                    clbServicesAddons.Items.Clear();
                    pnServiceAddon.Visible = false;
                    return;
                }
                
                foreach (var auxserviceAddon in addonServices)
                {
                    // Add-ons with no title are left out of the list.
                    if (auxserviceAddon.title == null) continue;
                    clbServicesAddons.Items.Add(auxserviceAddon);
                }

                if (clbServicesAddons.Items.Count > 0)
                {
                    pnServiceAddon.Visible = true;
                    clbServicesAddons.Visible = true;
                }
                // The list is resized after it is filled, so its height matches the number of
                // items added.
                adjustListSize(clbServicesAddons);
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
        }

        /// <summary>
        /// Sets the list height to the total height of its items plus its border (Height minus
        /// ClientSize.Height), capped at 91 pixels. With item height 15, 4 items and a 4-pixel
        /// border, the height is 64. With 7 items it would be 109, so it is capped at 91 and the
        /// list scrolls.
        /// </summary>
        private static void adjustListSize(CheckedListBox lst)
        {
            int numHeight = lst.ItemHeight * lst.Items.Count;
            int size = numHeight + lst.Height - lst.ClientSize.Height;
            if (size > 91)
            {
                lst.Height = 91;
            }
            else
            {
                lst.Height = size;
            }


        }
    }
}
