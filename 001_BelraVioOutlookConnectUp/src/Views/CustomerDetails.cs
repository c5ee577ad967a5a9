/*
 * Windows Forms dialog for entering or editing a customer, whose field labels, visibility and
 * order come from a list of customer field definitions fetched through the app context. The
 * constructor runs a fixed sequence. It fills the dropdowns, copies a tracked customer's values
 * into the inputs when one is given, applies the field definitions to labels and visibility,
 * gathers the input controls, reorders the field panels, and then calls ValidateForm. Field
 * definitions are matched to controls only by name, joining a prefix such as pn or lb to the
 * definition's FieldName. Definitions with no matching control are skipped. The definition list
 * stored by LoadControls is read again by OrderControls, so the two must run in that order.
 */
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Contexts;
using AppContext = BelraVio.OutlookConnectUp.Contexts.AppContext;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Session;
using BelraVio.OutlookConnectUp.Common.Enums;
using DateTime = System.DateTime;
using BelraVio.OutlookConnectUp.Infraestructure.AppMessages;
using BelraVio.OutlookConnectUp.Controllers;

namespace BelraVio.OutlookConnectUp.Views
{
    public partial class CustomerDetails : MetroForm
    {
        #region Member Variables

        /// <summary>
        /// When true, LoadControls hides the login, password and retype-password boxes and both
        /// rule labels instead of showing them.
        /// </summary>
        private bool _isAChild;

        /// <summary>
        /// Set to true by the constructor whenever a tracked customer is supplied.
        /// </summary>
        public bool IsUpdate { get; set; }

        private readonly Microsoft.Office.Interop.Outlook.ContactItem _item;

        /// <summary>
        /// This is a separate instance from _context, and it is the one LoadControls uses to fetch
        /// the customer field definitions.
        /// </summary>
        private AppContext Context { get; set; }

        /// <summary>
        /// Field definitions stored by LoadControls and read again by OrderControls. If the fetch
        /// throws, this stays null, so OrderControls fails inside its own try block and only logs
        /// the error.
        /// </summary>
        private IEnumerable<CustomerFieldsDto> _customerFields;

        /// <summary>
        /// Built by GetControlList from the controls found exactly two levels below each field
        /// panel in flFields.
        /// </summary>
        private IList<Control> _formControls;
        private ResponseHandlerDto<CustomerDto> _response;
        private Properties.Settings AppSettings;

        private MouseClickUtils objMouseEventHandler = null;
        /// <summary>
        /// Record whose values LoadData copies into the inputs. When it is null, nothing is
        /// preloaded and the form is not marked as an update.
        /// </summary>
        private DbModel.TrackedCustomer _trackedCustomer;

        private ResponseHandlerDto<CustomerDetailsDto> _responseUpdate;

        private readonly AppContext _context;
        public CustomerDto savedCustomer;
        private bool formCheck;

        #endregion Member Variables

        #region Controls

        /// <summary>
        /// Field controls follow a naming rule that LoadControls and OrderControls depend on: a
        /// panel pnX and label lbX for a definition whose FieldName is X, with the panel a direct
        /// child of flFields. Renaming one of these breaks the match, and the field is then
        /// silently skipped.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnHeader;
        private System.Windows.Forms.Label lbHeader;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.TextBox txfirstName;
        private System.Windows.Forms.Label lbfirstName;
        private System.Windows.Forms.Label lboccupation;
        private System.Windows.Forms.Label lbemployer;
        private System.Windows.Forms.Label lbokayToMail;
        private System.Windows.Forms.Label lbokayToEmail;
        private System.Windows.Forms.Label lbokayToCall;
        private System.Windows.Forms.Label lbokayToContact;
        private System.Windows.Forms.Label lbmobilePhone;
        private System.Windows.Forms.Label lbdaytimePhone;
        private System.Windows.Forms.Label lbstate;
        private System.Windows.Forms.Label lbcity;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Panel pnokayToMail;
        private System.Windows.Forms.Panel pnokayToCall;
        private System.Windows.Forms.Panel pnokayToEmail;
        private System.Windows.Forms.Panel pnokayToContact;
        private System.Windows.Forms.ErrorProvider errCustomer;
        private System.Windows.Forms.Label lbpaymentTypeId;
        private System.Windows.Forms.Label lbleadTypeId;
        private System.Windows.Forms.FlowLayoutPanel flFields;
        private System.Windows.Forms.Panel pnfirstName;
        private System.Windows.Forms.Panel pnmiddleName;
        private System.Windows.Forms.Panel pnlastName;
        private System.Windows.Forms.Panel pnaddress1;
        private System.Windows.Forms.Panel pncity;
        private System.Windows.Forms.Panel pnstate;
        private System.Windows.Forms.Panel pnpostalCode;
        private System.Windows.Forms.Panel pndaytimePhone;
        private System.Windows.Forms.Panel pnnighttimePhone;
        private System.Windows.Forms.Label lbnighttimePhone;
        private System.Windows.Forms.Panel pnmobilePhone;
        private System.Windows.Forms.Panel pnemail;
        private System.Windows.Forms.Panel pnlogin;
        private System.Windows.Forms.Panel pnleadTypeId;
        private System.Windows.Forms.Panel pnpaymentTypeId;
        private System.Windows.Forms.Panel pnnameOnCard;
        private System.Windows.Forms.Label lbnameOnCard;
        private System.Windows.Forms.Panel pnemployer;
        private System.Windows.Forms.Panel pnoccupation;
        private System.Windows.Forms.Panel pnbirthDate;
        private System.Windows.Forms.Panel pngender;
        private System.Windows.Forms.Panel pncustomerStatusId;
        private System.Windows.Forms.Panel pnallowLogin;
        private System.Windows.Forms.Panel pncustomerTypeId;
        private System.Windows.Forms.Panel pnassignedToEmployeeId;
        private System.Windows.Forms.Panel pnaccountNumber;
        private System.Windows.Forms.Panel pnpassword;
        private System.Windows.Forms.Panel pnretypepassword;
        private System.Windows.Forms.Panel pnspecialNeeds;
        private System.Windows.Forms.Panel pninternalAlertMessage;
        private System.Windows.Forms.Panel pnreferredBy;
        private System.Windows.Forms.Panel pnid;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.TextBox txmiddleName;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label lbmiddleName;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.TextBox txlastName;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label lblastName;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.TextBox txaddress1;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Label lbaddress1;
        private System.Windows.Forms.Panel pnaddress2;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.TextBox txaddress2;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.Label lbaddress2;
        private System.Windows.Forms.Panel panel14;
        private System.Windows.Forms.TextBox txcity;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.Panel panel16;
        private System.Windows.Forms.TextBox txstate;
        private System.Windows.Forms.Panel panel15;
        private System.Windows.Forms.Panel panel18;
        private System.Windows.Forms.TextBox txpostalCode;
        private System.Windows.Forms.Panel panel17;
        private System.Windows.Forms.Label lbpostalCode;
        private System.Windows.Forms.Panel panel20;
        private System.Windows.Forms.TextBox txdaytimePhone;
        private System.Windows.Forms.Panel panel19;
        private System.Windows.Forms.Panel panel22;
        private System.Windows.Forms.TextBox txnighttimePhone;
        private System.Windows.Forms.Panel panel21;
        private System.Windows.Forms.Panel panel24;
        private System.Windows.Forms.TextBox txmobilePhone;
        private System.Windows.Forms.Panel panel23;
        private System.Windows.Forms.Panel panel26;
        private System.Windows.Forms.TextBox txemail;
        private System.Windows.Forms.Panel panel25;
        private System.Windows.Forms.Label lbemail;
        private System.Windows.Forms.Panel panel28;
        private System.Windows.Forms.TextBox txlogin;
        private System.Windows.Forms.TextBox txpassword;
        private System.Windows.Forms.Panel panel63;
        private System.Windows.Forms.TextBox txRetypePassword;
        private System.Windows.Forms.Panel panel62;
        private System.Windows.Forms.Label lbretypePassword;
        private System.Windows.Forms.Panel panel27;
        private System.Windows.Forms.Label lblogin;
        private System.Windows.Forms.Panel panel41;
        private System.Windows.Forms.RadioButton rbYesOkayMail;
        private System.Windows.Forms.RadioButton rbNoMailOkay;
        private System.Windows.Forms.Panel panel40;
        private System.Windows.Forms.Panel panel37;
        private System.Windows.Forms.RadioButton rbYesCallOkay;
        private System.Windows.Forms.RadioButton rbNoCallOkay;
        private System.Windows.Forms.Panel panel36;
        private System.Windows.Forms.Panel panel39;
        private System.Windows.Forms.RadioButton rbYesEmailOkay;
        private System.Windows.Forms.RadioButton rbNoEmailOkay;
        private System.Windows.Forms.Panel panel38;
        private System.Windows.Forms.Panel panel35;
        private System.Windows.Forms.RadioButton rbYesContactOkay;
        private System.Windows.Forms.RadioButton tbNoContactOkay;
        private System.Windows.Forms.Panel panel34;
        private System.Windows.Forms.Panel panel30;
        private System.Windows.Forms.ComboBox cbleadTypeId;
        private System.Windows.Forms.Panel panel29;
        private System.Windows.Forms.Panel panel33;
        private System.Windows.Forms.ComboBox cbpaymentTypeId;
        private System.Windows.Forms.Panel panel32;
        private System.Windows.Forms.Panel panel43;
        private System.Windows.Forms.TextBox txnameOnCard;
        private System.Windows.Forms.Panel panel42;
        private System.Windows.Forms.Panel panel45;
        private System.Windows.Forms.TextBox txemployer;
        private System.Windows.Forms.Panel panel44;
        private System.Windows.Forms.Panel panel47;
        private System.Windows.Forms.TextBox txoccupation;
        private System.Windows.Forms.Panel panel46;
        private System.Windows.Forms.Panel panel49;
        private System.Windows.Forms.DateTimePicker dpbirthDate;
        private System.Windows.Forms.Panel panel48;
        private System.Windows.Forms.Label lbbirthDate;
        private System.Windows.Forms.Panel panel51;
        private System.Windows.Forms.ComboBox cbgender;
        private System.Windows.Forms.Panel panel50;
        private System.Windows.Forms.Label lbgender;
        private System.Windows.Forms.Panel panel53;
        private System.Windows.Forms.ComboBox cbcustomerStatusId;
        private System.Windows.Forms.Panel panel52;
        private System.Windows.Forms.Label lbcustomerStatusId;
        private System.Windows.Forms.Panel panel55;
        private System.Windows.Forms.ComboBox cbcustomerTypeId;
        private System.Windows.Forms.Panel panel54;
        private System.Windows.Forms.Label lbcustomerTypeId;
        private System.Windows.Forms.Panel panel57;
        private System.Windows.Forms.ComboBox cbassignedToEmployeeId;
        private System.Windows.Forms.Panel panel56;
        private System.Windows.Forms.Label lbassignedToEmployeeId;
        private System.Windows.Forms.Panel panel59;
        private System.Windows.Forms.TextBox txaccountNumber;
        private System.Windows.Forms.Panel panel58;
        private System.Windows.Forms.Label lbaccountNumber;
        private System.Windows.Forms.Panel panel61;
        private System.Windows.Forms.Panel panel60;
        private System.Windows.Forms.Label lbpassword;
        private System.Windows.Forms.Panel panel65;
        private System.Windows.Forms.TextBox txspecialNeeds;
        private System.Windows.Forms.Panel panel64;
        private System.Windows.Forms.Label lbspecialNeeds;
        private System.Windows.Forms.Panel panel67;
        private System.Windows.Forms.TextBox txinternalAlertMessage;
        private System.Windows.Forms.Panel panel66;
        private System.Windows.Forms.Label lbinternalAlertMessage;
        private System.Windows.Forms.Panel panel69;
        private System.Windows.Forms.TextBox txreferredBy;
        private System.Windows.Forms.Panel panel68;
        private System.Windows.Forms.Label lbreferredBy;
        private System.Windows.Forms.Panel panel71;
        private System.Windows.Forms.TextBox txid;
        private System.Windows.Forms.Panel panel70;
        private System.Windows.Forms.Label lbid;
        private System.Windows.Forms.Panel panel73;
        private System.Windows.Forms.CheckBox chkallowLogin;
        private System.Windows.Forms.Panel panel72;
        private System.Windows.Forms.Panel pnFooter;
        private MetroFramework.Controls.MetroProgressSpinner mSpiner;
        private System.Windows.Forms.Button btnCancel;
        private MetroFramework.Controls.MetroLabel lbMessage;
        private System.Windows.Forms.Button btnOfflineMode;
        private System.Windows.Forms.NotifyIcon notifyIconNewCustomer;
        private CustomControls.SmoothLabel lbLoginRules;
        private CustomControls.SmoothLabel lbPasswordRules;

        #endregion Controls

        #region Constructor

        /// <summary>
        /// Setup order matters. LoadDropDowns runs before LoadData writes SelectedValue on the
        /// combo boxes. LoadData runs before LoadControls, so in child mode LoadControls overwrites
        /// the loaded password text. LoadControls must come before OrderControls, which reads the
        /// definitions it stored.
        /// </summary>
        public CustomerDetails(bool isAChild, DbModel.TrackedCustomer trackedcustomer = null)
        {
            _isAChild = isAChild;
            _context = new AppContext();
            _trackedCustomer = trackedcustomer;
            InitializeComponent();

            // In offline appointment mode, the offline button is shown and given a tooltip with
            // the offline message.
            if (SessionState.AppointmentsState == SyncResourcesStates.Offline)
            {
                btnOfflineMode.Visible = true;

                ToolTip toolTip = new ToolTip();
                toolTip.SetToolTip(btnOfflineMode, FailMessages.Outlook.OfflineModeMessage);
            }


            try
            {
                AppSettings = BelraVio.OutlookConnectUp.Properties.Settings.Default;
                this.Context = new AppContext();
                LoadDropDowns();
                // A supplied tracked customer puts the form into update mode and preloads its
                // values.
                if (trackedcustomer != null)
                {
                    this.IsUpdate = true;
                    LoadData();                 
                    this.IsUpdate = true;
                    // For an existing customer, the login can only be edited while it is still
                    // empty. Once a login exists, the box is disabled and the login rules label is
                    // hidden.
                    if (string.IsNullOrEmpty(trackedcustomer.Login))
                    {
                        this.txlogin.Enabled = true;
                        this.lbLoginRules.Visible = true;
                    }
                    else
                    {
                        this.txlogin.Enabled = false;
                        this.lbLoginRules.Visible = false;
                    }
                }

                // Any exception from these steps, or from the loading above, lands in the catch
                // below. Each helper also catches and logs its own errors, so a failure inside one
                // of them does not stop the steps after it.
                LoadControls();
                GetControlList();
                OrderControls();
                this.ValidateForm(true);
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                // The user is offered Retry or Cancel, but both answers lead to the same result:
                // the form is disposed.
                if (MessageBox.Show(
                        "An error happened try again or contact your administrator",
                        AppEnviroment.ProductName, MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand) ==
                    DialogResult.Retry)
                {
                    this.Dispose();
                }
                else
                {
                    this.Dispose();
                }
            }
        }

        /// <summary>
        /// Rearranges the field panels in flFields to follow each definition's SortOrder and sets
        /// their TabIndex to match. A synthetic retype-password entry is slotted in right after the
        /// password entry, so that panel moves with it. Finally, the whole form's tab order is
        /// rebuilt through TabOrderManager.
        /// </summary>
        private void OrderControls()
        {
            try
            {
                List<CustomerFieldsDto> listFields = _customerFields.ToList();
                // The sort works on a copy, so _customerFields keeps its fetched order. Entries
                // with equal SortOrder have no guaranteed relative order, because List.Sort is not
                // stable.
                listFields.Sort((c1, c2) => c1.SortOrder.CompareTo(c2.SortOrder));
                List<Control> controles = this.flFields.Controls.Cast<Control>().ToList();
                int pos = 0;
                // This entry has no counterpart among the fetched definitions. Its FieldName makes
                // the panel lookup below find pnretypepassword. Its defaults only matter if no
                // password definition exists, and in that case the entry is never inserted.
                CustomerFieldsDto retypePassword = new CustomerFieldsDto();
                retypePassword.AdminCreateAppointment = "";
                retypePassword.AdminCustomerView = "";
                retypePassword.CustomerViewRegistration = "";
                retypePassword.DisplayName = "Retype Password";
                retypePassword.FieldName = "retypepassword";
                retypePassword.SortOrder = 1;

                // Copies the password entry's view settings, type and sort order onto the retype
                // entry, then inserts it at the next index and stops at the first match. Inserting
                // after the sort keeps it adjacent even though both share a SortOrder.
                for (int x = 0; x < listFields.Count(); x++)
                {
                    if (listFields[x].FieldName == "password")
                    {
                        retypePassword.AdminCreateAppointment = listFields[x].AdminCreateAppointment;
                        retypePassword.AdminCustomerView = listFields[x].AdminCustomerView;
                        retypePassword.CustomerViewRegistration = listFields[x].CustomerViewRegistration;
                        retypePassword.SortOrder = listFields[x].SortOrder;
                        retypePassword.FieldType = listFields[x].FieldType;
                        listFields.Insert(x + 1, retypePassword);
                        break;
                    }
                }

                foreach (CustomerFieldsDto customerFieldsDto in listFields)
                {
                    // Each definition finds its panel by prefixing pn to FieldName. Definitions
                    // with no such panel, for example allowLogin, are skipped without moving
                    // anything.
                    string panelName = $"{"pn"}{customerFieldsDto.FieldName}";
                    Control control = controles.FirstOrDefault(x => x.Name == panelName);
                    if (control == null) 
                    {
                        continue;
                    }
                    // The position is the entry's index in the full sorted list, counting entries
                    // that were skipped. For example, with firstName, password and email sorted as
                    // 1, 5 and 7, retypepassword is inserted at index 2 and email gets position 3.
                    pos = listFields.IndexOf(customerFieldsDto);
                    // FlowLayoutPanel lays out children in child-index order, so this moves the
                    // panel visually. The string indexer then finds the same panel by its Name to
                    // set its TabIndex.
                    flFields.Controls.SetChildIndex(control, pos);
                    this.flFields.Controls[control.Name].TabIndex = pos;
                }
                var tabOrderMgr = new Common.TabOrderManager(this);
                tabOrderMgr.SetTabOrder(Common.TabOrderManager.TabScheme.AcrossFirst);

            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Flattens the field layout by walking three levels. For each panel in flFields, it takes
        /// each child and adds that child's own children to _formControls. Controls sitting
        /// directly in a field panel, or nested deeper than this, are not collected. The list is
        /// rebuilt from scratch on each call.
        /// </summary>
        private void GetControlList()
        {
            try
            {
                _formControls = new List<Control>();
                List<Control> firstLevelControls = this.flFields.Controls.Cast<Control>().ToList();
                foreach (Control panel in firstLevelControls)
                {
                    List<Control> uiControls = panel.Controls.Cast<Control>().ToList();
                    foreach (Control uiControl in uiControls)
                    {
                        List<Control> textBoxControls = uiControl.Controls.Cast<Control>().ToList();

                        foreach (Control asd in textBoxControls)
                        {
                            _formControls.Add(asd);
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Fetches the field definitions and applies each one to its panel. A hidden view setting
        /// hides the panel; otherwise the label text is set from DisplayName, with fixed texts for
        /// password and login. Afterwards, login and password inputs are shown or hidden depending
        /// on whether the form is for a child.
        /// </summary>
        private void LoadControls()
        {
            try
            {
                _customerFields = Context.Customers.GetCustomerFields();
                List<Control> controles = this.flFields.Controls.Cast<Control>().ToList();
                foreach (CustomerFieldsDto customerFieldsDto in _customerFields)
                {
                    // The allowLogin definition only relabels the check box and hides it when
                    // marked hidden; its panel's visibility is left alone here. It then skips the
                    // panel and label handling below.
                    if (customerFieldsDto.FieldName == "allowLogin")
                    {
                        if (customerFieldsDto.DisplayName.Length > 22)
                            this.chkallowLogin.Text = customerFieldsDto.DisplayName.Substring(0, 22);                        
                        else
                            this.chkallowLogin.Text = customerFieldsDto.DisplayName;
                        if (customerFieldsDto.AdminCustomerView == "hidden")
                        {
                            this.chkallowLogin.Visible = false;
                        }                        
                        continue;
                    }
                    // Panel and label names are derived from FieldName. A definition with no
                    // matching panel among flFields' direct children is ignored.
                    string panelName = $"{"pn"}{customerFieldsDto.FieldName}";
                    string labelName = $"{"lb"}{customerFieldsDto.FieldName}";
                    Control panel = controles.FirstOrDefault(x => x.Name == panelName);
                    if (panel == null ) {
                        continue;
                    }
                    Control label;
                    // The comparison with "hidden" is exact and case-sensitive, so any other
                    // value, including null, leaves the panel visible and relabels it.
                    if (customerFieldsDto.AdminCustomerView == "hidden")
                    {                        
                        panel.Visible = false;

                        // Hiding the password panel also hides the retype panel, because no
                        // definition of its own exists to hide it.
                        if (panel.Name == "pnpassword")
                        {
                            Control retypephasswordPanel = controles.FirstOrDefault(x => x.Name == "pnretypepassword");
                            retypephasswordPanel.Visible = false;
                        }  

                    }
                    else
                    {
                        // The label may be nested inside inner panels, so it is searched for at
                        // any depth. When it is missing, the definition is skipped.
                        label = FindControlRecursive(panel, labelName);
                        if (label == null)
                        {
                            continue;
                        }
                        // Display names longer than 22 characters are cut to their first 22. For
                        // example, a 30-character name shows only characters 0 to 21. The password
                        // and login labels always get the fixed texts Password and Login, whatever
                        // their length.
                        if (customerFieldsDto.DisplayName.Length > 22)
                        {
                            if (panel.Name == "pnpassword")
                                label.Text = "Password";
                            else if (panel.Name == "pnlogin")
                                label.Text = "Login";
                            else
                                label.Text = customerFieldsDto.DisplayName.Substring(0, 22);
                        }
                        else
                        {
                            if (panel.Name == "pnpassword")
                                label.Text = "Password";
                            else if (panel.Name == "pnlogin")
                                label.Text = "Login";
                            else
                                label.Text = customerFieldsDto.DisplayName;
                        }
                    }

                }

                // In child mode, the credential inputs and rule labels are hidden and the password
                // box gets a fixed value.
                if (_isAChild)
                {
                    this.txlogin.Visible = false;
                    this.lbLoginRules.Visible = false;
                    this.txpassword.Visible = false;
                    this.lbPasswordRules.Visible = false;
                    this.txRetypePassword.Visible = false;
                    this.txpassword.Text = "Test@123";
                }
                else
                {
                    this.txlogin.Visible = true;
                    this.lbLoginRules.Visible = true;
                    this.txpassword.Visible = true;
                    this.lbPasswordRules.Visible = true;
                    this.txRetypePassword.Visible = true;
                }
            }
            catch (Exception ex)
            {

                ErrorLog.LogTheError(ex);
            }

        }

        /// <summary>
        /// Depth-first, pre-order search of control's descendants for the first one whose Name
        /// equals id. The starting control itself is never tested. Returns null when nothing
        /// matches, including when control has no children.
        /// </summary>
        Control FindControlRecursive(Control control, string id)
        {
            foreach (Control child in control.Controls)
            {
                if (child.Name == id) return child;
                Control result = FindControlRecursive(child, id);
                if (result != null) return result;
            }
            return null;
        }
        /// <summary>
        /// Copies every tracked-customer property into its input. It assumes _trackedCustomer is
        /// non-null, which the constructor ensures by calling it only in that case.
        /// </summary>
        private void LoadData()
        {
            this.formCheck = true;
            this.txfirstName.Text = _trackedCustomer.FirstName;
            this.txlastName.Text = _trackedCustomer.LastName;
            this.txmiddleName.Text = _trackedCustomer.MiddleName;
            this.txaddress1.Text = _trackedCustomer.Address1;
            this.txaddress2.Text = _trackedCustomer.Address2;
            this.txcity.Text = _trackedCustomer.City;
            this.txstate.Text = _trackedCustomer.State;
            this.txpostalCode.Text = _trackedCustomer.PostalCode;
            this.txdaytimePhone.Text = _trackedCustomer.DaytimePhone;
            this.txnighttimePhone.Text = _trackedCustomer.NighttimePhone;
            this.txmobilePhone.Text = _trackedCustomer.MobilePhone;
            this.txemail.Text = _trackedCustomer.Email;
            this.txlogin.Text = _trackedCustomer.Login;

            // A null id is sent as 0, so the combo box selects whichever item has value 0, if any.
            this.cbleadTypeId.SelectedValue = _trackedCustomer.LeadTypeId ?? 0;
            this.cbpaymentTypeId.SelectedValue = _trackedCustomer.PaymentTypeId ?? 0;
            // Each consent flag is tri-state. True checks the Yes button and false checks the No
            // button. Null leaves both buttons as the designer set them. Inside the non-null
            // check, the ?? fallbacks never take effect.
            if (_trackedCustomer.OkayToContact != null)
            {
                if (_trackedCustomer.OkayToContact ?? true)
                {
                    this.rbYesContactOkay.Checked = true;
                }
                else if (!_trackedCustomer.OkayToContact ?? false)
                {
                    this.tbNoContactOkay.Checked = true;
                }
            }
            if (_trackedCustomer.OkayToCall != null)
            {
                if (_trackedCustomer.OkayToCall ?? true)
                {
                    this.rbYesCallOkay.Checked = true;
                }
                else if (!_trackedCustomer.OkayToCall ?? false)
                {
                    this.rbNoCallOkay.Checked = true;
                }
            }

            if (_trackedCustomer.OkayToEmail != null)
            {
                if (_trackedCustomer.OkayToEmail ?? true)
                {
                    this.rbYesEmailOkay.Checked = true;
                }
                else if (!_trackedCustomer.OkayToEmail ?? false)
                {
                    this.rbNoEmailOkay.Checked = true;
                }
            }

            if (_trackedCustomer.OkayToMail != null)
            {
                if (_trackedCustomer.OkayToMail ?? true)
                {
                    this.rbYesOkayMail.Checked = true;
                }
                else if (!_trackedCustomer.OkayToMail ?? false)
                {
                    this.rbNoMailOkay.Checked = true;
                }
            }
            this.txnameOnCard.Text = _trackedCustomer.NameOnCard;
            this.txemployer.Text = _trackedCustomer.Employer;
            this.txoccupation.Text = _trackedCustomer.Occupation;
            // A missing birth date shows the current date and time instead.
            this.dpbirthDate.Value = _trackedCustomer.BirthDate == null ? DateTime.Now : _trackedCustomer.BirthDate.ToDateTime();
            // FindStringExact returns -1 when no item matches the stored gender exactly, and
            // setting SelectedIndex to -1 clears the selection.
            this.cbgender.SelectedIndex = this.cbgender.FindStringExact(_trackedCustomer.Gender);
            this.cbcustomerStatusId.SelectedValue = (int)(_trackedCustomer.CustomerStatusId ?? 0);
            this.chkallowLogin.Checked = _trackedCustomer.AllowLogin;
            this.cbcustomerTypeId.SelectedValue = _trackedCustomer.CustomerTypeId ?? 0;
            this.cbassignedToEmployeeId.SelectedValue = _trackedCustomer.AssignedToEmployeeId ?? 0;
            this.txaccountNumber.Text = _trackedCustomer.AccountNumber;
            // The stored password fills both boxes, so the retype box matches whenever a saved
            // record is edited.
            this.txpassword.Text = _trackedCustomer.Password;
            this.txRetypePassword.Text = _trackedCustomer.Password;
            this.txspecialNeeds.Text = _trackedCustomer.SpecialNeeds;
            this.txinternalAlertMessage.Text = _trackedCustomer.InternalAlertMessage;
            this.txreferredBy.Text = _trackedCustomer.ReferredBy;

        }




        #endregion Constructor

    }
}
