/*
 * Builds the customer form: a header, a flow panel of labelled field panels, and a Save/Cancel
 * footer.
 */
using System;
using System.Windows.Forms;
using MetroFramework.Forms;
using BelraVio.OutlookConnectUp.CustomControls;

namespace BelraVio.OutlookConnectUp.Views
{
	public partial class CustomerDetails : MetroForm
	{
		#region InitializeComponent

		/// <summary>
		/// Layout is suspended while controls are built, then resumed so sizes settle in one pass.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BelraVio.OutlookConnectUp.Views.CustomerDetails));
			pnHeader = new System.Windows.Forms.Panel();
			btnOfflineMode = new System.Windows.Forms.Button();
			lbHeader = new System.Windows.Forms.Label();
			pictureBox2 = new System.Windows.Forms.PictureBox();
			lbpaymentTypeId = new System.Windows.Forms.Label();
			lbleadTypeId = new System.Windows.Forms.Label();
			pnokayToMail = new System.Windows.Forms.Panel();
			panel41 = new System.Windows.Forms.Panel();
			rbYesOkayMail = new System.Windows.Forms.RadioButton();
			rbNoMailOkay = new System.Windows.Forms.RadioButton();
			panel40 = new System.Windows.Forms.Panel();
			lbokayToMail = new System.Windows.Forms.Label();
			pnokayToCall = new System.Windows.Forms.Panel();
			panel37 = new System.Windows.Forms.Panel();
			rbYesCallOkay = new System.Windows.Forms.RadioButton();
			rbNoCallOkay = new System.Windows.Forms.RadioButton();
			panel36 = new System.Windows.Forms.Panel();
			lbokayToCall = new System.Windows.Forms.Label();
			pnokayToEmail = new System.Windows.Forms.Panel();
			panel39 = new System.Windows.Forms.Panel();
			rbYesEmailOkay = new System.Windows.Forms.RadioButton();
			rbNoEmailOkay = new System.Windows.Forms.RadioButton();
			panel38 = new System.Windows.Forms.Panel();
			lbokayToEmail = new System.Windows.Forms.Label();
			pnokayToContact = new System.Windows.Forms.Panel();
			panel35 = new System.Windows.Forms.Panel();
			rbYesContactOkay = new System.Windows.Forms.RadioButton();
			tbNoContactOkay = new System.Windows.Forms.RadioButton();
			panel34 = new System.Windows.Forms.Panel();
			lbokayToContact = new System.Windows.Forms.Label();
			lboccupation = new System.Windows.Forms.Label();
			lbemployer = new System.Windows.Forms.Label();
			lbmobilePhone = new System.Windows.Forms.Label();
			lbdaytimePhone = new System.Windows.Forms.Label();
			lbstate = new System.Windows.Forms.Label();
			lbcity = new System.Windows.Forms.Label();
			txfirstName = new System.Windows.Forms.TextBox();
			lbfirstName = new System.Windows.Forms.Label();
			btnSave = new System.Windows.Forms.Button();
			errCustomer = new System.Windows.Forms.ErrorProvider(components);
			lbmiddleName = new System.Windows.Forms.Label();
			lblastName = new System.Windows.Forms.Label();
			lbaddress1 = new System.Windows.Forms.Label();
			lbaddress2 = new System.Windows.Forms.Label();
			lbpostalCode = new System.Windows.Forms.Label();
			lbnighttimePhone = new System.Windows.Forms.Label();
			lbemail = new System.Windows.Forms.Label();
			lblogin = new System.Windows.Forms.Label();
			lbnameOnCard = new System.Windows.Forms.Label();
			lbbirthDate = new System.Windows.Forms.Label();
			lbgender = new System.Windows.Forms.Label();
			lbcustomerStatusId = new System.Windows.Forms.Label();
			lbcustomerTypeId = new System.Windows.Forms.Label();
			lbassignedToEmployeeId = new System.Windows.Forms.Label();
			lbaccountNumber = new System.Windows.Forms.Label();
			lbpassword = new System.Windows.Forms.Label();
			lbretypePassword = new System.Windows.Forms.Label();
			lbspecialNeeds = new System.Windows.Forms.Label();
			lbinternalAlertMessage = new System.Windows.Forms.Label();
			lbreferredBy = new System.Windows.Forms.Label();
			lbid = new System.Windows.Forms.Label();
			flFields = new System.Windows.Forms.FlowLayoutPanel();
			pnfirstName = new System.Windows.Forms.Panel();
			panel2 = new System.Windows.Forms.Panel();
			panel1 = new System.Windows.Forms.Panel();
			pnmiddleName = new System.Windows.Forms.Panel();
			panel4 = new System.Windows.Forms.Panel();
			txmiddleName = new System.Windows.Forms.TextBox();
			panel3 = new System.Windows.Forms.Panel();
			pnlastName = new System.Windows.Forms.Panel();
			panel6 = new System.Windows.Forms.Panel();
			txlastName = new System.Windows.Forms.TextBox();
			panel5 = new System.Windows.Forms.Panel();
			pnaddress1 = new System.Windows.Forms.Panel();
			panel9 = new System.Windows.Forms.Panel();
			txaddress1 = new System.Windows.Forms.TextBox();
			panel8 = new System.Windows.Forms.Panel();
			pnaddress2 = new System.Windows.Forms.Panel();
			panel11 = new System.Windows.Forms.Panel();
			txaddress2 = new System.Windows.Forms.TextBox();
			panel12 = new System.Windows.Forms.Panel();
			pncity = new System.Windows.Forms.Panel();
			panel14 = new System.Windows.Forms.Panel();
			txcity = new System.Windows.Forms.TextBox();
			panel13 = new System.Windows.Forms.Panel();
			pnstate = new System.Windows.Forms.Panel();
			panel16 = new System.Windows.Forms.Panel();
			txstate = new System.Windows.Forms.TextBox();
			panel15 = new System.Windows.Forms.Panel();
			pnpostalCode = new System.Windows.Forms.Panel();
			panel18 = new System.Windows.Forms.Panel();
			txpostalCode = new System.Windows.Forms.TextBox();
			panel17 = new System.Windows.Forms.Panel();
			pndaytimePhone = new System.Windows.Forms.Panel();
			panel20 = new System.Windows.Forms.Panel();
			txdaytimePhone = new System.Windows.Forms.TextBox();
			panel19 = new System.Windows.Forms.Panel();
			pnemail = new System.Windows.Forms.Panel();
			panel26 = new System.Windows.Forms.Panel();
			txemail = new System.Windows.Forms.TextBox();
			panel25 = new System.Windows.Forms.Panel();
			pnlogin = new System.Windows.Forms.Panel();
			panel28 = new System.Windows.Forms.Panel();
			txlogin = new System.Windows.Forms.TextBox();
			panel27 = new System.Windows.Forms.Panel();
			lbLoginRules = new SmoothLabel();
			pnpassword = new System.Windows.Forms.Panel();
			panel61 = new System.Windows.Forms.Panel();
			txpassword = new System.Windows.Forms.TextBox();
			panel60 = new System.Windows.Forms.Panel();
			lbPasswordRules = new SmoothLabel();
			pnretypepassword = new System.Windows.Forms.Panel();
			panel63 = new System.Windows.Forms.Panel();
			txRetypePassword = new System.Windows.Forms.TextBox();
			panel62 = new System.Windows.Forms.Panel();
			pnleadTypeId = new System.Windows.Forms.Panel();
			panel30 = new System.Windows.Forms.Panel();
			cbleadTypeId = new System.Windows.Forms.ComboBox();
			panel29 = new System.Windows.Forms.Panel();
			pnpaymentTypeId = new System.Windows.Forms.Panel();
			panel33 = new System.Windows.Forms.Panel();
			cbpaymentTypeId = new System.Windows.Forms.ComboBox();
			panel32 = new System.Windows.Forms.Panel();
			pnnameOnCard = new System.Windows.Forms.Panel();
			panel43 = new System.Windows.Forms.Panel();
			txnameOnCard = new System.Windows.Forms.TextBox();
			panel42 = new System.Windows.Forms.Panel();
			pnemployer = new System.Windows.Forms.Panel();
			panel45 = new System.Windows.Forms.Panel();
			txemployer = new System.Windows.Forms.TextBox();
			panel44 = new System.Windows.Forms.Panel();
			pnoccupation = new System.Windows.Forms.Panel();
			panel47 = new System.Windows.Forms.Panel();
			txoccupation = new System.Windows.Forms.TextBox();
			panel46 = new System.Windows.Forms.Panel();
			pnbirthDate = new System.Windows.Forms.Panel();
			panel49 = new System.Windows.Forms.Panel();
			dpbirthDate = new System.Windows.Forms.DateTimePicker();
			panel48 = new System.Windows.Forms.Panel();
			pngender = new System.Windows.Forms.Panel();
			panel51 = new System.Windows.Forms.Panel();
			cbgender = new System.Windows.Forms.ComboBox();
			panel50 = new System.Windows.Forms.Panel();
			pnallowLogin = new System.Windows.Forms.Panel();
			panel73 = new System.Windows.Forms.Panel();
			chkallowLogin = new System.Windows.Forms.CheckBox();
			panel72 = new System.Windows.Forms.Panel();
			pncustomerTypeId = new System.Windows.Forms.Panel();
			panel55 = new System.Windows.Forms.Panel();
			cbcustomerTypeId = new System.Windows.Forms.ComboBox();
			panel54 = new System.Windows.Forms.Panel();
			pnassignedToEmployeeId = new System.Windows.Forms.Panel();
			panel57 = new System.Windows.Forms.Panel();
			cbassignedToEmployeeId = new System.Windows.Forms.ComboBox();
			panel56 = new System.Windows.Forms.Panel();
			pnaccountNumber = new System.Windows.Forms.Panel();
			panel59 = new System.Windows.Forms.Panel();
			txaccountNumber = new System.Windows.Forms.TextBox();
			panel58 = new System.Windows.Forms.Panel();
			pninternalAlertMessage = new System.Windows.Forms.Panel();
			panel67 = new System.Windows.Forms.Panel();
			txinternalAlertMessage = new System.Windows.Forms.TextBox();
			panel66 = new System.Windows.Forms.Panel();
			pnreferredBy = new System.Windows.Forms.Panel();
			panel69 = new System.Windows.Forms.Panel();
			txreferredBy = new System.Windows.Forms.TextBox();
			panel68 = new System.Windows.Forms.Panel();
			pnnighttimePhone = new System.Windows.Forms.Panel();
			panel22 = new System.Windows.Forms.Panel();
			txnighttimePhone = new System.Windows.Forms.TextBox();
			panel21 = new System.Windows.Forms.Panel();
			pnid = new System.Windows.Forms.Panel();
			panel71 = new System.Windows.Forms.Panel();
			txid = new System.Windows.Forms.TextBox();
			panel70 = new System.Windows.Forms.Panel();
			pncustomerStatusId = new System.Windows.Forms.Panel();
			panel53 = new System.Windows.Forms.Panel();
			cbcustomerStatusId = new System.Windows.Forms.ComboBox();
			panel52 = new System.Windows.Forms.Panel();
			pnspecialNeeds = new System.Windows.Forms.Panel();
			panel65 = new System.Windows.Forms.Panel();
			txspecialNeeds = new System.Windows.Forms.TextBox();
			panel64 = new System.Windows.Forms.Panel();
			pnmobilePhone = new System.Windows.Forms.Panel();
			panel24 = new System.Windows.Forms.Panel();
			txmobilePhone = new System.Windows.Forms.TextBox();
			panel23 = new System.Windows.Forms.Panel();
			pnFooter = new System.Windows.Forms.Panel();
			btnCancel = new System.Windows.Forms.Button();
			lbMessage = new MetroFramework.Controls.MetroLabel();
			mSpiner = new MetroFramework.Controls.MetroProgressSpinner();
			notifyIconNewCustomer = new System.Windows.Forms.NotifyIcon(components);
			pnHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(pictureBox2)).BeginInit();
			pnokayToMail.SuspendLayout();
			panel41.SuspendLayout();
			panel40.SuspendLayout();
			pnokayToCall.SuspendLayout();
			panel37.SuspendLayout();
			panel36.SuspendLayout();
			pnokayToEmail.SuspendLayout();
			panel39.SuspendLayout();
			panel38.SuspendLayout();
			pnokayToContact.SuspendLayout();
			panel35.SuspendLayout();
			panel34.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(errCustomer)).BeginInit();
			flFields.SuspendLayout();
			pnfirstName.SuspendLayout();
			panel2.SuspendLayout();
			panel1.SuspendLayout();
			pnmiddleName.SuspendLayout();
			panel4.SuspendLayout();
			panel3.SuspendLayout();
			pnlastName.SuspendLayout();
			panel6.SuspendLayout();
			panel5.SuspendLayout();
			pnaddress1.SuspendLayout();
			panel9.SuspendLayout();
			panel8.SuspendLayout();
			pnaddress2.SuspendLayout();
			panel11.SuspendLayout();
			panel12.SuspendLayout();
			pncity.SuspendLayout();
			panel14.SuspendLayout();
			panel13.SuspendLayout();
			pnstate.SuspendLayout();
			panel16.SuspendLayout();
			panel15.SuspendLayout();
			pnpostalCode.SuspendLayout();
			panel18.SuspendLayout();
			panel17.SuspendLayout();
			pndaytimePhone.SuspendLayout();
			panel20.SuspendLayout();
			panel19.SuspendLayout();
			pnemail.SuspendLayout();
			panel26.SuspendLayout();
			panel25.SuspendLayout();
			pnlogin.SuspendLayout();
			panel28.SuspendLayout();
			panel27.SuspendLayout();
			pnpassword.SuspendLayout();
			panel61.SuspendLayout();
			panel60.SuspendLayout();
			pnretypepassword.SuspendLayout();
			panel63.SuspendLayout();
			panel62.SuspendLayout();
			pnleadTypeId.SuspendLayout();
			panel30.SuspendLayout();
			panel29.SuspendLayout();
			pnpaymentTypeId.SuspendLayout();
			panel33.SuspendLayout();
			panel32.SuspendLayout();
			pnnameOnCard.SuspendLayout();
			panel43.SuspendLayout();
			panel42.SuspendLayout();
			pnemployer.SuspendLayout();
			panel45.SuspendLayout();
			panel44.SuspendLayout();
			pnoccupation.SuspendLayout();
			panel47.SuspendLayout();
			panel46.SuspendLayout();
			pnbirthDate.SuspendLayout();
			panel49.SuspendLayout();
			panel48.SuspendLayout();
			pngender.SuspendLayout();
			panel51.SuspendLayout();
			panel50.SuspendLayout();
			pnallowLogin.SuspendLayout();
			panel73.SuspendLayout();
			pncustomerTypeId.SuspendLayout();
			panel55.SuspendLayout();
			panel54.SuspendLayout();
			pnassignedToEmployeeId.SuspendLayout();
			panel57.SuspendLayout();
			panel56.SuspendLayout();
			pnaccountNumber.SuspendLayout();
			panel59.SuspendLayout();
			panel58.SuspendLayout();
			pninternalAlertMessage.SuspendLayout();
			panel67.SuspendLayout();
			panel66.SuspendLayout();
			pnreferredBy.SuspendLayout();
			panel69.SuspendLayout();
			panel68.SuspendLayout();
			pnnighttimePhone.SuspendLayout();
			panel22.SuspendLayout();
			panel21.SuspendLayout();
			pnid.SuspendLayout();
			panel71.SuspendLayout();
			panel70.SuspendLayout();
			pncustomerStatusId.SuspendLayout();
			panel53.SuspendLayout();
			panel52.SuspendLayout();
			pnspecialNeeds.SuspendLayout();
			panel65.SuspendLayout();
			panel64.SuspendLayout();
			pnmobilePhone.SuspendLayout();
			panel24.SuspendLayout();
			panel23.SuspendLayout();
			pnFooter.SuspendLayout();
			SuspendLayout();
			// 
			// pnHeader
			// 
			pnHeader.AutoSize = true;
			pnHeader.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			pnHeader.Controls.Add(btnOfflineMode);
			pnHeader.Controls.Add(lbHeader);
			pnHeader.Controls.Add(pictureBox2);
			pnHeader.Dock = System.Windows.Forms.DockStyle.Top;
			pnHeader.Location = new System.Drawing.Point(21, 31);
			pnHeader.MinimumSize = new System.Drawing.Size(728, 60);
			pnHeader.Name = "pnHeader";
			pnHeader.Size = new System.Drawing.Size(786, 60);
			pnHeader.TabIndex = 0;
			// 
			// btnOfflineMode
			// 
			btnOfflineMode.BackColor = System.Drawing.Color.FromArgb(200, 92, 92);
			btnOfflineMode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnOfflineMode.Font = new System.Drawing.Font("Segoe UI", 10F);
			btnOfflineMode.ForeColor = System.Drawing.Color.White;
			btnOfflineMode.Location = new System.Drawing.Point(356, 20);
			btnOfflineMode.Name = "btnOfflineMode";
			btnOfflineMode.Size = new System.Drawing.Size(116, 26);
			btnOfflineMode.TabIndex = 32;
			btnOfflineMode.Text = "Offline Mode";
			btnOfflineMode.UseVisualStyleBackColor = false;
			btnOfflineMode.Visible = false;
			btnOfflineMode.Click += new System.EventHandler(btnOfflineMode_Click);
			// 
			// lbHeader
			// 
			lbHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			lbHeader.Font = new System.Drawing.Font("Segoe UI", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			lbHeader.Location = new System.Drawing.Point(2, 10);
			lbHeader.Name = "lbHeader";
			lbHeader.Size = new System.Drawing.Size(218, 39);
			lbHeader.TabIndex = 14;
			lbHeader.Text = "Customer Details";
			lbHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pictureBox2
			// 
			pictureBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
			pictureBox2.BackgroundImage = BelraVio.OutlookConnectUp.Properties.Resources.OutlookAPlogo;
			pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			pictureBox2.Location = new System.Drawing.Point(534, 10);
			pictureBox2.MaximumSize = new System.Drawing.Size(206, 42);
			pictureBox2.MinimumSize = new System.Drawing.Size(206, 42);
			pictureBox2.Name = "pictureBox2";
			pictureBox2.Size = new System.Drawing.Size(206, 42);
			pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			pictureBox2.TabIndex = 13;
			pictureBox2.TabStop = false;
			// 
			// lbpaymentTypeId
			// 
			lbpaymentTypeId.AutoSize = true;
			lbpaymentTypeId.Dock = System.Windows.Forms.DockStyle.Fill;
			lbpaymentTypeId.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbpaymentTypeId, 3);
			lbpaymentTypeId.Location = new System.Drawing.Point(0, 0);
			lbpaymentTypeId.Name = "lbpaymentTypeId";
			lbpaymentTypeId.Size = new System.Drawing.Size(128, 21);
			lbpaymentTypeId.TabIndex = 57;
			lbpaymentTypeId.Text = "Payment Method";
			// 
			// lbleadTypeId
			// 
			lbleadTypeId.AutoSize = true;
			lbleadTypeId.Dock = System.Windows.Forms.DockStyle.Fill;
			lbleadTypeId.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbleadTypeId, 3);
			lbleadTypeId.Location = new System.Drawing.Point(0, 0);
			lbleadTypeId.Name = "lbleadTypeId";
			lbleadTypeId.Size = new System.Drawing.Size(85, 21);
			lbleadTypeId.TabIndex = 55;
			lbleadTypeId.Text = "Heard Via?";
			// 
			// pnokayToMail
			// 
			pnokayToMail.AutoSize = true;
			pnokayToMail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			pnokayToMail.Controls.Add(panel41);
			pnokayToMail.Controls.Add(panel40);
			pnokayToMail.Location = new System.Drawing.Point(3, 344);
			pnokayToMail.Name = "pnokayToMail";
			pnokayToMail.Size = new System.Drawing.Size(241, 54);
			pnokayToMail.TabIndex = 53;
			// 
			// panel41
			// 
			panel41.AutoSize = true;
			panel41.Controls.Add(rbYesOkayMail);
			panel41.Controls.Add(rbNoMailOkay);
			panel41.Dock = System.Windows.Forms.DockStyle.Fill;
			panel41.Location = new System.Drawing.Point(0, 21);
			panel41.Name = "panel41";
			panel41.Size = new System.Drawing.Size(239, 31);
			panel41.TabIndex = 3;
			// 
			// rbYesOkayMail
			// 
			rbYesOkayMail.Checked = true;
			rbYesOkayMail.Font = new System.Drawing.Font("Segoe UI", 9.75F);
			rbYesOkayMail.Location = new System.Drawing.Point(4, 3);
			rbYesOkayMail.Name = "rbYesOkayMail";
			rbYesOkayMail.Size = new System.Drawing.Size(58, 25);
			rbYesOkayMail.TabIndex = 2;
			rbYesOkayMail.TabStop = true;
			rbYesOkayMail.Text = "Yes";
			rbYesOkayMail.UseVisualStyleBackColor = true;
			// 
			// rbNoMailOkay
			// 
			rbNoMailOkay.Font = new System.Drawing.Font("Segoe UI", 9.75F);
			rbNoMailOkay.Location = new System.Drawing.Point(68, 3);
			rbNoMailOkay.Name = "rbNoMailOkay";
			rbNoMailOkay.Size = new System.Drawing.Size(168, 25);
			rbNoMailOkay.TabIndex = 3;
			rbNoMailOkay.Text = "No              ";
			rbNoMailOkay.UseVisualStyleBackColor = true;
			// 
			// panel40
			// 
			panel40.AutoSize = true;
			panel40.Controls.Add(lbokayToMail);
			panel40.Dock = System.Windows.Forms.DockStyle.Top;
			panel40.Location = new System.Drawing.Point(0, 0);
			panel40.Name = "panel40";
			panel40.Size = new System.Drawing.Size(239, 21);
			panel40.TabIndex = 2;
			// 
			// lbokayToMail
			// 
			lbokayToMail.AutoSize = true;
			lbokayToMail.Dock = System.Windows.Forms.DockStyle.Fill;
			lbokayToMail.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbokayToMail, 3);
			lbokayToMail.Location = new System.Drawing.Point(0, 0);
			lbokayToMail.Name = "lbokayToMail";
			lbokayToMail.Size = new System.Drawing.Size(80, 21);
			lbokayToMail.TabIndex = 38;
			lbokayToMail.Text = "Mail Okay";
			// 
			// pnokayToCall
			// 
			pnokayToCall.AutoSize = true;
			pnokayToCall.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			pnokayToCall.Controls.Add(panel37);
			pnokayToCall.Controls.Add(panel36);
			pnokayToCall.Dock = System.Windows.Forms.DockStyle.Top;
			pnokayToCall.Location = new System.Drawing.Point(242, 284);
			pnokayToCall.Name = "pnokayToCall";
			pnokayToCall.Size = new System.Drawing.Size(229, 51);
			pnokayToCall.TabIndex = 52;
			// 
			// panel37
			// 
			panel37.AutoSize = true;
			panel37.Controls.Add(rbYesCallOkay);
			panel37.Controls.Add(rbNoCallOkay);
			panel37.Dock = System.Windows.Forms.DockStyle.Fill;
			panel37.Location = new System.Drawing.Point(0, 21);
			panel37.Name = "panel37";
			panel37.Size = new System.Drawing.Size(227, 28);
			panel37.TabIndex = 3;
			// 
			// rbYesCallOkay
			// 
			rbYesCallOkay.Checked = true;
			rbYesCallOkay.Font = new System.Drawing.Font("Segoe UI", 9.75F);
			rbYesCallOkay.Location = new System.Drawing.Point(8, 3);
			rbYesCallOkay.Name = "rbYesCallOkay";
			rbYesCallOkay.Size = new System.Drawing.Size(46, 22);
			rbYesCallOkay.TabIndex = 2;
			rbYesCallOkay.TabStop = true;
			rbYesCallOkay.Text = "Yes";
			rbYesCallOkay.UseVisualStyleBackColor = true;
			// 
			// rbNoCallOkay
			// 
			rbNoCallOkay.Font = new System.Drawing.Font("Segoe UI", 9.75F);
			rbNoCallOkay.Location = new System.Drawing.Point(60, 3);
			rbNoCallOkay.Name = "rbNoCallOkay";
			rbNoCallOkay.Size = new System.Drawing.Size(164, 20);
			rbNoCallOkay.TabIndex = 3;
			rbNoCallOkay.Text = "No";
			rbNoCallOkay.UseVisualStyleBackColor = true;
			// 
			// panel36
			// 
			panel36.AutoSize = true;
			panel36.Controls.Add(lbokayToCall);
			panel36.Dock = System.Windows.Forms.DockStyle.Top;
			panel36.Location = new System.Drawing.Point(0, 0);
			panel36.Name = "panel36";
			panel36.Size = new System.Drawing.Size(227, 21);
			panel36.TabIndex = 2;
			// 
			// lbokayToCall
			// 
			lbokayToCall.AutoSize = true;
			lbokayToCall.Dock = System.Windows.Forms.DockStyle.Fill;
			lbokayToCall.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbokayToCall, 3);
			lbokayToCall.Location = new System.Drawing.Point(0, 0);
			lbokayToCall.Name = "lbokayToCall";
			lbokayToCall.Size = new System.Drawing.Size(76, 21);
			lbokayToCall.TabIndex = 32;
			lbokayToCall.Text = "Call Okay";
			// 
			// pnokayToEmail
			// 
			pnokayToEmail.AutoSize = true;
			pnokayToEmail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			pnokayToEmail.Controls.Add(panel39);
			pnokayToEmail.Controls.Add(panel38);
			pnokayToEmail.Dock = System.Windows.Forms.DockStyle.Top;
			pnokayToEmail.Location = new System.Drawing.Point(477, 284);
			pnokayToEmail.Name = "pnokayToEmail";
			pnokayToEmail.Size = new System.Drawing.Size(244, 54);
			pnokayToEmail.TabIndex = 52;
			// 
			// panel39
			// 
			panel39.AutoSize = true;
			panel39.Controls.Add(rbYesEmailOkay);
			panel39.Controls.Add(rbNoEmailOkay);
			panel39.Dock = System.Windows.Forms.DockStyle.Fill;
			panel39.Location = new System.Drawing.Point(0, 21);
			panel39.Name = "panel39";
			panel39.Size = new System.Drawing.Size(242, 31);
			panel39.TabIndex = 3;
			// 
			// rbYesEmailOkay
			// 
			rbYesEmailOkay.Checked = true;
			rbYesEmailOkay.Font = new System.Drawing.Font("Segoe UI", 9.75F);
			rbYesEmailOkay.Location = new System.Drawing.Point(4, 2);
			rbYesEmailOkay.Name = "rbYesEmailOkay";
			rbYesEmailOkay.Size = new System.Drawing.Size(50, 25);
			rbYesEmailOkay.TabIndex = 2;
			rbYesEmailOkay.TabStop = true;
			rbYesEmailOkay.Text = "Yes";
			rbYesEmailOkay.UseVisualStyleBackColor = true;
			// 
			// rbNoEmailOkay
			// 
			rbNoEmailOkay.Font = new System.Drawing.Font("Segoe UI", 9.75F);
			rbNoEmailOkay.Location = new System.Drawing.Point(59, 3);
			rbNoEmailOkay.Name = "rbNoEmailOkay";
			rbNoEmailOkay.Size = new System.Drawing.Size(180, 25);
			rbNoEmailOkay.TabIndex = 3;
			rbNoEmailOkay.Text = "No";
			rbNoEmailOkay.UseVisualStyleBackColor = true;
			// 
			// panel38
			// 
			panel38.AutoSize = true;
			panel38.Controls.Add(lbokayToEmail);
			panel38.Dock = System.Windows.Forms.DockStyle.Top;
			panel38.Location = new System.Drawing.Point(0, 0);
			panel38.Name = "panel38";
			panel38.Size = new System.Drawing.Size(242, 21);
			panel38.TabIndex = 2;
			// 
			// lbokayToEmail
			// 
			lbokayToEmail.AutoSize = true;
			lbokayToEmail.Dock = System.Windows.Forms.DockStyle.Fill;
			lbokayToEmail.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbokayToEmail, 3);
			lbokayToEmail.Location = new System.Drawing.Point(0, 0);
			lbokayToEmail.Name = "lbokayToEmail";
			lbokayToEmail.Size = new System.Drawing.Size(88, 21);
			lbokayToEmail.TabIndex = 35;
			lbokayToEmail.Text = "Email Okay";
			// 
			// pnokayToContact
			// 
			pnokayToContact.AutoSize = true;
			pnokayToContact.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			pnokayToContact.Controls.Add(panel35);
			pnokayToContact.Controls.Add(panel34);
			pnokayToContact.Dock = System.Windows.Forms.DockStyle.Top;
			pnokayToContact.Location = new System.Drawing.Point(3, 574);
			pnokayToContact.Name = "pnokayToContact";
			pnokayToContact.Size = new System.Drawing.Size(241, 49);
			pnokayToContact.TabIndex = 51;
			// 
			// panel35
			// 
			panel35.AutoSize = true;
			panel35.Controls.Add(rbYesContactOkay);
			panel35.Controls.Add(tbNoContactOkay);
			panel35.Dock = System.Windows.Forms.DockStyle.Fill;
			panel35.Location = new System.Drawing.Point(0, 21);
			panel35.Name = "panel35";
			panel35.Size = new System.Drawing.Size(239, 26);
			panel35.TabIndex = 3;
			// 
			// rbYesContactOkay
			// 
			rbYesContactOkay.Checked = true;
			rbYesContactOkay.Font = new System.Drawing.Font("Segoe UI", 9.75F);
			rbYesContactOkay.Location = new System.Drawing.Point(4, 3);
			rbYesContactOkay.Name = "rbYesContactOkay";
			rbYesContactOkay.Size = new System.Drawing.Size(46, 20);
			rbYesContactOkay.TabIndex = 2;
			rbYesContactOkay.TabStop = true;
			rbYesContactOkay.Text = "Yes";
			rbYesContactOkay.UseVisualStyleBackColor = true;
			// 
			// tbNoContactOkay
			// 
			tbNoContactOkay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			tbNoContactOkay.Font = new System.Drawing.Font("Segoe UI", 9.75F);
			tbNoContactOkay.Location = new System.Drawing.Point(61, 3);
			tbNoContactOkay.Name = "tbNoContactOkay";
			tbNoContactOkay.Size = new System.Drawing.Size(173, 20);
			tbNoContactOkay.TabIndex = 3;
			tbNoContactOkay.Text = "No";
			tbNoContactOkay.UseVisualStyleBackColor = true;
			// 
			// panel34
			// 
			panel34.AutoSize = true;
			panel34.Controls.Add(lbokayToContact);
			panel34.Dock = System.Windows.Forms.DockStyle.Top;
			panel34.Location = new System.Drawing.Point(0, 0);
			panel34.Name = "panel34";
			panel34.Size = new System.Drawing.Size(239, 21);
			panel34.TabIndex = 2;
			// 
			// lbokayToContact
			// 
			lbokayToContact.AutoSize = true;
			lbokayToContact.Dock = System.Windows.Forms.DockStyle.Fill;
			lbokayToContact.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbokayToContact, 3);
			lbokayToContact.Location = new System.Drawing.Point(0, 0);
			lbokayToContact.Name = "lbokayToContact";
			lbokayToContact.Size = new System.Drawing.Size(103, 21);
			lbokayToContact.TabIndex = 29;
			lbokayToContact.Text = "Contact Okay";
			// 
			// lboccupation
			// 
			lboccupation.AutoSize = true;
			lboccupation.Dock = System.Windows.Forms.DockStyle.Fill;
			lboccupation.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lboccupation, 3);
			lboccupation.Location = new System.Drawing.Point(0, 0);
			lboccupation.Name = "lboccupation";
			lboccupation.Size = new System.Drawing.Size(89, 21);
			lboccupation.TabIndex = 43;
			lboccupation.Text = "Occupation";
			// 
			// lbemployer
			// 
			lbemployer.AutoSize = true;
			lbemployer.Dock = System.Windows.Forms.DockStyle.Fill;
			lbemployer.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbemployer, 3);
			lbemployer.Location = new System.Drawing.Point(0, 0);
			lbemployer.Name = "lbemployer";
			lbemployer.Size = new System.Drawing.Size(77, 21);
			lbemployer.TabIndex = 41;
			lbemployer.Text = "Company";
			// 
			// lbmobilePhone
			// 
			lbmobilePhone.AutoSize = true;
			lbmobilePhone.Dock = System.Windows.Forms.DockStyle.Fill;
			lbmobilePhone.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbmobilePhone, 3);
			lbmobilePhone.Location = new System.Drawing.Point(0, 0);
			lbmobilePhone.Name = "lbmobilePhone";
			lbmobilePhone.Size = new System.Drawing.Size(116, 21);
			lbmobilePhone.TabIndex = 16;
			lbmobilePhone.Text = "Phone Number";
			// 
			// lbdaytimePhone
			// 
			lbdaytimePhone.AutoSize = true;
			lbdaytimePhone.Dock = System.Windows.Forms.DockStyle.Fill;
			lbdaytimePhone.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbdaytimePhone, 3);
			lbdaytimePhone.Location = new System.Drawing.Point(0, 0);
			lbdaytimePhone.Name = "lbdaytimePhone";
			lbdaytimePhone.Size = new System.Drawing.Size(119, 21);
			lbdaytimePhone.TabIndex = 12;
			lbdaytimePhone.Text = "DayTime Phone";
			// 
			// lbstate
			// 
			lbstate.AutoSize = true;
			lbstate.Dock = System.Windows.Forms.DockStyle.Fill;
			lbstate.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbstate, 3);
			lbstate.Location = new System.Drawing.Point(0, 0);
			lbstate.Name = "lbstate";
			lbstate.Size = new System.Drawing.Size(44, 21);
			lbstate.TabIndex = 10;
			lbstate.Text = "State";
			// 
			// lbcity
			// 
			lbcity.AutoSize = true;
			lbcity.Dock = System.Windows.Forms.DockStyle.Fill;
			lbcity.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbcity, 3);
			lbcity.Location = new System.Drawing.Point(0, 0);
			lbcity.Name = "lbcity";
			lbcity.Size = new System.Drawing.Size(37, 21);
			lbcity.TabIndex = 8;
			lbcity.Text = "City";
			// 
			// txfirstName
			// 
			txfirstName.Font = new System.Drawing.Font("Tahoma", 11.25F);
			txfirstName.Location = new System.Drawing.Point(1, 0);
			txfirstName.Name = "txfirstName";
			txfirstName.Size = new System.Drawing.Size(238, 26);
			txfirstName.TabIndex = 0;
			// 
			// lbfirstName
			// 
			lbfirstName.AutoSize = true;
			lbfirstName.Dock = System.Windows.Forms.DockStyle.Fill;
			lbfirstName.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbfirstName, 3);
			lbfirstName.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			lbfirstName.Location = new System.Drawing.Point(0, 0);
			lbfirstName.Name = "lbfirstName";
			lbfirstName.Size = new System.Drawing.Size(86, 21);
			lbfirstName.TabIndex = 0;
			lbfirstName.Text = "First Name";
			// 
			// btnSave
			// 
			btnSave.BackColor = System.Drawing.Color.FromArgb(0, 174, 219);
			btnSave.Dock = System.Windows.Forms.DockStyle.Right;
			btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnSave.Font = new System.Drawing.Font("Segoe UI", 12F);
			btnSave.ForeColor = System.Drawing.Color.White;
			btnSave.Location = new System.Drawing.Point(670, 0);
			btnSave.Name = "btnSave";
			btnSave.Size = new System.Drawing.Size(116, 45);
			btnSave.TabIndex = 0;
			btnSave.Text = "Save";
			btnSave.UseVisualStyleBackColor = false;
			btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// errCustomer
			// 
			errCustomer.BlinkStyle = ErrorBlinkStyle.NeverBlink;
			errCustomer.ContainerControl = this;
			errCustomer.Icon = System.Drawing.SystemIcons.Error;
			// 
			// lbmiddleName
			// 
			lbmiddleName.AutoSize = true;
			lbmiddleName.Dock = System.Windows.Forms.DockStyle.Fill;
			lbmiddleName.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbmiddleName, 3);
			lbmiddleName.Location = new System.Drawing.Point(0, 0);
			lbmiddleName.Name = "lbmiddleName";
			lbmiddleName.Size = new System.Drawing.Size(104, 21);
			lbmiddleName.TabIndex = 5;
			lbmiddleName.Text = "Middle Name";
			// 
			// lblastName
			// 
			lblastName.AutoSize = true;
			lblastName.Dock = System.Windows.Forms.DockStyle.Fill;
			lblastName.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lblastName, 3);
			lblastName.Location = new System.Drawing.Point(0, 0);
			lblastName.Name = "lblastName";
			lblastName.Size = new System.Drawing.Size(84, 21);
			lblastName.TabIndex = 3;
			lblastName.Text = "Last Name";
			// 
			// lbaddress1
			// 
			lbaddress1.AutoSize = true;
			lbaddress1.Dock = System.Windows.Forms.DockStyle.Fill;
			lbaddress1.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbaddress1, 3);
			lbaddress1.Location = new System.Drawing.Point(0, 0);
			lbaddress1.Name = "lbaddress1";
			lbaddress1.Size = new System.Drawing.Size(66, 21);
			lbaddress1.TabIndex = 7;
			lbaddress1.Text = "Address";
			// 
			// lbaddress2
			// 
			lbaddress2.AutoSize = true;
			lbaddress2.Dock = System.Windows.Forms.DockStyle.Fill;
			lbaddress2.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbaddress2, 3);
			lbaddress2.Location = new System.Drawing.Point(0, 0);
			lbaddress2.Name = "lbaddress2";
			lbaddress2.Size = new System.Drawing.Size(79, 21);
			lbaddress2.TabIndex = 7;
			lbaddress2.Text = "Address 2";
			// 
			// lbpostalCode
			// 
			lbpostalCode.AutoSize = true;
			lbpostalCode.Dock = System.Windows.Forms.DockStyle.Fill;
			lbpostalCode.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbpostalCode, 3);
			lbpostalCode.Location = new System.Drawing.Point(0, 0);
			lbpostalCode.Name = "lbpostalCode";
			lbpostalCode.Size = new System.Drawing.Size(72, 21);
			lbpostalCode.TabIndex = 15;
			lbpostalCode.Text = "Zip Code";
			// 
			// lbnighttimePhone
			// 
			lbnighttimePhone.AutoSize = true;
			lbnighttimePhone.Dock = System.Windows.Forms.DockStyle.Fill;
			lbnighttimePhone.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbnighttimePhone, 3);
			lbnighttimePhone.Location = new System.Drawing.Point(0, 0);
			lbnighttimePhone.Name = "lbnighttimePhone";
			lbnighttimePhone.Size = new System.Drawing.Size(113, 21);
			lbnighttimePhone.TabIndex = 16;
			lbnighttimePhone.Text = "Evening Phone";
			// 
			// lbemail
			// 
			lbemail.AutoSize = true;
			lbemail.Dock = System.Windows.Forms.DockStyle.Fill;
			lbemail.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbemail, 3);
			lbemail.Location = new System.Drawing.Point(0, 0);
			lbemail.Name = "lbemail";
			lbemail.Size = new System.Drawing.Size(108, 21);
			lbemail.TabIndex = 21;
			lbemail.Text = "Email Address";
			// 
			// lblogin
			// 
			lblogin.AutoSize = true;
			lblogin.Dock = System.Windows.Forms.DockStyle.Fill;
			lblogin.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lblogin, 3);
			lblogin.Location = new System.Drawing.Point(0, 0);
			lblogin.Name = "lblogin";
			lblogin.Size = new System.Drawing.Size(49, 21);
			lblogin.TabIndex = 23;
			lblogin.Text = "Login";
			// 
			// lbnameOnCard
			// 
			lbnameOnCard.AutoSize = true;
			lbnameOnCard.Dock = System.Windows.Forms.DockStyle.Fill;
			lbnameOnCard.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbnameOnCard, 3);
			lbnameOnCard.Location = new System.Drawing.Point(0, 0);
			lbnameOnCard.Name = "lbnameOnCard";
			lbnameOnCard.Size = new System.Drawing.Size(111, 21);
			lbnameOnCard.TabIndex = 22;
			lbnameOnCard.Text = "Name on Card";
			// 
			// lbbirthDate
			// 
			lbbirthDate.AutoSize = true;
			lbbirthDate.Dock = System.Windows.Forms.DockStyle.Fill;
			lbbirthDate.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbbirthDate, 3);
			lbbirthDate.Location = new System.Drawing.Point(0, 0);
			lbbirthDate.Name = "lbbirthDate";
			lbbirthDate.Size = new System.Drawing.Size(79, 21);
			lbbirthDate.TabIndex = 48;
			lbbirthDate.Text = "Birth Date";
			// 
			// lbgender
			// 
			lbgender.AutoSize = true;
			lbgender.Dock = System.Windows.Forms.DockStyle.Fill;
			lbgender.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbgender, 3);
			lbgender.Location = new System.Drawing.Point(0, 0);
			lbgender.Name = "lbgender";
			lbgender.Size = new System.Drawing.Size(61, 21);
			lbgender.TabIndex = 46;
			lbgender.Text = "Gender";
			// 
			// lbcustomerStatusId
			// 
			lbcustomerStatusId.AutoSize = true;
			lbcustomerStatusId.Dock = System.Windows.Forms.DockStyle.Fill;
			lbcustomerStatusId.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbcustomerStatusId, 3);
			lbcustomerStatusId.Location = new System.Drawing.Point(0, 0);
			lbcustomerStatusId.Name = "lbcustomerStatusId";
			lbcustomerStatusId.Size = new System.Drawing.Size(52, 21);
			lbcustomerStatusId.TabIndex = 46;
			lbcustomerStatusId.Text = "Status";
			// 
			// lbcustomerTypeId
			// 
			lbcustomerTypeId.AutoSize = true;
			lbcustomerTypeId.Dock = System.Windows.Forms.DockStyle.Fill;
			lbcustomerTypeId.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbcustomerTypeId, 3);
			lbcustomerTypeId.Location = new System.Drawing.Point(0, 0);
			lbcustomerTypeId.Name = "lbcustomerTypeId";
			lbcustomerTypeId.Size = new System.Drawing.Size(114, 21);
			lbcustomerTypeId.TabIndex = 60;
			lbcustomerTypeId.Text = "Customer Type";
			// 
			// lbassignedToEmployeeId
			// 
			lbassignedToEmployeeId.AutoSize = true;
			lbassignedToEmployeeId.Dock = System.Windows.Forms.DockStyle.Fill;
			lbassignedToEmployeeId.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbassignedToEmployeeId, 3);
			lbassignedToEmployeeId.Location = new System.Drawing.Point(0, 0);
			lbassignedToEmployeeId.Name = "lbassignedToEmployeeId";
			lbassignedToEmployeeId.Size = new System.Drawing.Size(92, 21);
			lbassignedToEmployeeId.TabIndex = 62;
			lbassignedToEmployeeId.Text = "Assigned To";
			// 
			// lbaccountNumber
			// 
			lbaccountNumber.AutoSize = true;
			lbaccountNumber.Dock = System.Windows.Forms.DockStyle.Fill;
			lbaccountNumber.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbaccountNumber, 3);
			lbaccountNumber.Location = new System.Drawing.Point(0, 0);
			lbaccountNumber.Name = "lbaccountNumber";
			lbaccountNumber.Size = new System.Drawing.Size(128, 21);
			lbaccountNumber.TabIndex = 44;
			lbaccountNumber.Text = "Account Number";
			// 
			// lbpassword
			// 
			lbpassword.AutoSize = true;
			lbpassword.Dock = System.Windows.Forms.DockStyle.Fill;
			lbpassword.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbpassword, 3);
			lbpassword.Location = new System.Drawing.Point(0, 0);
			lbpassword.Name = "lbpassword";
			lbpassword.Size = new System.Drawing.Size(76, 21);
			lbpassword.TabIndex = 27;
			lbpassword.Text = "Password";
			// 
			// lbretypePassword
			// 
			lbretypePassword.AutoSize = true;
			lbretypePassword.Dock = System.Windows.Forms.DockStyle.Fill;
			lbretypePassword.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbretypePassword, 3);
			lbretypePassword.Location = new System.Drawing.Point(0, 0);
			lbretypePassword.Name = "lbretypePassword";
			lbretypePassword.Size = new System.Drawing.Size(128, 21);
			lbretypePassword.TabIndex = 25;
			lbretypePassword.Text = "Retype Password";
			// 
			// lbspecialNeeds
			// 
			lbspecialNeeds.AutoSize = true;
			lbspecialNeeds.Dock = System.Windows.Forms.DockStyle.Fill;
			lbspecialNeeds.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbspecialNeeds, 3);
			lbspecialNeeds.Location = new System.Drawing.Point(0, 0);
			lbspecialNeeds.Name = "lbspecialNeeds";
			lbspecialNeeds.Size = new System.Drawing.Size(107, 21);
			lbspecialNeeds.TabIndex = 50;
			lbspecialNeeds.Text = "Special Needs";
			// 
			// lbinternalAlertMessage
			// 
			lbinternalAlertMessage.AutoSize = true;
			lbinternalAlertMessage.Dock = System.Windows.Forms.DockStyle.Fill;
			lbinternalAlertMessage.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbinternalAlertMessage, 3);
			lbinternalAlertMessage.Location = new System.Drawing.Point(0, 0);
			lbinternalAlertMessage.Name = "lbinternalAlertMessage";
			lbinternalAlertMessage.Size = new System.Drawing.Size(43, 21);
			lbinternalAlertMessage.TabIndex = 50;
			lbinternalAlertMessage.Text = "Alert";
			// 
			// lbreferredBy
			// 
			lbreferredBy.AutoSize = true;
			lbreferredBy.Dock = System.Windows.Forms.DockStyle.Fill;
			lbreferredBy.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbreferredBy, 3);
			lbreferredBy.Location = new System.Drawing.Point(0, 0);
			lbreferredBy.Name = "lbreferredBy";
			lbreferredBy.Size = new System.Drawing.Size(91, 21);
			lbreferredBy.TabIndex = 50;
			lbreferredBy.Text = "Referred By";
			// 
			// lbid
			// 
			lbid.AutoSize = true;
			lbid.Dock = System.Windows.Forms.DockStyle.Fill;
			lbid.Font = new System.Drawing.Font("Segoe UI", 12F);
			errCustomer.SetIconPadding(lbid, 3);
			lbid.Location = new System.Drawing.Point(0, 0);
			lbid.Name = "lbid";
			lbid.Size = new System.Drawing.Size(97, 21);
			lbid.TabIndex = 50;
			lbid.Text = "Customer ID";
			// 
			// flFields
			// 
			flFields.AutoScroll = true;
			flFields.AutoSize = true;
			flFields.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			flFields.Controls.Add(pnfirstName);
			flFields.Controls.Add(pnmiddleName);
			flFields.Controls.Add(pnlastName);
			flFields.Controls.Add(pnaddress1);
			flFields.Controls.Add(pnaddress2);
			flFields.Controls.Add(pncity);
			flFields.Controls.Add(pnstate);
			flFields.Controls.Add(pnpostalCode);
			flFields.Controls.Add(pndaytimePhone);
			flFields.Controls.Add(pnemail);
			flFields.Controls.Add(pnlogin);
			flFields.Controls.Add(pnpassword);
			flFields.Controls.Add(pnretypepassword);
			flFields.Controls.Add(pnleadTypeId);
			flFields.Controls.Add(pnpaymentTypeId);
			flFields.Controls.Add(pnokayToCall);
			flFields.Controls.Add(pnokayToEmail);
			flFields.Controls.Add(pnokayToMail);
			flFields.Controls.Add(pnnameOnCard);
			flFields.Controls.Add(pnemployer);
			flFields.Controls.Add(pnoccupation);
			flFields.Controls.Add(pnbirthDate);
			flFields.Controls.Add(pngender);
			flFields.Controls.Add(pnallowLogin);
			flFields.Controls.Add(pncustomerTypeId);
			flFields.Controls.Add(pnassignedToEmployeeId);
			flFields.Controls.Add(pnaccountNumber);
			flFields.Controls.Add(pninternalAlertMessage);
			flFields.Controls.Add(pnreferredBy);
			flFields.Controls.Add(pnokayToContact);
			flFields.Controls.Add(pnnighttimePhone);
			flFields.Controls.Add(pnid);
			flFields.Controls.Add(pncustomerStatusId);
			flFields.Controls.Add(pnspecialNeeds);
			flFields.Controls.Add(pnmobilePhone);
			flFields.Dock = System.Windows.Forms.DockStyle.Top;
			flFields.Location = new System.Drawing.Point(21, 91);
			flFields.MaximumSize = new System.Drawing.Size(801, 447);
			flFields.MinimumSize = new System.Drawing.Size(201, 120);
			flFields.Name = "flFields";
			flFields.Size = new System.Drawing.Size(786, 447);
			flFields.TabIndex = 32;
			// 
			// pnfirstName
			// 
			pnfirstName.AutoSize = true;
			pnfirstName.Controls.Add(panel2);
			pnfirstName.Controls.Add(panel1);
			pnfirstName.Dock = System.Windows.Forms.DockStyle.Top;
			pnfirstName.Location = new System.Drawing.Point(3, 3);
			pnfirstName.Name = "pnfirstName";
			pnfirstName.Size = new System.Drawing.Size(242, 50);
			pnfirstName.TabIndex = 0;
			// 
			// panel2
			// 
			panel2.AutoSize = true;
			panel2.Controls.Add(txfirstName);
			panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			panel2.Location = new System.Drawing.Point(0, 21);
			panel2.Name = "panel2";
			panel2.Size = new System.Drawing.Size(242, 29);
			panel2.TabIndex = 2;
			// 
			// panel1
			// 
			panel1.AutoSize = true;
			panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			panel1.Controls.Add(lbfirstName);
			panel1.Dock = System.Windows.Forms.DockStyle.Top;
			panel1.Location = new System.Drawing.Point(0, 0);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(242, 21);
			panel1.TabIndex = 1;
			// 
			// pnmiddleName
			// 
			pnmiddleName.AutoSize = true;
			pnmiddleName.Controls.Add(panel4);
			pnmiddleName.Controls.Add(panel3);
			pnmiddleName.Dock = System.Windows.Forms.DockStyle.Top;
			pnmiddleName.Location = new System.Drawing.Point(251, 3);
			pnmiddleName.Name = "pnmiddleName";
			pnmiddleName.Size = new System.Drawing.Size(242, 50);
			pnmiddleName.TabIndex = 1;
			// 
			// panel4
			// 
			panel4.AutoSize = true;
			panel4.Controls.Add(txmiddleName);
			panel4.Dock = System.Windows.Forms.DockStyle.Fill;
			panel4.Location = new System.Drawing.Point(0, 21);
			panel4.Name = "panel4";
			panel4.Size = new System.Drawing.Size(242, 29);
			panel4.TabIndex = 3;
			// 
			// txmiddleName
			// 
			txmiddleName.Font = new System.Drawing.Font("Tahoma", 11.25F);
			txmiddleName.Location = new System.Drawing.Point(1, 0);
			txmiddleName.Name = "txmiddleName";
			txmiddleName.Size = new System.Drawing.Size(238, 26);
			txmiddleName.TabIndex = 2;
			// 
			// panel3
			// 
			panel3.AutoSize = true;
			panel3.Controls.Add(lbmiddleName);
			panel3.Dock = System.Windows.Forms.DockStyle.Top;
			panel3.Location = new System.Drawing.Point(0, 0);
			panel3.Name = "panel3";
			panel3.Size = new System.Drawing.Size(242, 21);
			panel3.TabIndex = 2;
			// 
			// pnlastName
			// 
			pnlastName.AutoSize = true;
			pnlastName.Controls.Add(panel6);
			pnlastName.Controls.Add(panel5);
			pnlastName.Dock = System.Windows.Forms.DockStyle.Top;
			pnlastName.Location = new System.Drawing.Point(499, 3);
			pnlastName.Name = "pnlastName";
			pnlastName.Size = new System.Drawing.Size(244, 50);
			pnlastName.TabIndex = 2;
			// 
			// panel6
			// 
			panel6.AutoSize = true;
			panel6.Controls.Add(txlastName);
			panel6.Dock = System.Windows.Forms.DockStyle.Fill;
			panel6.Location = new System.Drawing.Point(0, 21);
			panel6.Name = "panel6";
			panel6.Size = new System.Drawing.Size(244, 29);
			panel6.TabIndex = 4;
			// 
			// txlastName
			// 
			txlastName.Font = new System.Drawing.Font("Tahoma", 11.25F);
			txlastName.Location = new System.Drawing.Point(3, 0);
			txlastName.Name = "txlastName";
			txlastName.Size = new System.Drawing.Size(238, 26);
			txlastName.TabIndex = 3;
			// 
			// panel5
			// 
			panel5.AutoSize = true;
			panel5.Controls.Add(lblastName);
			panel5.Dock = System.Windows.Forms.DockStyle.Top;
			panel5.Location = new System.Drawing.Point(0, 0);
			panel5.Name = "panel5";
			panel5.Size = new System.Drawing.Size(244, 21);
			panel5.TabIndex = 3;
			// 
			// pnaddress1
			// 
			pnaddress1.AutoSize = true;
			pnaddress1.Controls.Add(panel9);
			pnaddress1.Controls.Add(panel8);
			pnaddress1.Dock = System.Windows.Forms.DockStyle.Top;
			pnaddress1.Location = new System.Drawing.Point(3, 59);
			pnaddress1.Name = "pnaddress1";
			pnaddress1.Size = new System.Drawing.Size(361, 50);
			pnaddress1.TabIndex = 3;
			// 
			// panel9
			// 
			panel9.AutoSize = true;
			panel9.Controls.Add(txaddress1);
			panel9.Dock = System.Windows.Forms.DockStyle.Fill;
			panel9.Location = new System.Drawing.Point(0, 21);
			panel9.Name = "panel9";
			panel9.Size = new System.Drawing.Size(361, 29);
			panel9.TabIndex = 5;
			// 
			// txaddress1
			// 
			txaddress1.Font = new System.Drawing.Font("Tahoma", 11.25F);
			txaddress1.Location = new System.Drawing.Point(2, 0);
			txaddress1.Name = "txaddress1";
			txaddress1.Size = new System.Drawing.Size(356, 26);
			txaddress1.TabIndex = 4;
			// 
			// panel8
			// 
			panel8.AutoSize = true;
			panel8.Controls.Add(lbaddress1);
			panel8.Dock = System.Windows.Forms.DockStyle.Top;
			panel8.Location = new System.Drawing.Point(0, 0);
			panel8.Name = "panel8";
			panel8.Size = new System.Drawing.Size(361, 21);
			panel8.TabIndex = 4;
			// 
			// pnaddress2
			// 
			pnaddress2.AutoSize = true;
			pnaddress2.Controls.Add(panel11);
			pnaddress2.Controls.Add(panel12);
			pnaddress2.Dock = System.Windows.Forms.DockStyle.Top;
			pnaddress2.Location = new System.Drawing.Point(370, 59);
			pnaddress2.Name = "pnaddress2";
			pnaddress2.Size = new System.Drawing.Size(361, 50);
			pnaddress2.TabIndex = 6;
			// 
			// panel11
			// 
			panel11.AutoSize = true;
			panel11.Controls.Add(txaddress2);
			panel11.Dock = System.Windows.Forms.DockStyle.Fill;
			panel11.Location = new System.Drawing.Point(0, 21);
			panel11.Name = "panel11";
			panel11.Size = new System.Drawing.Size(361, 29);
			panel11.TabIndex = 5;
			// 
			// txaddress2
			// 
			txaddress2.Font = new System.Drawing.Font("Tahoma", 11.25F);
			txaddress2.Location = new System.Drawing.Point(2, 0);
			txaddress2.Name = "txaddress2";
			txaddress2.Size = new System.Drawing.Size(356, 26);
			txaddress2.TabIndex = 4;
			// 
			// panel12
			// 
			panel12.AutoSize = true;
			panel12.Controls.Add(lbaddress2);
			panel12.Dock = System.Windows.Forms.DockStyle.Top;
			panel12.Location = new System.Drawing.Point(0, 0);
			panel12.Name = "panel12";
			panel12.Size = new System.Drawing.Size(361, 21);
			panel12.TabIndex = 4;
			// 
			// pncity
			// 
			pncity.AutoSize = true;
			pncity.Controls.Add(panel14);
			pncity.Controls.Add(panel13);
			pncity.Dock = System.Windows.Forms.DockStyle.Top;
			pncity.Location = new System.Drawing.Point(3, 115);
			pncity.Name = "pncity";
			pncity.Size = new System.Drawing.Size(243, 50);
			pncity.TabIndex = 4;
			// 
			// panel14
			// 
			panel14.AutoSize = true;
			panel14.Controls.Add(txcity);
			panel14.Dock = System.Windows.Forms.DockStyle.Fill;
			panel14.Location = new System.Drawing.Point(0, 21);
			panel14.Name = "panel14";
			panel14.Size = new System.Drawing.Size(243, 29);
			panel14.TabIndex = 6;
			// 
			// txcity
			// 
			txcity.Font = new System.Drawing.Font("Tahoma", 11.25F);
			txcity.Location = new System.Drawing.Point(2, 0);
			txcity.Name = "txcity";
			txcity.Size = new System.Drawing.Size(238, 26);
			txcity.TabIndex = 5;
			// 
			// panel13
			// 
			panel13.AutoSize = true;
			panel13.Controls.Add(lbcity);
			panel13.Dock = System.Windows.Forms.DockStyle.Top;
			panel13.Location = new System.Drawing.Point(0, 0);
			panel13.Name = "panel13";
			panel13.Size = new System.Drawing.Size(243, 21);
			panel13.TabIndex = 5;
			// 
			// pnstate
			// 
			pnstate.AutoSize = true;
			pnstate.Controls.Add(panel16);
			pnstate.Controls.Add(panel15);
			pnstate.Dock = System.Windows.Forms.DockStyle.Top;
			pnstate.Location = new System.Drawing.Point(252, 115);
			pnstate.Name = "pnstate";
			pnstate.Size = new System.Drawing.Size(243, 50);
			pnstate.TabIndex = 5;
			// 
			// panel16
			// 
			panel16.AutoSize = true;
			panel16.Controls.Add(txstate);
			panel16.Dock = System.Windows.Forms.DockStyle.Fill;
			panel16.Location = new System.Drawing.Point(0, 21);
			panel16.Name = "panel16";
			panel16.Size = new System.Drawing.Size(243, 29);
			panel16.TabIndex = 7;
			// 
			// txstate
			// 
			txstate.Font = new System.Drawing.Font("Tahoma", 11.25F);
			txstate.Location = new System.Drawing.Point(2, 0);
			txstate.Name = "txstate";
			txstate.Size = new System.Drawing.Size(238, 26);
			txstate.TabIndex = 6;
			// 
			// panel15
			// 
			panel15.AutoSize = true;
			panel15.Controls.Add(lbstate);
			panel15.Dock = System.Windows.Forms.DockStyle.Top;
			panel15.Location = new System.Drawing.Point(0, 0);
			panel15.Name = "panel15";
			panel15.Size = new System.Drawing.Size(243, 21);
			panel15.TabIndex = 6;
			// 
			// pnpostalCode
			// 
			pnpostalCode.AutoSize = true;
			pnpostalCode.Controls.Add(panel18);
			pnpostalCode.Controls.Add(panel17);
			pnpostalCode.Dock = System.Windows.Forms.DockStyle.Top;
			pnpostalCode.Location = new System.Drawing.Point(501, 115);
			pnpostalCode.Name = "pnpostalCode";
			pnpostalCode.Size = new System.Drawing.Size(243, 50);
			pnpostalCode.TabIndex = 6;
			// 
			// panel18
			// 
			panel18.AutoSize = true;
			panel18.Controls.Add(txpostalCode);
			panel18.Dock = System.Windows.Forms.DockStyle.Fill;
			panel18.Location = new System.Drawing.Point(0, 21);
			panel18.Name = "panel18";
			panel18.Size = new System.Drawing.Size(243, 29);
			panel18.TabIndex = 8;
			// 
			// txpostalCode
			// 
			txpostalCode.Font = new System.Drawing.Font("Tahoma", 11.25F);
			txpostalCode.Location = new System.Drawing.Point(2, 0);
			txpostalCode.Name = "txpostalCode";
			txpostalCode.Size = new System.Drawing.Size(238, 26);
			txpostalCode.TabIndex = 7;
			// 
			// panel17
			// 
			panel17.AutoSize = true;
			panel17.Controls.Add(lbpostalCode);
			panel17.Dock = System.Windows.Forms.DockStyle.Top;
			panel17.Location = new System.Drawing.Point(0, 0);
			panel17.Name = "panel17";
			panel17.Size = new System.Drawing.Size(243, 21);
			panel17.TabIndex = 7;
			// 
			// pndaytimePhone
			// 
			pndaytimePhone.AutoSize = true;
			pndaytimePhone.Controls.Add(panel20);
			pndaytimePhone.Controls.Add(panel19);
			pndaytimePhone.Dock = System.Windows.Forms.DockStyle.Top;
			pndaytimePhone.Location = new System.Drawing.Point(3, 171);
			pndaytimePhone.Name = "pndaytimePhone";
			pndaytimePhone.Size = new System.Drawing.Size(243, 50);
			pndaytimePhone.TabIndex = 7;
			// 
			// panel20
			// 
			panel20.AutoSize = true;
			panel20.Controls.Add(txdaytimePhone);
			panel20.Dock = System.Windows.Forms.DockStyle.Fill;
			panel20.Location = new System.Drawing.Point(0, 21);
			panel20.Name = "panel20";
			panel20.Size = new System.Drawing.Size(243, 29);
			panel20.TabIndex = 9;
			// 
			// txdaytimePhone
			// 
			txdaytimePhone.Font = new System.Drawing.Font("Tahoma", 11.25F);
			txdaytimePhone.Location = new System.Drawing.Point(2, 0);
			txdaytimePhone.Name = "txdaytimePhone";
			txdaytimePhone.Size = new System.Drawing.Size(238, 26);
			txdaytimePhone.TabIndex = 8;
			// 
			// panel19
			// 
			panel19.AutoSize = true;
			panel19.Controls.Add(lbdaytimePhone);
			panel19.Dock = System.Windows.Forms.DockStyle.Top;
			panel19.Location = new System.Drawing.Point(0, 0);
			panel19.Name = "panel19";
			panel19.Size = new System.Drawing.Size(243, 21);
			panel19.TabIndex = 8;
			// 
			// pnemail
			// 
			pnemail.AutoSize = true;
			pnemail.Controls.Add(panel26);
			pnemail.Controls.Add(panel25);
			pnemail.Dock = System.Windows.Forms.DockStyle.Top;
			pnemail.Location = new System.Drawing.Point(252, 171);
			pnemail.Name = "pnemail";
			pnemail.Size = new System.Drawing.Size(243, 50);
			pnemail.TabIndex = 18;
			// 
			// panel26
			// 
			panel26.AutoSize = true;
			panel26.Controls.Add(txemail);
			panel26.Dock = System.Windows.Forms.DockStyle.Fill;
			panel26.Location = new System.Drawing.Point(0, 21);
			panel26.Name = "panel26";
			panel26.Size = new System.Drawing.Size(243, 29);
			panel26.TabIndex = 11;
			// 
			// txemail
			// 
			txemail.Font = new System.Drawing.Font("Tahoma", 11.25F);
			txemail.Location = new System.Drawing.Point(2, 0);
			txemail.Name = "txemail";
			txemail.Size = new System.Drawing.Size(238, 26);
			txemail.TabIndex = 10;
			// 
			// panel25
			// 
			panel25.AutoSize = true;
			panel25.Controls.Add(lbemail);
			panel25.Dock = System.Windows.Forms.DockStyle.Top;
			panel25.Location = new System.Drawing.Point(0, 0);
			panel25.Name = "panel25";
			panel25.Size = new System.Drawing.Size(243, 21);
			panel25.TabIndex = 10;
			// 
			// pnlogin
			// 
			pnlogin.AutoSize = true;
			pnlogin.Controls.Add(panel28);
			pnlogin.Controls.Add(panel27);
			pnlogin.Dock = System.Windows.Forms.DockStyle.Top;
			pnlogin.Location = new System.Drawing.Point(501, 171);
			pnlogin.Name = "pnlogin";
			pnlogin.Size = new System.Drawing.Size(243, 50);
			pnlogin.TabIndex = 19;
			// 
			// panel28
			// 
			panel28.AutoSize = true;
			panel28.Controls.Add(txlogin);
			panel28.Dock = System.Windows.Forms.DockStyle.Fill;
			panel28.Location = new System.Drawing.Point(0, 21);
			panel28.Name = "panel28";
			panel28.Size = new System.Drawing.Size(243, 29);
			panel28.TabIndex = 13;
			// 
			// txlogin
			// 
			txlogin.Font = new System.Drawing.Font("Tahoma", 11.25F);
			txlogin.Location = new System.Drawing.Point(2, 0);
			txlogin.Name = "txlogin";
			txlogin.Size = new System.Drawing.Size(238, 26);
			txlogin.TabIndex = 12;
			// 
			// panel27
			// 
			panel27.AutoSize = true;
			panel27.Controls.Add(lbLoginRules);
			panel27.Controls.Add(lblogin);
			panel27.Dock = System.Windows.Forms.DockStyle.Top;
			panel27.Location = new System.Drawing.Point(0, 0);
			panel27.Name = "panel27";
			panel27.Size = new System.Drawing.Size(243, 21);
			panel27.TabIndex = 12;
			// 
			// lbLoginRules
			// 
			lbLoginRules.AutoSize = true;
			lbLoginRules.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Underline);
			lbLoginRules.ForeColor = System.Drawing.Color.RoyalBlue;
			lbLoginRules.Location = new System.Drawing.Point(173, 5);
			lbLoginRules.Name = "lbLoginRules";
			lbLoginRules.Size = new System.Drawing.Size(67, 13);
			lbLoginRules.TabIndex = 24;
			lbLoginRules.Text = "Login Rules";
			lbLoginRules.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			lbLoginRules.MouseHover += new System.EventHandler(this.lbLoginRules_MouseHover);
			// 
			// pnpassword
			// 
			pnpassword.AutoSize = true;
			pnpassword.Controls.Add(panel61);
			pnpassword.Controls.Add(panel60);
			pnpassword.Dock = System.Windows.Forms.DockStyle.Top;
			pnpassword.Location = new System.Drawing.Point(3, 227);
			pnpassword.Name = "pnpassword";
			pnpassword.Size = new System.Drawing.Size(243, 50);
			pnpassword.TabIndex = 62;
			pnpassword.VisibleChanged += new System.EventHandler(this.PasswordControlVisibleChanged);
			// 
			// panel61
			// 
			panel61.AutoSize = true;
			panel61.Controls.Add(txpassword);
			panel61.Dock = System.Windows.Forms.DockStyle.Fill;
			panel61.Location = new System.Drawing.Point(0, 21);
			panel61.Name = "panel61";
			panel61.Size = new System.Drawing.Size(243, 29);
			panel61.TabIndex = 14;
			// 
			// txpassword
			// 
			txpassword.Font = new System.Drawing.Font("Tahoma", 11.25F);
			txpassword.Location = new System.Drawing.Point(2, 0);
			txpassword.Name = "txpassword";
			txpassword.PasswordChar = '•';
			txpassword.Size = new System.Drawing.Size(238, 26);
			txpassword.TabIndex = 13;
			// 
			// panel60
			// 
			panel60.AutoSize = true;
			panel60.Controls.Add(lbPasswordRules);
			panel60.Controls.Add(lbpassword);
			panel60.Dock = System.Windows.Forms.DockStyle.Top;
			panel60.Location = new System.Drawing.Point(0, 0);
			panel60.Name = "panel60";
			panel60.Size = new System.Drawing.Size(243, 21);
			panel60.TabIndex = 13;
			// 
			// lbPasswordRules
			// 
			lbPasswordRules.AutoSize = true;
			lbPasswordRules.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Underline);
			lbPasswordRules.ForeColor = System.Drawing.Color.RoyalBlue;
			lbPasswordRules.Location = new System.Drawing.Point(117, 5);
			lbPasswordRules.Name = "lbPasswordRules";
			lbPasswordRules.Size = new System.Drawing.Size(123, 13);
			lbPasswordRules.TabIndex = 28;
			lbPasswordRules.Text = "Strong password rules";
			lbPasswordRules.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			lbPasswordRules.MouseHover += new System.EventHandler(this.lbPasswordRules_MouseHover);
			// 
			// pnretypepassword
			// 
			pnretypepassword.AutoSize = true;
			pnretypepassword.Controls.Add(panel63);
			pnretypepassword.Controls.Add(panel62);
			pnretypepassword.Dock = System.Windows.Forms.DockStyle.Top;
			pnretypepassword.Location = new System.Drawing.Point(252, 227);
			pnretypepassword.Name = "pnretypepassword";
			pnretypepassword.Size = new System.Drawing.Size(243, 51);
			pnretypepassword.TabIndex = 63;
			// 
			// panel63
			// 
			panel63.AutoSize = true;
			panel63.Controls.Add(txRetypePassword);
			panel63.Dock = System.Windows.Forms.DockStyle.Fill;
			panel63.Location = new System.Drawing.Point(0, 21);
			panel63.Name = "panel63";
			panel63.Size = new System.Drawing.Size(243, 30);
			panel63.TabIndex = 15;
			// 
			// txRetypePassword
			// 
			txRetypePassword.Font = new System.Drawing.Font("Tahoma", 11.25F);
			txRetypePassword.Location = new System.Drawing.Point(2, 1);
			txRetypePassword.Name = "txRetypePassword";
			txRetypePassword.PasswordChar = '•';
			txRetypePassword.Size = new System.Drawing.Size(238, 26);
			txRetypePassword.TabIndex = 14;
			// 
			// panel62
			// 
			panel62.AutoSize = true;
			panel62.Controls.Add(lbretypePassword);
			panel62.Dock = System.Windows.Forms.DockStyle.Top;
			panel62.Location = new System.Drawing.Point(0, 0);
			panel62.Name = "panel62";
			panel62.Size = new System.Drawing.Size(243, 21);
			panel62.TabIndex = 14;
			// 
			// pnleadTypeId
			// 
			pnleadTypeId.AutoSize = true;
			pnleadTypeId.Controls.Add(panel30);
			pnleadTypeId.Controls.Add(panel29);
			pnleadTypeId.Dock = System.Windows.Forms.DockStyle.Top;
			pnleadTypeId.Location = new System.Drawing.Point(501, 227);
			pnleadTypeId.Name = "pnleadTypeId";
			pnleadTypeId.Size = new System.Drawing.Size(231, 50);
			pnleadTypeId.TabIndex = 20;
			// 
			// panel30
			// 
			panel30.AutoSize = true;
			panel30.Controls.Add(cbleadTypeId);
			panel30.Dock = System.Windows.Forms.DockStyle.Fill;
			panel30.Location = new System.Drawing.Point(0, 21);
			panel30.Name = "panel30";
			panel30.Size = new System.Drawing.Size(231, 29);
			panel30.TabIndex = 57;
			// 
			// cbleadTypeId
			// 
			cbleadTypeId.BackColor = System.Drawing.SystemColors.Window;
			cbleadTypeId.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbleadTypeId.Font = new System.Drawing.Font("Tahoma", 9.75F);
			cbleadTypeId.FormattingEnabled = true;
			cbleadTypeId.Items.AddRange(new object[] {
            "Male",
            "Female"});
			cbleadTypeId.Location = new System.Drawing.Point(2, 2);
			cbleadTypeId.Name = "cbleadTypeId";
			cbleadTypeId.Size = new System.Drawing.Size(226, 24);
			cbleadTypeId.TabIndex = 55;
			// 
			// panel29
			// 
			panel29.AutoSize = true;
			panel29.Controls.Add(lbleadTypeId);
			panel29.Dock = System.Windows.Forms.DockStyle.Top;
			panel29.Location = new System.Drawing.Point(0, 0);
			panel29.MaximumSize = new System.Drawing.Size(240, 23);
			panel29.Name = "panel29";
			panel29.Size = new System.Drawing.Size(231, 21);
			panel29.TabIndex = 56;
			// 
			// pnpaymentTypeId
			// 
			pnpaymentTypeId.AutoSize = true;
			pnpaymentTypeId.Controls.Add(panel33);
			pnpaymentTypeId.Controls.Add(panel32);
			pnpaymentTypeId.Dock = System.Windows.Forms.DockStyle.Top;
			pnpaymentTypeId.Location = new System.Drawing.Point(3, 284);
			pnpaymentTypeId.Name = "pnpaymentTypeId";
			pnpaymentTypeId.Size = new System.Drawing.Size(233, 51);
			pnpaymentTypeId.TabIndex = 21;
			// 
			// panel33
			// 
			panel33.AutoSize = true;
			panel33.Controls.Add(cbpaymentTypeId);
			panel33.Dock = System.Windows.Forms.DockStyle.Fill;
			panel33.Location = new System.Drawing.Point(0, 21);
			panel33.Name = "panel33";
			panel33.Size = new System.Drawing.Size(233, 30);
			panel33.TabIndex = 1;
			// 
			// cbpaymentTypeId
			// 
			cbpaymentTypeId.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbpaymentTypeId.Font = new System.Drawing.Font("Tahoma", 9.75F);
			cbpaymentTypeId.FormattingEnabled = true;
			cbpaymentTypeId.Items.AddRange(new object[] {
            "Male",
            "Female"});
			cbpaymentTypeId.Location = new System.Drawing.Point(4, 3);
			cbpaymentTypeId.Name = "cbpaymentTypeId";
			cbpaymentTypeId.Size = new System.Drawing.Size(226, 24);
			cbpaymentTypeId.TabIndex = 57;
			// 
			// panel32
			// 
			panel32.AutoSize = true;
			panel32.Controls.Add(lbpaymentTypeId);
			panel32.Dock = System.Windows.Forms.DockStyle.Top;
			panel32.Location = new System.Drawing.Point(0, 0);
			panel32.Name = "panel32";
			panel32.Size = new System.Drawing.Size(233, 21);
			panel32.TabIndex = 0;
			// 
			// pnnameOnCard
			// 
			pnnameOnCard.AutoSize = true;
			pnnameOnCard.Controls.Add(panel43);
			pnnameOnCard.Controls.Add(panel42);
			pnnameOnCard.Dock = System.Windows.Forms.DockStyle.Top;
			pnnameOnCard.Location = new System.Drawing.Point(250, 344);
			pnnameOnCard.Name = "pnnameOnCard";
			pnnameOnCard.Size = new System.Drawing.Size(243, 50);
			pnnameOnCard.TabIndex = 23;
			// 
			// panel43
			// 
			panel43.AutoSize = true;
			panel43.Controls.Add(txnameOnCard);
			panel43.Dock = System.Windows.Forms.DockStyle.Fill;
			panel43.Location = new System.Drawing.Point(0, 21);
			panel43.Name = "panel43";
			panel43.Size = new System.Drawing.Size(243, 29);
			panel43.TabIndex = 13;
			// 
			// txnameOnCard
			// 
			txnameOnCard.Font = new System.Drawing.Font("Tahoma", 11.25F);
			txnameOnCard.Location = new System.Drawing.Point(2, 0);
			txnameOnCard.Name = "txnameOnCard";
			txnameOnCard.Size = new System.Drawing.Size(238, 26);
			txnameOnCard.TabIndex = 12;
			// 
			// panel42
			// 
			panel42.AutoSize = true;
			panel42.Controls.Add(lbnameOnCard);
			panel42.Dock = System.Windows.Forms.DockStyle.Top;
			panel42.Location = new System.Drawing.Point(0, 0);
			panel42.Name = "panel42";
			panel42.Size = new System.Drawing.Size(243, 21);
			panel42.TabIndex = 12;
			// 
			// pnemployer
			// 
			pnemployer.AutoSize = true;
			pnemployer.Controls.Add(panel45);
			pnemployer.Controls.Add(panel44);
			pnemployer.Dock = System.Windows.Forms.DockStyle.Top;
			pnemployer.Location = new System.Drawing.Point(499, 344);
			pnemployer.Name = "pnemployer";
			pnemployer.Size = new System.Drawing.Size(251, 50);
			pnemployer.TabIndex = 54;
			// 
			// panel45
			// 
			panel45.AutoSize = true;
			panel45.Controls.Add(txemployer);
			panel45.Dock = System.Windows.Forms.DockStyle.Fill;
			panel45.Location = new System.Drawing.Point(0, 21);
			panel45.Name = "panel45";
			panel45.Size = new System.Drawing.Size(251, 29);
			panel45.TabIndex = 16;
			// 
			// txemployer
			// 
			txemployer.Font = new System.Drawing.Font("Tahoma", 11.25F);
			txemployer.Location = new System.Drawing.Point(2, 0);
			txemployer.Name = "txemployer";
			txemployer.Size = new System.Drawing.Size(246, 26);
			txemployer.TabIndex = 15;
			// 
			// panel44
			// 
			panel44.AutoSize = true;
			panel44.Controls.Add(lbemployer);
			panel44.Dock = System.Windows.Forms.DockStyle.Top;
			panel44.Location = new System.Drawing.Point(0, 0);
			panel44.Name = "panel44";
			panel44.Size = new System.Drawing.Size(251, 21);
			panel44.TabIndex = 15;
			// 
			// pnoccupation
			// 
			pnoccupation.AutoSize = true;
			pnoccupation.Controls.Add(panel47);
			pnoccupation.Controls.Add(panel46);
			pnoccupation.Dock = System.Windows.Forms.DockStyle.Top;
			pnoccupation.Location = new System.Drawing.Point(3, 404);
			pnoccupation.Name = "pnoccupation";
			pnoccupation.Size = new System.Drawing.Size(251, 51);
			pnoccupation.TabIndex = 55;
			// 
			// panel47
			// 
			panel47.AutoSize = true;
			panel47.Controls.Add(txoccupation);
			panel47.Dock = System.Windows.Forms.DockStyle.Fill;
			panel47.Location = new System.Drawing.Point(0, 21);
			panel47.Name = "panel47";
			panel47.Size = new System.Drawing.Size(251, 30);
			panel47.TabIndex = 17;
			// 
			// txoccupation
			// 
			txoccupation.Font = new System.Drawing.Font("Tahoma", 11.25F);
			txoccupation.Location = new System.Drawing.Point(2, 1);
			txoccupation.Name = "txoccupation";
			txoccupation.Size = new System.Drawing.Size(246, 26);
			txoccupation.TabIndex = 16;
			// 
			// panel46
			// 
			panel46.AutoSize = true;
			panel46.Controls.Add(lboccupation);
			panel46.Dock = System.Windows.Forms.DockStyle.Top;
			panel46.Location = new System.Drawing.Point(0, 0);
			panel46.Name = "panel46";
			panel46.Size = new System.Drawing.Size(251, 21);
			panel46.TabIndex = 16;
			// 
			// pnbirthDate
			// 
			pnbirthDate.AutoSize = true;
			pnbirthDate.Controls.Add(panel49);
			pnbirthDate.Controls.Add(panel48);
			pnbirthDate.Dock = System.Windows.Forms.DockStyle.Top;
			pnbirthDate.Location = new System.Drawing.Point(260, 404);
			pnbirthDate.Name = "pnbirthDate";
			pnbirthDate.Size = new System.Drawing.Size(230, 50);
			pnbirthDate.TabIndex = 56;
			// 
			// panel49
			// 
			panel49.AutoSize = true;
			panel49.Controls.Add(dpbirthDate);
			panel49.Dock = System.Windows.Forms.DockStyle.Fill;
			panel49.Location = new System.Drawing.Point(0, 21);
			panel49.Name = "panel49";
			panel49.Size = new System.Drawing.Size(230, 29);
			panel49.TabIndex = 19;
			// 
			// dpbirthDate
			// 
			dpbirthDate.Font = new System.Drawing.Font("Tahoma", 9.75F);
			dpbirthDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			dpbirthDate.Location = new System.Drawing.Point(4, 3);
			dpbirthDate.Name = "dpbirthDate";
			dpbirthDate.Size = new System.Drawing.Size(223, 23);
			dpbirthDate.TabIndex = 18;
			// 
			// panel48
			// 
			panel48.AutoSize = true;
			panel48.Controls.Add(lbbirthDate);
			panel48.Dock = System.Windows.Forms.DockStyle.Top;
			panel48.Location = new System.Drawing.Point(0, 0);
			panel48.Name = "panel48";
			panel48.Size = new System.Drawing.Size(230, 21);
			panel48.TabIndex = 18;
			// 
			// pngender
			// 
			pngender.AutoSize = true;
			pngender.Controls.Add(panel51);
			pngender.Controls.Add(panel50);
			pngender.Dock = System.Windows.Forms.DockStyle.Top;
			pngender.Location = new System.Drawing.Point(496, 404);
			pngender.Name = "pngender";
			pngender.Size = new System.Drawing.Size(236, 48);
			pngender.TabIndex = 57;
			// 
			// panel51
			// 
			panel51.AutoSize = true;
			panel51.Controls.Add(cbgender);
			panel51.Dock = System.Windows.Forms.DockStyle.Fill;
			panel51.Location = new System.Drawing.Point(0, 21);
			panel51.Name = "panel51";
			panel51.Size = new System.Drawing.Size(236, 27);
			panel51.TabIndex = 18;
			// 
			// cbgender
			// 
			cbgender.BackColor = System.Drawing.SystemColors.Window;
			cbgender.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbgender.Font = new System.Drawing.Font("Tahoma", 9.75F);
			cbgender.FormattingEnabled = true;
			cbgender.Items.AddRange(new object[] {
            "Male",
            "Female"});
			cbgender.Location = new System.Drawing.Point(5, 0);
			cbgender.Name = "cbgender";
			cbgender.Size = new System.Drawing.Size(228, 24);
			cbgender.TabIndex = 17;
			// 
			// panel50
			// 
			panel50.AutoSize = true;
			panel50.Controls.Add(lbgender);
			panel50.Dock = System.Windows.Forms.DockStyle.Top;
			panel50.Location = new System.Drawing.Point(0, 0);
			panel50.Name = "panel50";
			panel50.Size = new System.Drawing.Size(236, 21);
			panel50.TabIndex = 17;
			// 
			// pnallowLogin
			// 
			pnallowLogin.AutoSize = true;
			pnallowLogin.Controls.Add(panel73);
			pnallowLogin.Controls.Add(panel72);
			pnallowLogin.Dock = System.Windows.Forms.DockStyle.Top;
			pnallowLogin.Location = new System.Drawing.Point(3, 461);
			pnallowLogin.Name = "pnallowLogin";
			pnallowLogin.Size = new System.Drawing.Size(250, 37);
			pnallowLogin.TabIndex = 59;
			// 
			// panel73
			// 
			panel73.AutoSize = true;
			panel73.Controls.Add(chkallowLogin);
			panel73.Dock = System.Windows.Forms.DockStyle.Fill;
			panel73.Location = new System.Drawing.Point(0, 0);
			panel73.Name = "panel73";
			panel73.Size = new System.Drawing.Size(250, 37);
			panel73.TabIndex = 1;
			// 
			// chkallowLogin
			// 
			chkallowLogin.Checked = true;
			chkallowLogin.CheckState = System.Windows.Forms.CheckState.Checked;
			chkallowLogin.Font = new System.Drawing.Font("Segoe UI", 12F);
			chkallowLogin.Location = new System.Drawing.Point(4, 2);
			chkallowLogin.Name = "chkallowLogin";
			chkallowLogin.Size = new System.Drawing.Size(243, 32);
			chkallowLogin.TabIndex = 11;
			chkallowLogin.Text = "Allow to login";
			chkallowLogin.UseVisualStyleBackColor = true;
			// 
			// panel72
			// 
			panel72.AutoSize = true;
			panel72.Dock = System.Windows.Forms.DockStyle.Top;
			panel72.Location = new System.Drawing.Point(0, 0);
			panel72.Name = "panel72";
			panel72.Size = new System.Drawing.Size(250, 0);
			panel72.TabIndex = 0;
			// 
			// pncustomerTypeId
			// 
			pncustomerTypeId.AutoSize = true;
			pncustomerTypeId.Controls.Add(panel55);
			pncustomerTypeId.Controls.Add(panel54);
			pncustomerTypeId.Dock = System.Windows.Forms.DockStyle.Top;
			pncustomerTypeId.Location = new System.Drawing.Point(259, 461);
			pncustomerTypeId.Name = "pncustomerTypeId";
			pncustomerTypeId.Size = new System.Drawing.Size(229, 48);
			pncustomerTypeId.TabIndex = 60;
			// 
			// panel55
			// 
			panel55.AutoSize = true;
			panel55.Controls.Add(cbcustomerTypeId);
			panel55.Dock = System.Windows.Forms.DockStyle.Fill;
			panel55.Location = new System.Drawing.Point(0, 21);
			panel55.Name = "panel55";
			panel55.Size = new System.Drawing.Size(229, 27);
			panel55.TabIndex = 60;
			// 
			// cbcustomerTypeId
			// 
			cbcustomerTypeId.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbcustomerTypeId.Font = new System.Drawing.Font("Tahoma", 9.75F);
			cbcustomerTypeId.FormattingEnabled = true;
			cbcustomerTypeId.Items.AddRange(new object[] {
            "Male",
            "Female"});
			cbcustomerTypeId.Location = new System.Drawing.Point(4, 0);
			cbcustomerTypeId.Name = "cbcustomerTypeId";
			cbcustomerTypeId.Size = new System.Drawing.Size(222, 24);
			cbcustomerTypeId.TabIndex = 59;
			// 
			// panel54
			// 
			panel54.AutoSize = true;
			panel54.Controls.Add(lbcustomerTypeId);
			panel54.Dock = System.Windows.Forms.DockStyle.Top;
			panel54.Location = new System.Drawing.Point(0, 0);
			panel54.Name = "panel54";
			panel54.Size = new System.Drawing.Size(229, 21);
			panel54.TabIndex = 59;
			// 
			// pnassignedToEmployeeId
			// 
			pnassignedToEmployeeId.AutoSize = true;
			pnassignedToEmployeeId.Controls.Add(panel57);
			pnassignedToEmployeeId.Controls.Add(panel56);
			pnassignedToEmployeeId.Dock = System.Windows.Forms.DockStyle.Top;
			pnassignedToEmployeeId.Location = new System.Drawing.Point(494, 461);
			pnassignedToEmployeeId.Name = "pnassignedToEmployeeId";
			pnassignedToEmployeeId.Size = new System.Drawing.Size(237, 49);
			pnassignedToEmployeeId.TabIndex = 61;
			// 
			// panel57
			// 
			panel57.AutoSize = true;
			panel57.Controls.Add(cbassignedToEmployeeId);
			panel57.Dock = System.Windows.Forms.DockStyle.Fill;
			panel57.Location = new System.Drawing.Point(0, 21);
			panel57.Name = "panel57";
			panel57.Size = new System.Drawing.Size(237, 28);
			panel57.TabIndex = 62;
			// 
			// cbassignedToEmployeeId
			// 
			cbassignedToEmployeeId.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbassignedToEmployeeId.Font = new System.Drawing.Font("Tahoma", 9.75F);
			cbassignedToEmployeeId.FormattingEnabled = true;
			cbassignedToEmployeeId.Items.AddRange(new object[] {
            "Male",
            "Female"});
			cbassignedToEmployeeId.Location = new System.Drawing.Point(7, 1);
			cbassignedToEmployeeId.Name = "cbassignedToEmployeeId";
			cbassignedToEmployeeId.Size = new System.Drawing.Size(227, 24);
			cbassignedToEmployeeId.TabIndex = 61;
			// 
			// panel56
			// 
			panel56.AutoSize = true;
			panel56.Controls.Add(lbassignedToEmployeeId);
			panel56.Dock = System.Windows.Forms.DockStyle.Top;
			panel56.Location = new System.Drawing.Point(0, 0);
			panel56.Name = "panel56";
			panel56.Size = new System.Drawing.Size(237, 21);
			panel56.TabIndex = 61;
			// 
			// pnaccountNumber
			// 
			pnaccountNumber.AutoSize = true;
			pnaccountNumber.Controls.Add(panel59);
			pnaccountNumber.Controls.Add(panel58);
			pnaccountNumber.Dock = System.Windows.Forms.DockStyle.Top;
			pnaccountNumber.Location = new System.Drawing.Point(3, 516);
			pnaccountNumber.Name = "pnaccountNumber";
			pnaccountNumber.Size = new System.Drawing.Size(243, 51);
			pnaccountNumber.TabIndex = 56;
			// 
			// panel59
			// 
			panel59.AutoSize = true;
			panel59.Controls.Add(txaccountNumber);
			panel59.Dock = System.Windows.Forms.DockStyle.Fill;
			panel59.Location = new System.Drawing.Point(0, 21);
			panel59.Name = "panel59";
			panel59.Size = new System.Drawing.Size(243, 30);
			panel59.TabIndex = 17;
			// 
			// txaccountNumber
			// 
			txaccountNumber.Font = new System.Drawing.Font("Tahoma", 11.25F);
			txaccountNumber.Location = new System.Drawing.Point(2, 1);
			txaccountNumber.Name = "txaccountNumber";
			txaccountNumber.Size = new System.Drawing.Size(238, 26);
			txaccountNumber.TabIndex = 16;
			// 
			// panel58
			// 
			panel58.AutoSize = true;
			panel58.Controls.Add(lbaccountNumber);
			panel58.Dock = System.Windows.Forms.DockStyle.Top;
			panel58.Location = new System.Drawing.Point(0, 0);
			panel58.Name = "panel58";
			panel58.Size = new System.Drawing.Size(243, 21);
			panel58.TabIndex = 16;
			// 
			// pninternalAlertMessage
			// 
			pninternalAlertMessage.AutoSize = true;
			pninternalAlertMessage.Controls.Add(panel67);
			pninternalAlertMessage.Controls.Add(panel66);
			pninternalAlertMessage.Dock = System.Windows.Forms.DockStyle.Top;
			pninternalAlertMessage.Location = new System.Drawing.Point(252, 516);
			pninternalAlertMessage.Name = "pninternalAlertMessage";
			pninternalAlertMessage.Size = new System.Drawing.Size(241, 52);
			pninternalAlertMessage.TabIndex = 65;
			// 
			// panel67
			// 
			panel67.AutoSize = true;
			panel67.Controls.Add(txinternalAlertMessage);
			panel67.Dock = System.Windows.Forms.DockStyle.Fill;
			panel67.Location = new System.Drawing.Point(0, 21);
			panel67.Name = "panel67";
			panel67.Size = new System.Drawing.Size(241, 31);
			panel67.TabIndex = 20;
			// 
			// txinternalAlertMessage
			// 
			txinternalAlertMessage.Font = new System.Drawing.Font("Tahoma", 11.25F);
			txinternalAlertMessage.Location = new System.Drawing.Point(0, 2);
			txinternalAlertMessage.Name = "txinternalAlertMessage";
			txinternalAlertMessage.Size = new System.Drawing.Size(238, 26);
			txinternalAlertMessage.TabIndex = 19;
			// 
			// panel66
			// 
			panel66.AutoSize = true;
			panel66.Controls.Add(lbinternalAlertMessage);
			panel66.Dock = System.Windows.Forms.DockStyle.Top;
			panel66.Location = new System.Drawing.Point(0, 0);
			panel66.Name = "panel66";
			panel66.Size = new System.Drawing.Size(241, 21);
			panel66.TabIndex = 19;
			// 
			// pnreferredBy
			// 
			pnreferredBy.AutoSize = true;
			pnreferredBy.Controls.Add(panel69);
			pnreferredBy.Controls.Add(panel68);
			pnreferredBy.Dock = System.Windows.Forms.DockStyle.Top;
			pnreferredBy.Location = new System.Drawing.Point(499, 516);
			pnreferredBy.Name = "pnreferredBy";
			pnreferredBy.Size = new System.Drawing.Size(243, 51);
			pnreferredBy.TabIndex = 66;
			// 
			// panel69
			// 
			panel69.AutoSize = true;
			panel69.Controls.Add(txreferredBy);
			panel69.Dock = System.Windows.Forms.DockStyle.Fill;
			panel69.Location = new System.Drawing.Point(0, 21);
			panel69.Name = "panel69";
			panel69.Size = new System.Drawing.Size(243, 30);
			panel69.TabIndex = 20;
			// 
			// txreferredBy
			// 
			txreferredBy.Font = new System.Drawing.Font("Tahoma", 11.25F);
			txreferredBy.Location = new System.Drawing.Point(2, 1);
			txreferredBy.Name = "txreferredBy";
			txreferredBy.Size = new System.Drawing.Size(238, 26);
			txreferredBy.TabIndex = 19;
			// 
			// panel68
			// 
			panel68.AutoSize = true;
			panel68.Controls.Add(lbreferredBy);
			panel68.Dock = System.Windows.Forms.DockStyle.Top;
			panel68.Location = new System.Drawing.Point(0, 0);
			panel68.Name = "panel68";
			panel68.Size = new System.Drawing.Size(243, 21);
			panel68.TabIndex = 19;
			// 
			// pnnighttimePhone
			// 
			pnnighttimePhone.AutoSize = true;
			pnnighttimePhone.Controls.Add(panel22);
			pnnighttimePhone.Controls.Add(panel21);
			pnnighttimePhone.Dock = System.Windows.Forms.DockStyle.Top;
			pnnighttimePhone.Location = new System.Drawing.Point(250, 574);
			pnnighttimePhone.Name = "pnnighttimePhone";
			pnnighttimePhone.Size = new System.Drawing.Size(243, 52);
			pnnighttimePhone.TabIndex = 17;
			// 
			// panel22
			// 
			panel22.AutoSize = true;
			panel22.Controls.Add(txnighttimePhone);
			panel22.Dock = System.Windows.Forms.DockStyle.Fill;
			panel22.Location = new System.Drawing.Point(0, 21);
			panel22.Name = "panel22";
			panel22.Size = new System.Drawing.Size(243, 31);
			panel22.TabIndex = 10;
			// 
			// txnighttimePhone
			// 
			txnighttimePhone.Font = new System.Drawing.Font("Tahoma", 11.25F);
			txnighttimePhone.Location = new System.Drawing.Point(2, 2);
			txnighttimePhone.Name = "txnighttimePhone";
			txnighttimePhone.Size = new System.Drawing.Size(238, 26);
			txnighttimePhone.TabIndex = 9;
			// 
			// panel21
			// 
			panel21.AutoSize = true;
			panel21.Controls.Add(lbnighttimePhone);
			panel21.Dock = System.Windows.Forms.DockStyle.Top;
			panel21.Location = new System.Drawing.Point(0, 0);
			panel21.Name = "panel21";
			panel21.Size = new System.Drawing.Size(243, 21);
			panel21.TabIndex = 9;
			// 
			// pnid
			// 
			pnid.AutoSize = true;
			pnid.Controls.Add(panel71);
			pnid.Controls.Add(panel70);
			pnid.Dock = System.Windows.Forms.DockStyle.Top;
			pnid.Location = new System.Drawing.Point(499, 574);
			pnid.Name = "pnid";
			pnid.Size = new System.Drawing.Size(243, 52);
			pnid.TabIndex = 67;
			// 
			// panel71
			// 
			panel71.AutoSize = true;
			panel71.Controls.Add(txid);
			panel71.Dock = System.Windows.Forms.DockStyle.Fill;
			panel71.Location = new System.Drawing.Point(0, 21);
			panel71.Name = "panel71";
			panel71.Size = new System.Drawing.Size(243, 31);
			panel71.TabIndex = 20;
			// 
			// txid
			// 
			txid.Font = new System.Drawing.Font("Tahoma", 11.25F);
			txid.Location = new System.Drawing.Point(2, 2);
			txid.Name = "txid";
			txid.Size = new System.Drawing.Size(238, 26);
			txid.TabIndex = 19;
			// 
			// panel70
			// 
			panel70.AutoSize = true;
			panel70.Controls.Add(lbid);
			panel70.Dock = System.Windows.Forms.DockStyle.Top;
			panel70.Location = new System.Drawing.Point(0, 0);
			panel70.Name = "panel70";
			panel70.Size = new System.Drawing.Size(243, 21);
			panel70.TabIndex = 19;
			// 
			// pncustomerStatusId
			// 
			pncustomerStatusId.AutoSize = true;
			pncustomerStatusId.Controls.Add(panel53);
			pncustomerStatusId.Controls.Add(panel52);
			pncustomerStatusId.Dock = System.Windows.Forms.DockStyle.Top;
			pncustomerStatusId.Location = new System.Drawing.Point(3, 632);
			pncustomerStatusId.Name = "pncustomerStatusId";
			pncustomerStatusId.Size = new System.Drawing.Size(241, 48);
			pncustomerStatusId.TabIndex = 58;
			// 
			// panel53
			// 
			panel53.AutoSize = true;
			panel53.Controls.Add(cbcustomerStatusId);
			panel53.Dock = System.Windows.Forms.DockStyle.Fill;
			panel53.Location = new System.Drawing.Point(0, 21);
			panel53.Name = "panel53";
			panel53.Size = new System.Drawing.Size(241, 27);
			panel53.TabIndex = 18;
			// 
			// cbcustomerStatusId
			// 
			cbcustomerStatusId.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbcustomerStatusId.Font = new System.Drawing.Font("Tahoma", 9.75F);
			cbcustomerStatusId.FormattingEnabled = true;
			cbcustomerStatusId.Items.AddRange(new object[] {
            "Male",
            "Female"});
			cbcustomerStatusId.Location = new System.Drawing.Point(4, 0);
			cbcustomerStatusId.Name = "cbcustomerStatusId";
			cbcustomerStatusId.Size = new System.Drawing.Size(234, 24);
			cbcustomerStatusId.TabIndex = 17;
			// 
			// panel52
			// 
			panel52.AutoSize = true;
			panel52.Controls.Add(lbcustomerStatusId);
			panel52.Dock = System.Windows.Forms.DockStyle.Top;
			panel52.Location = new System.Drawing.Point(0, 0);
			panel52.Name = "panel52";
			panel52.Size = new System.Drawing.Size(241, 21);
			panel52.TabIndex = 17;
			// 
			// pnspecialNeeds
			// 
			pnspecialNeeds.AutoSize = true;
			pnspecialNeeds.Controls.Add(panel65);
			pnspecialNeeds.Controls.Add(panel64);
			pnspecialNeeds.Dock = System.Windows.Forms.DockStyle.Top;
			pnspecialNeeds.Location = new System.Drawing.Point(250, 632);
			pnspecialNeeds.Name = "pnspecialNeeds";
			pnspecialNeeds.Size = new System.Drawing.Size(243, 52);
			pnspecialNeeds.TabIndex = 64;
			// 
			// panel65
			// 
			panel65.AutoSize = true;
			panel65.Controls.Add(txspecialNeeds);
			panel65.Dock = System.Windows.Forms.DockStyle.Fill;
			panel65.Location = new System.Drawing.Point(0, 21);
			panel65.Name = "panel65";
			panel65.Size = new System.Drawing.Size(243, 31);
			panel65.TabIndex = 20;
			// 
			// txspecialNeeds
			// 
			txspecialNeeds.Font = new System.Drawing.Font("Tahoma", 11.25F);
			txspecialNeeds.Location = new System.Drawing.Point(2, 2);
			txspecialNeeds.Name = "txspecialNeeds";
			txspecialNeeds.Size = new System.Drawing.Size(238, 26);
			txspecialNeeds.TabIndex = 19;
			// 
			// panel64
			// 
			panel64.AutoSize = true;
			panel64.Controls.Add(lbspecialNeeds);
			panel64.Dock = System.Windows.Forms.DockStyle.Top;
			panel64.Location = new System.Drawing.Point(0, 0);
			panel64.Name = "panel64";
			panel64.Size = new System.Drawing.Size(243, 21);
			panel64.TabIndex = 19;
			// 
			// pnmobilePhone
			// 
			pnmobilePhone.AutoSize = true;
			pnmobilePhone.Controls.Add(panel24);
			pnmobilePhone.Controls.Add(panel23);
			pnmobilePhone.Dock = System.Windows.Forms.DockStyle.Top;
			pnmobilePhone.Location = new System.Drawing.Point(499, 632);
			pnmobilePhone.Name = "pnmobilePhone";
			pnmobilePhone.Size = new System.Drawing.Size(243, 51);
			pnmobilePhone.TabIndex = 8;
			// 
			// panel24
			// 
			panel24.AutoSize = true;
			panel24.Controls.Add(txmobilePhone);
			panel24.Dock = System.Windows.Forms.DockStyle.Fill;
			panel24.Location = new System.Drawing.Point(0, 21);
			panel24.Name = "panel24";
			panel24.Size = new System.Drawing.Size(243, 30);
			panel24.TabIndex = 10;
			// 
			// txmobilePhone
			// 
			txmobilePhone.Font = new System.Drawing.Font("Tahoma", 11.25F);
			txmobilePhone.Location = new System.Drawing.Point(2, 1);
			txmobilePhone.Name = "txmobilePhone";
			txmobilePhone.Size = new System.Drawing.Size(238, 26);
			txmobilePhone.TabIndex = 9;
			// 
			// panel23
			// 
			panel23.AutoSize = true;
			panel23.Controls.Add(lbmobilePhone);
			panel23.Dock = System.Windows.Forms.DockStyle.Top;
			panel23.Location = new System.Drawing.Point(0, 0);
			panel23.Name = "panel23";
			panel23.Size = new System.Drawing.Size(243, 21);
			panel23.TabIndex = 9;
			// 
			// pnFooter
			// 
			pnFooter.AutoSize = true;
			pnFooter.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			pnFooter.Controls.Add(btnCancel);
			pnFooter.Controls.Add(lbMessage);
			pnFooter.Controls.Add(mSpiner);
			pnFooter.Controls.Add(btnSave);
			pnFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
			pnFooter.Location = new System.Drawing.Point(21, 523);
			pnFooter.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
			pnFooter.MinimumSize = new System.Drawing.Size(728, 45);
			pnFooter.Name = "pnFooter";
			pnFooter.Size = new System.Drawing.Size(786, 45);
			pnFooter.TabIndex = 34;
			// 
			// btnCancel
			// 
			btnCancel.BackColor = System.Drawing.Color.White;
			btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnCancel.Dock = System.Windows.Forms.DockStyle.Left;
			btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
			btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnCancel.Font = new System.Drawing.Font("Segoe UI", 12F);
			btnCancel.ForeColor = System.Drawing.Color.DimGray;
			btnCancel.Location = new System.Drawing.Point(0, 0);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(116, 45);
			btnCancel.TabIndex = 36;
			btnCancel.Text = "Cancel";
			btnCancel.UseVisualStyleBackColor = false;
			btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lbMessage
			// 
			lbMessage.FontWeight = MetroFramework.MetroLabelWeight.Bold;
			lbMessage.Location = new System.Drawing.Point(237, 3);
			lbMessage.Name = "lbMessage";
			lbMessage.Size = new System.Drawing.Size(300, 40);
			lbMessage.Style = MetroFramework.MetroColorStyle.Blue;
			lbMessage.TabIndex = 35;
			lbMessage.Text = "messageLabel";
			lbMessage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lbMessage.UseStyleColors = true;
			lbMessage.Visible = false;
			// 
			// mSpiner
			// 
			mSpiner.Location = new System.Drawing.Point(589, 4);
			mSpiner.Maximum = 100;
			mSpiner.Name = "mSpiner";
			mSpiner.Size = new System.Drawing.Size(38, 38);
			mSpiner.TabIndex = 37;
			mSpiner.UseSelectable = true;
			mSpiner.Value = 70;
			mSpiner.Visible = false;
			// 
			// notifyIconNewCustomer
			// 
			notifyIconNewCustomer.Icon = global::BelraVio.OutlookConnectUp.Properties.Resources.BelraVioIcon;
			notifyIconNewCustomer.Text = "BelraVio New Customer";
			notifyIconNewCustomer.Visible = true;
			notifyIconNewCustomer.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIconNewCustomer_MouseClick);
			// 
			// CustomerDetails
			// 
			AcceptButton = btnSave;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			AutoSize = true;
			AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			CancelButton = btnCancel;
			ClientSize = new System.Drawing.Size(828, 588);
			Controls.Add(pnFooter);
			Controls.Add(flFields);
			Controls.Add(pnHeader);
			DisplayHeader = false;
			MaximizeBox = false;
			MinimumSize = new System.Drawing.Size(798, 226);
			Name = "CustomerDetails";
			Padding = new System.Windows.Forms.Padding(21, 31, 21, 20);
			Resizable = false;
			ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
			Text = "Customer Details";
			Shown += new System.EventHandler(this.CheckForOfflineOnShow);
			pnHeader.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(pictureBox2)).EndInit();
			pnokayToMail.ResumeLayout(false);
			pnokayToMail.PerformLayout();
			panel41.ResumeLayout(false);
			panel40.ResumeLayout(false);
			panel40.PerformLayout();
			pnokayToCall.ResumeLayout(false);
			pnokayToCall.PerformLayout();
			panel37.ResumeLayout(false);
			panel36.ResumeLayout(false);
			panel36.PerformLayout();
			pnokayToEmail.ResumeLayout(false);
			pnokayToEmail.PerformLayout();
			panel39.ResumeLayout(false);
			panel38.ResumeLayout(false);
			panel38.PerformLayout();
			pnokayToContact.ResumeLayout(false);
			pnokayToContact.PerformLayout();
			panel35.ResumeLayout(false);
			panel34.ResumeLayout(false);
			panel34.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(errCustomer)).EndInit();
			flFields.ResumeLayout(false);
			flFields.PerformLayout();
			pnfirstName.ResumeLayout(false);
			pnfirstName.PerformLayout();
			panel2.ResumeLayout(false);
			panel2.PerformLayout();
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			pnmiddleName.ResumeLayout(false);
			pnmiddleName.PerformLayout();
			panel4.ResumeLayout(false);
			panel4.PerformLayout();
			panel3.ResumeLayout(false);
			panel3.PerformLayout();
			pnlastName.ResumeLayout(false);
			pnlastName.PerformLayout();
			panel6.ResumeLayout(false);
			panel6.PerformLayout();
			panel5.ResumeLayout(false);
			panel5.PerformLayout();
			pnaddress1.ResumeLayout(false);
			pnaddress1.PerformLayout();
			panel9.ResumeLayout(false);
			panel9.PerformLayout();
			panel8.ResumeLayout(false);
			panel8.PerformLayout();
			pnaddress2.ResumeLayout(false);
			pnaddress2.PerformLayout();
			panel11.ResumeLayout(false);
			panel11.PerformLayout();
			panel12.ResumeLayout(false);
			panel12.PerformLayout();
			pncity.ResumeLayout(false);
			pncity.PerformLayout();
			panel14.ResumeLayout(false);
			panel14.PerformLayout();
			panel13.ResumeLayout(false);
			panel13.PerformLayout();
			pnstate.ResumeLayout(false);
			pnstate.PerformLayout();
			panel16.ResumeLayout(false);
			panel16.PerformLayout();
			panel15.ResumeLayout(false);
			panel15.PerformLayout();
			pnpostalCode.ResumeLayout(false);
			pnpostalCode.PerformLayout();
			panel18.ResumeLayout(false);
			panel18.PerformLayout();
			panel17.ResumeLayout(false);
			panel17.PerformLayout();
			pndaytimePhone.ResumeLayout(false);
			pndaytimePhone.PerformLayout();
			panel20.ResumeLayout(false);
			panel20.PerformLayout();
			panel19.ResumeLayout(false);
			panel19.PerformLayout();
			pnemail.ResumeLayout(false);
			pnemail.PerformLayout();
			panel26.ResumeLayout(false);
			panel26.PerformLayout();
			panel25.ResumeLayout(false);
			panel25.PerformLayout();
			pnlogin.ResumeLayout(false);
			pnlogin.PerformLayout();
			panel28.ResumeLayout(false);
			panel28.PerformLayout();
			panel27.ResumeLayout(false);
			panel27.PerformLayout();
			pnpassword.ResumeLayout(false);
			pnpassword.PerformLayout();
			panel61.ResumeLayout(false);
			panel61.PerformLayout();
			panel60.ResumeLayout(false);
			panel60.PerformLayout();
			pnretypepassword.ResumeLayout(false);
			pnretypepassword.PerformLayout();
			panel63.ResumeLayout(false);
			panel63.PerformLayout();
			panel62.ResumeLayout(false);
			panel62.PerformLayout();
			pnleadTypeId.ResumeLayout(false);
			pnleadTypeId.PerformLayout();
			panel30.ResumeLayout(false);
			panel29.ResumeLayout(false);
			panel29.PerformLayout();
			pnpaymentTypeId.ResumeLayout(false);
			pnpaymentTypeId.PerformLayout();
			panel33.ResumeLayout(false);
			panel32.ResumeLayout(false);
			panel32.PerformLayout();
			pnnameOnCard.ResumeLayout(false);
			pnnameOnCard.PerformLayout();
			panel43.ResumeLayout(false);
			panel43.PerformLayout();
			panel42.ResumeLayout(false);
			panel42.PerformLayout();
			pnemployer.ResumeLayout(false);
			pnemployer.PerformLayout();
			panel45.ResumeLayout(false);
			panel45.PerformLayout();
			panel44.ResumeLayout(false);
			panel44.PerformLayout();
			pnoccupation.ResumeLayout(false);
			pnoccupation.PerformLayout();
			panel47.ResumeLayout(false);
			panel47.PerformLayout();
			panel46.ResumeLayout(false);
			panel46.PerformLayout();
			pnbirthDate.ResumeLayout(false);
			pnbirthDate.PerformLayout();
			panel49.ResumeLayout(false);
			panel48.ResumeLayout(false);
			panel48.PerformLayout();
			pngender.ResumeLayout(false);
			pngender.PerformLayout();
			panel51.ResumeLayout(false);
			panel50.ResumeLayout(false);
			panel50.PerformLayout();
			pnallowLogin.ResumeLayout(false);
			pnallowLogin.PerformLayout();
			panel73.ResumeLayout(false);
			pncustomerTypeId.ResumeLayout(false);
			pncustomerTypeId.PerformLayout();
			panel55.ResumeLayout(false);
			panel54.ResumeLayout(false);
			panel54.PerformLayout();
			pnassignedToEmployeeId.ResumeLayout(false);
			pnassignedToEmployeeId.PerformLayout();
			panel57.ResumeLayout(false);
			panel56.ResumeLayout(false);
			panel56.PerformLayout();
			pnaccountNumber.ResumeLayout(false);
			pnaccountNumber.PerformLayout();
			panel59.ResumeLayout(false);
			panel59.PerformLayout();
			panel58.ResumeLayout(false);
			panel58.PerformLayout();
			pninternalAlertMessage.ResumeLayout(false);
			pninternalAlertMessage.PerformLayout();
			panel67.ResumeLayout(false);
			panel67.PerformLayout();
			panel66.ResumeLayout(false);
			panel66.PerformLayout();
			pnreferredBy.ResumeLayout(false);
			pnreferredBy.PerformLayout();
			panel69.ResumeLayout(false);
			panel69.PerformLayout();
			panel68.ResumeLayout(false);
			panel68.PerformLayout();
			pnnighttimePhone.ResumeLayout(false);
			pnnighttimePhone.PerformLayout();
			panel22.ResumeLayout(false);
			panel22.PerformLayout();
			panel21.ResumeLayout(false);
			panel21.PerformLayout();
			pnid.ResumeLayout(false);
			pnid.PerformLayout();
			panel71.ResumeLayout(false);
			panel71.PerformLayout();
			panel70.ResumeLayout(false);
			panel70.PerformLayout();
			pncustomerStatusId.ResumeLayout(false);
			pncustomerStatusId.PerformLayout();
			panel53.ResumeLayout(false);
			panel52.ResumeLayout(false);
			panel52.PerformLayout();
			pnspecialNeeds.ResumeLayout(false);
			pnspecialNeeds.PerformLayout();
			panel65.ResumeLayout(false);
			panel65.PerformLayout();
			panel64.ResumeLayout(false);
			panel64.PerformLayout();
			pnmobilePhone.ResumeLayout(false);
			pnmobilePhone.PerformLayout();
			panel24.ResumeLayout(false);
			panel24.PerformLayout();
			panel23.ResumeLayout(false);
			panel23.PerformLayout();
			pnFooter.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
	}
}
