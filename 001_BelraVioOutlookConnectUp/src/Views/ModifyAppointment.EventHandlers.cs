/*
 * Handles the user actions on the appointment-editing form. It checks the service and room choices
 * before loading free time slots, and it shows or hides the save button as the time and client
 * selections change. It cancels an appointment after a confirmation prompt, in one of two ways: an
 * occurrence of a series, found through the tracked-appointment details, or a regular appointment,
 * looked up by its id. Both ways remove the booking at the remote service first and clear local
 * tracking and the calendar item only after that succeeds. The recurrence controls show the week
 * or month panel for the chosen frequency and keep selecteddays in step with the weekday check
 * boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Session;
using MetroFramework;
using Api = BelraVio.OutlookConnectUp.ApiRepositories.Api;
using Db = BelraVio.OutlookConnectUp.DbRepositories.Db;
using Outlook = BelraVio.OutlookConnectUp.OutlookRespositories.Outlook;
namespace BelraVio.OutlookConnectUp.Views
{
    public partial class ModifyAppointment : MetroFramework.Forms.MetroForm
    {
        #region events
        /// <summary>
        /// The checks run in order and each one ends the handler: no service chosen, then room
        /// sharing with an empty room list, then offline mode. In offline mode the offline button's
        /// click handler runs instead of loading slots. The time passed to LoadAvailableTimeSlots
        /// is the existing appointment's start only when _timeValid is set; otherwise it is an
        /// empty string.
        /// </summary>
        private void btnFindAvailableTimes_Click(object sender, EventArgs e)
        {
            try
            {
                // A selected value of "0" means no service has been chosen, so the user is warned
                // and nothing loads.
                if (cbServices.SelectedValue.ToString() == "0")
                {
                    MetroMessageBox.Show(this, "Please choose a service.", AppEnviroment.ProductName, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }
                if (SessionState.RoomSharing == "yes" && cbRoom.Items.Count == 0)
                {
                    MetroMessageBox.Show(this, "Room selection is required.", AppEnviroment.ProductName, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }
                // While the offline button is visible, slot loading is skipped and its click
                // handler runs instead.
                if (btnOfflineMode.Visible)
                {
                    btnOfflineMode.PerformClick();
                    return;
                }
                string time = "";
                if (_timeValid)
                {
                    if (_localRaptMaster != null)
                    {
                        time = _localRaptMaster.Start.ToShortTimeString();
                    }
                    else
                    {
                        // For a series or a single occurrence, the client combo is locked so the
                        // customer cannot be changed during the edit.
                        if (_openType == OpenApponintmentTypes.Series)
                        {
                            if (_localRaptMaster != null)
                            {
                                time = _localRaptMaster.Start.ToShortTimeString();
                                cbClients.SelectedValue = _localRaptMaster.CustomerId;
                            }
                            cbClients.Enabled = false;
                        }
                        else if (_openType == OpenApponintmentTypes.Occurrence)
                        {
                            if (_localRaptDetail != null)
                            {
                                // The occurrence start is held as a string and goes through
                                // ToDateTime before it is formatted as a short time.
                                time = _localRaptDetail.Start.ToDateTime().ToShortTimeString();
                                cbClients.SelectedValue = _localRaptDetail.CustomerId;
                            }
                            cbClients.Enabled = false;
                        }
                    }
                }

                LoadAvailableTimeSlots(time);
                
                // When the time combo shows NoAvailableSlotsMessage, the save button is hidden
                // while the warning is open and shown again after it closes. The button therefore
                // ends up visible on both branches.
                if (cbTime.Text == NoAvailableSlotsMessage)
                {
                    btnSaveAppointment.Visible = false;
                    MetroMessageBox.Show(this, "No Available Slots for selected combination.", AppEnviroment.ProductName, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    btnSaveAppointment.Visible = true;
                }
                else
                {
                    btnSaveAppointment.Visible = true;
                }
                if (_openType == OpenApponintmentTypes.Occurrence)
                {
                    DisableOccurrenceFields(false);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed, and the form stays open in whatever state
                // it reached.
                ErrorLog.LogTheError(ex);
            }
        }

        private void cbTime_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While updatingForm is set, the form is being filled by code, so these selection
            // changes are ignored.
            if (updatingForm) return;
            // The save button is only ever shown here, never hidden, and only when a client past
            // the first entry is selected.
            if (cbClients.SelectedIndex > 0)
            {
                btnSaveAppointment.Visible = true;
            }
        }
        private void cbClients_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (updatingForm) return;
            // With a non-empty time list, the save button is visible and enabled only when the
            // selected time is a real slot and not the no-slots message. With an empty list it
            // keeps its current state.
            if (cbTime.Items.Count > 0)
            {
                if (cbTime.SelectedItem.ToString() != NoAvailableSlotsMessage)
                {
                    btnSaveAppointment.Visible = true;
                    btnSaveAppointment.Enabled = true;
                }
                else
                {
                    btnSaveAppointment.Visible = false;
                    btnSaveAppointment.Enabled = false;
                }
            }
        }

        private void btnModify_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// A left click on the tray icon toggles the form between hidden and shown; other buttons
        /// do nothing.
        /// </summary>
        private void notifyIconModifyApp_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (Visible)
                    Hide();
                else
                    Show();
            }
        }
        private void dpDate_MouseDown(object sender, MouseEventArgs e)
        {
            // "%{DOWN}" sends Alt+Down, which opens the date picker's drop-down calendar as soon
            // as the mouse is pressed.
            SendKeys.Send("%{DOWN}");
        }

        private void dtEndDate_MouseDown(object sender, MouseEventArgs e)
        {

        }

        private void endCalendar_DateSelected(object sender, DateRangeEventArgs e)
        {
            // Formatting to a long date string and parsing it back drops the time of day. For
            // example, 14:30 on a date becomes 00:00 on that same date.
            dtEndDate.Value = Convert.ToDateTime(e.Start.ToLongDateString());
        }

        private void startCalendar_DateSelected(object sender, DateRangeEventArgs e)
        {
            // The date panel shrinks back to 70 pixels once a date is picked, the same height used
            // when the picker closes.
            pnDate.Height = 70;
            dpDate.Value = Convert.ToDateTime(e.Start.ToLongDateString());
        }

        private void dtEndDate_ValueChanged(object sender, EventArgs e)
        {

            dtEndDate.Focus();
        }

        private void dpDate_CloseUp(object sender, EventArgs e)
        {
            pnDate.Height = 70;
        }

        private void lnkCancelAppointment_Click(object sender, EventArgs e)
        {
            try
            {
                // Cancelling is refused while the session's sync state reads "Syncing".
                if (SessionState.SyncState.ToString() == "Syncing")
                {
                    Prompt.BlueShowDialog(
                        "Background sync is in progress. Please wait until the sync is complete to perform updates. You can click the Sync button in the BelraVio Outlook menu to see the sync status.",
                        "BelraVio Connect-Up for Outlook Calendar", "Ok", 200, this.Width);
                    return;
                }
                // A result of 1 confirms the cancellation and 2 closes the form without
                // cancelling; any other value leaves the form open.
                int dialogResult = Prompt.CancelAppointmentMsg("BelraVio Connect-Up for Outlook Calendar", "Do you want to cancel your appointment?", "Cancel Appointment", Height, Width);
                if (dialogResult == 1)
                {
                    var trackedApp = _localTrackedAppDetails;
                    // When tracked details are present, the appointment is handled as an
                    // occurrence of a series; otherwise it goes down the regular path keyed by
                    // _osAppt.Id.
                    if (trackedApp != null)
                    {
                        if (!aptoccurencedelete())
                        {
                            MetroMessageBox.Show(this, CouldNotCancelMessage, AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        string msg = "Appointment cancelled successfully";
                        MetroMessageBox.Show(this, msg, AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // After a successful cancel, the form closes and the Outlook explorer
                        // window is activated to bring it back to the front.
                        this.Close();
                        Globals.ThisAddin.Application.ActiveExplorer().Activate();
                    }
                    else
                    {
                        if (!regulardelete())
                        {
                            MetroMessageBox.Show(this, CouldNotCancelMessage, AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        string msg = "Appointment cancelled successfully";
                        MetroMessageBox.Show(this, msg, AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.Close();
                        Globals.ThisAddin.Application.ActiveExplorer().Activate();
                    }
                }
                else if (dialogResult == 2)
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        private void ModifyAppointment_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void pbClose_Click(object sender, EventArgs e)
        {
            // A result of 1 tries to save and 2 closes; any other value leaves the form open.
            int dialogResult = Prompt.CancelDialog("BelraVio Connect-Up for Outlook Calendar", "Do you want to save your changes?", "Save", "Don't Save", Height, Width);
            if (dialogResult == 1)
            {
                // A hidden save button means no usable time slot is chosen, so the user is told to
                // pick one instead of saving.
                if (btnSaveAppointment.Visible)
                {
                    btnSaveAppointment_Click(sender, e);
                }
                else
                {
                    MetroMessageBox.Show(this, "Please select time slot", AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
             }
            else if (dialogResult == 2)
            {
                this.Close();
            }
        }
        #endregion
        /// <summary>
        /// Builds an AppointmentSingleDto from the current selections and stores it in _CancelAppt
        /// without sending it. The start comes from the picked date plus the hour and minute parsed
        /// from the time combo. The end is that start moved by the summed duration: for example, a
        /// service of 60 with two add-ons of 15 each gives 90.
        /// </summary>
        public void loadaptdetails()
        {
            var aptTime = cbTime.Text.GetTimeValue();
            var aptStart = dpDate.Value.ToRangeDateTime(aptTime.Item1, aptTime.Item2, 0);
            var serviceId = cbServices.SelectedValue.ToInt32();

            // calculate duration, with addons
            int aptDuration = 0;
            // First throws if the selected service id is not in SessionState.Services, and this
            // method has no catch.
            ServiceWrapperDto oService = SessionState.Services.First(x => x.id == serviceId);
            List<ServiceWrapperDto> oServices = new List<ServiceWrapperDto>();
            List<ServiceWrapperDto> addOns = new List<ServiceWrapperDto>();
            oServices.Add(oService);

            aptDuration += (oService.serviceDetails.duration);
            
            // Each checked add-on is cast to ServiceWrapperDto; its duration is added to the total
            // and its id is collected for AddonServices.
            foreach (ServiceWrapperDto addition in clbServicesAddons.CheckedItems)
            {
                aptDuration += (addition.serviceDetails.duration);

                addOns.Add(addition);
            }

            var aptEnd = dpDate.Value.ToRangeDateTime(aptTime.Item1, aptTime.Item2, aptDuration);

            var cog = ConfigContext.ReadConfiguration();

            int newId;
            int statusId;
            // Without local occurrence details, the id and status come from _osAppt; otherwise
            // they come from the detail's APId and StatusId.
            if (_localRaptDetail == null)
            {
                newId = _osAppt.Id;
                statusId = _osAppt.StatusId;
            }
            else
            {
                newId = _localRaptDetail.APId;
                statusId = _localRaptDetail.StatusId;
            }

            // Services holds only the main service, and add-ons go separately in AddonServices.
            // ClientId and ClientMasterId both take the location combo's value.
            AppointmentSingleDto app = new AppointmentSingleDto()
            {
                Services = new[] { cbServices.SelectedValue.ToInt32() },
                ClientId = cbLocation.SelectedValue.ToInt32(),
                CustomerId = cbClients.SelectedValue.ToInt32(),
                NumberInGroup = 1,
                Id = newId,
                StatusId = statusId,
                EmployeeId = _appConfig.EmployeeId,
                ClientMasterId = cbLocation.SelectedValue.ToInt32(),
                StartTimestamp = aptStart.ToApiDateTimeString(),
                EndTimestamp = aptEnd.ToApiDateTimeString(),
                CustomerNotes = txCustomerNotes.CustomText,
                AddonServices = addOns.Select(x => x.id).ToArray()
            };
            _CancelAppt = app;
        }

        private const string CouldNotCancelMessage = "The appointment could not be cancelled.";

        /// <summary>
        /// Returns whether the service removed the appointment.
        /// </summary>
        private bool regulardelete()
        {
            // The tracked record supplies ApiId for the service and calendar calls, and OutlookId
            // for the tracking table and the unblock in finally.
            var trackedApp = Db.Tables.TrackedAppointments.GetItem(_osAppt.Id);
            try
            {
                var deleteApiResponse = Api.Services.Appointments.Remove(trackedApp.ApiId);
                // Local data and the calendar item are removed only when the service reports
                // success; on false they stay untouched and false is returned.
                if (deleteApiResponse.ResponseObject)
                {
                    Outlook.Services.Appointments.Delete(trackedApp.ApiId);
                    Db.Tables.TrackedAppointments.Remove(trackedApp.OutlookId);
                    Db.Tables.TrackedAddonServices.RemoveAll(trackedApp.ApiId);
                }
                return deleteApiResponse.ResponseObject;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
            finally
            {
                ///Un-Block the outlook event specific to this appt, so that cancel details will raise cancel appt event
                AppointmentExtensions.UnBlock(trackedApp.OutlookId);
            }
        }

        /// <summary>
        /// Returns whether the service removed the occurrence.
        /// </summary>
        private bool aptoccurencedelete()
        {
            // This removes the booking at the service and, once the service confirms it, in local
            // tracking and as a calendar item by ApiId before touching the series occurrence.
            var deleteApiResponse = Api.Services.Appointments.Remove(_localTrackedAppDetails.ApiId);
            // A null response or a false result returns at once, before any local or calendar
            // change.
            if (deleteApiResponse == null || !deleteApiResponse.ResponseObject) return false;
            // Once the service confirms, the tracking row, the add-on rows and the calendar item
            // keyed by ApiId are removed.
            Db.Tables.TrackedAppointments.Remove(_localTrackedAppDetails.ApiId);
            Db.Tables.RaptMasterAddonServices.RemoveAll(_localTrackedAppDetails.ApiId);
            Outlook.Services.Appointments.Delete(_localTrackedAppDetails.ApiId);
            // The series master is fetched by OutlookId, and the occurrence is found in its
            // recurrence pattern by the occurrence's own start time.
            var master = Outlook.Services.Appointments.GetItem(_localTrackedAppDetails.OutlookId);
            var pattern = master.GetRecurrencePattern();
            string id = _localTrackedAppDetails.OutlookId;
            try
            {
                var occurrence = pattern.GetOccurrence(_localTrackedAppDetails.StartTimestamp.ToDateTime());
                // The block is set just before the delete and is always lifted in finally, even
                // when GetOccurrence or Delete throws.
                AppointmentExtensions.Block(id);
                occurrence.Delete();
                occurrence.ShutDownAllInstances();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
            finally
            {
                AppointmentExtensions.UnBlock(id);//Un-Block the outlook event specific to this appt, so that cancel details will raise cancel appt event
            }
            // Returns true once the service removed the booking, even when deleting the calendar
            // occurrence failed and was only logged.
            return true;
        }
        /// <summary>
        /// Joins the checked add-on ids with commas; for example, ids 12 and 15 give "12,15". With
        /// add-ons and room sharing "yes", rooms come from GetAvailableRoomsByAddons for the
        /// selected location. Otherwise it falls back to LoadRoomsCombobox.
        /// </summary>
        private void LoadRoomsComboboxByClbAddons()
        {
            try
            {
                var addonsId = string.Empty;
                foreach (var row in clbServicesAddons.CheckedItems)
                {
                    var service = (ServiceWrapperDto)row;
                    if (addonsId == string.Empty)
                    {
                        addonsId = service.id.ToString();
                    }
                    else
                    {
                        addonsId += "," + service.id.ToString();
                    }
                }
                // The room list is unbound first, so the old rooms are gone even if the lookup
                // below throws.
                cbRoom.DataSource = null;
                if (!string.IsNullOrEmpty(addonsId) && SessionState.RoomSharing == "yes")
                {
                    var rooms = this._context.AppointmentGrid.GetAvailableRoomsByAddons(addonsId, Convert.ToInt32(cbLocation.SelectedValue));
                    cbRoom.ValueMember = "Id";
                    cbRoom.DisplayMember = "DisplayName";
                    cbRoom.DataSource = rooms;

                    // The room panel is shown only when at least one room came back.
                    if (rooms.Count() > 0)
                    {
                        pnRoom.Visible = true;
                    }
                    else
                    {
                        pnRoom.Visible = false;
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
        /// Index 0 and any index above 2 hide both panels; 1 shows the week panel and 2 the month
        /// panel. rdOnDay's text is reset to rdtext on every change before the month case appends
        /// the picked day, for example rdtext + " 14". Without that reset, the day numbers would
        /// pile up on repeated changes.
        /// </summary>
        private void Cbfreq_SelectedIndexChanged(object sender, EventArgs e)
        {
            rdOnDay.Text = rdtext;
            if (Cbfreq.SelectedIndex == 0)
            {
                pnWeekSelection.Visible = false;
                pnMonthSelection.Visible = false;
            }
            else if (Cbfreq.SelectedIndex == 1)
            {
                pnWeekSelection.Visible = true;
                pnMonthSelection.Visible = false;
            }
            else if (Cbfreq.SelectedIndex == 2)
            {
                pnWeekSelection.Visible = false;
                pnMonthSelection.Visible = true;
                rdOnDay.Text = rdOnDay.Text+" "+datePicked.Day ;
            }
            else
            {
                pnWeekSelection.Visible = false;
                pnMonthSelection.Visible = false;
            }
        }
        /// <summary>
        /// selecteddays holds the Text of each weekday check box: it is added when checked and
        /// removed when unchecked. The six handlers below follow the same pattern.
        /// </summary>
        private void chkMonday_CheckedChanged(object sender, EventArgs e)
        {
            if(chkMonday.Checked == true)
            {
                
                selecteddays.Add(chkMonday.Text);
            }
            else
            {
                selecteddays.Remove(chkMonday.Text);
            }
        }

        private void chkTuesday_CheckedChanged(object sender, EventArgs e)
        {
            if(chkTuesday.Checked == true)
            {
                
                selecteddays.Add(chkTuesday.Text);
            }
            else
            {
                selecteddays.Remove(chkTuesday.Text);
            }
        }

        private void chkWednesday_CheckedChanged(object sender, EventArgs e)
        {
            if (chkWednesday.Checked == true)
            {
                
                selecteddays.Add(chkWednesday.Text);
            }
            else
            {
                selecteddays.Remove(chkWednesday.Text);
            }
        }

        private void chkThursday_CheckedChanged(object sender, EventArgs e)
        {
            if (chkThursday.Checked == true)
            {
                
                selecteddays.Add(chkThursday.Text);
            }
            else
            {
                selecteddays.Remove(chkThursday.Text);
            }
        }

        private void chkFriday_CheckedChanged(object sender, EventArgs e)
        {
            if (chkFriday.Checked == true)
            {
               
                selecteddays.Add(chkFriday.Text);
            }
            else
            {
                selecteddays.Remove(chkFriday.Text);
            }
        }

        private void chkSaturday_CheckedChanged(object sender, EventArgs e)
        {
            if (chkSaturday.Checked == true)
            {
                
                selecteddays.Add(chkSaturday.Text);
            }
            else
            {
                selecteddays.Remove(chkSaturday.Text);
            }
        }

        private void chkSunday_CheckedChanged(object sender, EventArgs e)
        {
            if (chkSunday.Checked == true)
            {
                
                selecteddays.Add(chkSunday.Text);
            }
            else
            {
                selecteddays.Remove(chkSunday.Text);
            }
        }

        private void rdOnDay_CheckedChanged(object sender, EventArgs e)
        {
            // Both combos go back to their first entry either way. They are disabled while "on
            // day" is chosen and enabled otherwise.
            if(rdOnDay.Checked == true)
            {
                cbSelect.SelectedIndex = 0;
                cbSelect.Enabled = false;
                cbByWeekDay.SelectedIndex = 0;
                cbByWeekDay.Enabled = false;
            }
            else
            {
                cbSelect.SelectedIndex = 0;
                cbByWeekDay.SelectedIndex = 0;
                cbSelect.Enabled = true;
                cbByWeekDay.Enabled = true;
            }
        }

        /// <summary>
        /// Releases the designer-created components, when there are any, before the base form
        /// disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
