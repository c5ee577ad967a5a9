namespace BelraVio.OutlookConnectUp.Views
{
    partial class UnSyncItemsView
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
            this.ItemTemplate = new Microsoft.VisualBasic.PowerPacks.DataRepeaterItem();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.lbHeader = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this.tbUnsyncPages = new MetroFramework.Controls.MetroTabControl();
            this.metroTabPage1 = new MetroFramework.Controls.MetroTabPage();
            this.pnUnsyncedIAppointments = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tbAppRsvContent = new System.Windows.Forms.Panel();
            this.lbDetailsActionType = new System.Windows.Forms.Label();
            this.rtxDetailProblems = new System.Windows.Forms.RichTextBox();
            this.lbDetailsStartTime = new System.Windows.Forms.Label();
            this.lbDetailsSubjectReason = new System.Windows.Forms.Label();
            this.lbDetailsAppointmentReserve = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.drUnSyncItems = new Microsoft.VisualBasic.PowerPacks.DataRepeater();
            this.lbUnSyncId = new System.Windows.Forms.Label();
            this.lbAppointmentOrReserve = new System.Windows.Forms.Label();
            this.lbStartTime = new System.Windows.Forms.Label();
            this.lbSubjectReason = new System.Windows.Forms.Label();
            this.metroTabPage2 = new MetroFramework.Controls.MetroTabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.tbActionsContent = new System.Windows.Forms.Panel();
            this.lbDetailsActionsType = new System.Windows.Forms.Label();
            this.rtbErrorDescription = new System.Windows.Forms.RichTextBox();
            this.lbDetailsDateCreated = new System.Windows.Forms.Label();
            this.lbDetailsDescription = new System.Windows.Forms.Label();
            this.lbDetailsObjectType = new System.Windows.Forms.Label();
            this.panel8 = new System.Windows.Forms.Panel();
            this.drUnsyncedActions = new Microsoft.VisualBasic.PowerPacks.DataRepeater();
            this.lbActionId = new System.Windows.Forms.Label();
            this.lbObjectType = new System.Windows.Forms.Label();
            this.lbDateCreated = new System.Windows.Forms.Label();
            this.lbActionType = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panel7.SuspendLayout();
            this.tbUnsyncPages.SuspendLayout();
            this.metroTabPage1.SuspendLayout();
            this.pnUnsyncedIAppointments.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tbAppRsvContent.SuspendLayout();
            this.panel4.SuspendLayout();
            this.drUnSyncItems.ItemTemplate.SuspendLayout();
            this.metroTabPage2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel5.SuspendLayout();
            this.tbActionsContent.SuspendLayout();
            this.panel8.SuspendLayout();
            this.drUnsyncedActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // ItemTemplate
            // 
            this.ItemTemplate.Size = new System.Drawing.Size(309, 100);
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackgroundImage = global::BelraVio.OutlookConnectUp.Properties.Resources.OutlookAPlogo;
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox2.Location = new System.Drawing.Point(879, 12);
            this.pictureBox2.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(275, 53);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 13;
            this.pictureBox2.TabStop = false;
            // 
            // lbHeader
            // 
            this.lbHeader.AutoSize = true;
            this.lbHeader.Font = new System.Drawing.Font("Lucida Sans Unicode", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbHeader.Location = new System.Drawing.Point(11, 17);
            this.lbHeader.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbHeader.Name = "lbHeader";
            this.lbHeader.Size = new System.Drawing.Size(279, 42);
            this.lbHeader.TabIndex = 14;
            this.lbHeader.Text = "UnSynced Items";
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.lbHeader);
            this.panel7.Controls.Add(this.pictureBox2);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel7.Location = new System.Drawing.Point(27, 37);
            this.panel7.Margin = new System.Windows.Forms.Padding(4);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(1167, 76);
            this.panel7.TabIndex = 28;
            // 
            // tbUnsyncPages
            // 
            this.tbUnsyncPages.Controls.Add(this.metroTabPage1);
            this.tbUnsyncPages.Controls.Add(this.metroTabPage2);
            this.tbUnsyncPages.Location = new System.Drawing.Point(27, 121);
            this.tbUnsyncPages.Margin = new System.Windows.Forms.Padding(4);
            this.tbUnsyncPages.Multiline = true;
            this.tbUnsyncPages.Name = "tbUnsyncPages";
            this.tbUnsyncPages.SelectedIndex = 1;
            this.tbUnsyncPages.Size = new System.Drawing.Size(1176, 638);
            this.tbUnsyncPages.TabIndex = 29;
            this.tbUnsyncPages.UseSelectable = true;
            // 
            // metroTabPage1
            // 
            this.metroTabPage1.Controls.Add(this.pnUnsyncedIAppointments);
            this.metroTabPage1.HorizontalScrollbarBarColor = true;
            this.metroTabPage1.HorizontalScrollbarHighlightOnWheel = false;
            this.metroTabPage1.HorizontalScrollbarSize = 12;
            this.metroTabPage1.Location = new System.Drawing.Point(4, 38);
            this.metroTabPage1.Margin = new System.Windows.Forms.Padding(4);
            this.metroTabPage1.Name = "metroTabPage1";
            this.metroTabPage1.Size = new System.Drawing.Size(1168, 596);
            this.metroTabPage1.TabIndex = 0;
            this.metroTabPage1.Text = "Appointments and Reserves";
            this.metroTabPage1.VerticalScrollbarBarColor = true;
            this.metroTabPage1.VerticalScrollbarHighlightOnWheel = false;
            this.metroTabPage1.VerticalScrollbarSize = 13;
            // 
            // pnUnsyncedIAppointments
            // 
            this.pnUnsyncedIAppointments.BackColor = System.Drawing.Color.White;
            this.pnUnsyncedIAppointments.Controls.Add(this.panel2);
            this.pnUnsyncedIAppointments.Location = new System.Drawing.Point(0, 4);
            this.pnUnsyncedIAppointments.Margin = new System.Windows.Forms.Padding(4);
            this.pnUnsyncedIAppointments.Name = "pnUnsyncedIAppointments";
            this.pnUnsyncedIAppointments.Size = new System.Drawing.Size(1161, 580);
            this.pnUnsyncedIAppointments.TabIndex = 3;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tbAppRsvContent);
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1161, 572);
            this.panel2.TabIndex = 31;
            // 
            // tbAppRsvContent
            // 
            this.tbAppRsvContent.Controls.Add(this.lbDetailsActionType);
            this.tbAppRsvContent.Controls.Add(this.rtxDetailProblems);
            this.tbAppRsvContent.Controls.Add(this.lbDetailsStartTime);
            this.tbAppRsvContent.Controls.Add(this.lbDetailsSubjectReason);
            this.tbAppRsvContent.Controls.Add(this.lbDetailsAppointmentReserve);
            this.tbAppRsvContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbAppRsvContent.Location = new System.Drawing.Point(423, 0);
            this.tbAppRsvContent.Margin = new System.Windows.Forms.Padding(4);
            this.tbAppRsvContent.Name = "tbAppRsvContent";
            this.tbAppRsvContent.Size = new System.Drawing.Size(738, 572);
            this.tbAppRsvContent.TabIndex = 1;
            this.tbAppRsvContent.Visible = false;
            // 
            // lbDetailsActionType
            // 
            this.lbDetailsActionType.AutoSize = true;
            this.lbDetailsActionType.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDetailsActionType.Location = new System.Drawing.Point(23, 192);
            this.lbDetailsActionType.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbDetailsActionType.Name = "lbDetailsActionType";
            this.lbDetailsActionType.Size = new System.Drawing.Size(154, 33);
            this.lbDetailsActionType.TabIndex = 4;
            this.lbDetailsActionType.Text = "Action Type";
            // 
            // rtxDetailProblems
            // 
            this.rtxDetailProblems.Location = new System.Drawing.Point(28, 246);
            this.rtxDetailProblems.Margin = new System.Windows.Forms.Padding(4);
            this.rtxDetailProblems.Name = "rtxDetailProblems";
            this.rtxDetailProblems.Size = new System.Drawing.Size(663, 216);
            this.rtxDetailProblems.TabIndex = 3;
            this.rtxDetailProblems.Text = "";
            // 
            // lbDetailsStartTime
            // 
            this.lbDetailsStartTime.AutoSize = true;
            this.lbDetailsStartTime.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDetailsStartTime.Location = new System.Drawing.Point(23, 138);
            this.lbDetailsStartTime.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbDetailsStartTime.Name = "lbDetailsStartTime";
            this.lbDetailsStartTime.Size = new System.Drawing.Size(139, 33);
            this.lbDetailsStartTime.TabIndex = 2;
            this.lbDetailsStartTime.Text = "Start Time";
            // 
            // lbDetailsSubjectReason
            // 
            this.lbDetailsSubjectReason.AutoSize = true;
            this.lbDetailsSubjectReason.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDetailsSubjectReason.Location = new System.Drawing.Point(21, 85);
            this.lbDetailsSubjectReason.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbDetailsSubjectReason.Name = "lbDetailsSubjectReason";
            this.lbDetailsSubjectReason.Size = new System.Drawing.Size(231, 33);
            this.lbDetailsSubjectReason.TabIndex = 1;
            this.lbDetailsSubjectReason.Text = "Subject or Reason";
            // 
            // lbDetailsAppointmentReserve
            // 
            this.lbDetailsAppointmentReserve.AutoSize = true;
            this.lbDetailsAppointmentReserve.Font = new System.Drawing.Font("Tahoma", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDetailsAppointmentReserve.Location = new System.Drawing.Point(21, 17);
            this.lbDetailsAppointmentReserve.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbDetailsAppointmentReserve.Name = "lbDetailsAppointmentReserve";
            this.lbDetailsAppointmentReserve.Size = new System.Drawing.Size(411, 45);
            this.lbDetailsAppointmentReserve.TabIndex = 0;
            this.lbDetailsAppointmentReserve.Text = "Appointment or Reserve";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.drUnSyncItems);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Margin = new System.Windows.Forms.Padding(4);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(423, 572);
            this.panel4.TabIndex = 0;
            // 
            // drUnSyncItems
            // 
            this.drUnSyncItems.AllowUserToAddItems = false;
            this.drUnSyncItems.AllowUserToDeleteItems = false;
            this.drUnSyncItems.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // drUnSyncItems.ItemTemplate
            // 
            this.drUnSyncItems.ItemTemplate.Controls.Add(this.lbUnSyncId);
            this.drUnSyncItems.ItemTemplate.Controls.Add(this.lbAppointmentOrReserve);
            this.drUnSyncItems.ItemTemplate.Controls.Add(this.lbStartTime);
            this.drUnSyncItems.ItemTemplate.Controls.Add(this.lbSubjectReason);
            this.drUnSyncItems.ItemTemplate.Size = new System.Drawing.Size(309, 100);
            this.drUnSyncItems.Location = new System.Drawing.Point(0, 0);
            this.drUnSyncItems.Margin = new System.Windows.Forms.Padding(4);
            this.drUnSyncItems.Name = "drUnSyncItems";
            this.drUnSyncItems.Padding = new System.Windows.Forms.Padding(4);
            this.drUnSyncItems.Size = new System.Drawing.Size(423, 572);
            this.drUnSyncItems.TabIndex = 0;
            this.drUnSyncItems.Text = "dataRepeater1";
            this.drUnSyncItems.CurrentItemIndexChanged += new System.EventHandler(this.drUnSyncItems_CurrentItemIndexChanged);
            this.drUnSyncItems.DrawItem += new Microsoft.VisualBasic.PowerPacks.DataRepeaterItemEventHandler(this.drUnSyncItems_DrawItem);
            // 
            // lbUnSyncId
            // 
            this.lbUnSyncId.AutoSize = true;
            this.lbUnSyncId.Font = new System.Drawing.Font("Lucida Sans Unicode", 11.25F);
            this.lbUnSyncId.Location = new System.Drawing.Point(207, 71);
            this.lbUnSyncId.Name = "lbUnSyncId";
            this.lbUnSyncId.Size = new System.Drawing.Size(94, 23);
            this.lbUnSyncId.TabIndex = 3;
            this.lbUnSyncId.Text = "UnSyncId";
            this.lbUnSyncId.Visible = false;
            // 
            // lbAppointmentOrReserve
            // 
            this.lbAppointmentOrReserve.AutoSize = true;
            this.lbAppointmentOrReserve.Font = new System.Drawing.Font("Lucida Sans Unicode", 11.25F);
            this.lbAppointmentOrReserve.Location = new System.Drawing.Point(3, 10);
            this.lbAppointmentOrReserve.Name = "lbAppointmentOrReserve";
            this.lbAppointmentOrReserve.Size = new System.Drawing.Size(237, 23);
            this.lbAppointmentOrReserve.TabIndex = 2;
            this.lbAppointmentOrReserve.Text = "Appointment or Reserve";
            // 
            // lbStartTime
            // 
            this.lbStartTime.AutoSize = true;
            this.lbStartTime.Font = new System.Drawing.Font("Lucida Sans Unicode", 11.25F);
            this.lbStartTime.Location = new System.Drawing.Point(3, 65);
            this.lbStartTime.Name = "lbStartTime";
            this.lbStartTime.Size = new System.Drawing.Size(106, 23);
            this.lbStartTime.TabIndex = 1;
            this.lbStartTime.Text = "Start Time";
            // 
            // lbSubjectReason
            // 
            this.lbSubjectReason.AutoSize = true;
            this.lbSubjectReason.Font = new System.Drawing.Font("Lucida Sans Unicode", 11.25F);
            this.lbSubjectReason.Location = new System.Drawing.Point(3, 37);
            this.lbSubjectReason.Name = "lbSubjectReason";
            this.lbSubjectReason.Size = new System.Drawing.Size(178, 23);
            this.lbSubjectReason.TabIndex = 0;
            this.lbSubjectReason.Text = "Subject or Reason";
            // 
            // metroTabPage2
            // 
            this.metroTabPage2.Controls.Add(this.panel1);
            this.metroTabPage2.HorizontalScrollbarBarColor = true;
            this.metroTabPage2.HorizontalScrollbarHighlightOnWheel = false;
            this.metroTabPage2.HorizontalScrollbarSize = 12;
            this.metroTabPage2.Location = new System.Drawing.Point(4, 38);
            this.metroTabPage2.Margin = new System.Windows.Forms.Padding(4);
            this.metroTabPage2.Name = "metroTabPage2";
            this.metroTabPage2.Size = new System.Drawing.Size(1168, 596);
            this.metroTabPage2.TabIndex = 1;
            this.metroTabPage2.Text = "Actions";
            this.metroTabPage2.VerticalScrollbarBarColor = true;
            this.metroTabPage2.VerticalScrollbarHighlightOnWheel = false;
            this.metroTabPage2.VerticalScrollbarSize = 13;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Location = new System.Drawing.Point(0, 4);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1161, 580);
            this.panel1.TabIndex = 4;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.tbActionsContent);
            this.panel5.Controls.Add(this.panel8);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(0, 0);
            this.panel5.Margin = new System.Windows.Forms.Padding(4);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(1161, 572);
            this.panel5.TabIndex = 31;
            // 
            // tbActionsContent
            // 
            this.tbActionsContent.Controls.Add(this.lbDetailsActionsType);
            this.tbActionsContent.Controls.Add(this.rtbErrorDescription);
            this.tbActionsContent.Controls.Add(this.lbDetailsDateCreated);
            this.tbActionsContent.Controls.Add(this.lbDetailsDescription);
            this.tbActionsContent.Controls.Add(this.lbDetailsObjectType);
            this.tbActionsContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbActionsContent.Location = new System.Drawing.Point(423, 0);
            this.tbActionsContent.Margin = new System.Windows.Forms.Padding(4);
            this.tbActionsContent.Name = "tbActionsContent";
            this.tbActionsContent.Size = new System.Drawing.Size(738, 572);
            this.tbActionsContent.TabIndex = 1;
            this.tbActionsContent.Visible = false;
            // 
            // lbDetailsActionsType
            // 
            this.lbDetailsActionsType.AutoSize = true;
            this.lbDetailsActionsType.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDetailsActionsType.Location = new System.Drawing.Point(23, 192);
            this.lbDetailsActionsType.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbDetailsActionsType.Name = "lbDetailsActionsType";
            this.lbDetailsActionsType.Size = new System.Drawing.Size(154, 33);
            this.lbDetailsActionsType.TabIndex = 4;
            this.lbDetailsActionsType.Text = "Action Type";
            // 
            // rtbErrorDescription
            // 
            this.rtbErrorDescription.Location = new System.Drawing.Point(28, 246);
            this.rtbErrorDescription.Margin = new System.Windows.Forms.Padding(4);
            this.rtbErrorDescription.Name = "rtbErrorDescription";
            this.rtbErrorDescription.Size = new System.Drawing.Size(663, 216);
            this.rtbErrorDescription.TabIndex = 3;
            this.rtbErrorDescription.Text = "";
            // 
            // lbDetailsDateCreated
            // 
            this.lbDetailsDateCreated.AutoSize = true;
            this.lbDetailsDateCreated.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDetailsDateCreated.Location = new System.Drawing.Point(23, 138);
            this.lbDetailsDateCreated.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbDetailsDateCreated.Name = "lbDetailsDateCreated";
            this.lbDetailsDateCreated.Size = new System.Drawing.Size(170, 33);
            this.lbDetailsDateCreated.TabIndex = 2;
            this.lbDetailsDateCreated.Text = "Date Created";
            // 
            // lbDetailsDescription
            // 
            this.lbDetailsDescription.AutoSize = true;
            this.lbDetailsDescription.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDetailsDescription.Location = new System.Drawing.Point(21, 85);
            this.lbDetailsDescription.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbDetailsDescription.Name = "lbDetailsDescription";
            this.lbDetailsDescription.Size = new System.Drawing.Size(147, 33);
            this.lbDetailsDescription.TabIndex = 1;
            this.lbDetailsDescription.Text = "Description";
            // 
            // lbDetailsObjectType
            // 
            this.lbDetailsObjectType.AutoSize = true;
            this.lbDetailsObjectType.Font = new System.Drawing.Font("Tahoma", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDetailsObjectType.Location = new System.Drawing.Point(21, 17);
            this.lbDetailsObjectType.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbDetailsObjectType.Name = "lbDetailsObjectType";
            this.lbDetailsObjectType.Size = new System.Drawing.Size(215, 45);
            this.lbDetailsObjectType.TabIndex = 0;
            this.lbDetailsObjectType.Text = "Object Type";
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.drUnsyncedActions);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel8.Location = new System.Drawing.Point(0, 0);
            this.panel8.Margin = new System.Windows.Forms.Padding(4);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(423, 572);
            this.panel8.TabIndex = 0;
            // 
            // drUnsyncedActions
            // 
            this.drUnsyncedActions.AllowUserToAddItems = false;
            this.drUnsyncedActions.AllowUserToDeleteItems = false;
            this.drUnsyncedActions.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // drUnsyncedActions.ItemTemplate
            // 
            this.drUnsyncedActions.ItemTemplate.Controls.Add(this.lbActionId);
            this.drUnsyncedActions.ItemTemplate.Controls.Add(this.lbObjectType);
            this.drUnsyncedActions.ItemTemplate.Controls.Add(this.lbDateCreated);
            this.drUnsyncedActions.ItemTemplate.Controls.Add(this.lbActionType);
            this.drUnsyncedActions.ItemTemplate.Margin = new System.Windows.Forms.Padding(5);
            this.drUnsyncedActions.ItemTemplate.Size = new System.Drawing.Size(413, 151);
            this.drUnsyncedActions.Location = new System.Drawing.Point(0, 0);
            this.drUnsyncedActions.Margin = new System.Windows.Forms.Padding(4);
            this.drUnsyncedActions.Name = "drUnsyncedActions";
            this.drUnsyncedActions.Padding = new System.Windows.Forms.Padding(4);
            this.drUnsyncedActions.Size = new System.Drawing.Size(423, 572);
            this.drUnsyncedActions.TabIndex = 0;
            this.drUnsyncedActions.Text = "dataRepeater1";
            this.drUnsyncedActions.CurrentItemIndexChanged += new System.EventHandler(this.drUnsyncedActions_CurrentItemIndexChanged);
            this.drUnsyncedActions.DrawItem += new Microsoft.VisualBasic.PowerPacks.DataRepeaterItemEventHandler(this.drUnsyncedActions_DrawItem);
            // 
            // lbActionId
            // 
            this.lbActionId.AutoSize = true;
            this.lbActionId.Font = new System.Drawing.Font("Lucida Sans Unicode", 11.25F);
            this.lbActionId.Location = new System.Drawing.Point(207, 71);
            this.lbActionId.Name = "lbActionId";
            this.lbActionId.Size = new System.Drawing.Size(69, 18);
            this.lbActionId.TabIndex = 3;
            this.lbActionId.Text = "ActionId";
            this.lbActionId.Visible = false;
            // 
            // lbObjectType
            // 
            this.lbObjectType.AutoSize = true;
            this.lbObjectType.Font = new System.Drawing.Font("Lucida Sans Unicode", 11.25F);
            this.lbObjectType.Location = new System.Drawing.Point(3, 10);
            this.lbObjectType.Name = "lbObjectType";
            this.lbObjectType.Size = new System.Drawing.Size(100, 18);
            this.lbObjectType.TabIndex = 2;
            this.lbObjectType.Text = "Object Type";
            // 
            // lbDateCreated
            // 
            this.lbDateCreated.AutoSize = true;
            this.lbDateCreated.Font = new System.Drawing.Font("Lucida Sans Unicode", 11.25F);
            this.lbDateCreated.Location = new System.Drawing.Point(3, 65);
            this.lbDateCreated.Name = "lbDateCreated";
            this.lbDateCreated.Size = new System.Drawing.Size(84, 18);
            this.lbDateCreated.TabIndex = 1;
            this.lbDateCreated.Text = "Start Time";
            // 
            // lbActionType
            // 
            this.lbActionType.AutoSize = true;
            this.lbActionType.Font = new System.Drawing.Font("Lucida Sans Unicode", 11.25F);
            this.lbActionType.Location = new System.Drawing.Point(3, 37);
            this.lbActionType.Name = "lbActionType";
            this.lbActionType.Size = new System.Drawing.Size(92, 18);
            this.lbActionType.TabIndex = 0;
            this.lbActionType.Text = "ActionType";
            // 
            // UnSyncItemsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(1221, 759);
            this.Controls.Add(this.tbUnsyncPages);
            this.Controls.Add(this.panel7);
            this.DisplayHeader = false;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UnSyncItemsView";
            this.Padding = new System.Windows.Forms.Padding(27, 37, 27, 25);
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.Text = "UnSyncItemsView";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.tbUnsyncPages.ResumeLayout(false);
            this.metroTabPage1.ResumeLayout(false);
            this.pnUnsyncedIAppointments.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tbAppRsvContent.ResumeLayout(false);
            this.tbAppRsvContent.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.drUnSyncItems.ItemTemplate.ResumeLayout(false);
            this.drUnSyncItems.ItemTemplate.PerformLayout();
            this.metroTabPage2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.tbActionsContent.ResumeLayout(false);
            this.tbActionsContent.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.drUnsyncedActions.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private Microsoft.VisualBasic.PowerPacks.DataRepeaterItem ItemTemplate;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label lbHeader;
        private System.Windows.Forms.Panel panel7;
        private MetroFramework.Controls.MetroTabControl tbUnsyncPages;
        private MetroFramework.Controls.MetroTabPage metroTabPage1;
        private System.Windows.Forms.Panel pnUnsyncedIAppointments;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel tbAppRsvContent;
        private System.Windows.Forms.Label lbDetailsActionType;
        private System.Windows.Forms.RichTextBox rtxDetailProblems;
        private System.Windows.Forms.Label lbDetailsStartTime;
        private System.Windows.Forms.Label lbDetailsSubjectReason;
        private System.Windows.Forms.Label lbDetailsAppointmentReserve;
        private System.Windows.Forms.Panel panel4;
        private Microsoft.VisualBasic.PowerPacks.DataRepeater drUnSyncItems;
        private System.Windows.Forms.Label lbUnSyncId;
        private System.Windows.Forms.Label lbAppointmentOrReserve;
        private System.Windows.Forms.Label lbStartTime;
        private System.Windows.Forms.Label lbSubjectReason;
        private MetroFramework.Controls.MetroTabPage metroTabPage2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel tbActionsContent;
        private System.Windows.Forms.Label lbDetailsActionsType;
        private System.Windows.Forms.RichTextBox rtbErrorDescription;
        private System.Windows.Forms.Label lbDetailsDateCreated;
        private System.Windows.Forms.Label lbDetailsDescription;
        private System.Windows.Forms.Label lbDetailsObjectType;
        private System.Windows.Forms.Panel panel8;
        private Microsoft.VisualBasic.PowerPacks.DataRepeater drUnsyncedActions;
        private System.Windows.Forms.Label lbActionId;
        private System.Windows.Forms.Label lbObjectType;
        private System.Windows.Forms.Label lbDateCreated;
        private System.Windows.Forms.Label lbActionType;
    }
}
