using System;
using System.Drawing;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.CustomControls;
using MetroFramework.Controls;
using Microsoft.VisualBasic.PowerPacks;

namespace BelraVio.OutlookConnectUp.Views
{
    /// <summary>
    /// Layout of the appointment view: header, the field panels stacked in pnMain (location,
    /// service, add-ons, room, date, find slots, time, customer, notes, recurrence, extra
    /// appointment fields) and the save strip. Field panels are named "pn" + field name with
    /// their label ("lb" + field name) first and their input second, as the loaders expect.
    /// </summary>
    public partial class ModifyAppointment : MetroFramework.Forms.MetroForm
    {
        private static readonly Font FieldFont = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
        private static readonly Color FieldColor = Color.FromArgb(56, 56, 56);
        private static readonly Color BlueColor = Color.FromArgb(0, 174, 219);

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();

            metroPanel1 = new MetroPanel();
            panel7 = new Panel();
            btnOfflineMode = new Button();
            pictureBox2 = new PictureBox();
            shapeContainer2 = new ShapeContainer();
            lineShape2 = new LineShape();
            pnAppointmentPanelHeader = new Panel();
            lbHeader = new SmoothLabel();
            lnkCancelAppointment = new LinkLabel();
            pbClose = new PictureBox();
            pnMain = new Panel();
            shapeContainer1 = new ShapeContainer();
            lineShape1 = new LineShape();
            pnLocation = new Panel();
            cbLocation = new MetroComboBox();
            lbLocation = new SmoothLabel();
            pnService = new Panel();
            cbServices = new MetroComboBox();
            label2 = new SmoothLabel();
            pnServiceAddon = new Panel();
            clbServicesAddons = new CheckedListBox();
            smoothLabel7 = new SmoothLabel();
            pnRoom = new Panel();
            cbRoom = new MetroComboBox();
            lbRoom = new SmoothLabel();
            pnDate = new Panel();
            label3 = new SmoothLabel();
            dpDate = new MetroDateTime();
            pnFindSlots = new Panel();
            btnFindAvailableTimes = new MetroUIButton();
            pnTime = new Panel();
            cbTime = new MetroComboBox();
            label4 = new SmoothLabel();
            pnCustomer = new Panel();
            cbClients = new MetroComboBox();
            label1 = new SmoothLabel();
            pnAppointment = new Panel();
            label5 = new SmoothLabel();
            txCustomerNotes = new MetroUITextBox();
            chkPrivateAppointment = new MetroCheckBox();
            pnRecurringAppointments = new Panel();
            metroPanel3 = new MetroPanel();
            panel3 = new Panel();
            lbRecurring = new SmoothLabel();
            txtEvery = new Label();
            txtIntervel = new TextBox();
            Cbfreq = new ComboBox();
            pnWeekSelection = new Panel();
            chkSunday = new CheckBox();
            chkMonday = new CheckBox();
            chkTuesday = new CheckBox();
            chkWednesday = new CheckBox();
            chkThursday = new CheckBox();
            chkFriday = new CheckBox();
            chkSaturday = new CheckBox();
            pnMonthSelection = new Panel();
            rdOnDay = new RadioButton();
            rdOnTheDay = new RadioButton();
            cbSelect = new ComboBox();
            cbByWeekDay = new ComboBox();
            rdbRecur1 = new MetroRadioButton();
            cbRecurEvery = new MetroComboBox();
            cbRecurPeriod = new MetroComboBox();
            rdbRecur2 = new MetroRadioButton();
            cbRecurNumber = new MetroComboBox();
            cbRecurDay = new MetroComboBox();
            label7 = new SmoothLabel();
            dtEndDate = new MetroDateTime();
            pnappointmentfields = new Panel();
            pnpoNumber = new Panel();
            lbpoNumber = new SmoothLabel();
            txtPoNumber = new TextBox();
            pnvehicleOther = new Panel();
            lbvehicleOther = new SmoothLabel();
            txtOtherVehicle = new TextBox();
            pnvin = new Panel();
            lbvin = new SmoothLabel();
            txtVin = new TextBox();
            pnodometer = new Panel();
            lbodometer = new SmoothLabel();
            txtOdoMeter = new TextBox();
            pndealerName = new Panel();
            lbdealerName = new SmoothLabel();
            txtDealerName = new TextBox();
            pndealerAddress = new Panel();
            lbdealerAddress = new SmoothLabel();
            txtDealerAddress = new TextBox();
            pnsalvageReason = new Panel();
            lbsalvageReason = new SmoothLabel();
            txtSalvageReason = new TextBox();
            pncertNumber = new Panel();
            lbcertNumber = new SmoothLabel();
            txtCertificateNumber = new TextBox();
            pnSaveAppointment = new Panel();
            btnCancel = new Button();
            lbMessage = new MetroLabel();
            mSpiner = new MetroProgressSpinner();
            btnSaveAppointment = new Button();
            btnModify = new MetroUIButton();
            errorProviderApt = new ErrorProvider(components);
            notifyIconModifyApp = new NotifyIcon(components);

            SuspendLayout();

            // 
            // header: logo, offline button and a line under them
            // 
            btnOfflineMode.BackColor = Color.FromArgb(200, 92, 92);
            btnOfflineMode.FlatStyle = FlatStyle.Flat;
            btnOfflineMode.Font = new Font("Tahoma", 11.25F);
            btnOfflineMode.ForeColor = Color.White;
            btnOfflineMode.Location = new Point(14, 9);
            btnOfflineMode.Name = "btnOfflineMode";
            btnOfflineMode.Size = new Size(116, 26);
            btnOfflineMode.Text = "Offline Mode";
            btnOfflineMode.UseVisualStyleBackColor = false;
            btnOfflineMode.Visible = false;
            btnOfflineMode.Click += btnOfflineMode_Click;

            pictureBox2.BackgroundImage = global::BelraVio.OutlookConnectUp.Properties.Resources.OutlookAPlogo;
            pictureBox2.BackgroundImageLayout = ImageLayout.Stretch;
            pictureBox2.Location = new Point(280, 3);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new Size(206, 43);

            lineShape2.BorderColor = Color.FromArgb(222, 222, 221);
            lineShape2.Name = "lineShape2";
            lineShape2.X1 = 0;
            lineShape2.X2 = 760;
            lineShape2.Y1 = 48;
            lineShape2.Y2 = 48;
            shapeContainer2.Location = new Point(0, 0);
            shapeContainer2.Margin = new Padding(0);
            shapeContainer2.Name = "shapeContainer2";
            shapeContainer2.Shapes.AddRange(new Shape[] { lineShape2 });
            shapeContainer2.Size = new Size(760, 50);
            shapeContainer2.TabStop = false;

            panel7.Controls.Add(btnOfflineMode);
            panel7.Controls.Add(pictureBox2);
            panel7.Controls.Add(shapeContainer2);
            panel7.Dock = DockStyle.Fill;
            panel7.Name = "panel7";

            metroPanel1.Controls.Add(panel7);
            metroPanel1.Dock = DockStyle.Top;
            metroPanel1.Name = "metroPanel1";
            metroPanel1.Size = new Size(760, 50);

            // 
            // panel header: title, cancel link and close
            // 
            lbHeader.AutoSize = true;
            lbHeader.Font = new Font("Segoe UI", 14.25F);
            lbHeader.ForeColor = Color.FromArgb(48, 48, 48);
            lbHeader.Location = new Point(60, 11);
            lbHeader.Name = "lbHeader";
            lbHeader.Text = "Modify Appointment";
            lbHeader.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

            lnkCancelAppointment.AutoSize = true;
            lnkCancelAppointment.Font = new Font("Segoe UI", 11F);
            lnkCancelAppointment.Location = new Point(520, 16);
            lnkCancelAppointment.Name = "lnkCancelAppointment";
            lnkCancelAppointment.Text = "Cancel Appointment";
            lnkCancelAppointment.Visible = false;
            lnkCancelAppointment.Click += lnkCancelAppointment_Click;

            pbClose.Image = global::BelraVio.OutlookConnectUp.Properties.Resources.small_close;
            pbClose.Location = new Point(715, 14);
            pbClose.Name = "pbClose";
            pbClose.Size = new Size(25, 20);
            pbClose.SizeMode = PictureBoxSizeMode.Zoom;
            pbClose.Click += pbClose_Click;

            pnAppointmentPanelHeader.Controls.Add(lbHeader);
            pnAppointmentPanelHeader.Controls.Add(lnkCancelAppointment);
            pnAppointmentPanelHeader.Controls.Add(pbClose);
            pnAppointmentPanelHeader.Dock = DockStyle.Top;
            pnAppointmentPanelHeader.Name = "pnAppointmentPanelHeader";
            pnAppointmentPanelHeader.Size = new Size(760, 49);

            // 
            // main panels
            // 
            SetUpComboPanel(pnLocation, "pnLocation", lbLocation, "lbLocation", "Location", cbLocation, "cbLocation");
            cbLocation.SelectedIndexChanged += cbLocation_SelectedIndexChanged;

            SetUpComboPanel(pnService, "pnService", label2, "label2", "Service", cbServices, "cbServices");
            cbServices.SelectedIndexChanged += cbServices_SelectedIndexChanged;

            SetUpLabel(smoothLabel7, "smoothLabel7", "Add-On Services", new Point(64, 3));
            clbServicesAddons.BorderStyle = BorderStyle.None;
            clbServicesAddons.CheckOnClick = true;
            clbServicesAddons.Font = new Font("Segoe UI", 8.25F);
            clbServicesAddons.Location = new Point(68, 28);
            clbServicesAddons.Name = "clbServicesAddons";
            clbServicesAddons.Size = new Size(482, 64);
            clbServicesAddons.SelectedIndexChanged += clbServicesAddons_SelectedIndexChanged;
            pnServiceAddon.Controls.Add(smoothLabel7);
            pnServiceAddon.Controls.Add(clbServicesAddons);
            pnServiceAddon.Dock = DockStyle.Top;
            pnServiceAddon.Name = "pnServiceAddon";
            pnServiceAddon.Size = new Size(740, 100);
            pnServiceAddon.Visible = false;

            SetUpComboPanel(pnRoom, "pnRoom", lbRoom, "lbRoom", "Room", cbRoom, "cbRoom");
            pnRoom.Visible = false;

            SetUpLabel(label3, "label3", "Date", new Point(64, 2));
            dpDate.Location = new Point(68, 28);
            dpDate.MinimumSize = new Size(0, 29);
            dpDate.Name = "dpDate";
            dpDate.Size = new Size(482, 29);
            dpDate.CloseUp += dpDate_CloseUp;
            dpDate.ValueChanged += dpDate_ValueChanged;
            dpDate.MouseDown += dpDate_MouseDown;
            pnDate.Controls.Add(label3);
            pnDate.Controls.Add(dpDate);
            pnDate.Dock = DockStyle.Top;
            pnDate.Name = "pnDate";
            pnDate.Size = new Size(740, 70);

            SetUpBlueButton(btnFindAvailableTimes, "btnFindAvailableTimes", "Find Available Times", new Point(176, 9), new Size(253, 39));
            btnFindAvailableTimes.Click += btnFindAvailableTimes_Click;
            pnFindSlots.Controls.Add(btnFindAvailableTimes);
            pnFindSlots.Dock = DockStyle.Top;
            pnFindSlots.Name = "pnFindSlots";
            pnFindSlots.Size = new Size(740, 60);

            SetUpComboPanel(pnTime, "pnTime", label4, "label4", "Time", cbTime, "cbTime");
            cbTime.SelectedIndexChanged += cbTime_SelectedIndexChanged;

            SetUpComboPanel(pnCustomer, "pnCustomer", label1, "label1", "Customer", cbClients, "cbClients");
            cbClients.SelectedIndexChanged += cbClients_SelectedIndexChanged;

            SetUpLabel(label5, "label5", "Notes", new Point(64, 3));
            txCustomerNotes.CustomText = "";
            txCustomerNotes.Font = new Font("Segoe UI", 12F);
            txCustomerNotes.Location = new Point(68, 28);
            txCustomerNotes.MetroMultine = true;
            txCustomerNotes.MetroScrollBars = ScrollBars.Vertical;
            txCustomerNotes.Name = "txCustomerNotes";
            txCustomerNotes.Size = new Size(482, 58);
            chkPrivateAppointment.Font = new Font("Segoe UI", 11F);
            chkPrivateAppointment.Location = new Point(68, 92);
            chkPrivateAppointment.Name = "chkPrivateAppointment";
            chkPrivateAppointment.Size = new Size(250, 24);
            chkPrivateAppointment.Text = "Private Appointment";
            pnAppointment.Controls.Add(label5);
            pnAppointment.Controls.Add(txCustomerNotes);
            pnAppointment.Controls.Add(chkPrivateAppointment);
            pnAppointment.Dock = DockStyle.Top;
            pnAppointment.Name = "pnAppointment";
            pnAppointment.Size = new Size(740, 122);

            // 
            // recurrence: every n days/weeks/months, weekdays or day of month, end date
            // 
            lbRecurring.AutoSize = true;
            lbRecurring.Font = new Font("Segoe UI", 12F);
            lbRecurring.ForeColor = Color.FromArgb(153, 153, 153);
            lbRecurring.Location = new Point(19, 4);
            lbRecurring.Name = "lbRecurring";
            lbRecurring.Text = "Recurring Period";
            panel3.BackColor = Color.FromArgb(244, 247, 248);
            panel3.Controls.Add(lbRecurring);
            panel3.Dock = DockStyle.Top;
            panel3.Name = "panel3";
            panel3.Size = new Size(493, 29);

            txtEvery.Font = new Font("Segoe UI", 11F);
            txtEvery.Location = new Point(22, 42);
            txtEvery.Name = "txtEvery";
            txtEvery.Size = new Size(60, 24);
            txtEvery.Text = "Every";
            txtIntervel.Font = new Font("Segoe UI", 11F);
            txtIntervel.Location = new Point(88, 40);
            txtIntervel.Name = "txtIntervel";
            txtIntervel.Size = new Size(50, 27);
            txtIntervel.Text = "1";
            Cbfreq.DropDownStyle = ComboBoxStyle.DropDownList;
            Cbfreq.Font = new Font("Segoe UI", 11F);
            Cbfreq.Items.AddRange(new object[] { "Day", "Week", "Month" });
            Cbfreq.Location = new Point(150, 40);
            Cbfreq.Name = "Cbfreq";
            Cbfreq.Size = new Size(150, 27);
            Cbfreq.SelectedIndexChanged += Cbfreq_SelectedIndexChanged;

            SetUpDay(chkSunday, "chkSunday", "Sunday", 0, chkSunday_CheckedChanged);
            SetUpDay(chkMonday, "chkMonday", "Monday", 1, chkMonday_CheckedChanged);
            SetUpDay(chkTuesday, "chkTuesday", "Tuesday", 2, chkTuesday_CheckedChanged);
            SetUpDay(chkWednesday, "chkWednesday", "Wednesday", 3, chkWednesday_CheckedChanged);
            SetUpDay(chkThursday, "chkThursday", "Thursday", 4, chkThursday_CheckedChanged);
            SetUpDay(chkFriday, "chkFriday", "Friday", 5, chkFriday_CheckedChanged);
            SetUpDay(chkSaturday, "chkSaturday", "Saturday", 6, chkSaturday_CheckedChanged);
            pnWeekSelection.Location = new Point(22, 75);
            pnWeekSelection.Name = "pnWeekSelection";
            pnWeekSelection.Size = new Size(460, 56);
            pnWeekSelection.Visible = false;

            rdOnDay.Font = new Font("Segoe UI", 10F);
            rdOnDay.Location = new Point(0, 2);
            rdOnDay.Name = "rdOnDay";
            rdOnDay.Size = new Size(200, 24);
            rdOnDay.Text = "On day";
            rdOnDay.Checked = true;
            rdOnDay.CheckedChanged += rdOnDay_CheckedChanged;
            rdOnTheDay.Font = new Font("Segoe UI", 10F);
            rdOnTheDay.Location = new Point(0, 28);
            rdOnTheDay.Name = "rdOnTheDay";
            rdOnTheDay.Size = new Size(80, 24);
            rdOnTheDay.Text = "On the";
            cbSelect.DropDownStyle = ComboBoxStyle.DropDownList;
            cbSelect.Items.AddRange(new object[] { "First", "Second", "Third", "Fourth", "Last" });
            cbSelect.Location = new Point(85, 28);
            cbSelect.Name = "cbSelect";
            cbSelect.Size = new Size(110, 24);
            cbSelect.SelectedIndex = 0;
            cbSelect.Enabled = false;
            cbByWeekDay.DropDownStyle = ComboBoxStyle.DropDownList;
            cbByWeekDay.Items.AddRange(new object[] { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" });
            cbByWeekDay.Location = new Point(205, 28);
            cbByWeekDay.Name = "cbByWeekDay";
            cbByWeekDay.Size = new Size(130, 24);
            cbByWeekDay.SelectedIndex = 0;
            cbByWeekDay.Enabled = false;
            pnMonthSelection.Controls.Add(rdOnDay);
            pnMonthSelection.Controls.Add(rdOnTheDay);
            pnMonthSelection.Controls.Add(cbSelect);
            pnMonthSelection.Controls.Add(cbByWeekDay);
            pnMonthSelection.Location = new Point(22, 75);
            pnMonthSelection.Name = "pnMonthSelection";
            pnMonthSelection.Size = new Size(460, 56);
            pnMonthSelection.Visible = false;

            // The period combos of the earlier recurrence form stay loaded but are not shown; the
            // series is described by the rule above.
            rdbRecur1.Name = "rdbRecur1";
            rdbRecur1.Visible = false;
            rdbRecur2.Name = "rdbRecur2";
            rdbRecur2.Visible = false;
            cbRecurEvery.Name = "cbRecurEvery";
            cbRecurEvery.Visible = false;
            cbRecurPeriod.Name = "cbRecurPeriod";
            cbRecurPeriod.Visible = false;
            cbRecurNumber.Name = "cbRecurNumber";
            cbRecurNumber.Visible = false;
            cbRecurDay.Name = "cbRecurDay";
            cbRecurDay.Visible = false;

            SetUpLabel(label7, "label7", "End Date", new Point(18, 136));
            dtEndDate.Location = new Point(22, 162);
            dtEndDate.MinimumSize = new Size(4, 30);
            dtEndDate.Name = "dtEndDate";
            dtEndDate.Size = new Size(444, 30);
            dtEndDate.ValueChanged += dtEndDate_ValueChanged;
            dtEndDate.MouseDown += dtEndDate_MouseDown;

            metroPanel3.BorderStyle = BorderStyle.FixedSingle;
            metroPanel3.Controls.AddRange(new Control[]
            {
                dtEndDate, label7, pnMonthSelection, pnWeekSelection, Cbfreq, txtIntervel, txtEvery,
                cbRecurDay, cbRecurNumber, rdbRecur2, cbRecurPeriod, cbRecurEvery, rdbRecur1, panel3
            });
            metroPanel3.Location = new Point(68, 3);
            metroPanel3.Name = "metroPanel3";
            metroPanel3.Size = new Size(495, 205);
            pnRecurringAppointments.Controls.Add(metroPanel3);
            pnRecurringAppointments.Dock = DockStyle.Top;
            pnRecurringAppointments.Name = "pnRecurringAppointments";
            pnRecurringAppointments.Size = new Size(740, 215);
            pnRecurringAppointments.Visible = false;

            // 
            // extra appointment fields, placed by OrderControls
            // 
            SetUpFieldPanel(pnpoNumber, "pnpoNumber", lbpoNumber, "lbpoNumber", "PO Number", txtPoNumber, "txtPoNumber");
            SetUpFieldPanel(pnvehicleOther, "pnvehicleOther", lbvehicleOther, "lbvehicleOther", "Vehicle", txtOtherVehicle, "txtOtherVehicle");
            SetUpFieldPanel(pnvin, "pnvin", lbvin, "lbvin", "VIN", txtVin, "txtVin");
            SetUpFieldPanel(pnodometer, "pnodometer", lbodometer, "lbodometer", "Odometer", txtOdoMeter, "txtOdoMeter");
            SetUpFieldPanel(pndealerName, "pndealerName", lbdealerName, "lbdealerName", "Dealer Name", txtDealerName, "txtDealerName");
            SetUpFieldPanel(pndealerAddress, "pndealerAddress", lbdealerAddress, "lbdealerAddress", "Dealer Address", txtDealerAddress, "txtDealerAddress");
            SetUpFieldPanel(pnsalvageReason, "pnsalvageReason", lbsalvageReason, "lbsalvageReason", "Salvage Reason", txtSalvageReason, "txtSalvageReason");
            SetUpFieldPanel(pncertNumber, "pncertNumber", lbcertNumber, "lbcertNumber", "Certificate Number", txtCertificateNumber, "txtCertificateNumber");
            pnappointmentfields.Controls.AddRange(new Control[]
            {
                pnpoNumber, pnvehicleOther, pnvin, pnodometer, pndealerName, pndealerAddress, pnsalvageReason, pncertNumber
            });
            pnappointmentfields.Dock = DockStyle.Top;
            pnappointmentfields.Name = "pnappointmentfields";
            pnappointmentfields.Size = new Size(740, 340);

            errorProviderApt.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            errorProviderApt.ContainerControl = this;

            lineShape1.BorderColor = Color.FromArgb(222, 222, 221);
            lineShape1.Name = "lineShape1";
            lineShape1.X1 = 0;
            lineShape1.X2 = 740;
            lineShape1.Y1 = 1;
            lineShape1.Y2 = 1;
            shapeContainer1.Dock = DockStyle.Top;
            shapeContainer1.Margin = new Padding(0);
            shapeContainer1.Name = "shapeContainer1";
            shapeContainer1.Shapes.AddRange(new Shape[] { lineShape1 });
            shapeContainer1.Size = new Size(740, 4);
            shapeContainer1.TabStop = false;

            // Docked panels stack in reverse order of addition: the last added is the top one.
            pnMain.AutoScroll = true;
            pnMain.Controls.AddRange(new Control[]
            {
                pnappointmentfields, pnRecurringAppointments, pnAppointment, pnCustomer, pnTime, pnFindSlots,
                pnDate, pnRoom, pnServiceAddon, pnService, pnLocation, shapeContainer1
            });
            pnMain.Dock = DockStyle.Fill;
            pnMain.Name = "pnMain";

            // 
            // save strip
            // 
            btnCancel.FlatAppearance.BorderColor = Color.FromArgb(153, 153, 153);
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.Font = new Font("Segoe UI", 11.25F);
            btnCancel.Location = new Point(15, 10);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(116, 39);
            btnCancel.Text = "Cancel";
            btnCancel.Click += btnCancel_Click;

            lbMessage.Location = new Point(140, 20);
            lbMessage.Name = "lbMessage";
            lbMessage.Size = new Size(300, 19);
            lbMessage.Style = MetroFramework.MetroColorStyle.Blue;
            lbMessage.TextAlign = ContentAlignment.MiddleRight;
            lbMessage.UseStyleColors = true;
            lbMessage.Visible = false;

            mSpiner.Location = new Point(450, 10);
            mSpiner.Name = "mSpiner";
            mSpiner.Size = new Size(42, 39);
            mSpiner.Visible = false;

            SetUpBlueButton(btnModify, "btnModify", "Modify", new Point(500, 10), new Size(116, 39));
            btnModify.Visible = false;
            btnModify.Click += btnModify_Click;

            btnSaveAppointment.FlatAppearance.BorderColor = Color.FromArgb(153, 153, 153);
            btnSaveAppointment.FlatStyle = FlatStyle.Flat;
            btnSaveAppointment.Font = new Font("Segoe UI", 11.25F);
            btnSaveAppointment.Location = new Point(625, 10);
            btnSaveAppointment.Name = "btnSaveAppointment";
            btnSaveAppointment.Size = new Size(116, 39);
            btnSaveAppointment.Text = "Save";
            btnSaveAppointment.Click += btnSaveAppointment_Click;

            pnSaveAppointment.Controls.AddRange(new Control[] { btnCancel, lbMessage, mSpiner, btnModify, btnSaveAppointment });
            pnSaveAppointment.Dock = DockStyle.Bottom;
            pnSaveAppointment.Name = "pnSaveAppointment";
            pnSaveAppointment.Size = new Size(760, 60);

            notifyIconModifyApp.Icon = global::BelraVio.OutlookConnectUp.Properties.Resources.BelraVioIcon;
            notifyIconModifyApp.Text = "BelraVio Modify Appointment";
            notifyIconModifyApp.Visible = true;
            notifyIconModifyApp.MouseClick += notifyIconModifyApp_MouseClick;

            // 
            // ModifyAppointment
            // 
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 600);
            Controls.Add(pnMain);
            Controls.Add(pnSaveAppointment);
            Controls.Add(pnAppointmentPanelHeader);
            Controls.Add(metroPanel1);
            Font = new Font("Segoe UI", 9F);
            MaximizeBox = false;
            Name = "ModifyAppointment";
            Padding = new Padding(20, 30, 20, 20);
            Text = "Appointment";
            FormClosed += ModifyAppointment_FormClosed;

            ResumeLayout(false);
            PerformLayout();
        }

        private static void SetUpLabel(SmoothLabel label, string name, string text, Point location)
        {
            label.AutoSize = true;
            label.Font = FieldFont;
            label.ForeColor = FieldColor;
            label.Location = location;
            label.Name = name;
            label.Text = text;
            label.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
        }

        private static void SetUpComboPanel(Panel panel, string panelName, SmoothLabel label, string labelName, string text, MetroComboBox combo, string comboName)
        {
            SetUpLabel(label, labelName, text, new Point(64, 3));
            combo.FormattingEnabled = true;
            combo.ItemHeight = 23;
            combo.Location = new Point(68, 28);
            combo.Name = comboName;
            combo.Size = new Size(482, 29);
            combo.Style = MetroFramework.MetroColorStyle.Blue;
            combo.UseSelectable = true;
            combo.UseStyleColors = true;
            panel.Controls.Add(label);
            panel.Controls.Add(combo);
            panel.Dock = DockStyle.Top;
            panel.Name = panelName;
            panel.Size = new Size(740, 66);
        }

        private static void SetUpFieldPanel(Panel panel, string panelName, SmoothLabel label, string labelName, string text, TextBox input, string inputName)
        {
            SetUpLabel(label, labelName, text, new Point(0, 0));
            input.Font = new Font("Segoe UI", 11F);
            input.Location = new Point(4, 28);
            input.Name = inputName;
            input.Size = new Size(290, 27);
            // The label comes first and the input second: the loaders read the input at index 1.
            panel.Controls.Add(label);
            panel.Controls.Add(input);
            panel.Name = panelName;
            panel.Size = new Size(310, 70);
            panel.Visible = false;
        }

        private void SetUpDay(CheckBox check, string name, string text, int index, EventHandler handler)
        {
            check.Font = new Font("Segoe UI", 9F);
            check.Location = new Point((index % 4) * 112, (index / 4) * 26);
            check.Name = name;
            check.Size = new Size(110, 24);
            check.Text = text;
            check.CheckedChanged += handler;
            pnWeekSelection.Controls.Add(check);
        }

        private static void SetUpBlueButton(MetroUIButton button, string name, string text, Point location, Size size)
        {
            button.BackColor = BlueColor;
            button.BackColorMouseNoSobre = BlueColor;
            button.BackColorMouseSobre = Color.White;
            button.FlatAppearance.BorderColor = Color.White;
            button.FlatStyle = FlatStyle.Flat;
            button.Font = new Font("Segoe UI", 11.25F);
            button.ForeColor = Color.White;
            button.ForeColorMouseNoSobre = Color.White;
            button.ForeColorMouseSobre = BlueColor;
            button.Location = location;
            button.Name = name;
            button.Size = size;
            button.Text = text;
            button.UseVisualStyleBackColor = false;
        }
    }
}
