using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Infraestructure.AppMessages;
using BelraVio.OutlookConnectUp.Session;
using MetroFramework;
using MetroFramework.Forms;

namespace BelraVio.OutlookConnectUp.Views
{
    /// <summary>
    /// Lists, validation, saving and the small event handlers of the customer view.
    /// </summary>
    public partial class CustomerDetails : MetroForm
    {
        private const int MinimumPasswordLength = 8;

        private const string LoginRules =
            "The login is the name the customer signs in with. It can be set once and is not changed afterwards.";

        private static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        /// <summary>
        /// Fills the look-up combos from the local store. The designer's placeholder items are
        /// replaced by the lists, and a new customer starts with nothing selected.
        /// </summary>
        private void LoadDropDowns()
        {
            BindCombo(cbleadTypeId, Context.Customers.GetCustomerLeadTypes().OrderBy(x => x.SortOrder).ToList(), "Description");
            BindCombo(cbpaymentTypeId, Context.Customers.GetClientPaymentTypes().OrderBy(x => x.SortOrder).ToList(), "Description");
            BindCombo(cbcustomerTypeId, Context.Customers.GetCustomerTypes().OrderBy(x => x.SortOrder).ToList(), "Description");
            BindCombo(cbcustomerStatusId, Context.Customers.GetCustomerStatus().OrderBy(x => x.SortOrder).ToList(), "Description");
            BindCombo(cbassignedToEmployeeId, Context.Employees.GetEmployees().ToList(), "FullName");
            cbgender.SelectedIndex = -1;
        }

        private static void BindCombo<T>(ComboBox combo, List<T> items, string displayMember)
        {
            combo.DataSource = null;
            combo.Items.Clear();
            combo.DisplayMember = displayMember;
            combo.ValueMember = "Id";
            combo.DataSource = items;
            combo.SelectedIndex = -1;
        }

        /// <summary>
        /// Checks every visible field the account marks as required, then the e-mail format and
        /// the password rules. Failing fields get an error on their label; with isFirstLoad the
        /// marks are not shown, so a new form does not open full of errors. Returns true when
        /// everything passes.
        /// </summary>
        private bool ValidateForm(bool isFirstLoad = false)
        {
            var valid = true;
            try
            {
                errCustomer.Clear();
                if (_customerFields == null) return true;

                foreach (var field in _customerFields)
                {
                    var panel = flFields.Controls.Cast<Control>().FirstOrDefault(x => x.Name == "pn" + field.FieldName);
                    if (panel == null || !panel.Visible) continue;
                    if (field.AdminCustomerView != "required") continue;

                    if (!HasValue(field.FieldName))
                    {
                        valid = false;
                        SetFieldError(panel, field.FieldName, field.DisplayName + " is a required field", isFirstLoad);
                    }
                }

                if (!string.IsNullOrEmpty(txemail.Text) && !EmailPattern.IsMatch(txemail.Text.Trim()))
                {
                    valid = false;
                    SetFieldError(pnemail, "email", FailMessages.Customers.EmailAddressNotValid, isFirstLoad);
                }

                if (!_isAChild && pnpassword.Visible && txpassword.Visible && !string.IsNullOrEmpty(txpassword.Text))
                {
                    if (txpassword.Text.Length < MinimumPasswordLength)
                    {
                        valid = false;
                        SetFieldError(pnpassword, "password", FailMessages.Customers.PasswordLength, isFirstLoad);
                    }
                    else if (txpassword.Text != txRetypePassword.Text)
                    {
                        valid = false;
                        if (!isFirstLoad) errCustomer.SetError(lbretypePassword, FailMessages.Customers.PasswordNotValid);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }

            return valid;
        }

        private void SetFieldError(Control panel, string fieldName, string message, bool isFirstLoad)
        {
            if (isFirstLoad) return;
            var label = FindControlRecursive(panel, "lb" + fieldName) ?? panel;
            errCustomer.SetError(label, message);
        }

        /// <summary>
        /// A field has a value when its text box is not blank, its combo has a selection, or one of
        /// its yes/no buttons is checked.
        /// </summary>
        private bool HasValue(string fieldName)
        {
            switch (fieldName)
            {
                case "okayToContact": return rbYesContactOkay.Checked || tbNoContactOkay.Checked;
                case "okayToCall": return rbYesCallOkay.Checked || rbNoCallOkay.Checked;
                case "okayToEmail": return rbYesEmailOkay.Checked || rbNoEmailOkay.Checked;
                case "okayToMail": return rbYesOkayMail.Checked || rbNoMailOkay.Checked;
                case "birthDate": return true;
            }

            var panel = flFields.Controls.Cast<Control>().FirstOrDefault(x => x.Name == "pn" + fieldName);
            if (panel == null) return true;
            var input = FindControlRecursive(panel, "tx" + fieldName) ?? FindControlRecursive(panel, "cb" + fieldName);
            if (input is ComboBox combo) return combo.SelectedIndex >= 0;
            if (input is TextBox text) return !string.IsNullOrWhiteSpace(text.Text) || !text.Visible;
            return true;
        }

        /// <summary>
        /// Reads the inputs into the details the service takes.
        /// </summary>
        private CustomerDetailsDto ReadCustomer()
        {
            var customer = _trackedCustomer != null ? _trackedCustomer.ToCustomerDetailsDto() : new CustomerDetailsDto();

            customer.FirstName = txfirstName.Text.Trim();
            customer.MiddleName = txmiddleName.Text.Trim();
            customer.LastName = txlastName.Text.Trim();
            customer.Address1 = txaddress1.Text.Trim();
            customer.Address2 = txaddress2.Text.Trim();
            customer.City = txcity.Text.Trim();
            customer.State = txstate.Text.Trim();
            customer.PostalCode = txpostalCode.Text.Trim();
            customer.DaytimePhone = txdaytimePhone.Text.Trim();
            customer.NighttimePhone = txnighttimePhone.Text.Trim();
            customer.MobilePhone = txmobilePhone.Text.Trim();
            customer.Email = txemail.Text.Trim();
            customer.LeadTypeId = SelectedId(cbleadTypeId);
            customer.PaymentTypeId = SelectedId(cbpaymentTypeId);
            customer.OkayToContact = YesNo(rbYesContactOkay, tbNoContactOkay);
            customer.OkayToCall = YesNo(rbYesCallOkay, rbNoCallOkay);
            customer.OkayToEmail = YesNo(rbYesEmailOkay, rbNoEmailOkay);
            customer.OkayToMail = YesNo(rbYesOkayMail, rbNoMailOkay);
            customer.NameOnCard = txnameOnCard.Text.Trim();
            customer.Employer = txemployer.Text.Trim();
            customer.Occupation = txoccupation.Text.Trim();
            customer.BirthDate = pnbirthDate.Visible ? dpbirthDate.Value.ToApiDateString() : customer.BirthDate;
            customer.Gender = cbgender.SelectedIndex >= 0 ? cbgender.Text : customer.Gender;
            customer.CustomerStatusId = SelectedId(cbcustomerStatusId);
            customer.AllowLogin = chkallowLogin.Checked;
            customer.CustomerTypeId = SelectedId(cbcustomerTypeId);
            customer.AssignedToEmployeeId = SelectedId(cbassignedToEmployeeId);
            customer.AccountNumber = txaccountNumber.Text.Trim();
            customer.SpecialNeeds = txspecialNeeds.Text.Trim();
            customer.InternalAlertMessage = txinternalAlertMessage.Text.Trim();
            customer.ReferredBy = txreferredBy.Text.Trim();

            // A child has no login of its own; the hidden password filled in by LoadControls is
            // not sent.
            if (!_isAChild)
            {
                customer.Login = txlogin.Text.Trim();
                customer.Password = txpassword.Text;
            }

            return customer;
        }

        private static int? SelectedId(ComboBox combo)
        {
            if (combo.SelectedIndex < 0 || combo.SelectedValue == null) return null;
            return combo.SelectedValue.ToInt32();
        }

        private static bool? YesNo(RadioButton yes, RadioButton no)
        {
            if (yes.Checked) return true;
            if (no.Checked) return false;
            return null;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (SessionState.SyncState == SyncStatus.Syncing)
            {
                Prompt.BlueShowDialog("Background sync is in progress. Please wait until the sync is complete to perform updates. You can click the Sync button in the BelraVio Outlook menu to see the sync status.",
                    "BelraVio Connect-Up for Outlook Calendar", "Ok", 200, Width);
                return;
            }

            if (!ValidateForm())
            {
                Prompt.errorForm("There are errors in the form", "Ok", Width);
                return;
            }

            btnSave.Enabled = false;
            btnCancel.Enabled = false;
            ActivateSpiner(true);
            SetMessageLabel(IsUpdate ? "Updating customer..." : "Saving customer...");

            var worker = new BackgroundWorker();
            worker.DoWork += SaveCustomerAsync;
            worker.RunWorkerCompleted += SaveCustomerCompleted;
            worker.RunWorkerAsync(ReadCustomer());
        }

        private void SaveCustomerAsync(object sender, DoWorkEventArgs e)
        {
            var customer = (CustomerDetailsDto)e.Argument;
            try
            {
                SessionState.PreventOutlookEventsPropagation();
                if (IsUpdate)
                    _responseUpdate = _context.Customers.Update(customer, _trackedCustomer);
                else
                    _response = _context.Customers.Add(customer, _item);
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// A new customer counts as saved only when the service gave it an id; an update when a
        /// reply came back. The form closes on success and stays open otherwise.
        /// </summary>
        private void SaveCustomerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SessionState.AllowOutlookEventsPropagation();
            ActivateSpiner(false);
            SetMessageLabel();

            bool succeed;
            string message;
            if (IsUpdate)
            {
                succeed = _responseUpdate != null && _responseUpdate.ResponseObject != null;
                message = succeed && string.IsNullOrEmpty(_responseUpdate.ResponseMessage)
                    ? SucceedMessages.Customers.CustomerSaved
                    : _responseUpdate?.ResponseMessage ?? FailMessages.Customers.CouldNotSaveCustomer;
            }
            else
            {
                succeed = _response != null && _response.ResponseObject != null && _response.ResponseObject.Id != 0;
                savedCustomer = succeed ? _response.ResponseObject : null;
                message = succeed
                    ? SucceedMessages.Customers.CustomerSaved
                    : (_response != null && !string.IsNullOrEmpty(_response.ResponseMessage) ? _response.ResponseMessage : FailMessages.Customers.CouldNotSaveCustomer);
            }

            MetroMessageBox.Show(this, message, AppEnviroment.ProductName, MessageBoxButtons.OK, succeed ? MessageBoxIcon.Information : MessageBoxIcon.Error);
            if (succeed)
            {
                notifyIconNewCustomer.Visible = false;
                Close();
            }
            else
            {
                btnSave.Enabled = true;
                btnCancel.Enabled = true;
            }
        }

        private void SetMessageLabel(string message = "")
        {
            lbMessage.Visible = !string.IsNullOrEmpty(message);
            lbMessage.Text = message;
        }

        private void ActivateSpiner(bool activate)
        {
            mSpiner.Spinning = activate;
            mSpiner.Visible = activate;
        }

        private void btnOfflineMode_Click(object sender, EventArgs e)
        {
            AppointmentUtils.SetSyncState(_context);
            if (SessionState.AppointmentsState == SyncResourcesStates.Offline)
            {
                MetroMessageBox.Show(this, FailMessages.Outlook.OfflineModeMessage, AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                btnOfflineMode.Hide();
            }
        }

        /// <summary>
        /// The offline button follows the connection each time the form is shown.
        /// </summary>
        private void CheckForOfflineOnShow(object sender, EventArgs e)
        {
            btnOfflineMode.Visible = SessionState.AppointmentsState == SyncResourcesStates.Offline;
        }

        private void lbLoginRules_MouseHover(object sender, EventArgs e)
        {
            new ToolTip().Show(LoginRules, lbLoginRules, 0, lbLoginRules.Height, 5000);
        }

        private void lbPasswordRules_MouseHover(object sender, EventArgs e)
        {
            new ToolTip().Show(FailMessages.Customers.PasswordLength + ", and the retyped password must match.", lbPasswordRules, 0, lbPasswordRules.Height, 5000);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            notifyIconNewCustomer.Visible = false;
            Close();
        }

        private void notifyIconNewCustomer_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (Visible)
                    Hide();
                else
                    Show();
            }
        }
    }
}
