namespace BelraVio.OutlookConnectUp.Views
{
    partial class BN1SelectService
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BN1SelectService));
            this.pbBackChevron = new System.Windows.Forms.PictureBox();
            this.pbClose = new System.Windows.Forms.PictureBox();
            this.lbStep1 = new System.Windows.Forms.Label();
            this.lbStep2 = new System.Windows.Forms.Label();
            this.lbStep3 = new System.Windows.Forms.Label();
            this.lbStep4 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.cbLocation = new MetroFramework.Controls.MetroComboBox();
            this.cbServices = new MetroFramework.Controls.MetroComboBox();
            this.dtStartDate = new MetroFramework.Controls.MetroDateTime();
            this.lbCustomer = new System.Windows.Forms.Label();
            this.notifyIconNewAppointment = new System.Windows.Forms.NotifyIcon(this.components);
            this.pnAddons = new System.Windows.Forms.Panel();
            this.lbAddOnServices = new BelraVio.OutlookConnectUp.CustomControls.SmoothLabel();
            this.clbServicesAddons = new System.Windows.Forms.CheckedListBox();
            this.smoothLabel1 = new BelraVio.OutlookConnectUp.CustomControls.SmoothLabel();
            this.label3 = new BelraVio.OutlookConnectUp.CustomControls.SmoothLabel();
            this.label2 = new BelraVio.OutlookConnectUp.CustomControls.SmoothLabel();
            this.lbLocation = new BelraVio.OutlookConnectUp.CustomControls.SmoothLabel();
            this.lbHeader = new BelraVio.OutlookConnectUp.CustomControls.SmoothLabel();
            this.btnFindAvailableTimes = new BelraVio.OutlookConnectUp.CustomControls.MetroUIButton();
            this.cbRooms = new MetroFramework.Controls.MetroComboBox();
            this.lblRoom = new BelraVio.OutlookConnectUp.CustomControls.SmoothLabel();
            this.pnlRooms = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.pbBackChevron)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.pnAddons.SuspendLayout();
            this.pnlRooms.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbBackChevron
            // 
            this.pbBackChevron.Image = global::BelraVio.OutlookConnectUp.Properties.Resources.back_chevronbtn;
            this.pbBackChevron.InitialImage = null;
            this.pbBackChevron.Location = new System.Drawing.Point(25, 22);
            this.pbBackChevron.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pbBackChevron.MaximumSize = new System.Drawing.Size(80, 80);
            this.pbBackChevron.Name = "pbBackChevron";
            this.pbBackChevron.Size = new System.Drawing.Size(80, 19);
            this.pbBackChevron.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbBackChevron.TabIndex = 0;
            this.pbBackChevron.TabStop = false;
            this.pbBackChevron.Click += new System.EventHandler(this.pbBackChevron_Click);
            // 
            // pbClose
            // 
            this.pbClose.Image = global::BelraVio.OutlookConnectUp.Properties.Resources.small_close;
            this.pbClose.InitialImage = null;
            this.pbClose.Location = new System.Drawing.Point(720, 28);
            this.pbClose.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pbClose.MaximumSize = new System.Drawing.Size(32, 32);
            this.pbClose.Name = "pbClose";
            this.pbClose.Size = new System.Drawing.Size(25, 20);
            this.pbClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbClose.TabIndex = 1;
            this.pbClose.TabStop = false;
            this.pbClose.Click += new System.EventHandler(this.pbClose_Click);
            // 
            // lbStep1
            // 
            this.lbStep1.AutoSize = true;
            this.lbStep1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbStep1.Location = new System.Drawing.Point(188, 100);
            this.lbStep1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbStep1.Name = "lbStep1";
            this.lbStep1.Size = new System.Drawing.Size(87, 15);
            this.lbStep1.TabIndex = 3;
            this.lbStep1.Text = "Select Service";
            // 
            // lbStep2
            // 
            this.lbStep2.AutoSize = true;
            this.lbStep2.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lbStep2.Location = new System.Drawing.Point(295, 100);
            this.lbStep2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbStep2.Name = "lbStep2";
            this.lbStep2.Size = new System.Drawing.Size(67, 15);
            this.lbStep2.TabIndex = 4;
            this.lbStep2.Text = "Select Time";
            // 
            // lbStep3
            // 
            this.lbStep3.AutoSize = true;
            this.lbStep3.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lbStep3.Location = new System.Drawing.Point(394, 100);
            this.lbStep3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbStep3.Name = "lbStep3";
            this.lbStep3.Size = new System.Drawing.Size(46, 15);
            this.lbStep3.TabIndex = 5;
            this.lbStep3.Text = "Finalize";
            // 
            // lbStep4
            // 
            this.lbStep4.AutoSize = true;
            this.lbStep4.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lbStep4.Location = new System.Drawing.Point(467, 100);
            this.lbStep4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbStep4.Name = "lbStep4";
            this.lbStep4.Size = new System.Drawing.Size(44, 15);
            this.lbStep4.TabIndex = 6;
            this.lbStep4.Text = "Review";
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackgroundImage = global::BelraVio.OutlookConnectUp.Properties.Resources.OutlookAPlogo;
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox2.Location = new System.Drawing.Point(269, 21);
            this.pictureBox2.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(210, 45);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 16;
            this.pictureBox2.TabStop = false;
            // 
            // cbLocation
            // 
            this.cbLocation.FormattingEnabled = true;
            this.cbLocation.ItemHeight = 23;
            this.cbLocation.Location = new System.Drawing.Point(158, 149);
            this.cbLocation.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cbLocation.Name = "cbLocation";
            this.cbLocation.Size = new System.Drawing.Size(386, 29);
            this.cbLocation.Style = MetroFramework.MetroColorStyle.Blue;
            this.cbLocation.TabIndex = 53;
            this.cbLocation.UseSelectable = true;
            this.cbLocation.UseStyleColors = true;
            this.cbLocation.SelectedIndexChanged += new System.EventHandler(this.cbLocation_SelectedIndexChanged);
            // 
            // cbServices
            // 
            this.cbServices.FormattingEnabled = true;
            this.cbServices.ItemHeight = 23;
            this.cbServices.Location = new System.Drawing.Point(158, 208);
            this.cbServices.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cbServices.Name = "cbServices";
            this.cbServices.Size = new System.Drawing.Size(386, 29);
            this.cbServices.Style = MetroFramework.MetroColorStyle.Blue;
            this.cbServices.TabIndex = 55;
            this.cbServices.UseSelectable = true;
            this.cbServices.UseStyleColors = true;
            this.cbServices.SelectedIndexChanged += new System.EventHandler(this.cbServices_SelectedIndexChanged);
            // 
            // dtStartDate
            // 
            this.dtStartDate.DisplayFocus = true;
            this.dtStartDate.Location = new System.Drawing.Point(158, 460);
            this.dtStartDate.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.dtStartDate.MinimumSize = new System.Drawing.Size(4, 29);
            this.dtStartDate.Name = "dtStartDate";
            this.dtStartDate.Size = new System.Drawing.Size(386, 29);
            this.dtStartDate.TabIndex = 59;
            this.dtStartDate.CloseUp += new System.EventHandler(this.dtStartDate_CloseUp);
            this.dtStartDate.ValueChanged += new System.EventHandler(this.dtStartDate_ValueChanged);
            this.dtStartDate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dtStartDate_MouseDown);
            // 
            // lbCustomer
            // 
            this.lbCustomer.AutoSize = true;
            this.lbCustomer.Location = new System.Drawing.Point(158, 523);
            this.lbCustomer.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbCustomer.Name = "lbCustomer";
            this.lbCustomer.Size = new System.Drawing.Size(38, 15);
            this.lbCustomer.TabIndex = 60;
            this.lbCustomer.Text = "label1";
            // 
            // notifyIconNewAppointment
            // 
            this.notifyIconNewAppointment.Icon = global::BelraVio.OutlookConnectUp.Properties.Resources.BelraVioIcon;
            this.notifyIconNewAppointment.Text = "BelraVio New Appointment";
            this.notifyIconNewAppointment.Visible = true;
            this.notifyIconNewAppointment.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIconNewAppointment_MouseClick);
            // 
            // pnAddons
            // 
            this.pnAddons.Controls.Add(this.lbAddOnServices);
            this.pnAddons.Controls.Add(this.clbServicesAddons);
            this.pnAddons.Location = new System.Drawing.Point(157, 246);
            this.pnAddons.Name = "pnAddons";
            this.pnAddons.Size = new System.Drawing.Size(439, 104);
            this.pnAddons.TabIndex = 62;
            // 
            // lbAddOnServices
            // 
            this.lbAddOnServices.AutoSize = true;
            this.lbAddOnServices.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbAddOnServices.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.lbAddOnServices.Location = new System.Drawing.Point(2, 6);
            this.lbAddOnServices.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbAddOnServices.Name = "lbAddOnServices";
            this.lbAddOnServices.Size = new System.Drawing.Size(126, 21);
            this.lbAddOnServices.TabIndex = 59;
            this.lbAddOnServices.Text = "Add-On Services";
            this.lbAddOnServices.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            this.lbAddOnServices.Visible = false;
            // 
            // clbServicesAddons
            // 
            this.clbServicesAddons.AllowDrop = true;
            this.clbServicesAddons.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.clbServicesAddons.CheckOnClick = true;
            this.clbServicesAddons.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.clbServicesAddons.FormattingEnabled = true;
            this.clbServicesAddons.Location = new System.Drawing.Point(3, 38);
            this.clbServicesAddons.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.clbServicesAddons.MaximumSize = new System.Drawing.Size(388, 64);
            this.clbServicesAddons.MinimumSize = new System.Drawing.Size(388, 44);
            this.clbServicesAddons.Name = "clbServicesAddons";
            this.clbServicesAddons.ScrollAlwaysVisible = true;
            this.clbServicesAddons.Size = new System.Drawing.Size(388, 34);
            this.clbServicesAddons.Sorted = true;
            this.clbServicesAddons.TabIndex = 58;
            this.clbServicesAddons.SelectedIndexChanged += new System.EventHandler(this.clbServicesAddons_SelectedIndexChanged_1);
            // 
            // smoothLabel1
            // 
            this.smoothLabel1.AutoSize = true;
            this.smoothLabel1.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.smoothLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.smoothLabel1.Location = new System.Drawing.Point(158, 495);
            this.smoothLabel1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.smoothLabel1.Name = "smoothLabel1";
            this.smoothLabel1.Size = new System.Drawing.Size(124, 21);
            this.smoothLabel1.TabIndex = 58;
            this.smoothLabel1.Text = "Customer Name";
            this.smoothLabel1.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.label3.Location = new System.Drawing.Point(158, 432);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(42, 21);
            this.label3.TabIndex = 58;
            this.label3.Text = "Date";
            this.label3.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.label2.Location = new System.Drawing.Point(159, 183);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 21);
            this.label2.TabIndex = 54;
            this.label2.Text = "Service";
            this.label2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            // 
            // lbLocation
            // 
            this.lbLocation.AutoSize = true;
            this.lbLocation.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbLocation.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.lbLocation.Location = new System.Drawing.Point(158, 124);
            this.lbLocation.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbLocation.Name = "lbLocation";
            this.lbLocation.Size = new System.Drawing.Size(69, 21);
            this.lbLocation.TabIndex = 52;
            this.lbLocation.Text = "Location";
            this.lbLocation.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            // 
            // lbHeader
            // 
            this.lbHeader.AutoSize = true;
            this.lbHeader.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbHeader.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.lbHeader.Location = new System.Drawing.Point(243, 71);
            this.lbHeader.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbHeader.Name = "lbHeader";
            this.lbHeader.Size = new System.Drawing.Size(169, 25);
            this.lbHeader.TabIndex = 15;
            this.lbHeader.Text = "Book Appointment";
            this.lbHeader.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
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
            this.btnFindAvailableTimes.Location = new System.Drawing.Point(293, 552);
            this.btnFindAvailableTimes.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnFindAvailableTimes.Name = "btnFindAvailableTimes";
            this.btnFindAvailableTimes.Size = new System.Drawing.Size(111, 30);
            this.btnFindAvailableTimes.TabIndex = 2;
            this.btnFindAvailableTimes.Text = "Find Times";
            this.btnFindAvailableTimes.UseVisualStyleBackColor = false;
            this.btnFindAvailableTimes.Click += new System.EventHandler(this.btnFindAvailableTimes_Click);
            // 
            // cbRooms
            // 
            this.cbRooms.FormattingEnabled = true;
            this.cbRooms.ItemHeight = 23;
            this.cbRooms.Location = new System.Drawing.Point(21, 26);
            this.cbRooms.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cbRooms.Name = "cbRooms";
            this.cbRooms.Size = new System.Drawing.Size(386, 29);
            this.cbRooms.Style = MetroFramework.MetroColorStyle.Blue;
            this.cbRooms.TabIndex = 64;
            this.cbRooms.UseSelectable = true;
            this.cbRooms.UseStyleColors = true;
            // 
            // lblRoom
            // 
            this.lblRoom.AutoSize = true;
            this.lblRoom.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRoom.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.lblRoom.Location = new System.Drawing.Point(21, 3);
            this.lblRoom.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRoom.Name = "lblRoom";
            this.lblRoom.Size = new System.Drawing.Size(52, 21);
            this.lblRoom.TabIndex = 63;
            this.lblRoom.Text = "Room";
            this.lblRoom.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            // 
            // pnlRooms
            // 
            this.pnlRooms.Controls.Add(this.cbRooms);
            this.pnlRooms.Controls.Add(this.lblRoom);
            this.pnlRooms.Location = new System.Drawing.Point(137, 356);
            this.pnlRooms.Name = "pnlRooms";
            this.pnlRooms.Size = new System.Drawing.Size(439, 72);
            this.pnlRooms.TabIndex = 65;
            this.pnlRooms.Visible = false;
            // 
            // BN1SelectService
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(780, 712);
            this.ControlBox = false;
            this.Controls.Add(this.pnlRooms);
            this.Controls.Add(this.pnAddons);
            this.Controls.Add(this.lbCustomer);
            this.Controls.Add(this.dtStartDate);
            this.Controls.Add(this.smoothLabel1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbServices);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbLocation);
            this.Controls.Add(this.lbLocation);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.lbHeader);
            this.Controls.Add(this.lbStep4);
            this.Controls.Add(this.lbStep3);
            this.Controls.Add(this.lbStep2);
            this.Controls.Add(this.lbStep1);
            this.Controls.Add(this.btnFindAvailableTimes);
            this.Controls.Add(this.pbClose);
            this.Controls.Add(this.pbBackChevron);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(780, 712);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(480, 440);
            this.Name = "BN1SelectService";
            this.Padding = new System.Windows.Forms.Padding(18, 60, 18, 18);
            this.Resizable = false;
            ((System.ComponentModel.ISupportInitialize)(this.pbBackChevron)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.pnAddons.ResumeLayout(false);
            this.pnAddons.PerformLayout();
            this.pnlRooms.ResumeLayout(false);
            this.pnlRooms.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion

        private System.Windows.Forms.PictureBox pbBackChevron;
        private System.Windows.Forms.PictureBox pbClose;
        private BelraVio.OutlookConnectUp.CustomControls.MetroUIButton btnFindAvailableTimes;
        private System.Windows.Forms.Label lbStep1;
        private System.Windows.Forms.Label lbStep2;
        private System.Windows.Forms.Label lbStep3;
        private System.Windows.Forms.Label lbStep4;
        private BelraVio.OutlookConnectUp.CustomControls.SmoothLabel lbHeader;
        private System.Windows.Forms.PictureBox pictureBox2;
        private MetroFramework.Controls.MetroComboBox cbLocation;
        private BelraVio.OutlookConnectUp.CustomControls.SmoothLabel lbLocation;
        private MetroFramework.Controls.MetroComboBox cbServices;
        private BelraVio.OutlookConnectUp.CustomControls.SmoothLabel label2;
        private BelraVio.OutlookConnectUp.CustomControls.SmoothLabel label3;
        private MetroFramework.Controls.MetroDateTime dtStartDate;
        private System.Windows.Forms.Label lbCustomer;
        private BelraVio.OutlookConnectUp.CustomControls.SmoothLabel smoothLabel1;
        private System.Windows.Forms.NotifyIcon notifyIconNewAppointment;
        private System.Windows.Forms.Panel pnAddons;
        private BelraVio.OutlookConnectUp.CustomControls.SmoothLabel lbAddOnServices;
        private System.Windows.Forms.CheckedListBox clbServicesAddons;
        private MetroFramework.Controls.MetroComboBox cbRooms;
        private BelraVio.OutlookConnectUp.CustomControls.SmoothLabel lblRoom;
        private System.Windows.Forms.Panel pnlRooms;
    }
}
