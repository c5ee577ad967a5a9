/*
 * Fills the ModifyAppointment form from stored recurring-appointment data, either for one tracked
 * item found through GetDetailItem or for a master record found through GetMasterItem, and reads
 * recurrence choices back as lookup objects. InitializeSeriesForm drives the series path: it binds
 * the location, customer and recurrence lists, loads the master record, adjusts layout, then
 * orders controls and validates, all while updatingForm is true. Both load paths follow the same
 * sequence: set the location, reload customers and services, select the customer and service,
 * check matching add-ons, rebuild the time slots around the stored start time, then copy the text
 * fields. The series path also turns the stored rule string into frequency, interval, weekday and
 * month-position controls through loadRecurringPattron. The loaded record is kept in
 * _localTrackedAppDetails or _localRaptMaster.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.AppModel;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Session;

namespace BelraVio.OutlookConnectUp.Views
{
    public partial class ModifyAppointment : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// Looks up the tracked details for _mockAppointment and copies them into the form. When no
        /// record is found, the method returns before touching any control. The stored values also
        /// drive the add-on checklist and the time slot list, so the order of the steps below
        /// matters.
        /// </summary>
        private void LoadRecurringAppointmentOccurrenceSettings()
        {
            _localTrackedAppDetails = _context.RecurringAppointments.GetDetailItem( _mockAppointment);

            if (_localTrackedAppDetails == null)
                return;


            // Captured as culture-formatted short time text, for example "9:00 AM" under en-US,
            // before the slot list is rebuilt. The same text is passed to LoadAvailableTimeSlots
            // and then used to find the matching entry.
            var time = _localTrackedAppDetails.StartTimestamp.ToDateTime().ToShortTimeString();

            // Location is set first, then LoadServicesCustomers runs, then customer and service
            // are selected. Moving those selections above that call would apply them before the
            // reload.
            cbLocation.SelectedValue = _localTrackedAppDetails.ClientId;

            LoadServicesCustomers();
            cbClients.SelectedValue = _localTrackedAppDetails.CustomerId;
            cbServices.SelectedValue = _localTrackedAppDetails.Services;

            LoadServiceAddons(_localTrackedAppDetails.Services);

            // Add-ons are restored only when the stored service value matched an entry in
            // cbServices. Otherwise SelectedValue stays null, and the checklist, panel and rooms
            // are left alone.
            if (cbServices.SelectedValue != null)
            {
                for (int a = 0; a < _localTrackedAppDetails.TrackedAddonServices.Count(); a++)
                {
                    // For each tracked add-on, picks the session add-on whose service belongs to
                    // the same client and whose id equals the tracked ServiceId. When several
                    // match, the first wins; no match gives null and is skipped.
                    var item = (from s in SessionState.ServicesAddons where 
                                    s.serviceDetails.clientId == _localTrackedAppDetails.ClientId select s).Where(s => s.id == _localTrackedAppDetails.TrackedAddonServices[a].ServiceId).FirstOrDefault();

                    if (item != null)
                    {
                        // IndexOf looks for that same entry in the checklist. An add-on that
                        // LoadServiceAddons did not place there returns -1 and stays unchecked.
                        var ix = clbServicesAddons.Items.IndexOf(item); 
                        if (ix != -1)
                            clbServicesAddons.SetItemCheckState(ix, CheckState.Checked);
                    }
                }

                // The add-on panel is only made visible here, never hidden, so an empty checklist
                // leaves its visibility as it was.
                if (clbServicesAddons.Items.Count > 0)
                {
                    pnServiceAddon.Visible = true; 
                }
                // Called after the checks are applied, so it sees the restored add-on state.
                LoadRoomsComboboxByClbAddons();
            }
            
                       
            dpDate.Value = _localTrackedAppDetails.StartTimestamp.ToDateTime();

            // Clears the slot list and unbinds cbTime, so LoadAvailableTimeSlots starts from an
            // empty list and cbTime can be bound again.
            _availableTimeSlots.Clear();
            cbTime.DataSource = null;
            LoadAvailableTimeSlots(time);
            // FindString matches the first entry that begins with the stored time text. Unlike the
            // series path, no fallback is applied here, so a time missing from the slots leaves no
            // entry selected (-1).
            cbTime.SelectedIndex = cbTime.FindString(time);

            txCustomerNotes.CustomText = _localTrackedAppDetails.Subject;

            chkPrivateAppointment.Checked = _localTrackedAppDetails.IsPrivate;

            txCustomerNotes.CustomText = _localTrackedAppDetails.CustomerNotes;
            txtPoNumber.Text = _localTrackedAppDetails.PONumber;
            txtOtherVehicle.Text = _localTrackedAppDetails.VehicleOther;
            txtDealerName.Text = _localTrackedAppDetails.DealerName;
            txtDealerAddress.Text = _localTrackedAppDetails.DealerAddress;
            txtVin.Text = _localTrackedAppDetails.VIN;
            txtOdoMeter.Text = _localTrackedAppDetails.Odometer;
            txtSalvageReason.Text = _localTrackedAppDetails.SalvageReason;
            txtCertificateNumber.Text = _localTrackedAppDetails.CertNumber;

            // Room is selected after the add-on step that calls LoadRoomsComboboxByClbAddons.
            cbRoom.SelectedValue = _localTrackedAppDetails.RoomId;

            this.DisableOccurrenceFields(false);
        }

        /// <summary>
        /// Leaves location and date editable for the occurrence and locks the customer choice.
        /// </summary>
        private void DisableOccurrenceFields(bool enabled = false)
        {
            
            cbLocation.Enabled= true;
            dpDate.Enabled= true;
            cbClients.Enabled= false;
        }

        /// <summary>
        /// Layout for editing one occurrence: a 667 by 600 window with the recurring-pattern panel
        /// and the private-appointment checkbox hidden.
        /// </summary>
        private void InitModifyOccurrenceForm()
        {
            Width = 667;
            Height = 600;

            chkPrivateAppointment.Visible = false;
            lbHeader.Text = @"Appointment Details";

            pnRecurringAppointments.Visible = false;
            chkPrivateAppointment.Visible = false;
        }

        /// <summary>
        /// Builds the form for editing a whole series. Lists are bound first, so
        /// LoadRecurringAppointmentSeriesSettings can select stored values in them. Layout, field
        /// loading, control ordering and first-load validation follow in that order.
        /// </summary>
        private void InitializeSeriesForm()
        {
            // Keeps the original rdOnDay caption, so loadRecurringPattron can reset it before
            // appending a day number.
            rdtext = rdOnDay.Text;
            // Stays true through every load step, including ValidateForm, and is cleared only
            // after them.
            updatingForm = true;
            btnModify.Visible = false;
            LoadLocations();
            LoadServicesCustomers();
            LoadRecurringOptions();
            LoadRecurringAppointmentSeriesSettings(_mockAppointment.EntryId);
            InitModifySeriesForm();
            LoadAppointmentfields();
            OrderControls();
            GetControlList();
            ValidateForm(isFirstLoad: true);
                
            updatingForm = false;

            lnkCancelAppointment.Visible = false;

        }

        /// <summary>
        /// Series layout: the recurring panel is shown and the height grows to 700 to make room for
        /// it, while the width is left unchanged.
        /// </summary>
        private void InitModifySeriesForm()
        {  
            chkPrivateAppointment.Visible = false;
            lbHeader.Text = @"Appointment Details";

            pnRecurringAppointments.Visible = true;
            Height = 700;
            chkPrivateAppointment.Visible = false;
        }

        /// <summary>
        /// Follows the same restore flow as the occurrence loader but reads the master record by
        /// entryId. It also locks the customer box and restores room, end date and recurrence
        /// pattern. A null master returns with the form unchanged.
        /// </summary>
        private void LoadRecurringAppointmentSeriesSettings(string entryId)
        {
            _localRaptMaster = _context.RecurringAppointments.GetMasterItem(entryId);

            if (_localRaptMaster == null)
                return;


            // Short time text is kept for the slot lookup after the list is rebuilt.
            var time = _localRaptMaster.Start.ToShortTimeString();
            cbLocation.SelectedValue = _localRaptMaster.ClientId;

            LoadServicesCustomers();
            cbClients.SelectedValue = _localRaptMaster.CustomerId;
            cbClients.Enabled = false;
            cbServices.SelectedValue = _localRaptMaster.Services;

            dpDate.Value = _localRaptMaster.Start;
            txCustomerNotes.CustomText = _localRaptMaster.Body;

            // Unlike the occurrence path, add-ons are loaded only inside this check. The panel
            // visibility test below runs whether or not a service was selected.
            if (cbServices.SelectedValue != null)
            {
                this.LoadServiceAddons(_localRaptMaster.Services);

                for (int a = 0; a < _localRaptMaster.TrackedAddonServices.Count(); a++)
                {
                    var item = (from s in SessionState.ServicesAddons where s.serviceDetails.clientId == _localRaptMaster.ClientId select s).Where(s => s.id == _localRaptMaster.TrackedAddonServices[a].ServiceId).FirstOrDefault();

                    if (item != null)
                    {
                        var ix = clbServicesAddons.Items.IndexOf(item);
                        if (ix != -1)
                            clbServicesAddons.SetItemCheckState(ix, CheckState.Checked);
                    }
                }

                LoadRoomsComboboxByClbAddons();
            }
            if (clbServicesAddons.Items.Count > 0)
            {
                pnServiceAddon.Visible = true;
            }

            // Room panel is shown only for a non-zero RoomId and when RoomSharing equals exactly
            // "yes". The string comparison is case-sensitive, so "Yes" does not qualify.
            if (_localRaptMaster.RoomId != 0 && SessionState.RoomSharing == "yes")
            {
                pnRoom.Visible = true;
                this.cbRoom.SelectedValue = _localRaptMaster.RoomId;
            }

            _availableTimeSlots.Clear();
            cbTime.DataSource = null;
            LoadAvailableTimeSlots(time);

            
            // When the stored time is not among the available slots, the first slot is chosen. An
            // empty slot list leaves the index at -1.
            cbTime.SelectedIndex = cbTime.FindString(time);
            if (cbTime.SelectedIndex == -1 && cbTime.Items.Count > 0) {
                cbTime.SelectedIndex = 0;
            }

            // End date and time are set before the pattern is parsed, so the pattern step can
            // still change the frequency and interval controls afterwards.
            dtEndDate.Value = _localRaptMaster.End;

            this.loadRecurringPattron(_localRaptMaster);

            txtPoNumber.Text = _localRaptMaster.PONumber;
            txtOtherVehicle.Text = _localRaptMaster.VehicleOther;
            txtVin.Text = _localRaptMaster.VIN;
            txtOdoMeter.Text = _localRaptMaster.Odometer;
            txtDealerName.Text = _localRaptMaster.DealerName;
            txtDealerAddress.Text = _localRaptMaster.DealerAddress;
            txtSalvageReason.Text = _localRaptMaster.SalvageReason;
            txtCertificateNumber.Text = _localRaptMaster.CertNumber;
            DisableseriesFields(false);
        }

        /// <summary>
        /// Locks the customer box (enabled is false at the call above) and keeps the customer panel
        /// visible.
        /// </summary>
        private void DisableseriesFields(bool enabled = false)
        {
            cbClients.Enabled = enabled;
            pnCustomer.Visible = true;
            
        }

        /// <summary>
        /// Parses the series RecurrenceRule, a list of NAME=VALUE parts separated by semicolons in
        /// iCalendar style, into the frequency, interval, weekday and month controls. The rule must
        /// begin with INTERVAL or FREQ; any other first part leaves those controls untouched. Part
        /// positions are fixed, so parts in another order are not recognized.
        /// </summary>
        private void loadRecurringPattron(RaptMaster localRaptMaster)
        {
            // Resets the caption to the text captured in InitializeSeriesForm, so repeated loads
            // append the day number only once.
            rdOnDay.Text = rdtext;
            String aa = localRaptMaster.RecurrenceRule;
            int clientID = SessionState.AppConfig.ClientId;
            MockAppointmentItem _Occurence = OutlookRespositories.Outlook.Services.RecurringAppointments.GetRecurrencePattrun(clientID);
            // Splits on both ';' and ' '. For example, "INTERVAL=2;FREQ=WEEKLY;BYDAY=MO,WE" gives
            // three parts, and checkdaily becomes ["INTERVAL","2"].
            string[] checkstring = localRaptMaster.RecurrenceRule.Split(';',' ');
            string[] checkdaily = checkstring[0].Split('=',' ');
            if (checkdaily[0] == "INTERVAL")
            {
                // With a leading INTERVAL, the second part must hold FREQ, and for weekly and
                // monthly rules the third part holds the day data.
                IntervelVal = checkdaily[1].ToInt32();
                
                string[] checkdaily1 = checkstring[1].Split('=',' ');

                if (checkdaily1[1] == "DAILY")
                {
                    Cbfreq.SelectedItem = "Day";
                    txtIntervel.Text = IntervelVal.ToString();
                }

                if (checkdaily1[1] == "WEEKLY")
                {
                    Cbfreq.SelectedItem = "Week";
                    txtIntervel.Text = checkdaily[1].ToString();
                    // In the example, checkday is ["BYDAY","MO,WE"] and weekday is ["MO","WE"],
                    // which checks Monday and Wednesday.
                    string[] checkday = checkstring[2].Split('=', ' ');
                    string[] weekday = checkday[1].Split(',',' ');
                    foreach (string week in weekday)
                    {
                        if (week == "MO")
                        {
                            chkMonday.Checked = true;
                        }

                        else if (week == "TU")
                        {
                            chkTuesday.Checked = true;
                        }

                        else if (week == "WE")
                        {
                            chkWednesday.Checked = true;
                        }

                        else if (week == "TH")
                        {
                            chkThursday.Checked = true;
                        }

                        else if (week == "FR")
                        {
                            chkFriday.Checked = true;
                        }

                        else if (week == "SA")
                        {
                            chkSaturday.Checked = true;
                        }

                        else
                        {
                            // Any code other than MO to SA, including SU, checks Sunday.
                            chkSunday.Checked = true;
                        }
                    }

                }

                if (checkdaily1[1] == "MONTHLY")
                {
                    pnMonthSelection.Visible = true;
                    Cbfreq.SelectedItem = "Month";
                    txtIntervel.Text = checkdaily[1].ToString();
                    FreqVal = checkdaily1[1];
                    // More than two parts means the rule carries a weekday position. For example,
                    // "INTERVAL=1;FREQ=MONTHLY;BYSETPOS=2;BYDAY=TU" selects Second and Tuesday.
                    if (checkstring.Count() > 2)
                    {
                        rdOnTheDay.Checked = true;
                        string[] checkDay = checkstring[2].Split('=',' ');
                        if (checkDay[0] == "BYSETPOS") {
                            string[] day = checkstring[3].Split('=',' ');
                            Cbfreq.SelectedItem = "Month";
                            txtIntervel.Text = checkdaily[1].ToString();
                            if (checkDay[0] == "BYSETPOS") {
                                if (checkDay[1] == "1")
                                {
                                    cbSelect.SelectedItem = "First";
                                }

                                else if (checkDay[1] == "2")
                                {
                                    cbSelect.SelectedItem = "Second";
                                }

                                else if (checkDay[1] == "3")
                                {
                                    cbSelect.SelectedItem = "Third";
                                }

                                else if (checkDay[1] == "4")
                                {
                                    cbSelect.SelectedItem = "Fourth";
                                }

                                else
                                {
                                    // BYSETPOS values other than 1 to 4, such as -1, map to Last.
                                    cbSelect.SelectedItem = "Last";
                                }
                            }


                            // Each weekday code is tested on its own. A code matching none of the
                            // seven leaves cbByWeekDay unchanged.
                            if (day[1] == "MO")
                            {
                                cbByWeekDay.SelectedItem = "Monday";
                            }

                            if (day[1] == "TU")
                            {
                                cbByWeekDay.SelectedItem = "Tuesday";
                            }

                            if (day[1] == "WE")
                            {
                                cbByWeekDay.SelectedItem = "Wednesday";
                            }

                            if (day[1] == "TH")
                            {
                                cbByWeekDay.SelectedItem = "Thursday";
                            }

                            if (day[1] == "FR")
                            {
                                cbByWeekDay.SelectedItem = "Friday";
                            }

                            if (day[1] == "SA")
                            {
                                cbByWeekDay.SelectedItem = "Saturday";
                            }

                            if (day[1] == "SU")
                            {
                                cbByWeekDay.SelectedItem = "Sunday";
                            }


                            
                        }

                    }
                    else
                    {
                        txtIntervel.Text = checkdaily[1];
                        Cbfreq.SelectedItem = "Month";
                        // Without a position part, the rule repeats on the start date's day of the
                        // month. A start on the 15th gives rdtext followed by " 15".
                        rdOnDay.Text = rdtext + " " + Convert.ToDateTime(localRaptMaster.Start).Day.ToString();
                    }

                }
            }

           else if (checkdaily[0] == "FREQ")
            {
                // A leading FREQ means the rule holds no interval, so every branch below sets the
                // interval box to 1.
                FreqVal = checkdaily[1];
                if (checkdaily[1] == "DAILY")
                {
                    Cbfreq.SelectedItem = "Day";
                    txtIntervel.Text = 1.ToString();
                }

                if (checkdaily[1] == "WEEKLY")
                {
                    Cbfreq.SelectedItem = "Week";
                    txtIntervel.Text = 1.ToString();
                    // Here the day list sits in the second part, so "FREQ=WEEKLY;BYDAY=FR" checks
                    // Friday.
                    string[] checkday = checkstring[1].Split('=',' ');
                    string[] weekday = checkday[1].Split(',',' ');
                    foreach (string week in weekday)
                    {
                        if (week == "MO")
                        {
                            chkMonday.Checked = true;
                        }

                        else if (week == "TU")
                        {
                            chkTuesday.Checked = true;
                        }

                        else if (week == "WE")
                        {
                            chkWednesday.Checked = true;
                        }

                        else if (week == "TH")
                        {
                            chkThursday.Checked = true;
                        }

                        else if (week == "FR")
                        {
                            chkFriday.Checked = true;
                        }

                        else if (week == "SA")
                        {
                            chkSaturday.Checked = true;
                        }

                        else
                        {
                            chkSunday.Checked = true;
                        }
                    }

                }

                if (checkdaily[1] == "MONTHLY")
                {
                    // Each part sits one place earlier than in the INTERVAL form. For example,
                    // "FREQ=MONTHLY;BYSETPOS=3;BYDAY=SA" selects Third and Saturday.
                    if (checkstring.Count() > 1)
                    {
                        rdOnTheDay.Checked = true;
                        string[] checkDay = checkstring[1].Split('=',' ');
                        if (checkDay[0] == "BYSETPOS") {
                            int SetPos =Convert.ToInt32(checkDay[1]);

                            string[] day = checkstring[2].Split('=',' ');
                            txtIntervel.Text = 1.ToString();
                            if (checkDay[0] == "BYSETPOS") {
                                if (checkDay[1] == "1")
                                {
                                    cbSelect.SelectedItem = "First";
                                }

                                else if (checkDay[1] == "2")
                                {
                                    cbSelect.SelectedItem = "Second";
                                }

                                else if (checkDay[1] == "3")
                                {
                                    cbSelect.SelectedItem = "Third";
                                }

                                else if (checkDay[1] == "4")
                                {
                                    cbSelect.SelectedItem = "Fourth";
                                }

                                else
                                {
                                    cbSelect.SelectedItem = "Last";
                                }
                            }


                            if (day[1] == "MO")
                            {
                                cbByWeekDay.SelectedItem = "Monday";
                            }

                            if (day[1] == "TU")
                            {
                                cbByWeekDay.SelectedItem = "Tuesday";
                            }

                            if (day[1] == "WE")
                            {
                                cbByWeekDay.SelectedItem = "Wednesday";
                            }

                            if (day[1] == "TH")
                            {
                                cbByWeekDay.SelectedItem = "Thursday";
                            }

                            if (day[1] == "FR")
                            {
                                cbByWeekDay.SelectedItem = "Friday";
                            }

                            if (day[1] == "SA")
                            {
                                cbByWeekDay.SelectedItem = "Saturday";
                            }

                            if (day[1] == "SU")
                            {
                                cbByWeekDay.SelectedItem = "Sunday";
                            }
                        }
                        // Month panel, the "on the" option and the Month frequency are set even
                        // when the second part is not BYSETPOS.
                        pnMonthSelection.Visible = true;

                        this.rdOnTheDay.Checked = true;
                        this.Cbfreq.SelectedItem = "Month";

                    }
                    else
                    {
                        txtIntervel.Text = 1.ToString();
                        Cbfreq.SelectedItem = "Month";
                        // Appends to rdOnDay.Text, which was reset to rdtext at the start of this
                        // method, so the caption matches the INTERVAL branch.
                        rdOnDay.Text = rdOnDay.Text + " " + Convert.ToDateTime(localRaptMaster.Start).Day.ToString();
                    }

                }
            }
        }

        /// <summary>
        /// Sets the interval text from RecurOn and the frequency item from RecurAt, shows the
        /// matching panel, then sets the end date.
        /// </summary>
        private void SetSeriesRecurOptions(RaptMaster localRaptMaster)
        {
            txtIntervel.Text = localRaptMaster.RecurOn;

            this.Cbfreq.SelectedItem = localRaptMaster.RecurAt;

            // Week and Month each show their selection panel. Every other value hides both panels.
            if (Cbfreq.SelectedItem == "Week")
            {
                pnWeekSelection.Visible = true;
                pnMonthSelection.Visible = false;
            }

            else if (Cbfreq.SelectedItem == "Month")
            {
                pnWeekSelection.Visible = false;
                pnMonthSelection.Visible = true;

            }

            else
            {
                pnWeekSelection.Visible = false;
                pnMonthSelection.Visible = false;
            }
            this.dtEndDate.Value = localRaptMaster.End;
        }

        /// <summary>
        /// Binds the four recurrence lists to session collections. Each shows Name and uses Value
        /// as its selected value; DataSource is set before the member names for each box.
        /// </summary>
        private void LoadRecurringOptions()
        {
            this.cbRecurEvery.DataSource = SessionState.RecurEvery.Collection;
            this.cbRecurEvery.ValueMember = "Value";
            this.cbRecurEvery.DisplayMember = "Name";

            this.cbRecurPeriod.DataSource = SessionState.RecurPeriod.Collection;
            this.cbRecurPeriod.ValueMember = "Value";
            this.cbRecurPeriod.DisplayMember = "Name";

            this.cbRecurNumber.DataSource = SessionState.RecurNumber.Collection;
            this.cbRecurNumber.ValueMember = "Value";
            this.cbRecurNumber.DisplayMember = "Name";

            this.cbRecurDay.DataSource = SessionState.RecurDay.Collection;
            this.cbRecurDay.ValueMember = "Value";
            this.cbRecurDay.DisplayMember = "Name";

        }

        /// <summary>
        /// With rdbRecur1 checked, the period box drives the result; otherwise the day box does.
        /// The selected value is turned into text and matched against Value in the matching session
        /// collection, and the first match is returned, or null when none matches. A box with no
        /// selected value throws on ToString, so a selection must exist.
        /// </summary>
        private RecurrencePeriods GetRecurOn()
        {

            RecurrencePeriods rc;
            if (rdbRecur1.Checked)
            {

                string everyValue = cbRecurPeriod.SelectedValue.ToString();
                rc = SessionState.RecurPeriod.Collection.FirstOrDefault(x => x.Value == (everyValue));

            }
            else
            {

                string numberValue = cbRecurDay.SelectedValue.ToString();
                rc = SessionState.RecurDay.Collection.FirstOrDefault(x => x.Value == (numberValue));
            }
            return rc;
        }

        /// <summary>
        /// Companion to GetRecurOn that uses the other pair of boxes: cbRecurEvery when rdbRecur1
        /// is checked, otherwise cbRecurNumber. It matches by Value the same way, returning the
        /// first entry or null.
        /// </summary>
        private RecurrenceNumbers GetRecurAt()
        {
            RecurrenceNumbers rn;

            if (rdbRecur1.Checked)
            {
                string everyValue = cbRecurEvery.SelectedValue.ToString();
                rn = SessionState.RecurEvery.Collection.FirstOrDefault(x => x.Value == (everyValue));
            }
            else
            {

                string numberValue = cbRecurNumber.SelectedValue.ToString();
                rn = SessionState.RecurNumber.Collection.FirstOrDefault(x => x.Value == (numberValue));
            }

            return rn;
        }

    }
}
