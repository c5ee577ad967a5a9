/*
 * Edits an existing reserve in one of three modes: a single reserve loaded from the local store or
 * from unsynced items, one occurrence of a recurring reserve, or a whole recurring series. The
 * constructor picks the mode and fills location, date, free time slots and reason. Changing the
 * date or location hides the time fields until Find Available Times reloads the slots. Save
 * validates per mode and hands a DTO to a BackgroundWorker whose completion handler re-allows
 * Outlook events, shows the result and closes the form on success. The updatingForm flag makes the
 * change handlers return early during programmatic fills, and the slot lists and response fields
 * are shared between these steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MetroFramework;
using MetroFramework.Forms;
using BelraVio.OutlookConnectUp.Contexts;
using AppContext = BelraVio.OutlookConnectUp.Contexts.AppContext;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.AppLogs;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Session;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.AppModel;
using BelraVio.OutlookConnectUp.Infraestructure.AppDialogs;
using BelraVio.OutlookConnectUp.Infraestructure.AppMessages;
using BelraVio.OutlookConnectUp.Properties;
using System.Globalization;
namespace BelraVio.OutlookConnectUp.Views
{
    public partial class ModifyReserve : MetroForm
    {
        /// <summary>
        /// Gives access to reserves, the appointment grid, recurring reserves and local
        /// appointments; it is used from the UI thread and from the worker threads.
        /// </summary>
        private readonly AppContext _context;
        private readonly UnSyncContext _unSyncContext;
        /// <summary>
        /// Set only by the single-reserve constructor; under the recurring constructor it stays
        /// null and _mockItem holds the item instead.
        /// </summary>
        private readonly MockAppointmentItem _outlookItem;
        /// <summary>
        /// Non-null only on the single-reserve path, and ProceedToSaveReserve relies on that: null
        /// means a recurring occurrence or series is being edited.
        /// </summary>
        private AppointmentSingleDto _osAppt;
        private readonly int _apiApptId;
        private readonly LocalApptSource _localApptSource;
        /// <summary>
        /// Written on a worker thread by UpdateReserveAsync or
        /// UpdateRecurringReserveOccurrenceAsync, and read by UpdateReserveComplete once the worker
        /// has finished.
        /// </summary>
        private ResponseHandlerDto<AppointmentRecurrentDto> _responseModifyReserve;
        private AppConfigDto _appConfig;
        /// <summary>
        /// Series master, loaded by LoadRecurringReservesSeriesSettings; the series update and
        /// SetSeriesRecurOptions read it.
        /// </summary>
        private RaptMaster _localRrsrvMaster;
        /// <summary>
        /// Start times as "hh:mm tt" strings, cleared and rebuilt on each successful
        /// LoadAvailableTimeSlots; they become the From combo items.
        /// </summary>
        private readonly List<string> _availableTimeSlotsStart;
        /// <summary>
        /// End time for each start slot, in the same order as the slots came back, plus the
        /// reserve's own end time when it is missing; ActualToTime points at this list.
        /// </summary>
        private readonly List<string> _availableTimeSlotsEnd;
        /// <summary>
        /// Written by the series worker and read by its completion handler.
        /// </summary>
        private ResponseHandlerDto<RecurringAppointmentDto> _rrsrvResponse;
        /// <summary>
        /// Occurrence being edited; its APId and RecurringId identify the update, and
        /// ValidateOccurrence uses its master entry id.
        /// </summary>
        private RaptDetail _localRrsrvDetail;
        private OpenApponintmentTypes _openType;
        private MockAppointmentItem _mockItem;
        private bool _blockDatevalue = false;
        private readonly Settings AppSettings = Settings.Default;
        /// <summary>
        /// Slot length in minutes, taken from the first returned slot; both To-list builders add it
        /// to the last From time when no matching end entry exists.
        /// </summary>
        private int actualSlotDuration;
        /// <summary>
        /// While true, the location and time combo handlers return at once, so programmatic binding
        /// and selection don't hide fields or rebuild the To list.
        /// </summary>
        private bool updatingForm = false;
        /// <summary>
        /// Assigned the _availableTimeSlotsEnd list itself rather than a copy, so a later Clear of
        /// that list also empties this one.
        /// </summary>
        private List<String> ActualToTime = new List<String>();

        #region HOSTING
        #region CONSTRUCTORS
        /// <summary>
        /// Single-reserve constructor. updatingForm is raised before InitializeComponent, so change
        /// events fired while the designer code and the initial load set values are ignored.
        /// </summary>
        public ModifyReserve(MockAppointmentItem olkAppt, int apiApptId, LocalApptSource localApptSource)
        {
            updatingForm = true;
            InitializeComponent();
            this.Icon = Resources.BelraVioIcon;
            _appConfig = ConfigContext.ReadConfiguration();
            _context = new AppContext();
            _unSyncContext = new UnSyncContext();
            // Both lists must exist before InitializeForm, because LoadAvailableTimeSlots clears
            // and fills them.
            _availableTimeSlotsStart = new List<string>();
            _availableTimeSlotsEnd = new List<string>();

            _outlookItem = olkAppt;
            _apiApptId = apiApptId;
            _localApptSource = localApptSource;

            // Refreshes SessionState.AppointmentsState before the slots load;
            // LoadAvailableTimeSlots only queries the grid when the state is Online.
            AppointmentUtils.SetSyncState(_context);

            InitializeForm();
            updatingForm = false;

            // Offline: the offline button and its tooltip are shown. _openType is set to Regular
            // only in the online branch.
            if (SessionState.AppointmentsState == SyncResourcesStates.Offline)
            {
                var tip = new System.Windows.Forms.ToolTip();
                tip.SetToolTip(this.btnOfflineMode, FailMessages.Outlook.OfflineModeMessage);
                btnOfflineMode.Visible = true;
            }
            else
            {
                this.btnOfflineMode.Visible = false;
                _openType = OpenApponintmentTypes.Regular;
            }
        }

        /// <summary>
        /// Loads the reserve, then sets the date, binds locations and loads slots and reason, in
        /// that order, because the slot query reads dtStartDate and cbLocation. If nothing loads,
        /// Retry calls this method again and Cancel disposes the form.
        /// </summary>
        private void InitializeForm()
        {
            updatingForm = true;
            Height = 750;
            pnRecurringReserve.Visible = false;
            CenterToScreen();
            // Unsynced items are looked up by Outlook entry id and others by API id.
            // LoadUnSyncedAppt throws instead of returning null, so on that path the retry dialog
            // never appears.
            _osAppt = _localApptSource == LocalApptSource.UnSyncItems ? LoadUnSyncedAppt(_outlookItem.EntryId) : LoadLocalReserve(_apiApptId);

            if (_osAppt != null)
            {
                SetDateValue();
                LoadLocations();
                LoadReserveSettings();
                updatingForm = false;
            }
            else
            {
                // Each Retry recurses, so repeated failures nest one more call and one more dialog
                // per attempt.
                if (MetroMessageBox.Show(this, "Error getting appointment information from BelraVio", AppEnviroment.ProductName, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Retry)
                {
                    InitializeForm();
                }
                else
                {
                    Dispose();
                }
            }
        }

        /// <summary>
        /// Binds the location combo to locations with time zones, fetched only when the session has
        /// a location list; otherwise the combo gets an empty list.
        /// </summary>
        private void LoadLocations()
        {
            List<LocationsDto> Locations = new List<LocationsDto>();
            if (SessionState.Locations != null)
            {
                var locations2 = _context.Reserves.GetGetAllLocationsWithTimeZones();
                Locations.AddRange(locations2);
            }

            // ValueMember and DisplayMember are set before DataSource so the binding uses clientId
            // as the value from the start.
            cbLocation.ValueMember = "clientId";
            cbLocation.DisplayMember = "LocationName";
            cbLocation.DataSource = Locations;

            // With zero or one location the panel is hidden, but the combo stays bound, so a
            // single location still supplies SelectedValue at save time.
            if (Locations.Count < 2)
            {
                pnLocation.Visible = false;
            }
            else
            {
                pnLocation.Visible = true;
            }


            // Selects the reserve's location by id; on the recurring paths _osAppt is null, so
            // callers set the value themselves.
            if (_osAppt != null)
            {
                cbLocation.SelectedValue = _osAppt.ClientId;
            }
        }

        /// <summary>
        /// Builds the update from the form and runs it on a worker. Both timestamps use
        /// dtStartDate's day, so a regular reserve always starts and ends on the same date.
        /// </summary>
        private void UpdateReserve()
        {
            // Item1 and Item2 of the parsed tuples are passed as hour and minute to the DateTime
            // constructor.
            var startTime = cbTimeFrom.Text.GetTimeValue();
            var endTime = cbTimeTo.Text.GetTimeValue();
            var start = new DateTime(dtStartDate.Value.Year, dtStartDate.Value.Month, dtStartDate.Value.Day, startTime.Item1, startTime.Item2, 0);
            var end = new DateTime(dtStartDate.Value.Year, dtStartDate.Value.Month, dtStartDate.Value.Day, endTime.Item1, endTime.Item2, 0);

            // Matches the selected id against the session locations. With no match, location is
            // null and reading its fields throws; btnSaveAppointment_Click's catch then shows the
            // could-not-modify message.
            var location = SessionState.Locations.FirstOrDefault(x => x.clientID == cbLocation.SelectedValue.ToInt32());



            // Id and RecurringId come from the loaded appointment so the server updates that
            // record; Description is the reason box text.
            var reserve = new AppointmentRecurrentDto
            {
                ClientMasterId = location.clientMasterId,
                ClientId = location.clientID,
                EmployeeId = _appConfig.EmployeeId,
                StartTimestamp = start.ToApiDateTimeString(),
                EndTimestamp = end.ToApiDateTimeString(),
                Description = txReason.CustomText,
                Id = _osAppt.Id,
                RecurringId = _osAppt.RecurringId
            };

            // The update runs off the UI thread; RunWorkerCompleted is raised back on the thread
            // that started the worker.
            var worker = new BackgroundWorker();
            worker.DoWork += UpdateReserveAsync;
            worker.RunWorkerCompleted += UpdateReserveComplete;

            // The worker reads only item 0; UpdateReserveAsync takes the Outlook item from the
            // field instead.
            var args = new List<object>
            {
                reserve,
                _outlookItem
            };

            worker.RunWorkerAsync(args);
        }

        /// <summary>
        /// Pairs with PreventOutlookEventsPropagation in the worker, so Outlook events resume only
        /// after the update has returned. A non-null ResponseObject counts as success; otherwise
        /// the server's message is shown.
        /// </summary>
        private void UpdateReserveComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            SessionState.AllowOutlookEventsPropagation();
            ActivateSpiner(false);
            SetMessageLabel("");
            var succeed = _responseModifyReserve.ResponseObject != null;
            string responseMessage = succeed ? SucceedMessages.Reserves.ModifyRegularReserve : _responseModifyReserve.ResponseMessage;
            ShowResponseMessage(responseMessage, succeed);
        }

        /// <summary>
        /// true shows the time panel and Save and hides Find; false does the reverse, which makes
        /// the user search for slots again after changing the date or location.
        /// </summary>
        private void DisplayFields(bool show = true)
        {
            this.pnFindSlots.Visible = !show;
            this.btnFindAvailableTimes.Visible = !show;
            this.btnSaveAppointment.Visible = show;
            this.pnReserve.Visible = show;

        }

        /// <summary>
        /// Runs on the worker thread, so the Outlook-event block starts here and ends in
        /// UpdateReserveComplete.
        /// </summary>
        private void UpdateReserveAsync(object sender, DoWorkEventArgs e)
        {
            SessionState.PreventOutlookEventsPropagation();
            var taskData = (List<object>)e.Argument;
            var reserve = (AppointmentRecurrentDto)taskData[0];
            var mockOutlookItem = _outlookItem;

            _responseModifyReserve = _context.Reserves.Update(reserve, mockOutlookItem);
        }

        /// <summary>
        /// Setting Value raises dtStartDate_ValueChanged; callers hold updatingForm true, so the
        /// time fields are not hidden.
        /// </summary>
        private void SetDateValue()
        {
            dtStartDate.Value = _osAppt.StartTimestamp.ToDateTime();
        }

        /// <summary>
        /// Fills the From and To combos from the grid's free slots for the picked day and location.
        /// The optional arguments are the reserve's own start and end, which are added so its
        /// current times stay selectable even though it occupies them. Slots are queried only when
        /// online and the date is today or later; every other case falls back to
        /// NoAvailableTimeSlot.
        /// </summary>
        private void LoadAvailableTimeSlots(string additionalStart = "", string additionalEnd = "")
        {
            this.cbTimeFrom.Enabled = false;
            this.cbTimeTo.Enabled = false;

            if (SessionState.AppointmentsState == SyncResourcesStates.Online)
            {
                // Compares against midnight today, so any time on today's date passes this check.
                if (dtStartDate.Value >= DateTime.Now.Date)
                {
                    // The query window runs from 00:00:00 to 23:59:59 of the picked day.
                    var dateStart = new DateTime(dtStartDate.Value.Year, dtStartDate.Value.Month, dtStartDate.Value.Day, 0, 0, 0);
                    var dateEnd = new DateTime(dtStartDate.Value.Year, dtStartDate.Value.Month, dtStartDate.Value.Day, 23, 59, 59);

                    var availTimeslots = _context.AppointmentGrid.GetAvailableTimeSlots(dateStart, dateEnd, cbLocation.SelectedValue.ToInt32()).ToList();
                    if (availTimeslots.Any())
                    {
                        // The duration of the first slot in the first group is used for every
                        // slot.
                        var slotDuration = availTimeslots.Select(x => x.Slots.First().SlotDuration).First();
                        actualSlotDuration = slotDuration;

                        // Turns each group's slot starts into "hh:mm tt" strings; the final First
                        // keeps only the first group, so later groups are ignored.
                        var slots = availTimeslots
                                        .Select(s => s.Slots)
                                        .ToList()
                                        .Select(s => s.Select(sx => sx.StartTimestamp.ToDateTime().ToString("hh:mm tt")
                                                            ))
                                        .ToList()
                                        .Select(s => new { Slots = s.Select(sx => (sx)) })
                                        .First();


                        _availableTimeSlotsStart.Clear();
                        _availableTimeSlotsStart.AddRange(slots.Slots.ToList());
                        // Clears the binding before the list is rebound below.
                        cbTimeFrom.DataSource = null;

                        _availableTimeSlotsEnd.Clear();
                        var timeslotsOrdered = slots.Slots.OrderBy(x => x.ToDateTime()).ToList();
                        // Each end is that start's GetNextTimeValue for the slot duration, in the
                        // order the slots were returned.
                        foreach (var ts in slots.Slots)
                        {
                            _availableTimeSlotsEnd.Add(ts.GetNextTimeValue(slotDuration).ToDateTime().ToString("hh:mm tt"));
                        }

                        // Appended without a duplicate check, unlike the end time below.
                        if (additionalStart != "")
                        {
                            _availableTimeSlotsStart.Add(additionalStart);
                        }

                        if (additionalEnd != "")
                        {
                            // Compares in "hh:mm tt" form, so the reserve's end is added only when
                            // no slot already ends then.
                            var validateDate = _availableTimeSlotsEnd.Find(x => x == additionalEnd.ToDateTime().ToString("hh:mm tt"));
                            if (validateDate == null)
                                _availableTimeSlotsEnd.Add(additionalEnd);
                        }
                        // Raised before rebinding so the combo handlers return early while items
                        // and selections change.
                        updatingForm = true;

                        // Sorted by parsed time, so the appended start lands in time order, e.g.
                        // 08:00 AM before 09:00 AM.
                        cbTimeFrom.DataSource = _availableTimeSlotsStart.OrderBy(x => x.ToDateTime()).ToList();
                        cbTimeFrom.DisplayMember = "Slots";
                        this.cbTimeFrom.Enabled = true;
                        cbTimeFrom.SelectedIndex = cbTimeFrom.FindString(additionalStart);

                        // ToTimeSlots reads ActualToTime, so the reference must be set first.
                        ActualToTime = _availableTimeSlotsEnd;
                        ToTimeSlots();
                        // Without a reserve end time, the To index simply copies the From index.
                        cbTimeTo.SelectedIndex = (additionalEnd != "") ? cbTimeTo.FindString(additionalEnd) : cbTimeFrom.SelectedIndex;
                        // If ToTimeSlots produced a single To entry, the full end list is bound
                        // instead so more than one end time can be chosen.
                        if (cbTimeTo.Items.Count == 1)
                        {
                            cbTimeTo.DataSource = null;
                            cbTimeTo.DataSource = _availableTimeSlotsEnd.ToList();
                            cbTimeTo.DisplayMember = "Slots";
                        }
                        this.cbTimeTo.Enabled = true;

                        DisplayFields(true);

                        btnSaveAppointment.Enabled = true;
                        btnSaveAppointment.Visible = true;
                        updatingForm = false;
                    }
                    else
                    {
                        // The day has no free slots but the reserve's own times are known: only
                        // those two are offered, so the existing reserve can still be saved
                        // unchanged.
                        if (additionalStart != "" && additionalEnd != "")
                        {
                            _availableTimeSlotsStart.Clear();
                            _availableTimeSlotsEnd.Clear();
                            _availableTimeSlotsStart.Add(additionalStart);
                            _availableTimeSlotsEnd.Add(additionalEnd);
                            updatingForm = true;

                            cbTimeFrom.DataSource = _availableTimeSlotsStart.OrderBy(x => x.ToDateTime()).ToList();
                            cbTimeFrom.DisplayMember = "Slots";
                            this.cbTimeFrom.Enabled = true;
                            cbTimeFrom.SelectedIndex = cbTimeFrom.FindString(additionalStart);

                            cbTimeTo.DataSource = _availableTimeSlotsEnd.OrderBy(x => x.ToDateTime()).ToList();
                            cbTimeTo.DisplayMember = "Slots";
                            cbTimeTo.SelectedIndex = (additionalEnd != "") ? cbTimeTo.FindString(additionalEnd) : cbTimeFrom.SelectedIndex;
                            this.cbTimeTo.Enabled = true;

                            DisplayFields(true);

                            btnSaveAppointment.Enabled = true;
                            btnSaveAppointment.Visible = true;
                            updatingForm = false;
                        }
                        else
                        {
                            NoAvailableTimeSlot();
                        }
                    }
                }
                else
                {
                    NoAvailableTimeSlot();
                }
            }
            else
            {
                NoAvailableTimeSlot();
            }
        }

        /// <summary>
        /// Puts the "No Available Slots" placeholder in both combos and hides Save; the save paths
        /// test cbTimeFrom.Text for this exact string.
        /// </summary>
        private void NoAvailableTimeSlot()
        {
            var noAvailableSlot = new List<string> { "No Available Slots" };
            cbTimeFrom.DataSource = null;
            cbTimeFrom.DataSource = noAvailableSlot;
            this.cbTimeFrom.Enabled = false;
            btnSaveAppointment.Visible = false;

            var noAvailableSlot1 = new List<string> { "No Available Slots" };
            cbTimeTo.DataSource = null;
            cbTimeTo.DataSource = noAvailableSlot1;
            this.cbTimeTo.Enabled = false;
            DisplayFields(true);
            // The error dialog appears only when the picked value is earlier than now; offline or
            // no-slot cases on a future date show only the placeholder.
            if (dtStartDate.Value < DateTime.Now)
            {
                MetroMessageBox.Show(this, Dialogs.Reserves.SelectedDateAlreadyPassed, AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Outlook's active explorer is activated and focus then goes back to the date
                // picker.
                Globals.ThisAddin.Application.ActiveExplorer().Activate();
                dtStartDate.Focus();
                return;
            }
        }

        private void ShowMessage(string message)
        {
            MetroMessageBox.Show(this, message, AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Loads slots with the reserve's own start and end so they appear even though the reserve
        /// occupies them; the reason box takes the Outlook item's subject.
        /// </summary>
        private void LoadReserveSettings()
        {
            LoadAvailableTimeSlots(_osAppt.StartTimestamp.ToDateTime().GetReserveTimeValue(), _osAppt.EndTimestamp.ToDateTime().GetReserveTimeValue());
            txReason.CustomText = _outlookItem.Subject;

        }

        /// <summary>
        /// Queues the result dialog on the UI thread. Success closes the form; failure re-enables
        /// Save and Cancel for another try. BeginInvoke throws when the form has no handle, and the
        /// catch drops that.
        /// </summary>
        private void ShowResponseMessage(string message, bool succeed)
        {
            try
            {
                BeginInvoke(new InvokeDelegate(() =>
                {
                    MetroMessageBox.Show(this, message, AppEnviroment.ProductName, MessageBoxButtons.OK,
                        succeed ? MessageBoxIcon.Information : MessageBoxIcon.Error);

                    if (succeed)
                    {
                        this.Close();
                        Globals.ThisAddin.Application.ActiveExplorer().Activate();

                    }
                    else
                    {
                        Globals.ThisAddin.Application.ActiveExplorer().Activate();
                        btnSaveAppointment.Enabled = true;
                        btnCancel.Enabled = true;
                        this.Focus();
                        return;
                    }
                }));

            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Builds the To list from ActualToTime in time order. When From points at the extra start
        /// that has no end entry (index equal to the end count), the only To time is From plus
        /// actualSlotDuration; otherwise the list starts one entry before the From index. Ends
        /// 09:30, 10:00, 10:30 with From index 2 give To 10:00 and 10:30. A HashSet drops repeated
        /// strings.
        /// </summary>
        private void ToTimeSlots()
        {
            var set = new HashSet<string>();
            cbTimeTo.DataSource = null;
            int selectedItemIdx = cbTimeFrom.SelectedIndex;
            var toTimes = ActualToTime.ToList();
            var orderedToTimes = toTimes.OrderBy(x => x.ToDateTime()).ToList();

            // e.g. three ends and four starts with From index 3 at "10:00 AM" and duration 30 give
            // "10:30 AM".
            if (selectedItemIdx == toTimes.Count)
            {
                String itemValue = cbTimeFrom.Items[selectedItemIdx].ToString();
                DateTime time = itemValue.ToDateTime();
                time = time.AddMinutes(Convert.ToDouble(actualSlotDuration));
                // The round trips end in an "hh:mm tt" string, so only the time of day is kept:
                // 11:45 PM plus 30 becomes 12:15 AM.
                var newTime = DateTime.ParseExact(time.ToString("hh:mm tt"), "hh:mm tt", CultureInfo.InvariantCulture);
                set.Add(newTime.ToString().ToDateTime().ToString("hh:mm tt"));
                cbTimeTo.DataSource = set.ToList();
            }
            else
            {
                int selectedTime = 0;
                if (selectedItemIdx == 0)
                {
                    selectedTime = selectedItemIdx;
                }
                else
                {
                    // Index 0 cannot step back, so it starts at 0.
                    selectedTime = selectedItemIdx - 1;
                }
                for (int i = selectedTime; i < orderedToTimes.Count; i++)
                {
                    set.Add(orderedToTimes[i].ToString());
                }
                cbTimeTo.DataSource = set.ToList();
            }
        }

        #endregion

        #region MODIFYING OCCURRENCES OF RECURRING RESERVES
        /// <summary>
        /// Recurring constructor for a series or one occurrence. Unlike the other constructor it
        /// doesn't refresh the sync state, so slot loading uses the session's current
        /// AppointmentsState.
        /// </summary>
        public ModifyReserve(MockAppointmentItem mockItem, OpenApponintmentTypes openType)
        {

            InitializeComponent();
            this.Icon = Resources.BelraVioIcon;
            _appConfig = ConfigContext.ReadConfiguration();
            _context = new AppContext();
            _unSyncContext = new UnSyncContext();
            _mockItem = mockItem;

            _availableTimeSlotsStart = new List<string>();
            _availableTimeSlotsEnd = new List<string>();
            _openType = openType;

            // Series opens the series form; every other type opens the occurrence form.
            if (openType == OpenApponintmentTypes.Series)
            {
                InitializeSeriesForm(mockItem, openType);
            }
            else
            {
                InitializeOccurrenceForm(mockItem);
            }


            if (SessionState.AppointmentsState == SyncResourcesStates.Offline)
            {
                var tip = new System.Windows.Forms.ToolTip();
                tip.SetToolTip(this.btnOfflineMode, FailMessages.Outlook.OfflineModeMessage);
                btnOfflineMode.Visible = true;
            }
            else
            {
                this.btnOfflineMode.Visible = false;
            }

        }

        /// <summary>
        /// Layout first, then the recurrence combos, then the occurrence's values, then the time
        /// fields are shown.
        /// </summary>
        private void InitializeOccurrenceForm(MockAppointmentItem outlookItem)
        {
            updatingForm = true;
            InitModifyOccurrenceForm(_openType);
            LoadRecurringOptions();
            LoadRecurringReservesOccurrenceSettings(outlookItem);
            DisplayFields();
            updatingForm = false;
        }

        /// <summary>
        /// Loads the occurrence's location, date, times and reason. If no detail is found it
        /// returns with the form empty and updatingForm still raised; the caller resets it.
        /// </summary>
        private void LoadRecurringReservesOccurrenceSettings(MockAppointmentItem outlookItem)
        {
            updatingForm = true;
            _localRrsrvDetail = _context.RecurringReserves.GetDetailItem(outlookItem);
            if (_localRrsrvDetail == null) return;
            cbLocation.SelectedValue = _localRrsrvDetail.ClientId;
            // The detail keeps Start and End as strings, so they are parsed before formatting.
            string startString = _localRrsrvDetail.Start.ToDateTime().ToString("hh:mm tt");
            string endString = _localRrsrvDetail.End.ToDateTime().ToString("hh:mm tt");
            txReason.CustomText = _localRrsrvDetail.Subject;
            // The date is set before the slots load because the query reads dtStartDate.
            dtStartDate.Value = _localRrsrvDetail.Start.ToDateTime();

            cbTimeFrom.DataSource = null;
            cbTimeTo.DataSource = null;

            _availableTimeSlotsStart.Clear();
            _availableTimeSlotsEnd.Clear();

            LoadLocations();
            // Set again now that LoadLocations has bound the list, so the id can match an item.
            cbLocation.SelectedValue = _localRrsrvDetail.ClientId;

            LoadAvailableTimeSlots(startString, endString);

            // Re-raised because the successful branches of LoadAvailableTimeSlots clear it.
            updatingForm = true;

            // More than one item means a real slot list; a placeholder or single entry is replaced
            // by the occurrence's own time so it stays shown.
            if (this.cbTimeFrom.Items.Count > 1)
            {
                cbTimeFrom.SelectedIndex = this.cbTimeFrom.FindString(startString);

            }
            else
            {
                var newTimeFrom = new List<string>();
                newTimeFrom.Add(startString);
                cbTimeFrom.DataSource = newTimeFrom;
            }

            if (this.cbTimeTo.Items.Count > 1)
            {
                cbTimeTo.SelectedIndex = this.cbTimeTo.FindString(endString);
            }
            else
            {
                var newTimeTo = new List<string>();
                newTimeTo.Add(endString);
                cbTimeTo.DataSource = newTimeTo;
            }

            // The location is set again by value after the slot reload, with change handlers held
            // back, so the save uses the occurrence's location.
            updatingForm = true;
            this.cbLocation.SelectedValue = _localRrsrvDetail.ClientId;
            updatingForm = false;
        }

        /// <summary>
        /// Occurrences get a taller reserve panel and no recurrence panel; any other type shows the
        /// recurrence panel with the first recurrence option checked.
        /// </summary>
        private void InitModifyOccurrenceForm(OpenApponintmentTypes openType)
        {
            this._openType = openType;
            if (openType == OpenApponintmentTypes.Occurrence)
            {
                pnReserve.Height = 300;
                lbReserveType.Text = "Modify reserve occurrence";
                Height = 750;
                pnRecurringReserve.Visible = false;
                pnReserve.Visible = true;
                CenterToScreen();
            }
            else
            {
                lbReserveType.Text = "Modify reserve series";
                rdbRecur1.Checked = true;
                Width = 667;
                Height = 720;
                pnRecurringReserve.Visible = true;
                CenterToScreen();
            }
        }

        /// <summary>
        /// Saves one occurrence. It needs a real slot and a start before the end on the picked day;
        /// otherwise a message is shown and Save and Cancel are enabled again.
        /// </summary>
        private void UpdateRecurringReserveOccurrence()
        {
            if (cbTimeFrom.Text != "No Available Slots")
            {
                var startTime = cbTimeFrom.Text.GetTimeValue();
                var endTime = cbTimeTo.Text.GetTimeValue();
                var start = new DateTime(dtStartDate.Value.Year, dtStartDate.Value.Month, dtStartDate.Value.Day,
                    startTime.Item1, startTime.Item2, 0);
                var end = new DateTime(dtStartDate.Value.Year, dtStartDate.Value.Month, dtStartDate.Value.Day,
                    endTime.Item1, endTime.Item2, 0);

                // APId and RecurringId of the loaded detail tell the server which occurrence
                // changes.
                var updateRrsrv = new AppointmentRecurrentDto
                {
                    ClientId = cbLocation.SelectedValue.ToInt32(),
                    EmployeeId = _appConfig.EmployeeId,
                    StartTimestamp = start.ToApiDateTimeString(),
                    EndTimestamp = end.ToApiDateTimeString(),
                    Description = txReason.CustomText,
                    Id = _localRrsrvDetail.APId,
                    RecurringId = _localRrsrvDetail.RecurringId
                };

                SetMessageLabel("Updating recurring reserve", true);

                if (start < end)
                {
                    var worker = new BackgroundWorker();
                    worker.DoWork += UpdateRecurringReserveOccurrenceAsync;
                    // Shares UpdateReserveComplete because the occurrence worker writes the same
                    // response field.
                    worker.RunWorkerCompleted += UpdateReserveComplete;

                    // _outlookItem is null under the recurring constructor; the worker reads only
                    // item 0.
                    var args = new List<object>
                    {
                        updateRrsrv,
                        _outlookItem
                    };

                    worker.RunWorkerAsync(args);
                }
                else
                {
                    ActivateSpiner(false);
                    SetMessageLabel();
                    this.ShowMessage("End time can't be less than Start time");
                    btnSaveAppointment.Enabled = true;
                    btnCancel.Enabled = true;
                }
            }
            else
            {
                this.ShowMessage("Please select an available slot.");
            }
        }

        /// <summary>
        /// Runs on the worker thread and updates against the local detail record.
        /// </summary>
        private void UpdateRecurringReserveOccurrenceAsync(object sender, DoWorkEventArgs e)
        {
            SessionState.PreventOutlookEventsPropagation();
            var taskdata = (List<object>)e.Argument;
            var updateRrsrv = (AppointmentRecurrentDto)taskdata[0];

            _responseModifyReserve = _context.Reserves.Update(updateRrsrv, _localRrsrvDetail);
        }

        #endregion

        #region MODIFYING RECURRING RESERVES SERIES

        /// <summary>
        /// Locations are bound before the settings load so the master's ClientId can be selected.
        /// </summary>
        private void InitializeSeriesForm(MockAppointmentItem outlookItem, OpenApponintmentTypes openType)
        {
            updatingForm = true;
            _openType = openType;
            InitModifySeriesForm();
            LoadRecurringOptions();
            LoadLocations();
            LoadRecurringReservesSeriesSettings(outlookItem.EntryId);
            updatingForm = false;
        }

        private void InitModifySeriesForm()
        {
            lbReserveType.Text = "Modify reserve series";
            pnRecurringReserve.Visible = true;
        }

        /// <summary>
        /// Loads the series master into the form. The master keeps Start and End as DateTime, so
        /// they are formatted directly. A null master returns early and leaves the form empty.
        /// </summary>
        private void LoadRecurringReservesSeriesSettings(string entryId)
        {
            _localRrsrvMaster = _context.RecurringReserves.GetMasterItem(entryId);
            if (_localRrsrvMaster == null) return;
            cbLocation.SelectedValue = _localRrsrvMaster.ClientId;
            var startString = _localRrsrvMaster.Start.ToString("hh:mm tt");
            var endString = _localRrsrvMaster.End.ToString("hh:mm tt");
            txReason.CustomText = _localRrsrvMaster.Subject;
            dtStartDate.Value = _localRrsrvMaster.Start;

            cbTimeFrom.DataSource = null;
            cbTimeTo.DataSource = null;

            _availableTimeSlotsStart.Clear();
            _availableTimeSlotsEnd.Clear();

            cbLocation.SelectedValue = _localRrsrvMaster.ClientId;

            // Successful branches of LoadAvailableTimeSlots clear updatingForm, and this method
            // doesn't raise it again. Setting the From index below then runs
            // cbTimeFrom_SelectedIndexChanged, which rebuilds the To list before the To index is
            // set.
            LoadAvailableTimeSlots(startString, endString);

            if (this.cbTimeFrom.Items.Count > 1)
            {
                cbTimeFrom.SelectedIndex = this.cbTimeFrom.FindString(startString);

            }
            else
            {
                var newTimeFrom = new List<string>();
                newTimeFrom.Add(startString);
                cbTimeFrom.DataSource = newTimeFrom;
            }

            if (this.cbTimeTo.Items.Count > 1)
            {
                cbTimeTo.SelectedIndex = this.cbTimeTo.FindString(endString);
            }
            else
            {
                var newTimeTo = new List<string>();
                newTimeTo.Add(endString);
                cbTimeTo.DataSource = newTimeTo;
            }

            // Recurrence choices and the series end date are applied last, after the times.
            SetSeriesRecurOptions(_localRrsrvMaster);
        }

        /// <summary>
        /// Saves the series. The start takes the start date with the From time; the end and
        /// RecurEnd take the end date with the To time. If either recurrence lookup finds no entry,
        /// an error is logged and shown and nothing is sent.
        /// </summary>
        private void UpdateRecurringReserveSeries()
        {
            var startDate = dtStartDate.Value;
            var endDate = dtEndDate.Value;
            var startTime = cbTimeFrom.Text.GetTimeValue();
            var endTime = cbTimeTo.Text.GetTimeValue();
            var startDateTime = new DateTime(startDate.Year, startDate.Month, startDate.Day, startTime.Item1, startTime.Item2, 0);
            var endDateTime = new DateTime(endDate.Year, endDate.Month, endDate.Day, endTime.Item1, endTime.Item2, 0);

            var recurAt = GetRecurAt();
            var recurOn = GetRecurOn();

            if (recurAt != null && recurOn != null)
            {
                // NumberInGroup, Override and Status are fixed values; the recurrence is sent both
                // as objects and as their Value strings.
                var updateRrsrv = new RecurringAppointmentDto()
                {
                    Id = _localRrsrvMaster.RecurringId,
                    ClientId = cbLocation.SelectedValue.ToInt32(),
                    EmployeeId = _appConfig.EmployeeId,
                    NumberInGroup = 1,
                    Override = "",
                    Status = "Active",
                    DefaultStatusId = _localRrsrvMaster.DefaultStatusId,

                    StartTimestamp = startDateTime.ToApiDateTimeString(),
                    EndTimestamp = endDateTime.ToApiDateTimeString(),
                    RecurEnd = endDateTime.ToApiDateString(),
                    RecurAtObject = recurAt,
                    RecurOnObject = recurOn,
                    RecurAt = recurAt.Value,
                    RecurOn = recurOn.Value,
                    Reason = txReason.CustomText
                };

                SetMessageLabel("Updating Recurring Reserve ...");

                var worker = new BackgroundWorker();
                worker.DoWork += UpdateRecurringReserveSeriesAsync;
                worker.RunWorkerCompleted += UpdateRecurringReserveSeriestAsyncCompleted;
                // The DTO goes to the worker as the argument itself, not inside a list.
                worker.RunWorkerAsync(updateRrsrv);
            }
            else
            {
                EventLogger.Info( "Error creating recurring Periods");
                MetroMessageBox.Show(this, "Error creating recurring Periods", AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Like UpdateReserveComplete, but it reads the series response and shows the series
        /// success message.
        /// </summary>
        private void UpdateRecurringReserveSeriestAsyncCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SessionState.AllowOutlookEventsPropagation();
            ActivateSpiner(false);
            SetMessageLabel();
            var succeed = _rrsrvResponse.ResponseObject != null;
            string responseMessage = succeed ? SucceedMessages.RecurringReserves.UpdateRecurringReserve : _rrsrvResponse.ResponseMessage;
            ShowResponseMessage(responseMessage, succeed);
        }

        /// <summary>
        /// Runs on the worker thread and updates against the local master record.
        /// </summary>
        private void UpdateRecurringReserveSeriesAsync(object sender, DoWorkEventArgs e)
        {
            SessionState.PreventOutlookEventsPropagation();
            var updateRrsrv = (RecurringAppointmentDto)e.Argument;
            _rrsrvResponse = _context.RecurringReserves.UpdateRrsrvSeries(updateRrsrv, _localRrsrvMaster, false);
        }

        #endregion
        #endregion

        #region RESERVE SETTINGS
        /// <summary>
        /// Binds the four recurrence combos to the session collections, each showing Name and
        /// returning Value.
        /// </summary>
        private void LoadRecurringOptions()
        {
            cbRecurEvery.DataSource = SessionState.RecurEvery.Collection;
            cbRecurEvery.ValueMember = "Value";
            cbRecurEvery.DisplayMember = "Name";

            cbRecurPeriod.DataSource = SessionState.RecurPeriod.Collection;
            cbRecurPeriod.ValueMember = "Value";
            cbRecurPeriod.DisplayMember = "Name";

            cbRecurNumber.DataSource = SessionState.RecurNumber.Collection;
            cbRecurNumber.ValueMember = "Value";
            cbRecurNumber.DisplayMember = "Name";

            cbRecurDay.DataSource = SessionState.RecurDay.Collection;
            cbRecurDay.ValueMember = "Value";
            cbRecurDay.DisplayMember = "Name";
        }

        /// <summary>
        /// With rdbRecur1 checked the recurrence comes from the period combo, otherwise from the
        /// day combo. FirstOrDefault gives null on no match, and a null SelectedValue throws on
        /// ToString.
        /// </summary>
        private RecurrencePeriods GetRecurOn()
        {
            RecurrencePeriods result;
            if (rdbRecur1.Checked)
            {
                var everyValue = cbRecurPeriod.SelectedValue.ToString();
                result = SessionState.RecurPeriod.Collection.FirstOrDefault(x => x.Value == everyValue);
            }
            else
            {
                var numberValue = cbRecurDay.SelectedValue.ToString();
                result = SessionState.RecurDay.Collection.FirstOrDefault(x => x.Value == numberValue);

            }

            return result;
        }

        /// <summary>
        /// Same selection rule as GetRecurOn: the every combo when rdbRecur1 is checked, otherwise
        /// the number combo.
        /// </summary>
        private RecurrenceNumbers GetRecurAt()
        {
            RecurrenceNumbers result;
            if (rdbRecur1.Checked)
            {
                var everyValue = cbRecurEvery.SelectedValue.ToString();
                result = SessionState.RecurEvery.Collection.FirstOrDefault(x => x.Value == everyValue);
            }
            else
            {
                var numberValue = cbRecurNumber.SelectedValue.ToString();
                result = SessionState.RecurNumber.Collection.FirstOrDefault(x => x.Value == numberValue);

            }

            return result;
        }

        /// <summary>
        /// Only a RecurAt containing the lowercase text "every" checks rdbRecur1 and fills its two
        /// combos. In any other case no radio button or combo is set here, so the recurrence
        /// lookups use the number and day combos unless rdbRecur1 was checked elsewhere.
        /// </summary>
        private void SetSeriesRecurOptions(RaptMaster localRrsrvMaster)
        {
            if (localRrsrvMaster.RecurAt.Contains("every"))
            {
                rdbRecur1.Checked = true;
                cbRecurEvery.SelectedValue = localRrsrvMaster.RecurAt;
                cbRecurPeriod.SelectedValue = localRrsrvMaster.RecurOn;
            }

            // The series end date comes from the master's End.
            dtEndDate.Value = localRrsrvMaster.End;
        }

        #endregion

        private void dtStartDate_ValueChanged(object sender, EventArgs e)
        {
            // Resizes the date panel whenever the value changes.
            pnDate.Height = 78;
            if (!_blockDatevalue)
            {
                string startTime;
                if (_osAppt != null)
                {
                    startTime = _osAppt.StartTimestamp.ToDateTime().ToString("hh:mm tt");
                }
                else
                {
                    if (_openType == OpenApponintmentTypes.Series)
                    {
                        startTime = _localRrsrvMaster.Start.ToString("hh:mm tt");
                    }
                    else
                    {
                        startTime = _localRrsrvDetail.Start.ToDateTime().ToString("hh:mm tt");
                    }
                }
            }
            // A date change by the user hides the time fields and shows Find, so the slots must be
            // loaded again for the new day.
            if (!updatingForm) DisplayFields(false);
            // Sends a Tab key to move focus off the picker.
            SendKeys.Send("\t");

        }

        /// <summary>
        /// Marshals to the label's thread, so the worker paths can call it. The label shows when
        /// the message is non-empty or show is true; with no arguments it clears and hides.
        /// </summary>
        private void SetMessageLabel(string message = "", bool show = false)
        {
            try
            {
                lbMessage.BeginInvoke((MethodInvoker)(() =>
                {
                    lbMessage.Visible = !string.IsNullOrEmpty(message) || show;
                    lbMessage.Text = message;
                }));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void btnOfflineMode_Click(object sender, EventArgs e)
        {
            MetroMessageBox.Show(this, "On Offline mode appointments will not be synced with BelraVio until communication problems are resolved.", AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Rechecks connectivity: still offline shows the offline message, online hides the button
        /// so Find loads slots on the next click.
        /// </summary>
        private void btnOfflineMode_Click_1(object sender, EventArgs eventValue)
        {
            AppointmentUtils.SetSyncState(_context);
            if (SessionState.AppointmentsState == SyncResourcesStates.Offline)
            {
                MetroMessageBox.Show(this, FailMessages.Outlook.OfflineModeMessage, AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                this.btnOfflineMode.Hide();
            }
        }


      
        private void btnModify_Click(object sender, EventArgs e)
        {
            if (SessionState.SyncState.ToString() == "Syncing")
            {
                Prompt.BlueShowDialog("Background sync is in progress. Please wait until the sync is complete to perform updates. You can click the Sync button in the BelraVio Outlook menu to see the sync status.",
                    "BelraVio Connect-Up for Outlook Calendar", "Ok", 200, Width);
            }
            else
            {
                if (SessionState.AppStatus == AppStatus.Offline
                    || SessionState.AuthenticationState == AuthenticationStatus.NotAuthenticated
                    || SessionState.AppointmentsState == SyncResourcesStates.Offline)
                {
                    var info = FailMessages.Outlook.OfflineModeMessage;
                    EventLogger.Info(info);
                    MetroFramework.MetroMessageBox.Show(this, info, AppEnviroment.ProductName, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                else if (_openType == OpenApponintmentTypes.Regular)
                {
                    if (_outlookItem != null)
                    {
                        if (_outlookItem.Start < DateTime.Now)
                        {
                            EventLogger.Info("You cannot change a Reserve that is in the past, please make a new one.");
                            MetroMessageBox.Show(this, "You cannot change a Reserve that is in the past, please make a new one.", AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }

                    InitializeForm();
                    updatingForm = true;
                    MakeReadWrite();
                    DisplayFields();
                    updatingForm = false;
                }
                else
                {
                    MakeReadWrite();
                    if (_openType == OpenApponintmentTypes.Series)
                    {
                        InitializeSeriesForm(_mockItem, _openType);
                        updatingForm = true;

                        if (_mockItem.Start < DateTime.Now)
                        {
                            dtStartDate.Value = DateTime.Now;
                        }
                        DisplayFields();
                        updatingForm = false;
                    }
                    else
                    {
                        InitializeOccurrenceForm(_mockItem);
                        updatingForm = true;

                        if (_mockItem.Start < DateTime.Now)
                        {
                            dtStartDate.Value = DateTime.Now;
                        }

                        dtStartDate.Enabled = false;
                        cbLocation.Enabled = false;
                        updatingForm = false;
                    }


                }
            }
        }


        /// <summary>
        /// Locks every input while keeping both time combos and the reserve panel visible; Find is
        /// hidden.
        /// </summary>
        public void MakeReadOnly()
        {
            updatingForm = true;
            cbLocation.Enabled = false;
            cbRecurDay.Enabled = false;
            cbRecurEvery.Enabled = false;
            cbRecurPeriod.Enabled = false;
            cbTimeFrom.Enabled = false;
            cbTimeFrom.Visible = true;
            cbTimeTo.Enabled = false;
            cbTimeTo.Visible = true;
            cbRecurNumber.Enabled = false;
            dtEndDate.Enabled = false;
            dtStartDate.Enabled = false;
            txReason.Enabled = false;

            btnFindAvailableTimes.Visible = false;
            pnReserve.Visible = true;
            updatingForm = false;
        }

        /// <summary>
        /// Enables the recurrence, date, time and reason inputs and shows Save; location stays
        /// disabled.
        /// </summary>
        public void MakeReadWrite()
        {
            updatingForm = true;
            cbLocation.Enabled = false;
            cbRecurDay.Enabled = true;
            cbRecurEvery.Enabled = true;
            cbRecurPeriod.Enabled = true;
            cbTimeFrom.Enabled = true;
            cbTimeTo.Enabled = true;
            cbRecurNumber.Enabled = true;
            dtEndDate.Enabled = true;
            dtStartDate.Enabled = true;
            txReason.Enabled = true;
            btnSaveAppointment.Enabled = true;
            btnSaveAppointment.Visible = true;
            btnFindAvailableTimes.Visible = false;
            updatingForm = false;
        }

        /// <summary>
        /// Parameterless delegate for the BeginInvoke call in ShowResponseMessage.
        /// </summary>
        private delegate void InvokeDelegate();



        /// <summary>
        /// Left-clicking the tray icon toggles the form between shown and hidden.
        /// </summary>
        private void notifyIconModifyRes_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (this.Visible)
                    this.Hide();
                else
                    this.Show();
            }
        }

        private void pnSaveAppointment_Paint(object sender, PaintEventArgs e)
        {
        }

        private void lbMessage_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Disables Save and Cancel at once so a second click can't start another update; each
        /// validation failure and the catch enable them again. The checks depend on the mode:
        /// Series, Regular and Occurrence each have their own block below.
        /// </summary>
        private void btnSaveAppointment_Click(object sender, EventArgs e)
        {
            btnSaveAppointment.Enabled = false;
            btnCancel.Enabled = false;

            try
            {
                if (SessionState.SyncState.ToString() == "Syncing")
                {
                    Prompt.BlueShowDialog("Background sync is in progress. Please wait until the sync is complete to perform updates. You can click the Sync button in the BelraVio Outlook menu to see the sync status.",
                        "BelraVio Connect-Up for Outlook Calendar", "Ok", 200, Width);
                }
                else
                {
                    // The placeholder text means no slot was loaded, so nothing can be saved.
                    if (cbTimeFrom.Text != "No Available Slots")
                    {
                        ActivateSpiner(true);
                        var startTime = cbTimeFrom.Text.GetTimeValue();
                        var endTime = cbTimeTo.Text.GetTimeValue();
                        DateTime reserveStart = new DateTime(dtStartDate.Value.Year, dtStartDate.Value.Month, dtStartDate.Value.Day, startTime.Item1, startTime.Item2, 0);
                        // The end takes dtEndDate's day; only the Series check below uses it.
                        DateTime reserveEnd = new DateTime(dtEndDate.Value.Year, dtEndDate.Value.Month, dtEndDate.Value.Day, endTime.Item1, endTime.Item2, 0);


                        // A series needs start at or before end and different hour parts, so From
                        // 09:00 and To 09:30 fail because both hours are 9.
                        if (reserveStart <= reserveEnd &&
                            startTime.Item1 != endTime.Item1)
                        {
                            if (_openType == OpenApponintmentTypes.Series)
                            {
                                string resultValidation = ValidateSeries(reserveStart, reserveEnd, DateTime.Now);

                                if (string.IsNullOrEmpty(resultValidation))
                                {
                                    ProceedToSaveReserve();
                                }
                                else
                                {
                                    // A non-empty result shows the fixed start-and-end message
                                    // rather than the text the validation built.
                                    ShowValidationError(Dialogs.RecurringReserves.ValidateStartAndEndDate);
                                    btnSaveAppointment.Enabled = true;
                                    btnCancel.Enabled = true;
                                }

                                
                            }
                                
                        }
                        else if (_openType == OpenApponintmentTypes.Series)
                        {
                            ShowValidationError(Dialogs.RecurringReserves.ValidateStartAndEndDate);
                            btnSaveAppointment.Enabled = true;
                            btnCancel.Enabled = true;
                        }

                        if(_openType == OpenApponintmentTypes.Regular)
                        {
                            string resultValidation = ValidateRegularReserve(reserveStart, DateTime.Now);
                            // Compares minutes since midnight: From 10:00 and To 09:30 give 570 <=
                            // 600, so the end-before-start message is used.
                            if (string.IsNullOrEmpty(resultValidation) && endTime.Item1 * 60 + endTime.Item2 <= startTime.Item1 * 60 + startTime.Item2)
                            {
                                resultValidation = "End time can't be less than Start time";
                            }

                            if (string.IsNullOrEmpty(resultValidation))
                            {
                                ProceedToSaveReserve();
                            }
                            else
                            {
                                ShowValidationError(resultValidation);
                                btnSaveAppointment.Enabled = true;
                                btnCancel.Enabled = true;
                            }
                        }else if (_openType == OpenApponintmentTypes.Occurrence)
                            {
                            string resultValidation = ValidateOccurrence(reserveStart, DateTime.Now);

                            if (string.IsNullOrEmpty(resultValidation))
                            {
                                ProceedToSaveReserve();
                            }
                            else
                            {
                                ShowValidationError(resultValidation);
                                btnSaveAppointment.Enabled = true;
                                btnCancel.Enabled = true;
                            }
                        }
                        // Hides the tray icon after any of the mode branches, including ones that
                        // failed validation.
                        notifyIconModifyRes.Visible = false;

                    }
                    else
                    {
                        ShowValidationError(Dialogs.Reserves.SelectValidTimeSlot);
                        btnSaveAppointment.Enabled = true;
                        btnCancel.Enabled = true;
                    }
                }

            }
            catch (Exception)
            {
                MetroMessageBox.Show(this, FailMessages.Reserves.CouldNotModifyReserve, AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ActivateSpiner(false);
                btnSaveAppointment.Enabled = true;
                btnCancel.Enabled = true;
            }
        }

        /// <summary>
        /// Returns an empty string when the start is after the given moment, otherwise the message;
        /// callers treat empty as valid.
        /// </summary>
        private string ValidateRegularReserve(DateTime startDate, DateTime moment)
        {
            var ret = new StringBuilder();

            if (startDate <= moment)
            {
                ret.Append(Dialogs.Reserves.ValidateStartDateAndThisMoment);
            }

            return ret.ToString();
        }

        /// <summary>
        /// Collects every failing rule, each later one after a newline: start after now, end date
        /// after today, and end date after start date, the last two by date only. A series starting
        /// later today and ending today fails both date rules.
        /// </summary>
        private string ValidateSeries(DateTime startDate, DateTime endDate, DateTime moment)
        {
            var ret = new StringBuilder();

            if(startDate <= moment)
            {
                ret.Append(Dialogs.RecurringReserves.ValidateStartAndEndDate);
            }

            if (endDate.Date <= moment.Date)
            {
                ret.Append("\n" + Dialogs.RecurringReserves.ValidateEndDateAndThisMoment);
            }

            if(endDate.Date <= startDate.Date)
            {
                ret.Append("\n" + Dialogs.RecurringReserves.ValidateStartAndEndDate);
            }

            return ret.ToString();
        }

        /// <summary>
        /// Checks the occurrence start against the moment and the master's own start and end dates.
        /// The master is looked up by the detail's master entry id; if none is found, reading its
        /// dates throws into the save handler's catch.
        /// </summary>
        private string ValidateOccurrence(DateTime startDate, DateTime moment)
        {
            var masterItem = _context.RecurringReserves.GetMasterItem(_localRrsrvDetail.RaptMasterEntryId);
            var ret = new StringBuilder();

            if (startDate <= moment)
            {
                ret.Append(Dialogs.Reserves.ValidateStartDateAndThisMoment);
            }

            if(masterItem.End.Date <= masterItem.Start.Date)
            {
                ret.Append("\n" + Dialogs.RecurringReserves.ValidateStartDateMasterStartDate);
            }

            return ret.ToString();
        }

        private void ProceedToSaveReserve()
        {
            if (_isCreate)
            {
                CreateReserve();
                return;
            }

            // A null _osAppt marks a recurring edit, split by the open type; otherwise the single
            // reserve is updated.
            if (_osAppt == null)
            {
                if (_openType == OpenApponintmentTypes.Series)
                {
                    UpdateRecurringReserveSeries();
                }
                else
                {
                    UpdateRecurringReserveOccurrence();
                }
            }
            else
            {
                UpdateReserve();
            }
        }

        private void txReason_KeyUp(object sender, KeyEventArgs e)
        {
            int maxlength = txReason.CustomText.Length;
            if (maxlength > 100)
            {
                MetroMessageBox.Show(this, "The lenght of reason could not exceed 100 characters", AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                int ex = maxlength - 100;
                txReason.CustomText = txReason.CustomText.Remove(100, ex);
            }
        }

        /// <summary>
        /// Lookup errors are logged and null is returned, which makes InitializeForm offer Retry.
        /// </summary>
        private AppointmentSingleDto LoadLocalReserve(int apId)
        {
            try
            {
                var reserve = _context.Appointments.GetLocalAppt(apId);
                if (reserve != null)
                {
                    return reserve;
                }
            }
            catch (Exception ex)
            {
                EventLogger.Error("Error getting appointment from Local.\n", ex);
            }
            return null;
        }

        /// <summary>
        /// A missing unsynced item throws, and the exception leaves InitializeForm and the
        /// constructor.
        /// </summary>
        private AppointmentSingleDto LoadUnSyncedAppt(string entryId)
        {
            var appt = _unSyncContext.UnSyncAppointments.GetAppt(entryId);
            if (appt == null) throw new Exception("Error Loading Local Appointment");
            return appt;
        }
        /// <summary>
        /// Hides the tray icon before closing.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            notifyIconModifyRes.Visible = false;
            this.Close();
        }

        /// <summary>
        /// Marshals to the spinner's thread, so worker completion and UI code can both call it.
        /// </summary>
        private void ActivateSpiner(bool activate)
        {
            mSpiner.BeginInvoke((MethodInvoker)(() =>
            {
                mSpiner.Spinning = activate;
                mSpiner.Visible = activate;
            }));
        }

        private void ShowTimesError()
        {
            ActivateSpiner(false);
            MetroMessageBox.Show(this, Dialogs.Reserves.SelectedDateAlreadyPassed, AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            Globals.ThisAddin.Application.ActiveExplorer().Activate();
            dtStartDate.Focus();
        }

        /// <summary>
        /// An empty message falls back to the generic validation text. The spinner started by Save
        /// is stopped and focus goes back to the date picker.
        /// </summary>
        private void ShowValidationError(string errorMessage = "")
        {
            if (errorMessage == "")
            {
                errorMessage = Dialogs.Appointments.ValidationMessage;
            }
            ActivateSpiner(false);
            MetroMessageBox.Show(this, errorMessage, AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            Globals.ThisAddin.Application.ActiveExplorer().Activate();
            dtStartDate.Focus();
        }

        /// <summary>
        /// A user location change hides the time fields so slots are searched again for that
        /// location.
        /// </summary>
        private void cbLocation_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (updatingForm) return;
            updatingForm = true;
            DisplayFields(false);
            updatingForm = false;
        }

        /// <summary>
        /// Rebuilds the To list when the user picks a From time. Unlike ToTimeSlots it starts at
        /// the From index itself: ends 09:30, 10:00, 10:30 with From index 1 give 10:00 and 10:30.
        /// An index past the last end gives From plus the slot duration, and index -1 leaves the To
        /// combo unbound.
        /// </summary>
        private void cbTimeFrom_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (updatingForm) return;
            updatingForm = true;
            btnSaveAppointment.Enabled = true;
            var set = new HashSet<string>();
            cbTimeTo.DataSource = null;
            int selectedItemIdx = cbTimeFrom.SelectedIndex;
            var toTimes = ActualToTime.ToList();
            var orderedToTimes = toTimes.OrderBy(x => x.ToDateTime()).ToList();
            if (selectedItemIdx == orderedToTimes.Count)
            {
                String itemValue = cbTimeFrom.Items[selectedItemIdx].ToString();
                DateTime time = itemValue.ToDateTime();
                time = time.AddMinutes(Convert.ToDouble(actualSlotDuration));
                var newTime = DateTime.ParseExact(time.ToString("hh:mm tt"), "hh:mm tt", CultureInfo.InvariantCulture);
                set.Add(newTime.ToString().ToDateTime().ToString("hh:mm tt"));
                cbTimeTo.DataSource = set.ToList();
            }
            else if (selectedItemIdx != -1)
            {
                for (int i = selectedItemIdx; i < orderedToTimes.Count; i++)
                {
                    set.Add(orderedToTimes[i].ToString());
                }
                cbTimeTo.DataSource = set.ToList();
            }
            updatingForm = false;
        }

        /// <summary>
        /// Guarded like the other handlers; a user pick of an end time enables Save again.
        /// </summary>
        private void cbTimeTo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (updatingForm) return;
            updatingForm = true;
            if (cbTimeTo.SelectedIndex < cbTimeFrom.SelectedIndex)
            {
                cbTimeTo.SelectedIndex = cbTimeTo.SelectedIndex;
            }
            btnSaveAppointment.Enabled = true;
            updatingForm = false;
        }

        /// <summary>
        /// While the offline button is shown, Find rechecks connectivity instead of loading slots;
        /// once online, the next click loads them.
        /// </summary>
        private void btnFindAvailableTimes_Click(object sender, EventArgs e)
        {
            if (btnOfflineMode.Visible)
            {
                btnOfflineMode.PerformClick();
            }else
                LoadAvailableTimeSlots();
        }

        #region Calendar panels
        /// <summary>
        /// Alt+Down opens the picker's drop-down; the recurrence panel grows and the Find panel is
        /// shown.
        /// </summary>
        private void dtStartDate_MouseDown(object sender, MouseEventArgs e)
        {
            SendKeys.Send("%{DOWN}");
            pnRecurringReserve.Height = 380;
            pnFindSlots.Visible = true;
        }

        private void startCalendar_DateSelected(object sender, DateRangeEventArgs e)
        {
            pnRecurringReserve.Height = 260;
            pnDate.Height = 70;
            dtStartDate.Value = Convert.ToDateTime(e.Start.ToLongDateString());
        }

        private void endCalendar_DateSelected(object sender, DateRangeEventArgs e)
        {

            pnRecurringReserve.Height = 260;
            metroPanel2.Height = 245;
            dtEndDate.Value = Convert.ToDateTime(e.Start.ToLongDateString());
            btnSaveAppointment.Visible = true;

        }

        /// <summary>
        /// Both panels grow to 450 while the end picker is in use; dtEndDate_ValueChanged shrinks
        /// them back to 260 and 245.
        /// </summary>
        private void dtEndDate_MouseDown(object sender, MouseEventArgs e)
        {
            pnRecurringReserve.Height = 450;
            metroPanel2.Height = 450;
        }

        private void startCalendar_DateChanged(object sender, DateRangeEventArgs e)
        {
        }

        /// <summary>
        /// Restores the panel heights after an end-date pick, then activates Outlook's explorer and
        /// focuses the start picker.
        /// </summary>
        private void dtEndDate_ValueChanged(object sender, EventArgs e)
        {
            pnRecurringReserve.Height = 260;
            metroPanel2.Height = 245;
            Globals.ThisAddin.Application.ActiveExplorer().Activate();
            dtStartDate.Focus();
        }

        /// <summary>
        /// Shows Find once the start picker closes, so slots can be searched for the new date.
        /// </summary>
        private void dtStartDate_CloseUp(object sender, EventArgs e)
        {
            pnDate.Height = 78;
            btnFindAvailableTimes.Visible = true;
            pnRecurringReserve.Height = 260;
        }

        private void dtEndDate_CloseUp(object sender, EventArgs e)
        {
            pnRecurringReserve.Height = 260;
            metroPanel2.Height = 245;
        }
        #endregion
    }
}
