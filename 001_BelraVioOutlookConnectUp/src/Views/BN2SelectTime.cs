using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Session;

namespace BelraVio.OutlookConnectUp.Views
{
    /// <summary>
    /// Second booking step. It offers the time slots BN1SelectService found for the chosen
    /// services and date, takes the notes and, optionally, a recurrence, and writes start and end
    /// into the appointment objects it was given. BN1SelectService reads those objects back when
    /// this form closes, and breadcrumbClick tells it what to do next: 1 back to the services,
    /// 4 back to the customer search, 10 save, anything else close.
    /// </summary>
    public class BN2SelectTime : Form
    {
        public AppointmentRecurrentDto appointment;
        public RecurringAppointmentDto recurringAppointment;
        public bool isRecurring = false;
        public int breadcrumbClick = 0;

        private readonly DateTime _datePicked;
        private readonly List<string> _slots;

        private readonly Label lbHeader;
        private readonly Label lbDate;
        private readonly ListBox lbTimeSlots;
        private readonly Label lbNotes;
        private readonly TextBox txCustomerNotes;
        private readonly CheckBox chkPrivateAppointment;
        private readonly CheckBox chkRecurring;
        private readonly Panel pnRecurring;
        private readonly ComboBox Cbfreq;
        private readonly NumericUpDown txtIntervel;
        private readonly CheckBox[] chkWeekDays;
        private readonly DateTimePicker dtEndDate;
        private readonly Button btnBack;
        private readonly Button btnBackToSearch;
        private readonly Button btnBook;
        private readonly Button btnClose;

        private static readonly string[] WeekDayCodes = { "SU", "MO", "TU", "WE", "TH", "FR", "SA" };

        public BN2SelectTime(DateTime datePicked, List<string> actualSlots, AppointmentRecurrentDto appointment, RecurringAppointmentDto recurringAppointment)
        {
            _datePicked = datePicked;
            _slots = actualSlots ?? new List<string>();
            this.appointment = appointment;
            this.recurringAppointment = recurringAppointment;

            Name = "BN2SelectTime";
            Text = AppEnviroment.ProductName + " - Book Appointment";
            Icon = Properties.Resources.BelraVioIcon;
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            BackColor = Color.White;
            Font = new Font("Segoe UI", 9.75F);
            ClientSize = new Size(620, 560);

            lbHeader = new Label
            {
                Text = "Select Time",
                Font = new Font("Segoe UI", 14.25F),
                ForeColor = Color.FromArgb(48, 48, 48),
                Location = new Point(20, 12),
                Size = new Size(580, 30)
            };
            lbDate = new Label
            {
                Text = datePicked.ToLongDateString() + DescribeServices(),
                Location = new Point(20, 45),
                Size = new Size(580, 40)
            };
            lbTimeSlots = new ListBox { Location = new Point(20, 90), Size = new Size(180, 300) };
            lbTimeSlots.Items.AddRange(_slots.Cast<object>().ToArray());
            if (lbTimeSlots.Items.Count > 0) lbTimeSlots.SelectedIndex = 0;

            lbNotes = new Label { Text = "Notes", Location = new Point(220, 90), Size = new Size(380, 22) };
            txCustomerNotes = new TextBox
            {
                Multiline = true,
                ScrollBars = ScrollBars.Vertical,
                Location = new Point(220, 114),
                Size = new Size(380, 80),
                Text = appointment.CustomerNotes ?? ""
            };
            chkPrivateAppointment = new CheckBox
            {
                Text = "Private appointment",
                Location = new Point(220, 202),
                Size = new Size(380, 24),
                Enabled = SessionState.AppointmentMethod == 1
            };
            chkRecurring = new CheckBox { Text = "Recurring appointment", Location = new Point(220, 230), Size = new Size(380, 24) };

            pnRecurring = new Panel { Location = new Point(220, 258), Size = new Size(380, 150), Visible = false };
            var lbEvery = new Label { Text = "Repeat every", Location = new Point(0, 4), Size = new Size(95, 22) };
            txtIntervel = new NumericUpDown { Minimum = 1, Maximum = 99, Value = 1, Location = new Point(100, 2), Size = new Size(55, 25) };
            Cbfreq = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(165, 2), Size = new Size(110, 25) };
            Cbfreq.Items.AddRange(new object[] { "Day", "Week", "Month" });
            Cbfreq.SelectedIndex = 1;
            chkWeekDays = new CheckBox[7];
            for (var i = 0; i < 7; i++)
            {
                chkWeekDays[i] = new CheckBox
                {
                    Text = ((DayOfWeek)i).ToString().Substring(0, 2),
                    Location = new Point(i * 52, 36),
                    Size = new Size(50, 24),
                    Checked = (int)datePicked.DayOfWeek == i
                };
            }
            var lbEnd = new Label { Text = "Ends on", Location = new Point(0, 72), Size = new Size(95, 22) };
            dtEndDate = new DateTimePicker
            {
                Format = DateTimePickerFormat.Short,
                Location = new Point(100, 70),
                Size = new Size(175, 25),
                Value = datePicked.Date.AddMonths(1)
            };
            pnRecurring.Controls.AddRange(new Control[] { lbEvery, txtIntervel, Cbfreq, lbEnd, dtEndDate });
            pnRecurring.Controls.AddRange(chkWeekDays);

            Cbfreq.SelectedIndexChanged += (sender, e) => ShowWeekDays();
            chkRecurring.CheckedChanged += (sender, e) =>
            {
                pnRecurring.Visible = chkRecurring.Checked;
                if (chkRecurring.Checked) chkPrivateAppointment.Checked = false;
            };
            chkPrivateAppointment.CheckedChanged += (sender, e) =>
            {
                if (chkPrivateAppointment.Checked) chkRecurring.Checked = false;
            };

            btnBack = NewButton("Back", new Point(20, 505), false);
            btnBackToSearch = NewButton("Back to Search", new Point(135, 505), false);
            btnBackToSearch.Width = 130;
            btnBook = NewButton("Book", new Point(380, 505), true);
            btnClose = NewButton("Close", new Point(495, 505), false);
            btnBack.Click += (sender, e) => CloseWith(1);
            btnBackToSearch.Click += (sender, e) => CloseWith(4);
            btnBook.Click += btnBook_Click;
            btnClose.Click += (sender, e) => CloseWith(0);

            Controls.AddRange(new Control[]
            {
                lbHeader, lbDate, lbTimeSlots, lbNotes, txCustomerNotes, chkPrivateAppointment, chkRecurring, pnRecurring,
                btnBack, btnBackToSearch, btnBook, btnClose
            });
            ShowWeekDays();
            btnBook.Enabled = lbTimeSlots.Items.Count > 0;
        }

        private string DescribeServices()
        {
            var names = (appointment.Services ?? Enumerable.Empty<ServiceWrapperDto>())
                .Concat(appointment.AddonServices ?? Enumerable.Empty<ServiceWrapperDto>())
                .Select(s => s.title);
            return Environment.NewLine + string.Join(", ", names) + " (" + appointment.Duration + " min)";
        }

        private static Button NewButton(string text, Point location, bool primary)
        {
            return new Button
            {
                Text = text,
                Location = location,
                Size = new Size(105, 32),
                FlatStyle = FlatStyle.Flat,
                BackColor = primary ? Color.FromArgb(0, 174, 219) : Color.White,
                ForeColor = primary ? Color.White : Color.FromArgb(48, 48, 48)
            };
        }

        private void ShowWeekDays()
        {
            var weekly = Convert.ToString(Cbfreq.SelectedItem) == "Week";
            foreach (var chk in chkWeekDays) chk.Visible = weekly;
        }

        private void CloseWith(int breadcrumb)
        {
            breadcrumbClick = breadcrumb;
            Close();
        }

        /// <summary>
        /// Writes the chosen time into the appointment (and, when recurring, into the series) and
        /// hands back to BN1SelectService to save.
        /// </summary>
        private void btnBook_Click(object sender, EventArgs e)
        {
            if (lbTimeSlots.SelectedItem == null)
            {
                MessageBox.Show(this, "Please select a time slot.", AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var time = lbTimeSlots.SelectedItem.ToString().GetTimeValue();
            var start = _datePicked.ToRangeDateTime(time.Item1, time.Item2);
            var end = _datePicked.ToRangeDateTime(time.Item1, time.Item2, appointment.Duration);

            isRecurring = chkRecurring.Checked;
            appointment.StartTimestamp = start.ToApiDateTimeString();
            appointment.EndTimestamp = end.ToApiDateTimeString();
            appointment.CustomerNotes = txCustomerNotes.Text;
            appointment.IsPrivate = chkPrivateAppointment.Checked;

            if (isRecurring)
            {
                var rule = RecurrenceRule(out var message);
                if (rule == null)
                {
                    MessageBox.Show(this, message, AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The series runs from the first occurrence to the end date, at the same times.
                var seriesEnd = dtEndDate.Value.ToRangeDateTime(time.Item1, time.Item2, appointment.Duration);
                recurringAppointment.StartTimestamp = start.ToApiDateTimeString();
                recurringAppointment.EndTimestamp = seriesEnd.ToApiDateTimeString();
                recurringAppointment.RecurEnd = seriesEnd.ToApiDateString();
                recurringAppointment.EndDate = seriesEnd.ToApiDateString();
                recurringAppointment.RecurrenceRule = rule;
                recurringAppointment.RecurAt = Convert.ToString(Cbfreq.SelectedItem);
                recurringAppointment.RecurOn = txtIntervel.Value.ToString();
                recurringAppointment.Body = txCustomerNotes.Text;
            }

            CloseWith(10);
        }

        /// <summary>
        /// Builds the rule in the form the series view reads: "INTERVAL=2;FREQ=DAILY",
        /// "FREQ=WEEKLY;INTERVAL=2;BYDAY=MO,WE", "INTERVAL=3;FREQ=MONTHLY". Returns null with a
        /// message when the choice is incomplete.
        /// </summary>
        private string RecurrenceRule(out string message)
        {
            message = "";
            var interval = (int)txtIntervel.Value;
            var rule = "";
            switch (Convert.ToString(Cbfreq.SelectedItem))
            {
                case "Day":
                    if (interval > 1) rule = "INTERVAL=" + interval + ";";
                    rule += "FREQ=DAILY";
                    break;
                case "Week":
                    var days = Enumerable.Range(0, 7).Where(i => chkWeekDays[i].Checked).Select(i => WeekDayCodes[i]).ToList();
                    if (!days.Any())
                    {
                        message = "Please select at least one day of the week.";
                        return null;
                    }
                    rule = "FREQ=WEEKLY";
                    if (interval > 1) rule += ";INTERVAL=" + interval;
                    rule += ";BYDAY=" + string.Join(",", days);
                    break;
                default:
                    if (interval > 1) rule = "INTERVAL=" + interval + ";";
                    rule += "FREQ=MONTHLY";
                    break;
            }

            if (dtEndDate.Value.Date <= _datePicked.Date)
            {
                message = "The end date must be after the first appointment.";
                return null;
            }
            return rule;
        }
    }
}
