/*
 * Saves the appointment that the modify form is editing. The Save button checks sync state,
 * required custom fields and the chosen client, service, time and room, builds the start time,
 * runs the date validator for the open type (series, occurrence or regular) and then calls the
 * matching update method. Several constructors skip the interactive form and start a
 * BackgroundWorker at once; its DoWork handler writes a result field that the Completed handler
 * reads on the UI thread. Each custom field's panel and label are found by prefixing its FieldName
 * with "pn" or "lb", and the spinner and message label are updated through BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Contexts;
using AppContext = BelraVio.OutlookConnectUp.Contexts.AppContext;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Infraestructure.AppMessages;
using BelraVio.OutlookConnectUp.AppLogs;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Properties;
using Newtonsoft.Json;
using BelraVio.OutlookConnectUp.Session;
using BelraVio.OutlookConnectUp.Infraestructure.AppDialogs;
using BelraVio.OutlookConnectUp.Common.Enums;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;
using Newtonsoft.Json.Linq;

namespace BelraVio.OutlookConnectUp.Views
{
    public partial class ModifyAppointment : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// DoWork handler that runs on a worker thread. It unpacks a two-item List&lt;object&gt;
        /// argument, with the DTO at index 0 and the Outlook AppointmentItem at index 1, and stores
        /// the repository's answer in _responsesetToUnprivate, which
        /// SetToUnprivateAppointmentCompleted reads afterwards.
        /// </summary>
        private void SetToUnprivateAppointmentAsync(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The casts throw if the argument is not a list of exactly that shape, and they sit
            // outside the try block below.
            var args = (List<object>)e.Argument;
            var saveAppt = (AppointmentSingleDto)args[0];
            var outlookItem = (AppointmentItem)args[1];

            try
            {
                _responsesetToUnprivate = _context.PrivateAppointments.SetToUnPrivateAppointment(saveAppt, outlookItem);
            }
            catch (System.Exception ex)
            {
                EventLogger.Error("Error updating appointment.", ex);
                // Null is the failure marker: the completed handler treats any non-null response
                // as success.
                _responsesetToUnprivate = null;
            }
        }

        /// <summary>
        /// Runs after the worker finishes, raised back on the thread that started it, so it shows a
        /// message box and touches controls directly.
        /// </summary>
        private void SetToUnprivateAppointmentCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            var showMessageSuccess = _responsesetToUnprivate != null;
            var messageSave = showMessageSuccess ? "Successfully updated Appointment" : "Error updating Appointment";
            MetroFramework.MetroMessageBox.Show(this, messageSave, AppEnviroment.ProductName, MessageBoxButtons.OK, showMessageSuccess ? MessageBoxIcon.Information : MessageBoxIcon.Error);
            GC.Collect();

            // The message label is cleared and the spinner stopped whether the update worked or
            // not.
            SetMessageLabel("", false);
            ActivateSpiner(false);
            if (showMessageSuccess)
            {
                // Disposal is queued with BeginInvoke, so the form is torn down only after this
                // event handler has returned; on failure the form stays open.
                BeginInvoke(new InvokeDelegate(Dispose));
            }
        }
        
        /// <summary>
        /// Save button handler. Checks run in this order: no background sync, ValidateForm passes,
        /// a client and a service are chosen, a real time slot is picked, the room panel is shown
        /// when room sharing is on, then the date checks for the open type. Only when all of them
        /// pass does ProceedToSaveAppointment run. Rejections after the buttons are disabled
        /// re-enable Save and Cancel so the user can correct the form and retry.
        /// </summary>
        private void btnSaveAppointment_Click(object sender, EventArgs e)
        {
            try
            {
                // The sync state is compared through its string name, so this check depends on the
                // enum member being named Syncing.
                var state = SessionState.SyncState.ToString();
                if (state == "Syncing")
                {
                    Prompt.BlueShowDialog("Background sync is in progress. Please wait until the sync is complete to perform updates. You can click the Sync button in the BelraVio Outlook menu to see the sync status.", "BelraVio Connect-Up for Outlook Calendar", "Ok", 200, Width);
                }
                else
                {
                    // ValidateForm reloads the tracked field settings and highlights the label of
                    // each empty required field; false stops the save before anything is disabled.
                    if (ValidateForm())
                    {
                        // Disabling Save, Cancel and the cancel link here keeps a second click
                        // from starting another save while this one runs.
                        btnSaveAppointment.Enabled = false;
                        lnkCancelAppointment.Enabled = false;
                        btnCancel.Enabled = false;

                        ActivateSpiner(true);

                        try
                        {
                            // A selected value that converts to 0 or less in either combo box
                            // counts as no selection and shows the select-a-service message.
                            if (cbClients.SelectedValue.ToInt32() > 0 && cbServices.SelectedValue.ToInt32() > 0)
                            {
                                // The time combo can hold the NoAvailableSlotsMessage text instead
                                // of a time; it is caught here, before GetTimeValue would try to
                                // parse it.
                                if (cbTime.Text == NoAvailableSlotsMessage)
                                {
                                    ShowValidationError(Dialogs.Appointments.SelectValidTimeSlot);
                                    ActivateSpiner(false);
                                    btnSaveAppointment.Enabled = true;
                                    btnCancel.Enabled = true;
                                    return;
                                }

                                // With room sharing set to "yes", the save is blocked while the
                                // room panel is hidden.
                                if (SessionState.RoomSharing == "yes" && !pnRoom.Visible)
                                {
                                    MetroFramework.MetroMessageBox.Show(this, "Room selection is required.", AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    ActivateSpiner(false);
                                    btnSaveAppointment.Enabled = true;
                                    btnCancel.Enabled = true;
                                    lnkCancelAppointment.Enabled = true;
                                    return;
                                }
                                // One timestamp is taken up front, so every date check in this
                                // save compares against the same moment.
                                var currentMoment = DateTime.Now;

                                var date = dpDate.Value;
                                // GetTimeValue yields an (hour, minute) pair. The start is built
                                // from the picker's calendar day with that hour and minute and
                                // zero seconds, dropping the picker's own time of day. For
                                // example, a picker value at 09:12 with the pair (14, 30) gives
                                // that day at 14:30:00.
                                var timeValue = cbTime.SelectedItem.ToString().GetTimeValue();
                                var startDateTime = new DateTime(date.Year, date.Month, date.Day, timeValue.Item1, timeValue.Item2, 0);

                                // Each validator returns an empty string when nothing is wrong,
                                // and otherwise the text to show the user.
                                if (_openType == OpenApponintmentTypes.Series)
                                {
                                    var message = ValidateSeries(startDateTime, dtEndDate.Value, currentMoment);
                                    if (string.IsNullOrEmpty(message))
                                    {
                                        ProceedToSaveAppointment();
                                    }
                                    else
                                    {
                                        ShowValidationError(message);
                                        btnSaveAppointment.Enabled = true;
                                        btnCancel.Enabled = true;
                                    }
                                }
                                else if (_openType == OpenApponintmentTypes.Occurrence)
                                {
                                    var message = ValidateOccurrence(startDateTime, currentMoment);
                                    if (string.IsNullOrEmpty(message))
                                    {
                                        ProceedToSaveAppointment();
                                    }
                                    else
                                    {
                                        ShowValidationError(message);
                                        btnSaveAppointment.Enabled = true;
                                        btnCancel.Enabled = true;
                                        lnkCancelAppointment.Enabled = true;
                                    }
                                }
                                else
                                {
                                    var message = ValidateRegularAppointment(startDateTime, currentMoment);
                                    if (string.IsNullOrEmpty(message))
                                    {
                                        ProceedToSaveAppointment();
                                    }
                                    else
                                    {
                                        ShowValidationError(message);
                                        btnSaveAppointment.Enabled = true;
                                        btnCancel.Enabled = true;
                                        lnkCancelAppointment.Enabled = true;
                                    }
                                }

                            }
                            else
                            {
                                ShowValidationError(Dialogs.Appointments.SelectValidService);
                                btnSaveAppointment.Enabled = true;
                                btnCancel.Enabled = true;
                                lnkCancelAppointment.Enabled = true;
                            }
                        }
                        catch (Exception x)
                        {
                            // An exception anywhere in the checks or in the save dispatch ends
                            // here: the spinner is stopped, the error is logged and reported, and
                            // the buttons are re-enabled.
                            ActivateSpiner(false);
                            EventLogger.Error(FailMessages.Appointments.CouldNotSaveAppointment, x);
                            ErrorSavingAppointment();
                            btnSaveAppointment.Enabled = true;
                            btnCancel.Enabled = true;
                            lnkCancelAppointment.Enabled = true;
                        }
                    }
                    else
                    {
                        // Save and Cancel were not disabled on this path, so only the cancel link
                        // is re-enabled before the error prompt.
                        lnkCancelAppointment.Enabled = true;
                        bool isitError = Prompt.errorForm("There are errors in the form", "Ok", Width);
                    }
                }
            }
            catch (Exception ex)
            {
                // The outer catch covers the sync check and the form validation; errors here are
                // only logged, with no message to the user.
                ErrorLog.LogTheError(ex);
            }
            
        }

        /// <summary>
        /// Undoes SetErrorLabel by returning the label to the system window background and the
        /// normal text color.
        /// </summary>
        private static void RestoreErrorLabel(Control labelControl)
        {
            labelControl.BackColor = SystemColors.Window;
            labelControl.ForeColor = SystemColors.ControlText;
        }
        /// <summary>
        /// Highlights a field label as invalid. On first load it does nothing, so the initial
        /// ValidateForm(true) can compute validity without coloring fields before the user has
        /// edited anything.
        /// </summary>
        private static void SetErrorLabel(Control labelControl, bool isFirstLoad)
        {
            if (!isFirstLoad)
            {
                labelControl.BackColor = Color.FromArgb(0, 174, 219); //color of the label
                labelControl.ForeColor = Color.FloralWhite;
            }
        }

        /// <summary>
        /// Depth-first search by control Name. Each child is compared, then its whole subtree is
        /// searched before the next sibling, so the first match in that order wins. The starting
        /// control itself is not compared, and null means no descendant has that name.
        /// </summary>
        private Control FindControlRecursive(Control control, string id)
        {
            foreach (Control c in control.Controls)
            {
                if (c.Name == id) return c;

                var found = FindControlRecursive(c, id);
                if (found != null) return found;
            }

            return null;
        }
        
        /// <summary>
        /// Rebuilds _formControls from scratch with the controls exactly three levels below
        /// pnappointmentfields, that is, the children of the children of each field panel; controls
        /// at other depths are not included. An exception is logged and leaves the list filled only
        /// as far as it got.
        /// </summary>
        private void GetControlList()
        {
            try
            {
                _formControls = new List<Control>();

                var gatherControl = pnappointmentfields.Controls.Cast<Control>().ToList();
                foreach (Control c in gatherControl)
                {
                    var Control1 = c.Controls.Cast<Control>().ToList();

                    foreach (Control c1 in Control1)
                    {
                        var Control2 = c1.Controls.Cast<Control>().ToList();
                        foreach (Control c2 in Control2)
                        {
                            _formControls.Add(c2);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
            }
        }

        /// <summary>
        /// Lays out the non-hidden custom-field panels in two columns. Fields are sorted by
        /// SortOrder, and each shown panel gets a child index and tab index equal to its position
        /// less the hidden fields before it. Panels alternate between the left and right column,
        /// moving down one row after each right-hand panel. The method reads _appointmentFields, so
        /// that field has to be filled beforehand.
        /// </summary>
        private void OrderControls()
        {
            try
            {
                // LogPixels is the user's display DPI setting; 96 corresponds to 100% scaling and
                // is also the default passed in when the value is absent.
                var LogPixels = (int)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Control Panel\Desktop", "LogPixels", 96);
                // Equals 1 only at exactly 96 DPI. For example, 120 DPI gives 0.8, which selects
                // the larger offsets below.
                var ScreenScalingFactor = 96.0f / LogPixels;

                // A copy is sorted, so the order of _appointmentFields itself is left unchanged.
                var appointmentFields = _appointmentFields.ToList();

                appointmentFields.Sort((c1, c2) => c1.SortOrder.CompareTo(c2.SortOrder));

                var pnlControlList = pnappointmentfields.Controls.Cast<Control>().ToList();
                var lineNumber = 0;

                // Counts the hidden fields seen so far, so that later panels move up to close the
                // gaps they leave.
                var ignored = 0;
                // currentPanelLeft is used as the x of the left column and currentPanelTop as the
                // x of the right column; row is the y of the current row, and n and m flag which
                // column the next panel goes to.
                var currentPanelLeft = 64;
                var currentPanelTop = 388;
                
                var defaultControlHeight = 80;
                var row = 15;
                var n = 1;
                var m = 0;

                // The 96 DPI branch repeats the starting values above; only the other branch
                // changes them, to x positions 85 and 490 and a first row at 19.
                if (ScreenScalingFactor == 1)
                {
                    currentPanelLeft = 64;
                    currentPanelTop = 388;
                    defaultControlHeight = 80;
                    row = 15;
                    n = 1;
                    m = 0;
                }
                else
                {
                    currentPanelLeft = 85;
                    currentPanelTop = 490;
                    defaultControlHeight = 80;
                    row = 19;
                    n = 1;
                    m = 0;
                }

                foreach (var appointmentField in appointmentFields)
                {
                    // For example, the field vin maps to the panel pnvin.
                    var panelName = $"{"pn"}{appointmentField.FieldName}";

                    // A field without a matching panel is skipped without being counted as
                    // ignored, but it still occupies a position in the sorted list that lineNumber
                    // uses below.
                    var control = pnlControlList.FirstOrDefault(x => x.Name == panelName);
                    if (control == null)
                        continue;

                    if (appointmentField.AdminCreateAppointment == "hidden")
                    {
                        ignored++;
                        continue;
                    }

                    // Example: for sorted fields A, B (hidden) and C, A gets index 0, B raises
                    // ignored to 1, and C has list index 2 and gets 2 - 1 = 1.
                    lineNumber = appointmentFields.IndexOf(appointmentField);
                    pnappointmentfields.Controls.SetChildIndex(control, lineNumber - ignored);
                    pnappointmentfields.Controls[control.Name].TabIndex = lineNumber - ignored;

                    // For viewOnly fields the panel's second child is disabled, the same child
                    // whose Text ValidateForm checks.
                    if (appointmentField.AdminCreateAppointment == "viewOnly")
                    {
                        var panelControls = control.Controls.Cast<Control>().ToList(); 
                        panelControls[1].Enabled = false;
                    }

                    // Example at 96 DPI: the first panel goes to (64,15), the second to (388,15),
                    // the third to (64,95) and the fourth to (388,95).
                    if (n == 1)
                    {
                        control.Location = new Point(currentPanelLeft, row);
                        n = 0;
                        m = 1;
                    }
                    else if (m == 1)
                    {
                        control.Location = new Point(currentPanelTop, row);
                        n = 1;
                        m = 0;
                        // The row advances only after a right-column panel, by 80 pixels in both
                        // layouts.
                        row = row + defaultControlHeight;
                    }
                }
                // Tab order for the whole form is then passed to TabOrderManager with the
                // AcrossFirst scheme, after all panels are in their final positions.
                var tabManager = new TabOrderManager(this);
                tabManager.SetTabOrder(TabOrderManager.TabScheme.AcrossFirst);
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Checks eight fixed text fields that each have their own panel and label. For a tracked
        /// field with one of those names, an empty input in a visible panel marked required
        /// highlights its label and makes the result false, while an input with text restores its
        /// label. Fields with other names are not checked. The field list is reloaded from the
        /// database on each call and kept in _appointmentFields, the same field OrderControls
        /// reads.
        /// </summary>
        private bool ValidateForm(bool isFirstLoad = false)
        {
            bool valid = true;

            try
            {
                _appointmentFields = DbRepositories.Db.Tables.TrackedAppointmentFieldSet.GetAll();
                var gatherControl = pnappointmentfields.Controls.Cast<Control>().ToList();

                foreach (var appointmentField in _appointmentFields)
                {
                    var labelName = $"{"lb"}{appointmentField.FieldName}";
                    var panelName = $"{"pn"}{appointmentField.FieldName}";

                    if (appointmentField.FieldName == "poNumber")
                    {
                        var PanelControl1 = pnpoNumber.Controls.Cast<Control>().ToList();

                        // Only an exactly empty string counts as missing, so whitespace passes.
                        // Index 1 assumes the label is the panel's first child and the input its
                        // second.
                        if (PanelControl1[1].Text == "")
                        {
                            if (pnpoNumber.Visible)
                            {
                                if (appointmentField.AdminCreateAppointment == "required")
                                {
                                    var controls = labelName.Cast<Control>();

                                    SetErrorLabel(lbpoNumber, isFirstLoad);

                                    valid = false;
                                }
                            }

                            // continue skips the remaining name checks, none of which can match
                            // this field.
                            continue;
                        }
                        else
                        {
                            // Restoring on non-empty text clears a highlight left by an earlier
                            // failed save.
                            RestoreErrorLabel(lbpoNumber);
                        }
                    }

                    if (appointmentField.FieldName == "vehicleOther")
                    {
                        var PanelControl1 = pnvehicleOther.Controls.Cast<Control>().ToList();

                        if (PanelControl1[1].Text == "")
                        {
                            if (pnvehicleOther.Visible)
                            {
                                if (appointmentField.AdminCreateAppointment == "required")
                                {
                                    
                                    var control = new Label();
                                    control.Name = labelName;


                                    SetErrorLabel(lbvehicleOther, isFirstLoad);

                                    valid = false;
                                }
                            }
                            continue;

                        }
                        else
                        {
                            RestoreErrorLabel(lbvehicleOther);
                        }
                    }

                    if (appointmentField.FieldName == "vin")
                    {
                        var PanelControl1 = pnvin.Controls.Cast<Control>().ToList();

                        if (PanelControl1[1].Text == "")
                        {
                            if (pnvin.Visible)
                            {
                                if (appointmentField.AdminCreateAppointment == "required")
                                {
                                    var control = new Label();
                                    control.Name = labelName;

                                    SetErrorLabel(lbvin, isFirstLoad);

                                    valid = false;
                                }
                            }
                            continue;
                        }
                        else
                        {
                            RestoreErrorLabel(lbvin);
                        }
                    }

                    if (appointmentField.FieldName == "odometer")
                    {
                        var PanelControl1 = pnodometer.Controls.Cast<Control>().ToList();

                        if (PanelControl1[1].Text == "")
                        {
                            if (pnodometer.Visible)
                            {
                                if (appointmentField.AdminCreateAppointment == "required")
                                {
                                    var control = new Label();
                                    control.Name = labelName;

                                    SetErrorLabel(lbodometer, isFirstLoad);

                                    valid = false;
                                }
                            }
                            continue;
                        }
                        else
                        {
                            RestoreErrorLabel(lbodometer);
                        }
                    }

                    if (appointmentField.FieldName == "dealerName")
                    {
                        var PanelControl1 = pndealerName.Controls.Cast<Control>().ToList();

                        if (PanelControl1[1].Text == "")
                        {
                            if (pndealerName.Visible)
                            {
                                if (appointmentField.AdminCreateAppointment == "required")
                                {
                                    var control = new Label();
                                    control.Name = labelName;


                                    SetErrorLabel(lbdealerName, isFirstLoad);

                                    valid = false;
                                }
                            }

                            continue;

                        }
                        else
                        {
                            RestoreErrorLabel(lbdealerName);
                        }
                    }

                    if (appointmentField.FieldName == "dealerAddress")
                    {
                        var PanelControl1 = pndealerAddress.Controls.Cast<Control>().ToList();

                        if (PanelControl1[1].Text == "")
                        {
                            if (pndealerAddress.Visible)
                            {
                                if (appointmentField.AdminCreateAppointment == "required")
                                {
                                    var control = new Label();
                                    control.Name = labelName;
                                    
                                    SetErrorLabel(lbdealerAddress, isFirstLoad);

                                    valid = false;
                                }
                            }
                            continue;
                        }
                        else
                        {
                            RestoreErrorLabel(lbdealerAddress);
                        }
                    }

                    if (appointmentField.FieldName == "salvageReason")
                    {
                        var PanelControl1 = pnsalvageReason.Controls.Cast<Control>().ToList();

                        if (PanelControl1[1].Text == "")
                        {
                            if (pnsalvageReason.Visible)
                            {
                                if (appointmentField.AdminCreateAppointment == "required")
                                {
                                    var control = new Label();
                                    control.Name = labelName;

                                    SetErrorLabel(lbsalvageReason, isFirstLoad);

                                    valid = false;
                                }
                            }

                            continue;

                        }
                        else
                        {
                            RestoreErrorLabel(lbsalvageReason);
                        }
                    }

                    if (appointmentField.FieldName == "certNumber")
                    {
                        var PanelControl1 = pncertNumber.Controls.Cast<Control>().ToList();

                        if (PanelControl1[1].Text == "")
                        {
                            if (pncertNumber.Visible)
                            {
                                if (appointmentField.AdminCreateAppointment == "required")
                                {
                                    var control = new Label();
                                    control.Name = labelName;

                                    SetErrorLabel(lbcertNumber, isFirstLoad);
                                        
                                    valid = false;
                                }
                            }
                            continue;

                        }
                        else
                        {
                            RestoreErrorLabel(lbcertNumber);
                        }
                    }
                }                        
            }
            catch (System.Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }

            // If an exception was logged above, this returns whatever valid held at that point,
            // which is true if no field had failed yet.
            return valid;

        }
        
        /// <summary>
        /// Returns an empty string only when the start lies strictly after moment; an equal time
        /// counts as past. Example: with moment 10:00:20, a 10:00 slot fails and a 10:15 slot
        /// passes.
        /// </summary>
        private string ValidateRegularAppointment(DateTime startDateTime, DateTime moment)
        {
            var validationMessage = new StringBuilder();

            try
            {
                if (startDateTime <= moment)
                {
                    validationMessage.Append(Dialogs.Appointments.ValidateStarDateAndThisMoment);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }

            return validationMessage.ToString();
        }

        /// <summary>
        /// Also looks up the series master by the tracked OutlookId and rejects a start whose
        /// calendar day falls before the master's start day, ignoring the time of day. Both
        /// messages can come back together, the second after a newline. There is no try block, so a
        /// lookup failure goes to the caller's catch.
        /// </summary>
        private string ValidateOccurrence(DateTime startDateTime, DateTime moment)
        {
            var master = _context.RecurringAppointments.GetMasterItem(_localTrackedAppDetails.OutlookId);

            var validationMessage = new StringBuilder();
            if (startDateTime <= moment)
            {
                validationMessage.Append(Dialogs.Appointments.ValidateStarDateAndThisMoment);
            }

            if (startDateTime.Date < master.Start.Date)
            {
                validationMessage.Append("\n" + Dialogs.RecurringReserves.ValidateStartDateMasterStartDate);
            }

            return validationMessage.ToString();
        }

        private string ValidateSeries(DateTime startDateTime, DateTime endDate, DateTime moment)
        {
            var validationMessage = new StringBuilder();
            // Only calendar days are compared here. The end date must be after today, after the
            // start's day and before the upper bound of SessionState.RecurringDateRange. Each
            // failure adds a line, so any non-empty result starts with a newline.
            if (endDate.Date <= moment.Date)
            {
                validationMessage.Append("\n" + Dialogs.RecurringAppointments.ValidateEndDateAndThisMoment);
            }

            // Example: an end date on the same day as the start fails this check, even if the
            // start time is early in the day.
            if (endDate.Date <= startDateTime.Date)
            {
                validationMessage.Append("\n" + Dialogs.RecurringAppointments.ValidateStartAndEndDate);
            }

            // An end date equal to Item2 fails as well, since the comparison is inclusive.
            if (SessionState.RecurringDateRange.Item2 <= endDate.Date)
            {
                validationMessage.Append("\n" + Dialogs.RecurringAppointments.RaptDurationError);
            }

            return validationMessage.ToString();
        }

        /// <summary>
        /// Calls the update method for the open type. A regular appointment goes to
        /// UpdatePrivateAppointment when the private checkbox is checked and to
        /// UpdateRegularAppointment otherwise. No validation happens here, so callers run the
        /// matching validator first.
        /// </summary>
        private void ProceedToSaveAppointment()
        {
            bool value = true;
            if (_openType == OpenApponintmentTypes.Series)
            {

                UpdateRecurringAppointmentSeries();
            }

            else if (_openType == OpenApponintmentTypes.Occurrence)
            {
                UpdateRecurringAppointmentOccurrence();
            }

            else
            {
                
                var privateAppointment = chkPrivateAppointment.Checked;


                if (privateAppointment == false)
                    UpdateRegularAppointment();
                else
                {
                    if (privateAppointment == value)
                        UpdatePrivateAppointment();
                }
            }
        }

        /// <summary>
        /// Stops the spinner itself, so callers showing a validation error do not have to. After
        /// the message box, Outlook's active explorer is activated and focus moves to the customer
        /// notes box.
        /// </summary>
        private void ShowValidationError(string errorMessage = "Please select client, service and time slot")
        {
            ActivateSpiner(false);

            MetroFramework.MetroMessageBox.Show(this, errorMessage, AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            Globals.ThisAddin.Application.ActiveExplorer().Activate();
            txCustomerNotes.Focus();
        }
        
        /// <summary>
        /// Re-reads the sync state first, so the button hides once appointments are no longer
        /// offline and the offline message shows only while they still are.
        /// </summary>
        private void btnOfflineMode_Click(object sender, EventArgs e)
        {
            AppointmentUtils.SetSyncState(_context);

            if (SessionState.AppointmentsState == SyncResourcesStates.Offline)
            {
                MetroFramework.MetroMessageBox.Show(this, FailMessages.Outlook.OfflineModeMessage, AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                btnOfflineMode.Hide();
            }
        }

        /// <summary>
        /// Can be called from a worker thread, because the update is queued onto the label's UI
        /// thread. The label shows when the message is non-empty or show is true, so a bare
        /// SetMessageLabel() hides it.
        /// </summary>
        private void SetMessageLabel(string message = "", bool show = false)
        {
            try
            {
                lbMessage.BeginInvoke(new InvokeDelegate(() =>
                {
                    lbMessage.Visible = !string.IsNullOrEmpty(message) || show;
                    lbMessage.Text = message;
                }));
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
            }
        }

        /// <summary>
        /// Uses BeginInvoke like SetMessageLabel but has no try block, so an error from BeginInvoke
        /// reaches the caller.
        /// </summary>
        private void ActivateSpiner(bool activate)
        {
            mSpiner.BeginInvoke(new InvokeDelegate(() =>
            {
                mSpiner.Spinning = activate;
                mSpiner.Visible = activate;
            }));
        }
        
        /// <summary>
        /// Interactive constructor. It reads the configuration, shows the offline button with its
        /// tooltip while appointments are offline, and then builds the form. Only Series uses
        /// InitializeSeriesForm; every other open type goes through InitializeOccurrenceForm.
        /// </summary>
        public ModifyAppointment(MockAppointmentItem outlookItem, OpenApponintmentTypes openType)
        {
            _context = new AppContext();
            _availableTimeSlots = new List<string>();
            _appConfig = ConfigContext.ReadConfiguration();
            _openType = openType;
            _mockAppointment = outlookItem;
            InitializeComponent();
            Icon = Resources.BelraVioIcon;

            // updatingForm is raised before any loading starts; InitializeOccurrenceForm clears it
            // when it is done.
            updatingForm = true;

            if (SessionState.AppointmentsState == SyncResourcesStates.Offline)
            {
                ToolTip tt = new ToolTip();
                tt.SetToolTip(btnOfflineMode, FailMessages.Outlook.OfflineModeMessage);
                btnOfflineMode.Visible = true;
            }
            else
            {
                btnOfflineMode.Visible = false;
            }

            if (_openType == OpenApponintmentTypes.Series)
            {
                InitializeSeriesForm();
            }
            else
            {
                InitializeOccurrenceForm();
            }
        }


        /// <summary>
        /// Non-interactive save of a regular appointment. The DTO is passed to
        /// UpdateAppointmentAsync1 as the worker argument, and the Outlook item is kept in
        /// _outlookItem. This constructor does not show the form.
        /// </summary>
        public ModifyAppointment(int saveAppt, AppointmentSingleDto _saveAppt, AppointmentItem _outlookItem)
        {
            InitializeComponent();
            
            _context = new AppContext();
            // This constructor saves without showing the form: it starts the spinner and hands the
            // DTO to a background worker straight away. The spinner's BeginInvoke needs a window
            // handle, which a form that is never shown has only once it is created here.
            CreateHandle();
            ActivateSpiner(true);
            this.saveAppt = saveAppt;
            this._saveAppt = _saveAppt;
            this._outlookItem = _outlookItem;

            System.ComponentModel.BackgroundWorker _bgw = new System.ComponentModel.BackgroundWorker();

            _bgw.DoWork += new System.ComponentModel.DoWorkEventHandler(this.UpdateAppointmentAsync1);
            _bgw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.UpdateAppointmentCompleted);

            var args = new List<object> { _saveAppt, _outlookItem };

            // The worker starts before the constructor returns, with only the DTO as its argument.
            _bgw.RunWorkerAsync(_saveAppt);
        }

        /// <summary>
        /// Non-interactive save for an item passed as a MockAppointmentItem. If the database holds
        /// a RaptDetail record for it, its add-on services are attached and the occurrence update
        /// worker runs; without one it falls back to the same regular save as the constructor
        /// above.
        /// </summary>
        public ModifyAppointment(int saveAppt, AppointmentSingleDto _saveAppt, MockAppointmentItem _outlookAppointment)
        {
            InitializeComponent();

            _context = new AppContext();
            CreateHandle();
            ActivateSpiner(true);
            this.saveAppt = saveAppt;
            this._saveAppt = _saveAppt;
            this.outlookAppointment = _outlookAppointment;
            // The update worker reads the Outlook item from _outlookItem.
            this._outlookItem = OutlookRespositories.Outlook.Services.Appointments.GetItem(_outlookAppointment.EntryId);

            _localRaptDetail = DbRepositories.Db.Tables.RaptDetail.GetItem(outlookAppointment);
            if (_localRaptDetail == null)
            {
                saveNormalAppointment(saveAppt, _saveAppt, _outlookAppointment);
                return;
            }

            // Add-on services are read by the detail's APId and copied onto its
            // TrackedAddonServices collection, keeping only ServiceId and TrackedAppointmentId.
            var results = DbRepositories.Db.Tables.TrackedAddonServices.GetAddonServices(_localRaptDetail.APId);

            foreach (var x in results)
            {
                _localRaptDetail.TrackedAddonServices.Add(new TrackedAddonService
                {
                    ServiceId = x.ServiceId,
                    TrackedAppointmentId = x.TrackedAppointmentId
                });
            }

            System.ComponentModel.BackgroundWorker _bgw = new System.ComponentModel.BackgroundWorker();

            _bgw.DoWork += new System.ComponentModel.DoWorkEventHandler(this.UpdateRecurringAppointmentOccurrenceAsync1);
            _bgw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.UpdateRecurringAppointmentOccurrenceCompleted);
            // The DTO is the worker argument; the detail with its add-on services is read from
            // _localRaptDetail.
            _bgw.RunWorkerAsync(_saveAppt);
            
        }

        /// <summary>
        /// Stores the value and calls Close straight away, without InitializeComponent.
        /// </summary>
        public ModifyAppointment(int closeform)
        {
            this.closeform = closeform;
            Close();
        }


        /// <summary>
        /// Starts the same worker and completion pair as the first background constructor; the
        /// Outlook item it uses is already in _outlookItem from the calling constructor.
        /// </summary>
        private void saveNormalAppointment(int saveAppt, AppointmentSingleDto _saveAppt, MockAppointmentItem _outlookAppointment)
        {
            System.ComponentModel.BackgroundWorker _bgw = new System.ComponentModel.BackgroundWorker();

            _bgw.DoWork += new System.ComponentModel.DoWorkEventHandler(this.UpdateAppointmentAsync1);
            _bgw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.UpdateAppointmentCompleted);

            _bgw.RunWorkerAsync(_saveAppt);
        }

        /// <summary>
        /// Repeats the Save button's date checks and save without its form and selection checks.
        /// Only Occurrence gets its own validator; every other open type, Series included, uses the
        /// regular start-after-now check. cbTime must hold a parsable slot, because nothing here
        /// catches a parse failure.
        /// </summary>
        private void savedetails()
        {

            var currentMoment = DateTime.Now;

            var date = dpDate.Value;
            var timeValue = cbTime.SelectedItem.ToString().GetTimeValue();
            var startDateTime = new DateTime(date.Year, date.Month, date.Day, timeValue.Item1, timeValue.Item2, 0);

            
            if (_openType == OpenApponintmentTypes.Occurrence)
            {
                var message = ValidateOccurrence(startDateTime, currentMoment);
                if (string.IsNullOrEmpty(message))
                {
                    ProceedToSaveAppointment();
                }
                else
                {
                    ShowValidationError(message);
                    btnSaveAppointment.Enabled = true;
                    btnCancel.Enabled = true;
                }
            }
            else
            {
                var message = ValidateRegularAppointment(startDateTime, currentMoment);
                if (string.IsNullOrEmpty(message))
                {
                    ProceedToSaveAppointment();
                }
                else
                {
                    ShowValidationError(message);
                    btnSaveAppointment.Enabled = true;
                    btnCancel.Enabled = true;
                }
            }
        }



        /// <summary>
        /// Runs the loaders in a fixed order: locations, services and customers, recurrence options
        /// and occurrence settings, then the field list, the layout and the control list.
        /// ValidateForm(true) runs last to reload the field rules without highlighting labels, and
        /// only then is updatingForm cleared.
        /// </summary>
        private void InitializeOccurrenceForm()
        {
            updatingForm = true;
            InitModifyOccurrenceForm();
            btnModify.Visible = false;

            LoadLocations();
            LoadServicesCustomers();
            LoadRecurringOptions();
            LoadRecurringAppointmentOccurrenceSettings();
            LoadAppointmentfields();
            OrderControls();
            GetControlList();

            ValidateForm(true);
            updatingForm = false;

            // The header text is the same either way; this setting only decides whether the cancel
            // link is shown.
            if (SessionState.CancelApt == CancelAppointment.CancelAppointment)
            {
                lnkCancelAppointment.Visible = true;
                lbHeader.Text = "Appointment Details";
            }
            else
            {
                lnkCancelAppointment.Visible = false;
                lbHeader.Text = "Appointment Details";
            }
        }
    }
}
