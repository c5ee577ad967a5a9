using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.AppLogs;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Contexts;
using AppContext = BelraVio.OutlookConnectUp.Contexts.AppContext;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Infraestructure.AppMessages;
using BelraVio.OutlookConnectUp.Properties;
using BelraVio.OutlookConnectUp.Session;
using MetroFramework.Forms;

namespace BelraVio.OutlookConnectUp.Views
{
    /// <summary>
    /// The create mode of the reserve view: a new single reserve on the selected date or, with
    /// "Recurring reserve" checked, a new recurring reserve using the recurrence panel.
    /// </summary>
    public partial class ModifyReserve : MetroForm
    {
        private readonly bool _isCreate;
        private CheckBox chkRecurringReserve;

        #region CREATING RESERVES

        /// <summary>
        /// Constructor for a new reserve on the selected calendar date. No local item is loaded,
        /// so the date handler is blocked from looking one up.
        /// </summary>
        public ModifyReserve(DateTime selectedDate)
        {
            updatingForm = true;
            _isCreate = true;
            _blockDatevalue = true;
            InitializeComponent();
            this.Icon = Resources.BelraVioIcon;
            _appConfig = ConfigContext.ReadConfiguration();
            _context = new AppContext();
            _unSyncContext = new UnSyncContext();
            _availableTimeSlotsStart = new List<string>();
            _availableTimeSlotsEnd = new List<string>();
            _openType = OpenApponintmentTypes.Regular;

            AppointmentUtils.SetSyncState(_context);

            InitCreateForm(selectedDate);
            updatingForm = false;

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

        private void InitCreateForm(DateTime selectedDate)
        {
            lbReserveType.Text = "Create Reserve";
            Height = 750;
            CenterToScreen();

            chkRecurringReserve = new CheckBox
            {
                Name = "chkRecurringReserve",
                Text = "Recurring reserve",
                Font = new Font("Segoe UI", 11F),
                Location = new Point(68, 180),
                Size = new Size(250, 26)
            };
            chkRecurringReserve.CheckedChanged += chkRecurringReserve_CheckedChanged;
            pnReserve.Height = 215;
            pnReserve.Controls.Add(chkRecurringReserve);

            LoadRecurringOptions();
            rdbRecur1.Checked = true;
            LoadLocations();
            dtStartDate.Value = selectedDate < DateTime.Now.Date ? DateTime.Now : selectedDate;
            pnRecurringReserve.Visible = false;
            // The slots are searched first; the times and reason show once they are found.
            DisplayFields(false);
        }

        private void chkRecurringReserve_CheckedChanged(object sender, EventArgs e)
        {
            _openType = chkRecurringReserve.Checked ? OpenApponintmentTypes.Series : OpenApponintmentTypes.Regular;
            pnRecurringReserve.Visible = chkRecurringReserve.Checked;
            // A new series ends a month after its first day unless the user picks another end.
            if (chkRecurringReserve.Checked && dtEndDate.Value.Date <= dtStartDate.Value.Date)
                dtEndDate.Value = dtStartDate.Value.AddMonths(1);
        }

        /// <summary>
        /// Builds the new reserve, single or recurring, from the form and saves it on a background
        /// thread.
        /// </summary>
        private void CreateReserve()
        {
            var startTime = cbTimeFrom.Text.GetTimeValue();
            var endTime = cbTimeTo.Text.GetTimeValue();
            var start = new DateTime(dtStartDate.Value.Year, dtStartDate.Value.Month, dtStartDate.Value.Day, startTime.Item1, startTime.Item2, 0);
            var end = new DateTime(dtStartDate.Value.Year, dtStartDate.Value.Month, dtStartDate.Value.Day, endTime.Item1, endTime.Item2, 0);
            var location = SessionState.Locations.FirstOrDefault(x => x.clientID == cbLocation.SelectedValue.ToInt32());

            if (_openType == OpenApponintmentTypes.Series)
            {
                var recurAt = GetRecurAt();
                var recurOn = GetRecurOn();
                if (recurAt == null || recurOn == null)
                {
                    EventLogger.Info("Error creating recurring Periods");
                    ShowValidationError("Error creating recurring Periods");
                    btnSaveAppointment.Enabled = true;
                    btnCancel.Enabled = true;
                    return;
                }

                var seriesEnd = new DateTime(dtEndDate.Value.Year, dtEndDate.Value.Month, dtEndDate.Value.Day, endTime.Item1, endTime.Item2, 0);
                var newRrsrv = new RecurringAppointmentDto
                {
                    ClientId = cbLocation.SelectedValue.ToInt32(),
                    EmployeeId = _appConfig.EmployeeId,
                    NumberInGroup = 1,
                    Override = "",
                    Status = "Active",
                    DefaultStatusId = SessionState.GetScheduledStatus(),
                    StartTimestamp = start.ToApiDateTimeString(),
                    EndTimestamp = seriesEnd.ToApiDateTimeString(),
                    RecurEnd = seriesEnd.ToApiDateString(),
                    EndDate = seriesEnd.ToApiDateString(),
                    CalendarName = SessionState.CalendarName,
                    RecurAtObject = recurAt,
                    RecurOnObject = recurOn,
                    RecurAt = recurAt.Value,
                    RecurOn = recurOn.Value,
                    Reason = txReason.CustomText
                };

                SetMessageLabel("Creating Recurring Reserve ...");

                var worker = new BackgroundWorker();
                worker.DoWork += CreateRecurringReserveAsync;
                worker.RunWorkerCompleted += CreateRecurringReserveCompleted;
                worker.RunWorkerAsync(newRrsrv);
            }
            else
            {
                var reserve = new AppointmentRecurrentDto
                {
                    ClientMasterId = location != null ? location.clientMasterId : _appConfig.ClientMasterId,
                    ClientId = cbLocation.SelectedValue.ToInt32(),
                    EmployeeId = _appConfig.EmployeeId,
                    StartTimestamp = start.ToApiDateTimeString(),
                    EndTimestamp = end.ToApiDateTimeString(),
                    Description = txReason.CustomText,
                    CalendarName = SessionState.CalendarName
                };

                SetMessageLabel("Creating Reserve ...");

                var worker = new BackgroundWorker();
                worker.DoWork += CreateReserveAsync;
                worker.RunWorkerCompleted += CreateReserveCompleted;
                worker.RunWorkerAsync(reserve);
            }
        }

        /// <summary>
        /// Outlook events are held back while the reserve is written to the calendar, as the
        /// update paths do.
        /// </summary>
        private void CreateReserveAsync(object sender, DoWorkEventArgs e)
        {
            SessionState.PreventOutlookEventsPropagation();
            var reserve = (AppointmentRecurrentDto)e.Argument;
            _responseModifyReserve = _context.Reserves.Add(reserve);
        }

        private void CreateReserveCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SessionState.AllowOutlookEventsPropagation();
            ActivateSpiner(false);
            SetMessageLabel("");
            var succeed = _responseModifyReserve != null && _responseModifyReserve.ResponseObject != null;
            var message = succeed
                ? SucceedMessages.Reserves.CreateRegularReserve
                : (_responseModifyReserve != null && !string.IsNullOrEmpty(_responseModifyReserve.ResponseMessage)
                    ? _responseModifyReserve.ResponseMessage
                    : FailMessages.Reserves.CouldNotCreateReserve);
            ReenableOnFailure(succeed);
            ShowResponseMessage(message, succeed);
        }

        private void CreateRecurringReserveAsync(object sender, DoWorkEventArgs e)
        {
            SessionState.PreventOutlookEventsPropagation();
            var newRrsrv = (RecurringAppointmentDto)e.Argument;
            _rrsrvResponse = _context.RecurringReserves.Add(newRrsrv, false);
        }

        private void CreateRecurringReserveCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SessionState.AllowOutlookEventsPropagation();
            ActivateSpiner(false);
            SetMessageLabel();
            var succeed = _rrsrvResponse != null && _rrsrvResponse.ResponseObject != null;
            var message = succeed
                ? SucceedMessages.RecurringReserves.CreateRecurringReserve
                : (_rrsrvResponse != null && !string.IsNullOrEmpty(_rrsrvResponse.ResponseMessage)
                    ? _rrsrvResponse.ResponseMessage
                    : FailMessages.RecurringReserves.GeneralErrorCreatingRrsrv);
            ReenableOnFailure(succeed);
            ShowResponseMessage(message, succeed);
        }

        private void ReenableOnFailure(bool succeed)
        {
            if (succeed) return;
            btnSaveAppointment.Enabled = true;
            btnCancel.Enabled = true;
        }

        #endregion
    }
}
