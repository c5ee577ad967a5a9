namespace BelraVio.OutlookConnectUp.Views
{
    partial class ModifyReserve
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModifyReserve));
            this.pnHeader = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnOfflineMode = new System.Windows.Forms.Button();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.shapeContainer3 = new Microsoft.VisualBasic.PowerPacks.ShapeContainer();
            this.lineShape2 = new Microsoft.VisualBasic.PowerPacks.LineShape();
            this.pnReservePanelHeader = new System.Windows.Forms.Panel();
            this.lbReserveType = new BelraVio.OutlookConnectUp.CustomControls.SmoothLabel();
            this.pnMain = new System.Windows.Forms.Panel();
            this.pnSaveAppointment = new System.Windows.Forms.Panel();
            this.pnRecurringReserve = new System.Windows.Forms.Panel();
            this.metroPanel2 = new MetroFramework.Controls.MetroPanel();
            this.dtEndDate = new MetroFramework.Controls.MetroDateTime();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbRecurring = new BelraVio.OutlookConnectUp.CustomControls.SmoothLabel();
            this.cbRecurDay = new MetroFramework.Controls.MetroComboBox();
            this.rdbRecur2 = new MetroFramework.Controls.MetroRadioButton();
            this.label7 = new BelraVio.OutlookConnectUp.CustomControls.SmoothLabel();
            this.cbRecurNumber = new MetroFramework.Controls.MetroComboBox();
            this.rdbRecur1 = new MetroFramework.Controls.MetroRadioButton();
            this.cbRecurPeriod = new MetroFramework.Controls.MetroComboBox();
            this.cbRecurEvery = new MetroFramework.Controls.MetroComboBox();
            this.pnReserve = new System.Windows.Forms.Panel();
            this.smoothLabel2 = new BelraVio.OutlookConnectUp.CustomControls.SmoothLabel();
            this.txReason = new BelraVio.OutlookConnectUp.CustomControls.MetroUITextBox();
            this.cbTimeTo = new MetroFramework.Controls.MetroComboBox();
            this.smoothLabel4 = new BelraVio.OutlookConnectUp.CustomControls.SmoothLabel();
            this.cbTimeFrom = new MetroFramework.Controls.MetroComboBox();
            this.label2 = new BelraVio.OutlookConnectUp.CustomControls.SmoothLabel();
            this.pnFindSlots = new System.Windows.Forms.Panel();
            this.btnFindAvailableTimes = new BelraVio.OutlookConnectUp.CustomControls.MetroUIButton();
            this.pnDate = new System.Windows.Forms.Panel();
            this.dtStartDate = new MetroFramework.Controls.MetroDateTime();
            this.smoothLabel3 = new BelraVio.OutlookConnectUp.CustomControls.SmoothLabel();
            this.pnLocation = new System.Windows.Forms.Panel();
            this.cbLocation = new MetroFramework.Controls.MetroComboBox();
            this.lbLocation = new BelraVio.OutlookConnectUp.CustomControls.SmoothLabel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lbMessage = new MetroFramework.Controls.MetroLabel();
            this.btnSaveAppointment = new System.Windows.Forms.Button();
            this.mSpiner = new MetroFramework.Controls.MetroProgressSpinner();
            this.notifyIconModifyRes = new System.Windows.Forms.NotifyIcon(this.components);
            this.pnHeader.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.pnReservePanelHeader.SuspendLayout();
            this.pnMain.SuspendLayout();
            this.pnRecurringReserve.SuspendLayout();
            this.metroPanel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnReserve.SuspendLayout();
            this.pnFindSlots.SuspendLayout();
            this.pnDate.SuspendLayout();
            this.pnLocation.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnHeader
            // 
            this.pnHeader.Controls.Add(this.panel3);
            this.pnHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnHeader.Location = new System.Drawing.Point(20, 30);
            this.pnHeader.Name = "pnHeader";
            this.pnHeader.Size = new System.Drawing.Size(645, 50);
            this.pnHeader.TabIndex = 36;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnOfflineMode);
            this.panel3.Controls.Add(this.pictureBox2);
            this.panel3.Controls.Add(this.shapeContainer3);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(645, 50);
            this.panel3.TabIndex = 28;
            // 
            // btnOfflineMode
            // 
            this.btnOfflineMode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(92)))), ((int)(((byte)(92)))));
            this.btnOfflineMode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOfflineMode.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOfflineMode.ForeColor = System.Drawing.Color.White;
            this.btnOfflineMode.Location = new System.Drawing.Point(14, 9);
            this.btnOfflineMode.Name = "btnOfflineMode";
            this.btnOfflineMode.Size = new System.Drawing.Size(116, 26);
            this.btnOfflineMode.TabIndex = 31;
            this.btnOfflineMode.Text = "Offline Mode";
            this.btnOfflineMode.UseVisualStyleBackColor = false;
            this.btnOfflineMode.Visible = false;
            this.btnOfflineMode.Click += new System.EventHandler(this.btnOfflineMode_Click_1);
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackgroundImage = global::BelraVio.OutlookConnectUp.Properties.Resources.OutlookAPlogo;
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox2.Location = new System.Drawing.Point(211, 3);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(206, 43);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 13;
            this.pictureBox2.TabStop = false;
            // 
            // shapeContainer3
            // 
            this.shapeContainer3.Location = new System.Drawing.Point(0, 0);
            this.shapeContainer3.Margin = new System.Windows.Forms.Padding(0);
            this.shapeContainer3.Name = "shapeContainer3";
            this.shapeContainer3.Shapes.AddRange(new Microsoft.VisualBasic.PowerPacks.Shape[] {
            this.lineShape2});
            this.shapeContainer3.Size = new System.Drawing.Size(645, 50);
            this.shapeContainer3.TabIndex = 31;
            this.shapeContainer3.TabStop = false;
            // 
            // lineShape2
            // 
            this.lineShape2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(222)))), ((int)(((byte)(221)))));
            this.lineShape2.Name = "lineShape2";
            this.lineShape2.X1 = -21;
            this.lineShape2.X2 = 856;
            this.lineShape2.Y1 = 58;
            this.lineShape2.Y2 = 57;
            // 
            // pnReservePanelHeader
            // 
            this.pnReservePanelHeader.Controls.Add(this.lbReserveType);
            this.pnReservePanelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnReservePanelHeader.Location = new System.Drawing.Point(20, 80);
            this.pnReservePanelHeader.Name = "pnReservePanelHeader";
            this.pnReservePanelHeader.Size = new System.Drawing.Size(645, 49);
            this.pnReservePanelHeader.TabIndex = 58;
            // 
            // lbReserveType
            // 
            this.lbReserveType.AutoSize = true;
            this.lbReserveType.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbReserveType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.lbReserveType.Location = new System.Drawing.Point(50, 11);
            this.lbReserveType.Name = "lbReserveType";
            this.lbReserveType.Size = new System.Drawing.Size(140, 25);
            this.lbReserveType.TabIndex = 14;
            this.lbReserveType.Text = "Modify Reserve";
            this.lbReserveType.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            // 
            // pnMain
            // 
            this.pnMain.AutoScroll = true;
            this.pnMain.AutoSize = true;
            this.pnMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnMain.Controls.Add(this.pnSaveAppointment);
            this.pnMain.Controls.Add(this.pnRecurringReserve);
            this.pnMain.Controls.Add(this.pnReserve);
            this.pnMain.Controls.Add(this.pnFindSlots);
            this.pnMain.Controls.Add(this.pnDate);
            this.pnMain.Controls.Add(this.pnLocation);
            this.pnMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnMain.Location = new System.Drawing.Point(20, 129);
            this.pnMain.MaximumSize = new System.Drawing.Size(700, 450);
            this.pnMain.Name = "pnMain";
            this.pnMain.Size = new System.Drawing.Size(645, 450);
            this.pnMain.TabIndex = 58;
            // 
            // pnSaveAppointment
            // 
            this.pnSaveAppointment.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnSaveAppointment.Location = new System.Drawing.Point(0, 667);
            this.pnSaveAppointment.Name = "pnSaveAppointment";
            this.pnSaveAppointment.Size = new System.Drawing.Size(628, 8);
            this.pnSaveAppointment.TabIndex = 33;
            this.pnSaveAppointment.Paint += new System.Windows.Forms.PaintEventHandler(this.pnSaveAppointment_Paint);
            // 
            // pnRecurringReserve
            // 
            this.pnRecurringReserve.Controls.Add(this.metroPanel2);
            this.pnRecurringReserve.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnRecurringReserve.Location = new System.Drawing.Point(0, 380);
            this.pnRecurringReserve.Name = "pnRecurringReserve";
            this.pnRecurringReserve.Size = new System.Drawing.Size(628, 287);
            this.pnRecurringReserve.TabIndex = 30;
            this.pnRecurringReserve.Visible = false;
            // 
            // metroPanel2
            // 
            this.metroPanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.metroPanel2.Controls.Add(this.dtEndDate);
            this.metroPanel2.Controls.Add(this.panel1);
            this.metroPanel2.Controls.Add(this.cbRecurDay);
            this.metroPanel2.Controls.Add(this.rdbRecur2);
            this.metroPanel2.Controls.Add(this.label7);
            this.metroPanel2.Controls.Add(this.cbRecurNumber);
            this.metroPanel2.Controls.Add(this.rdbRecur1);
            this.metroPanel2.Controls.Add(this.cbRecurPeriod);
            this.metroPanel2.Controls.Add(this.cbRecurEvery);
            this.metroPanel2.HorizontalScrollbarBarColor = true;
            this.metroPanel2.HorizontalScrollbarHighlightOnWheel = false;
            this.metroPanel2.HorizontalScrollbarSize = 10;
            this.metroPanel2.Location = new System.Drawing.Point(68, 3);
            this.metroPanel2.MaximumSize = new System.Drawing.Size(495, 382);
            this.metroPanel2.Name = "metroPanel2";
            this.metroPanel2.Size = new System.Drawing.Size(495, 219);
            this.metroPanel2.TabIndex = 34;
            this.metroPanel2.VerticalScrollbarBarColor = true;
            this.metroPanel2.VerticalScrollbarHighlightOnWheel = false;
            this.metroPanel2.VerticalScrollbarSize = 10;
            // 
            // dtEndDate
            // 
            this.dtEndDate.Location = new System.Drawing.Point(22, 172);
            this.dtEndDate.MinimumSize = new System.Drawing.Size(4, 30);
            this.dtEndDate.Name = "dtEndDate";
            this.dtEndDate.Size = new System.Drawing.Size(444, 30);
            this.dtEndDate.TabIndex = 50;
            this.dtEndDate.ValueChanged += new System.EventHandler(this.dtEndDate_ValueChanged);
            this.dtEndDate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dtEndDate_MouseDown);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(247)))), ((int)(((byte)(248)))));
            this.panel1.Controls.Add(this.lbRecurring);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(493, 29);
            this.panel1.TabIndex = 55;
            // 
            // lbRecurring
            // 
            this.lbRecurring.AutoSize = true;
            this.lbRecurring.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(247)))), ((int)(((byte)(248)))));
            this.lbRecurring.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbRecurring.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.lbRecurring.Location = new System.Drawing.Point(19, 5);
            this.lbRecurring.Name = "lbRecurring";
            this.lbRecurring.Size = new System.Drawing.Size(141, 18);
            this.lbRecurring.TabIndex = 2;
            this.lbRecurring.Text = "Recurring Period";
            this.lbRecurring.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            // 
            // cbRecurDay
            // 
            this.cbRecurDay.FormattingEnabled = true;
            this.cbRecurDay.ItemHeight = 23;
            this.cbRecurDay.Location = new System.Drawing.Point(247, 119);
            this.cbRecurDay.Name = "cbRecurDay";
            this.cbRecurDay.Size = new System.Drawing.Size(219, 29);
            this.cbRecurDay.Style = MetroFramework.MetroColorStyle.Blue;
            this.cbRecurDay.TabIndex = 54;
            this.cbRecurDay.UseSelectable = true;
            this.cbRecurDay.UseStyleColors = true;
            // 
            // rdbRecur2
            // 
            this.rdbRecur2.AutoSize = true;
            this.rdbRecur2.FontSize = MetroFramework.MetroCheckBoxSize.Medium;
            this.rdbRecur2.Location = new System.Drawing.Point(22, 96);
            this.rdbRecur2.Name = "rdbRecur2";
            this.rdbRecur2.Size = new System.Drawing.Size(185, 19);
            this.rdbRecur2.TabIndex = 51;
            this.rdbRecur2.Text = "This Reserve recurs on the";
            this.rdbRecur2.UseSelectable = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.label7.Location = new System.Drawing.Point(18, 148);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(72, 21);
            this.label7.TabIndex = 18;
            this.label7.Text = "End Date";
            this.label7.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            // 
            // cbRecurNumber
            // 
            this.cbRecurNumber.FormattingEnabled = true;
            this.cbRecurNumber.ItemHeight = 23;
            this.cbRecurNumber.Location = new System.Drawing.Point(22, 119);
            this.cbRecurNumber.Name = "cbRecurNumber";
            this.cbRecurNumber.Size = new System.Drawing.Size(219, 29);
            this.cbRecurNumber.Style = MetroFramework.MetroColorStyle.Blue;
            this.cbRecurNumber.TabIndex = 53;
            this.cbRecurNumber.UseSelectable = true;
            this.cbRecurNumber.UseStyleColors = true;
            // 
            // rdbRecur1
            // 
            this.rdbRecur1.AutoSize = true;
            this.rdbRecur1.FontSize = MetroFramework.MetroCheckBoxSize.Medium;
            this.rdbRecur1.Location = new System.Drawing.Point(22, 36);
            this.rdbRecur1.Name = "rdbRecur1";
            this.rdbRecur1.Size = new System.Drawing.Size(141, 19);
            this.rdbRecur1.TabIndex = 50;
            this.rdbRecur1.Text = "This Reserve recurs";
            this.rdbRecur1.UseSelectable = true;
            // 
            // cbRecurPeriod
            // 
            this.cbRecurPeriod.FormattingEnabled = true;
            this.cbRecurPeriod.ItemHeight = 23;
            this.cbRecurPeriod.Location = new System.Drawing.Point(247, 61);
            this.cbRecurPeriod.Name = "cbRecurPeriod";
            this.cbRecurPeriod.Size = new System.Drawing.Size(219, 29);
            this.cbRecurPeriod.Style = MetroFramework.MetroColorStyle.Blue;
            this.cbRecurPeriod.TabIndex = 52;
            this.cbRecurPeriod.UseSelectable = true;
            this.cbRecurPeriod.UseStyleColors = true;
            // 
            // cbRecurEvery
            // 
            this.cbRecurEvery.FormattingEnabled = true;
            this.cbRecurEvery.ItemHeight = 23;
            this.cbRecurEvery.Location = new System.Drawing.Point(22, 61);
            this.cbRecurEvery.Name = "cbRecurEvery";
            this.cbRecurEvery.Size = new System.Drawing.Size(219, 29);
            this.cbRecurEvery.Style = MetroFramework.MetroColorStyle.Blue;
            this.cbRecurEvery.TabIndex = 51;
            this.cbRecurEvery.UseSelectable = true;
            this.cbRecurEvery.UseStyleColors = true;
            // 
            // pnReserve
            // 
            this.pnReserve.Controls.Add(this.smoothLabel2);
            this.pnReserve.Controls.Add(this.txReason);
            this.pnReserve.Controls.Add(this.cbTimeTo);
            this.pnReserve.Controls.Add(this.smoothLabel4);
            this.pnReserve.Controls.Add(this.cbTimeFrom);
            this.pnReserve.Controls.Add(this.label2);
            this.pnReserve.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnReserve.Location = new System.Drawing.Point(0, 193);
            this.pnReserve.Name = "pnReserve";
            this.pnReserve.Size = new System.Drawing.Size(628, 187);
            this.pnReserve.TabIndex = 29;
            // 
            // smoothLabel2
            // 
            this.smoothLabel2.AutoSize = true;
            this.smoothLabel2.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.smoothLabel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.smoothLabel2.Location = new System.Drawing.Point(64, 116);
            this.smoothLabel2.Name = "smoothLabel2";
            this.smoothLabel2.Size = new System.Drawing.Size(227, 21);
            this.smoothLabel2.TabIndex = 53;
            this.smoothLabel2.Text = "Reason (limit is 255 characters)";
            this.smoothLabel2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            // 
            // txReason
            // 
            this.txReason.ActivatePasswordChar = false;
            this.txReason.CustomText = "";
            this.txReason.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.txReason.Location = new System.Drawing.Point(68, 143);
            this.txReason.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txReason.MetroMultine = false;
            this.txReason.MetroScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txReason.MetroText = "";
            this.txReason.Name = "txReason";
            this.txReason.PasswordChar = '\0';
            this.txReason.Size = new System.Drawing.Size(482, 29);
            this.txReason.TabIndex = 52;
            // 
            // cbTimeTo
            // 
            this.cbTimeTo.FormattingEnabled = true;
            this.cbTimeTo.ItemHeight = 23;
            this.cbTimeTo.Location = new System.Drawing.Point(68, 82);
            this.cbTimeTo.Name = "cbTimeTo";
            this.cbTimeTo.Size = new System.Drawing.Size(482, 29);
            this.cbTimeTo.Style = MetroFramework.MetroColorStyle.Blue;
            this.cbTimeTo.TabIndex = 51;
            this.cbTimeTo.UseSelectable = true;
            this.cbTimeTo.UseStyleColors = true;
            this.cbTimeTo.SelectedIndexChanged += new System.EventHandler(this.cbTimeTo_SelectedIndexChanged);
            // 
            // smoothLabel4
            // 
            this.smoothLabel4.AutoSize = true;
            this.smoothLabel4.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.smoothLabel4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.smoothLabel4.Location = new System.Drawing.Point(64, 58);
            this.smoothLabel4.Name = "smoothLabel4";
            this.smoothLabel4.Size = new System.Drawing.Size(25, 21);
            this.smoothLabel4.TabIndex = 50;
            this.smoothLabel4.Text = "To";
            this.smoothLabel4.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            // 
            // cbTimeFrom
            // 
            this.cbTimeFrom.FormattingEnabled = true;
            this.cbTimeFrom.ItemHeight = 23;
            this.cbTimeFrom.Location = new System.Drawing.Point(68, 25);
            this.cbTimeFrom.Name = "cbTimeFrom";
            this.cbTimeFrom.Size = new System.Drawing.Size(482, 29);
            this.cbTimeFrom.Style = MetroFramework.MetroColorStyle.Blue;
            this.cbTimeFrom.TabIndex = 49;
            this.cbTimeFrom.UseSelectable = true;
            this.cbTimeFrom.UseStyleColors = true;
            this.cbTimeFrom.SelectedIndexChanged += new System.EventHandler(this.cbTimeFrom_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.label2.Location = new System.Drawing.Point(64, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(47, 21);
            this.label2.TabIndex = 48;
            this.label2.Text = "From";
            this.label2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            // 
            // pnFindSlots
            // 
            this.pnFindSlots.Controls.Add(this.btnFindAvailableTimes);
            this.pnFindSlots.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnFindSlots.Location = new System.Drawing.Point(0, 133);
            this.pnFindSlots.Name = "pnFindSlots";
            this.pnFindSlots.Size = new System.Drawing.Size(628, 60);
            this.pnFindSlots.TabIndex = 35;
            // 
            // btnFindAvailableTimes
            // 
            this.btnFindAvailableTimes.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(174)))), ((int)(((byte)(219)))));
            this.btnFindAvailableTimes.BackColorMouseNoSobre = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(174)))), ((int)(((byte)(219)))));
            this.btnFindAvailableTimes.BackColorMouseSobre = System.Drawing.Color.White;
            this.btnFindAvailableTimes.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnFindAvailableTimes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFindAvailableTimes.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.btnFindAvailableTimes.ForeColor = System.Drawing.Color.White;
            this.btnFindAvailableTimes.ForeColorMouseNoSobre = System.Drawing.Color.White;
            this.btnFindAvailableTimes.ForeColorMouseSobre = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(174)))), ((int)(((byte)(219)))));
            this.btnFindAvailableTimes.Location = new System.Drawing.Point(176, 9);
            this.btnFindAvailableTimes.Name = "btnFindAvailableTimes";
            this.btnFindAvailableTimes.Size = new System.Drawing.Size(253, 39);
            this.btnFindAvailableTimes.TabIndex = 0;
            this.btnFindAvailableTimes.Text = "Find Available Times";
            this.btnFindAvailableTimes.UseVisualStyleBackColor = false;
            this.btnFindAvailableTimes.Click += new System.EventHandler(this.btnFindAvailableTimes_Click);
            // 
            // pnDate
            // 
            this.pnDate.Controls.Add(this.dtStartDate);
            this.pnDate.Controls.Add(this.smoothLabel3);
            this.pnDate.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnDate.Location = new System.Drawing.Point(0, 73);
            this.pnDate.MaximumSize = new System.Drawing.Size(630, 60);
            this.pnDate.Name = "pnDate";
            this.pnDate.Size = new System.Drawing.Size(628, 60);
            this.pnDate.TabIndex = 58;
            // 
            // dtStartDate
            // 
            this.dtStartDate.Location = new System.Drawing.Point(68, 28);
            this.dtStartDate.MinimumSize = new System.Drawing.Size(0, 29);
            this.dtStartDate.Name = "dtStartDate";
            this.dtStartDate.Size = new System.Drawing.Size(482, 29);
            this.dtStartDate.TabIndex = 47;
            this.dtStartDate.CloseUp += new System.EventHandler(this.dtStartDate_CloseUp);
            this.dtStartDate.ValueChanged += new System.EventHandler(this.dtStartDate_ValueChanged);
            this.dtStartDate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dtStartDate_MouseDown);
            // 
            // smoothLabel3
            // 
            this.smoothLabel3.AutoSize = true;
            this.smoothLabel3.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.smoothLabel3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.smoothLabel3.Location = new System.Drawing.Point(64, 2);
            this.smoothLabel3.Name = "smoothLabel3";
            this.smoothLabel3.Size = new System.Drawing.Size(42, 21);
            this.smoothLabel3.TabIndex = 46;
            this.smoothLabel3.Text = "Date";
            this.smoothLabel3.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            // 
            // pnLocation
            // 
            this.pnLocation.Controls.Add(this.cbLocation);
            this.pnLocation.Controls.Add(this.lbLocation);
            this.pnLocation.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnLocation.Location = new System.Drawing.Point(0, 0);
            this.pnLocation.Name = "pnLocation";
            this.pnLocation.Size = new System.Drawing.Size(628, 73);
            this.pnLocation.TabIndex = 55;
            // 
            // cbLocation
            // 
            this.cbLocation.FormattingEnabled = true;
            this.cbLocation.ItemHeight = 23;
            this.cbLocation.Location = new System.Drawing.Point(68, 34);
            this.cbLocation.Name = "cbLocation";
            this.cbLocation.Size = new System.Drawing.Size(482, 29);
            this.cbLocation.Style = MetroFramework.MetroColorStyle.Blue;
            this.cbLocation.TabIndex = 51;
            this.cbLocation.UseSelectable = true;
            this.cbLocation.UseStyleColors = true;
            this.cbLocation.SelectedIndexChanged += new System.EventHandler(this.cbLocation_SelectedIndexChanged);
            // 
            // lbLocation
            // 
            this.lbLocation.AutoSize = true;
            this.lbLocation.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbLocation.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.lbLocation.Location = new System.Drawing.Point(63, 10);
            this.lbLocation.Name = "lbLocation";
            this.lbLocation.Size = new System.Drawing.Size(69, 21);
            this.lbLocation.TabIndex = 50;
            this.lbLocation.Text = "Location";
            this.lbLocation.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.White;
            this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font("Lucida Sans Unicode", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ForeColor = System.Drawing.Color.DimGray;
            this.btnCancel.Location = new System.Drawing.Point(15, 538);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(116, 39);
            this.btnCancel.TabIndex = 33;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lbMessage
            // 
            this.lbMessage.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lbMessage.FontWeight = MetroFramework.MetroLabelWeight.Bold;
            this.lbMessage.Location = new System.Drawing.Point(62, 1192);
            this.lbMessage.Name = "lbMessage";
            this.lbMessage.Size = new System.Drawing.Size(328, 19);
            this.lbMessage.Style = MetroFramework.MetroColorStyle.Blue;
            this.lbMessage.TabIndex = 32;
            this.lbMessage.Text = "messageLabel";
            this.lbMessage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbMessage.UseStyleColors = true;
            this.lbMessage.Visible = false;
            this.lbMessage.Click += new System.EventHandler(this.lbMessage_Click);
            // 
            // btnSaveAppointment
            // 
            this.btnSaveAppointment.BackColor = System.Drawing.Color.White;
            this.btnSaveAppointment.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.btnSaveAppointment.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveAppointment.Font = new System.Drawing.Font("Lucida Sans Unicode", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveAppointment.ForeColor = System.Drawing.Color.DimGray;
            this.btnSaveAppointment.Location = new System.Drawing.Point(531, 537);
            this.btnSaveAppointment.Name = "btnSaveAppointment";
            this.btnSaveAppointment.Size = new System.Drawing.Size(116, 39);
            this.btnSaveAppointment.TabIndex = 31;
            this.btnSaveAppointment.Text = "Save";
            this.btnSaveAppointment.UseVisualStyleBackColor = false;
            this.btnSaveAppointment.Click += new System.EventHandler(this.btnSaveAppointment_Click);
            // 
            // mSpiner
            // 
            this.mSpiner.Location = new System.Drawing.Point(480, 538);
            this.mSpiner.Maximum = 100;
            this.mSpiner.Name = "mSpiner";
            this.mSpiner.Size = new System.Drawing.Size(42, 39);
            this.mSpiner.TabIndex = 34;
            this.mSpiner.UseSelectable = true;
            this.mSpiner.Value = 70;
            this.mSpiner.Visible = false;
            // 
            // notifyIconModifyRes
            // 
            this.notifyIconModifyRes.Icon = global::BelraVio.OutlookConnectUp.Properties.Resources.BelraVioIcon;
            this.notifyIconModifyRes.Text = "BelraVio Modify Reserve";
            this.notifyIconModifyRes.Visible = true;
            this.notifyIconModifyRes.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIconModifyRes_MouseClick);
            // 
            // ModifyReserve
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(685, 626);
            this.Controls.Add(this.mSpiner);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSaveAppointment);
            this.Controls.Add(this.pnMain);
            this.Controls.Add(this.pnReservePanelHeader);
            this.Controls.Add(this.lbMessage);
            this.Controls.Add(this.pnHeader);
            this.DisplayHeader = false;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(685, 950);
            this.Name = "ModifyReserve";
            this.Padding = new System.Windows.Forms.Padding(20, 30, 20, 20);
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "CreateReserve";
            this.pnHeader.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.pnReservePanelHeader.ResumeLayout(false);
            this.pnReservePanelHeader.PerformLayout();
            this.pnMain.ResumeLayout(false);
            this.pnRecurringReserve.ResumeLayout(false);
            this.metroPanel2.ResumeLayout(false);
            this.metroPanel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pnReserve.ResumeLayout(false);
            this.pnReserve.PerformLayout();
            this.pnFindSlots.ResumeLayout(false);
            this.pnDate.ResumeLayout(false);
            this.pnDate.PerformLayout();
            this.pnLocation.ResumeLayout(false);
            this.pnLocation.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Panel pnHeader;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button btnOfflineMode;
        private System.Windows.Forms.PictureBox pictureBox2;
        private Microsoft.VisualBasic.PowerPacks.ShapeContainer shapeContainer3;
        private Microsoft.VisualBasic.PowerPacks.LineShape lineShape2;
        private System.Windows.Forms.Panel pnReservePanelHeader;
        private BelraVio.OutlookConnectUp.CustomControls.SmoothLabel lbReserveType;
        private System.Windows.Forms.Panel pnMain;
        private System.Windows.Forms.Panel pnSaveAppointment;
        private System.Windows.Forms.Button btnCancel;
        private MetroFramework.Controls.MetroLabel lbMessage;
        private System.Windows.Forms.Button btnSaveAppointment;
        private MetroFramework.Controls.MetroProgressSpinner mSpiner;
        private System.Windows.Forms.Panel pnRecurringReserve;
        private MetroFramework.Controls.MetroPanel metroPanel2;
        private MetroFramework.Controls.MetroDateTime dtEndDate;
        private System.Windows.Forms.Panel panel1;
        private BelraVio.OutlookConnectUp.CustomControls.SmoothLabel lbRecurring;
        private MetroFramework.Controls.MetroComboBox cbRecurDay;
        private MetroFramework.Controls.MetroRadioButton rdbRecur2;
        private BelraVio.OutlookConnectUp.CustomControls.SmoothLabel label7;
        private MetroFramework.Controls.MetroComboBox cbRecurNumber;
        private MetroFramework.Controls.MetroRadioButton rdbRecur1;
        private MetroFramework.Controls.MetroComboBox cbRecurPeriod;
        private MetroFramework.Controls.MetroComboBox cbRecurEvery;
        private System.Windows.Forms.Panel pnReserve;
        private BelraVio.OutlookConnectUp.CustomControls.SmoothLabel smoothLabel2;
        private BelraVio.OutlookConnectUp.CustomControls.MetroUITextBox txReason;
        private MetroFramework.Controls.MetroComboBox cbTimeTo;
        private BelraVio.OutlookConnectUp.CustomControls.SmoothLabel smoothLabel4;
        private MetroFramework.Controls.MetroComboBox cbTimeFrom;
        private BelraVio.OutlookConnectUp.CustomControls.SmoothLabel label2;
        private System.Windows.Forms.Panel pnFindSlots;
        private BelraVio.OutlookConnectUp.CustomControls.MetroUIButton btnFindAvailableTimes;
        private System.Windows.Forms.Panel pnDate;
        private MetroFramework.Controls.MetroDateTime dtStartDate;
        private BelraVio.OutlookConnectUp.CustomControls.SmoothLabel smoothLabel3;
        private System.Windows.Forms.Panel pnLocation;
        private MetroFramework.Controls.MetroComboBox cbLocation;
        private BelraVio.OutlookConnectUp.CustomControls.SmoothLabel lbLocation;
        private System.Windows.Forms.NotifyIcon notifyIconModifyRes;
    }
}
