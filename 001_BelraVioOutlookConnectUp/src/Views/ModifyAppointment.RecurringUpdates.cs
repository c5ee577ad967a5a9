/*
 * Saves edits to a recurring appointment series or to one of its occurrences, and reacts to
 * changes in the form's controls. A save reads the controls and adds the service and add-on
 * durations to the start to get an end time. It packs a DTO, which for a series includes an RRULE
 * string, and passes it to a BackgroundWorker. DoWork suspends Outlook event propagation and
 * stores the API response in a form field; the completed handler restores propagation and hands
 * the outcome to ShowResponseMessage. Control handlers share the updatingForm flag to skip events
 * raised by their own changes, and they call DisplayFields(false), which hides Save until slots
 * are found again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;
using static BelraVio.OutlookConnectUp.Dtos.Repo;
using MetroFramework;
using MetroFramework.Forms;
using AppContext = BelraVio.OutlookConnectUp.Contexts.AppContext;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Session;
using BelraVio.OutlookConnectUp.Infraestructure;
using BelraVio.OutlookConnectUp.AppLogs;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using MetroFramework.Controls;

namespace BelraVio.OutlookConnectUp.Views
{
    public partial class ModifyAppointment : MetroForm
    {
        /// <summary>
        /// Builds the RRULE and the series DTO from the form, then starts the update in the
        /// background. The start is the picked date at the time parsed from cbTime. The end time
        /// sent is that start with the total duration of the main service and every checked add-on
        /// applied. The recurrence end date comes from dtEndDate at the same clock time.
        /// </summary>
        private void UpdateRecurringAppointmentSeries()
        {
           
            // GetTimeValue splits the time text into two parts, which are passed to
            // ToRangeDateTime; its third argument is zero here and the summed service duration
            // when the sent end time is built below.
            var raptCalculatedTime = cbTime.Text.GetTimeValue();
            var raptClientSelectedStartDate = dpDate.Value.ToRangeDateTime(raptCalculatedTime.Item1, raptCalculatedTime.Item2, 0);
            var selectedServiceId = cbServices.SelectedValue.ToInt32();
            // First throws if the selected id is not in SessionState.Services, so the services
            // combo must hold a loaded service.
            var raptService = SessionState.Services.First(x => x.id == selectedServiceId);
            var raptTotalDuraion = 0;
            var raptServices = new List<ServiceWrapperDto>();
            var raptStaggeredServices = new List<ServiceWrapperDto>();
            raptServices.Add(raptService);
            // Example: a main service of 60 with add-ons of 15 and 30 gives a total of 105, which
            // is applied to the start to form EndTimestamp.
            raptTotalDuraion += raptService.serviceDetails.duration;
            // calculate Addon services.                
            foreach (ServiceWrapperDto item in clbServicesAddons.CheckedItems)
            {
               
                raptTotalDuraion += item.serviceDetails.duration;
                raptStaggeredServices.Add(item);
            }
            // dtEndDate supplies only the last date of the recurrence; no duration is added here.
            DateTime raptClientEndTime = dtEndDate.Value.ToRangeDateTime((int)raptCalculatedTime.Item1, (int)raptCalculatedTime.Item2, 0);
            var raptClientSendEndTime = raptClientSelectedStartDate.ToRangeDateTime(raptCalculatedTime.Item1, raptCalculatedTime.Item2, raptTotalDuraion);
            var ReccurAt = Cbfreq.SelectedItem.ToString();
            var ReccurOn = txtIntervel.Text;
            int intservice = cbServices.SelectedValue.ToInt32();
            int intcusto = cbClients.SelectedValue.ToInt32();
            IntervelVal = 0;
            rrule = "";
            var clientId = SessionState.AppConfig.ClientId;
            var recurrencePattern = OutlookRespositories.Outlook.Services.RecurringAppointments.GetRecurrencePattrun(clientId);
            // Convert.ToInt32 throws on an empty or non-numeric interval, so the interval box must
            // hold a whole number.
            IntervelVal = Convert.ToInt32(txtIntervel.Text);
            // Examples of the result: Day with interval 2 gives "INTERVAL=2;FREQ=DAILY". Week with
            // interval 2 and Monday and Wednesday gives "FREQ=WEEKLY;INTERVAL=2;BYDAY=MO,WE".
            // Month with interval 3, Second and Tuesday gives
            // "INTERVAL=3;FREQ=MONTHLY;BYSETPOS=2;BYDAY=TU". An interval of 1 or less adds no
            // INTERVAL part, and any other frequency text leaves rrule empty.
            if (Cbfreq.SelectedItem.ToString() == "Day")
            {
                if (IntervelVal > 1)
                {
                    rrule = "INTERVAL=" + IntervelVal + ";";
                }
                rrule += "FREQ=DAILY";
            }
            else if (Cbfreq.SelectedItem.ToString() == "Week")
            {
                loadDayofweek = "";
                rrule += "FREQ=WEEKLY";
                if (IntervelVal > 1)
                {
                    rrule = rrule + ";INTERVAL=" + IntervelVal;
                }
                // Each recognised day name in selecteddays appends its two-letter code and a
                // comma; a name that matches none of these adds nothing.
                foreach (string day in selecteddays)
                {
                    if (day == "Sunday")
                    {
                        loadDayofweek += "SU,";
                    }
                    else if (day == "Monday")
                    {
                        loadDayofweek += "MO,";
                    }
                    else if (day == "Tuesday")
                    {
                        loadDayofweek += "TU,";
                    }
                    else if (day == "Wednesday")
                    {
                        loadDayofweek += "WE,";
                    }
                    else if (day == "Thursday")
                    {
                        loadDayofweek += "TH,";
                    }
                    else if (day == "Friday")
                    {
                        loadDayofweek += "FR,";
                    }
                    else if (day == "Saturday")
                    {
                        loadDayofweek += "SA,";
                    }
                }
                // Drops the trailing comma. At least one recognised day is needed, because on an
                // empty string Remove gets a negative index and throws.
                loadDayofweek = loadDayofweek.Remove(loadDayofweek.Length - 1);
                rrule = rrule + ";BYDAY=" + loadDayofweek;
            }
            else if (Cbfreq.SelectedItem.ToString() == "Month")
            {
                BysetposVal = "";
                if (IntervelVal > 1)
                {
                    rrule = rrule + "INTERVAL=" + IntervelVal + ";";
                }
                rrule += "FREQ=MONTHLY";
                // With rdOnDay checked, the rule keeps only FREQ and INTERVAL; otherwise the
                // ordinal week and the weekday are appended as BYSETPOS and BYDAY.
                if (!rdOnDay.Checked)
                {
                    int setPos = loadOnTheDay(cbSelect.SelectedItem.ToString());
                    rrule = rrule + ";BYSETPOS=" + setPos;
                    string byDay = loadBySetPosVal(cbByWeekDay.SelectedItem.ToString());
                    BysetposVal = ";BYDAY=" + byDay;
                    rrule += BysetposVal;
                }
            }

            // The save goes ahead only when both the frequency text and the interval text are
            // non-null; the else branch logs the problem and shows an error box.
            if (ReccurAt != null && ReccurOn != null)
            {
                var app = new List<ServiceWrapperDto>();
                foreach (ServiceWrapperDto item in clbServicesAddons.CheckedItems)
                {
                    app.Add(item);
                }
                // The master's RecurringId names the series to update. Text fields left empty are
                // sent as null, and RoomId is 0 whenever the room panel is hidden. The computed
                // rrule and end date are sent alongside the raw frequency and interval text.
                var r = new RecurringAppointmentDto
                {
                    Id = this._localRaptMaster.RecurringId,
                    ClientId = cbLocation.SelectedValue.ToInt32(),
                    Cost = 0,
                    CustomerId = intcusto,
                    EmployeeId = this._appConfig.EmployeeId,
                    NumberInGroup = 1,
                    Override = "",
                    Status = "Active",
                    Body = txCustomerNotes.CustomText,
                    DefaultStatusId = this._localRaptMaster.DefaultStatusId,
                    ServicesA = new[] { (ServiceWrapperDto)cbServices.SelectedItem },
                    StartTimestamp = raptClientSelectedStartDate.ToApiDateTimeString(),
                    EndTimestamp = raptClientSendEndTime.ToApiDateTimeString(),
                    RecurEnd = raptClientEndTime.ToApiDateString(),
                    RecurAt = Cbfreq.SelectedItem.ToString(),
                    RecurOn = txtIntervel.Text,
                    RoomId = pnRoom.Visible ? cbRoom.SelectedValue.ToInt32() : 0,
                    AddonServices = app.ToArray(),
                    RecurrenceRule = rrule.ToString(),
                    EndDate = raptClientEndTime.ToApiDateString(),
                    poNumber = txtPoNumber.Text.ToString()==string.Empty?null: txtPoNumber.Text,
                    vehicleOther = txtOtherVehicle.Text.ToString() == string.Empty ? null : txtOtherVehicle.Text,
                    vin = txtVin.Text.ToString() == string.Empty ? null : txtVin.Text,
                    odometer = txtOdoMeter.Text.ToString() == string.Empty ? null : txtOdoMeter.Text,
                    dealerName = txtDealerName.Text.ToString() == string.Empty ? null : txtDealerName.Text,
                    dealerAddress = txtDealerAddress.Text.ToString() == string.Empty ? null : txtDealerAddress.Text,
                    salvageReason = txtSalvageReason.Text.ToString() == string.Empty ? null : txtSalvageReason.Text,
                    certNumber = txtCertificateNumber.Text.ToString() == string.Empty ? null : txtCertificateNumber.Text,
                };

                // The DTO is passed as the worker argument. DoWork runs off the UI thread, and
                // RunWorkerCompleted runs back on the thread that started the worker, here the
                // form's.
                var backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += UpdateRecurringAppointmentSeriesAsync;
                backgroundWorker.RunWorkerCompleted += UpdateRecurringAppointmentSeriestAsyncCompleted;
                SetMessageLabel("Creating Recurring Appointment ...", false);
                backgroundWorker.RunWorkerAsync(r);

            }
            else
            {
                EventLogger.Info("Error creating recurring Periods");
                MetroMessageBox.Show(this,"Error creating recurring Periods",AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Maps the ordinal choice to a BYSETPOS number: First through Fourth give 1 to 4. Any
        /// other text gives -1, which in an RRULE counts from the end of the set, meaning the last
        /// matching day.
        /// </summary>
        public int loadOnTheDay(string v)
        {
            if (v == "First")
            {
                return 1;
            }
            else if (v == "Second")
            {
                return 2;
            }
            else if (v == "Third")
            {
                return 3;
            }
            else if (v == "Fourth")
            {
                return 4;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Maps a weekday name to its two-letter BYDAY code; any text not matched, Sunday included,
        /// falls through to "SU".
        /// </summary>
        public string loadBySetPosVal(string v)
        {
            if (v == "Monday")
            {
                return "MO";
            }
            else if (v == "Tuesday")
            {
                return "TU";
            }
            else if (v == "Wednesday")
            {
                return "WE";
            }
            else if (v == "Thursday")
            {
                return "TH";
            }
            else if (v == "Friday")
            {
                return "FR";
            }
            else if (v == "Saturday")
            {
                return "SA";
            }
            else
            {
                return "SU";
            }
        }

        /// <summary>
        /// Worker-thread body. Outlook event propagation is switched off before the API call and
        /// switched back on only in the completed handler, so it stays off for the whole update.
        /// The response is left in _raptResponse for that handler to read.
        /// </summary>
        private void UpdateRecurringAppointmentSeriesAsync(object sender, DoWorkEventArgs e)
        {
            SessionState.PreventOutlookEventsPropagation();
            var osSerie = (RecurringAppointmentDto)e.Argument;
            _raptResponse = _context.RecurringAppointments.UpdateRaptSeries(osSerie, this._localRaptMaster, false);
        }

        /// <summary>
        /// Runs on the UI thread after DoWork. Success means the response carries an object; the
        /// message is then the fixed success text, otherwise the server's ResponseMessage. The
        /// status label and spinner are cleared before the result box appears.
        /// </summary>
        private void UpdateRecurringAppointmentSeriestAsyncCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SessionState.AllowOutlookEventsPropagation();
            var succeed = _raptResponse.ResponseObject != null;
            var message = succeed ? Infraestructure.AppMessages.SucceedMessages.RecurringAppointments.ModifyRecurringAppointmentSeries : _raptResponse.ResponseMessage;
            SetMessageLabel("", false);
            ActivateSpiner(false);
            ShowResponseMessage(message, succeed);
        }

        /// <summary>
        /// Sends changes for one occurrence rather than the whole series. The end time is the
        /// picked date and time plus the summed durations of the main service and the checked
        /// add-ons, and add-ons are sent as ids only.
        /// </summary>
        private void UpdateRecurringAppointmentOccurrence()
        {
            SetMessageLabel("Updating appointment...", false);
            var raptCalculatedTime = cbTime.Text.GetTimeValue();
            var raptClientSelectedStartDate = dpDate.Value.ToRangeDateTime(raptCalculatedTime.Item1, raptCalculatedTime.Item2, 0);
            var selectedServiceId = cbServices.SelectedValue.ToInt32();
            var raptService = SessionState.Services.First(x => x.id == selectedServiceId);
            var raptTotalDuraion = 0;
            var raptServices = new List<ServiceWrapperDto>();
            var raptStaggeredServices = new List<ServiceWrapperDto>();
            raptServices.Add(raptService);
            raptTotalDuraion += raptService.serviceDetails.duration;
            // calculate Addon services.                
            foreach (ServiceWrapperDto item in clbServicesAddons.CheckedItems)
            {
              
                raptTotalDuraion += item.serviceDetails.duration;
                raptStaggeredServices.Add(item);
            }
            DateTime raptClientEndTime =  dpDate.Value.ToRangeDateTime((int)raptCalculatedTime.Item1, (int)raptCalculatedTime.Item2, raptTotalDuraion);
            var appConfig = ConfigContext.ReadConfiguration();   
            var addonservice = new List<int>();
            foreach (ServiceWrapperDto item in clbServicesAddons.CheckedItems)
            {
                addonservice.Add(item.id);
            }

            // Id and StatusId come from the tracked occurrence, and RecurringId ties it to its
            // series. Unlike in the series DTO, empty text fields are sent here as empty strings,
            // not null.
            var osSerie = new AppointmentSingleDto
            {
                Services = new[] { cbServices.SelectedValue.ToInt32() },
                ClientId = cbLocation.SelectedValue.ToInt32(),
                CustomerId = cbClients.SelectedValue.ToInt32(),
                NumberInGroup = 1,
                Id = _localTrackedAppDetails.ApiId,
                StatusId = _localTrackedAppDetails.StatusId,
                EmployeeId = this._appConfig.EmployeeId,
                ClientMasterId = cbLocation.SelectedValue.ToInt32(),
                StartTimestamp = raptClientSelectedStartDate.ToApiDateTimeString(),
                EndTimestamp = raptClientEndTime.ToApiDateTimeString(),
                CustomerNotes = txCustomerNotes.CustomText,
                RoomId = pnRoom.Visible ? cbRoom.SelectedValue.ToInt32() : 0,
                PONumber = txtPoNumber.Text == "" ? "" : txtPoNumber.Text,
                VehicleOther = txtOtherVehicle.Text == "" ? "" : txtOtherVehicle.Text,
                VIN = txtVin.Text == "" ? "" : txtVin.Text,
                Odometer = txtOdoMeter.Text == "" ? "" : txtOdoMeter.Text,
                DealerName = txtDealerName.Text == "" ? "" : txtDealerName.Text,
                DealerAddress = txtDealerAddress.Text == "" ? "" : txtDealerAddress.Text,
                SalvageReason = txtSalvageReason.Text == "" ? "" : txtSalvageReason.Text,
                CertNumber = txtCertificateNumber.Text == "" ? "" : txtCertificateNumber.Text,
                RecurringId = _localTrackedAppDetails.RecurringApId,
                
                AddonServices = addonservice.ToArray(),
            };

            // The status text set at the top of this method stays visible until the completed
            // handler clears it.
            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += UpdateRecurringAppointmentOccurrenceAsync;
            backgroundWorker.RunWorkerCompleted += UpdateRecurringAppointmentOccurrenceCompleted;
            backgroundWorker.RunWorkerAsync(osSerie);
        }

        private void UpdateRecurringAppointmentOccurrenceAsync1(object sender, DoWorkEventArgs e)
        {
            SessionState.PreventOutlookEventsPropagation();
            var singleOSAppointment = (AppointmentSingleDto)e.Argument;
            _raptOccurrenceResponse = _context.Appointments.UpdateOccurrence(singleOSAppointment, this._localTrackedAppDetails);
        }
        /// <summary>
        /// Worker-thread body for the occurrence save. Like the series version, it holds Outlook
        /// event propagation off until the completed handler runs and leaves the result in
        /// _raptOccurrenceResponse.
        /// </summary>
        private void UpdateRecurringAppointmentOccurrenceAsync(object sender, DoWorkEventArgs e)
        {
            SessionState.PreventOutlookEventsPropagation();
            var singleOSAppointment = (AppointmentSingleDto)e.Argument;
            _raptOccurrenceResponse = _context.Appointments.UpdateOccurrence(singleOSAppointment, this._localTrackedAppDetails);
        }

        /// <summary>
        /// Handles the outcome the same way as the series completion, but uses the occurrence
        /// success text.
        /// </summary>
        private void UpdateRecurringAppointmentOccurrenceCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SessionState.AllowOutlookEventsPropagation();
            var succeed = _raptOccurrenceResponse.ResponseObject != null;
            var message = succeed ? Infraestructure.AppMessages.SucceedMessages.RecurringAppointments.ModifyRecurringAppointmentOccurrence : _raptOccurrenceResponse.ResponseMessage;
            SetMessageLabel("", false);
            ActivateSpiner(false);
            ShowResponseMessage(message, succeed);
        }

        /// <summary>
        /// OK on the prompt means save. The Save click is reused only when Save is visible, which
        /// DisplayFields allows only in the edit state; otherwise the user is asked to pick a time
        /// slot. Cancel closes the form, and any other result leaves it open.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            int result = Common.Prompt.CancelDialog("BelraVio Connect-Up for Outlook Calendar", "Do you want to save your changes?", "Save", "Don't Save", this.Height, this.Width);
            if (result == ((int)DialogResult.OK))
            {
                if (btnSaveAppointment.Visible == true)
                {
                    btnSaveAppointment_Click(sender, e);
                }
                else
                {
                    MetroMessageBox.Show(this, "Please select time slot", AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (result == ((int)DialogResult.Cancel))
                this.Close();

        }
       

        /// <summary>
        /// Switches between the slot-finding state (show false) and the edit state (show true).
        /// Save is visible exactly when Find Available Times is hidden, so the two never appear
        /// together. The recurrence panel is toggled only when a series is open.
        /// </summary>
        private void DisplayFields(bool show = true)
        {
            pnFindSlots.Visible = !show;
            btnFindAvailableTimes.Visible = !show;
            if (btnFindAvailableTimes.Visible == true)
            {
                btnSaveAppointment.Visible = false;
            }
            else
            {
                btnSaveAppointment.Visible = true;
            }
            pnAppointment.Visible = show;
            pnTime.Visible = show;
           
            if (this._openType == OpenApponintmentTypes.Series)
            {
                pnRecurringAppointments.Visible = show;
            }
        }
        /// <summary>
        /// Marshals the result box onto the UI thread with BeginInvoke. On success the form closes
        /// and the Outlook explorer is reactivated; on failure Cancel and Save are re-enabled and
        /// focus returns to the services combo. The catch covers only errors raised while queuing,
        /// because the delegate runs later, outside this try.
        /// </summary>
        private void ShowResponseMessage(string message, bool succeed)
        {
            try
            {
                this.BeginInvoke(new InvokeDelegate(() =>
                {
                    MetroMessageBox.Show(this, message, AppEnviroment.ProductName, MessageBoxButtons.OK, succeed ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
                    if (succeed)
                    {
                        this.Close();
                        Globals.ThisAddin.Application.ActiveExplorer().Activate();
                    }
                    else
                    {
                        btnCancel.Enabled = true;
                        btnSaveAppointment.Enabled = true;
                        Globals.ThisAddin.Application.ActiveExplorer().Activate();
                        cbServices.Focus();
                    }
                }));
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex); 
            }
        }
        
        /// <summary>
        /// The updatingForm flag makes the services and add-on handlers return early when
        /// LoadServices rebinds the combo, and it is cleared at the end. A new location returns the
        /// form to slot finding and reloads services and add-ons. When room sharing is "yes", the
        /// room list is also rebuilt.
        /// </summary>
        private void cbLocation_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (updatingForm) return;
            updatingForm = true;
            DisplayFields(false);
            this._timeValid = true;
            cbServices.Enabled = true;
            pnServiceAddon.Visible = false;
            dpDate.Enabled = true;
            LoadServices();
            // The add-on panel becomes visible only when the reloaded add-on list has items.
            if (clbServicesAddons.Items.Count > 0)
            {
                pnServiceAddon.Visible = true;
            }
            if (SessionState.RoomSharing == "yes")
            {   
                cbRoom.DataSource = null;
                LoadRoomsCombobox();
            } 
            // The room panel ends up shown only if the room combo holds items after loading.
            if (cbRoom.Items.Count > 0)
            {
                pnRoom.Visible = false;
                pnRoom.Visible = true;
            }
            else
            {
                pnRoom.Visible = false;
            }
            updatingForm = false;
        }

        /// <summary>
        /// Keeps only the services whose clientId equals the selected location. When none match, a
        /// single placeholder with id 0 and "No services available" is bound instead, so the combo
        /// is never empty. ValueMember and DisplayMember are set before DataSource so the binding
        /// uses them, and the value of the first bound service drives the add-on list.
        /// </summary>
        private void LoadServices()
        {
            try
            {
                var servicestodisplay = new List<ServiceWrapperDto>();
                var getservices = SessionState.Services.ToList();
              
                foreach (var item in getservices)
                {
                    if (item.serviceDetails.clientId == cbLocation.SelectedValue.ToInt32())
                    {
                       servicestodisplay.Add(item);
                    }
                }
                if (servicestodisplay.Count == 0)
                    servicestodisplay =new List<ServiceWrapperDto>(){new ServiceWrapperDto(){id = 0, title = "No services available"}};

                cbServices.ValueMember = "Id";
                cbServices.DisplayMember = "TitleDuration";
                cbServices.DataSource = servicestodisplay;
                if (servicestodisplay.Count < 1)
                {
                    LoadServiceAddons(0);
                }
                else
                { 
                    LoadServiceAddons(Convert.ToInt32(cbServices.SelectedValue));
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// A new service sends the form back to slot finding and unchecks all add-ons; for an
        /// occurrence it also calls DisableOccurrenceFields(false). The add-on panel is enabled and
        /// refilled only if the service lists assigned service ids; otherwise it is disabled and
        /// hidden. First throws when the id is absent, and the catch logs that.
        /// </summary>
        private void cbServices_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (updatingForm) return;
                updatingForm = true;
                DisplayFields(false);
                if (this._openType == OpenApponintmentTypes.Occurrence)
                {
                    DisableOccurrenceFields(false);
                }
                foreach (int idx in clbServicesAddons.CheckedIndices)
                {
                    clbServicesAddons.SetItemCheckState(idx, CheckState.Unchecked);
                }
                var serviceId = cbServices.SelectedValue.ToInt32();
                var serviceWithAddOns = false;
                ServiceWrapperDto selectedService = null;
                if (SessionState.Services != null)
                {
                    selectedService = SessionState.Services.First(x => x.id == serviceId);
                    if (selectedService != null)
                    {
                        if (selectedService.serviceDetails.assignedServiceIds != null)
                        {
                            if (selectedService.serviceDetails.assignedServiceIds.Count() > 0)
                            {
                                serviceWithAddOns = true;
                            }
                        }
                        else
                        {
                            serviceWithAddOns = false;
                        }
                    }
                    else
                    {
                        serviceWithAddOns = false;
                    }
                }
                if (serviceWithAddOns)
                {
                    clbServicesAddons.Enabled = true;
                    pnServiceAddon.Visible = true;
                    LoadServiceAddons(cbServices.SelectedValue.ToInt32());
                }
                else
                {
                    clbServicesAddons.Enabled = false;
                    pnServiceAddon.Visible = false;
                }
                // The flag is cleared before the room list loads, so events raised while cbRoom
                // reloads are not suppressed by it.
                updatingForm = false;
                                //checck for room sharing
                if (SessionState.RoomSharing == "yes")
                {
                    // With room sharing on, the room panel is shown and refilled, and an empty
                    // room list ends the handler early.
                    pnRoom.Visible = true;
                    LoadRoomsCombobox();
                    if (cbRoom.Items.Count == 0)
                    {
                        updatingForm = false;
                        return;
                    }

                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }
        
        /// <summary>
        /// A change to the add-ons changes the total duration, so Save is hidden and the form
        /// returns to slot finding. Rooms are then reloaded for the chosen add-ons after the flag
        /// is released.
        /// </summary>
        private void clbServicesAddons_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (updatingForm) return;
                updatingForm = true;
                DisplayFields(false);
                btnSaveAppointment.Visible = false;
                updatingForm = false;
                LoadRoomsComboboxByClbAddons();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }
       
        /// <summary>
        /// Sets _timeValid to false when the picked date equals the appointment's original date,
        /// and to true otherwise. The original date comes from _osAppt for a regular appointment,
        /// from the series master for a series, and from the tracked detail for an occurrence.
        /// Dates are compared as short date strings in the current culture, and an occurrence's
        /// stored Start string is compared as is. Each branch then returns the form to slot
        /// finding.
        /// </summary>
        private void dpDate_ValueChanged(object sender, EventArgs e)
        { 
            try
            {
                // The height is set before the guard, so it also applies during programmatic
                // updates.
                this.pnDate.Height = 70;
                if (updatingForm) return;
                if (this._openType == OpenApponintmentTypes.Regular)
                {
                    if (this.dpDate.Value.ToShortDateString() == this._osAppt.StartTimestamp.ToDateTime().ToShortDateString())
                    {
                        this._timeValid = false;
                    }
                    else
                    {
                        this._timeValid = true;
                    }
                    DisplayFields(false);
                }
                else if (this._openType == OpenApponintmentTypes.Series)
                {
                    if (this.dpDate.Value.ToShortDateString() == this._localRaptMaster.Start.ToShortDateString())
                    {
                        this._timeValid = false;
                    }
                    else
                    {
                        this._timeValid = true;
                    }
                    DisplayFields(false);
                }
                else if (this._openType == OpenApponintmentTypes.Occurrence)
                {
                    if (this.dpDate.Value.ToShortDateString() == this._localRaptDetail.Start)
                    {
                        this._timeValid = false;
                    }
                    else
                    {
                        this._timeValid = true;
                    }
                    DisplayFields(false);
                }

                // Sends a Tab keystroke, which moves focus on from the date picker after a date is
                // chosen.
                System.Windows.Forms.SendKeys.Send("\t");
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }
    }
}
