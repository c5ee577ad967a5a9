using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Infraestructure.AppMessages;
using BelraVio.OutlookConnectUp.Session;

namespace BelraVio.OutlookConnectUp.Views
{
    /// <summary>
    /// Customer search. Customers are searched on the service by a primary and an optional
    /// secondary filter; the selected customer can be booked (the booking screens open for that
    /// customer), opened in the customer details, or a new customer created.
    /// </summary>
    public class Search : Form
    {
        private const int MaxGridRecords = 100;
        private const int MinSearchCharacters = 3;

        private readonly Contexts.AppContext _context;
        private readonly bool _hasDate;
        private readonly DateTime _datePicked;
        private BN1SelectService _bookingForm;

        /// <summary>
        /// Set when the booking screens asked to go back to the customer search.
        /// </summary>
        public bool boolBackToSearch = false;

        private readonly Label lbHeader;
        private readonly ComboBox cbPrimaryFilter;
        private readonly TextBox txPrimaryFilter;
        private readonly ComboBox cbSecondaryFilter;
        private readonly TextBox txSecondaryFilter;
        private readonly Button btnSearch;
        private readonly DataGridView dgCustomers;
        private readonly Button btnBook;
        private readonly Button btnDetails;
        private readonly Button btnNewCustomer;
        private readonly Button btnClose;

        private static readonly KeyValuePair<string, string>[] SearchFields =
        {
            new KeyValuePair<string, string>("lastName", "Last Name"),
            new KeyValuePair<string, string>("firstName", "First Name"),
            new KeyValuePair<string, string>("middleName", "Middle Name"),
            new KeyValuePair<string, string>("email", "Email"),
            new KeyValuePair<string, string>("mobilePhone", "Mobile Phone"),
            new KeyValuePair<string, string>("daytimePhone", "Daytime Phone"),
            new KeyValuePair<string, string>("nighttimePhone", "Nighttime Phone"),
            new KeyValuePair<string, string>("address1", "Address"),
            new KeyValuePair<string, string>("state", "State"),
            new KeyValuePair<string, string>("postalCode", "Postal Code")
        };

        public Search() : this(false, DateTime.Now)
        {
        }

        /// <summary>
        /// Opened from the calendar: the booking starts on the selected date.
        /// </summary>
        public Search(DateTime selectedDate) : this(true, selectedDate)
        {
        }

        private Search(bool hasDate, DateTime selectedDate)
        {
            _hasDate = hasDate;
            _datePicked = selectedDate;
            _context = new Contexts.AppContext();

            Name = "Search";
            Text = AppEnviroment.ProductName + " - Customer Search";
            Icon = Properties.Resources.BelraVioIcon;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            BackColor = Color.White;
            Font = new Font("Segoe UI", 9.75F);
            ClientSize = new Size(700, 520);

            lbHeader = new Label
            {
                Text = hasDate ? "Book Appointment - Select Customer" : "Search Customer",
                Font = new Font("Segoe UI", 14.25F),
                ForeColor = Color.FromArgb(48, 48, 48),
                Location = new Point(20, 12),
                Size = new Size(660, 30)
            };
            cbPrimaryFilter = NewFilterCombo(new Point(20, 55));
            txPrimaryFilter = new TextBox { Name = "txPrimaryFilter", Location = new Point(190, 55), Size = new Size(370, 25) };
            cbSecondaryFilter = NewFilterCombo(new Point(20, 88));
            cbSecondaryFilter.SelectedIndex = 1;
            txSecondaryFilter = new TextBox { Name = "txSecondaryFilter", Location = new Point(190, 88), Size = new Size(370, 25) };
            btnSearch = NewButton("Search", new Point(575, 54), true);

            dgCustomers = new DataGridView
            {
                Location = new Point(20, 125),
                Size = new Size(660, 320),
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                MultiSelect = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                RowHeadersVisible = false,
                BackgroundColor = Color.White
            };

            btnBook = NewButton("Book Appointment", new Point(20, 465), true);
            btnBook.Width = 150;
            btnDetails = NewButton("Customer Details", new Point(180, 465), false);
            btnDetails.Width = 150;
            btnNewCustomer = NewButton("New Customer", new Point(340, 465), false);
            btnNewCustomer.Width = 150;
            btnClose = NewButton("Close", new Point(570, 465), false);

            btnSearch.Click += btnSearch_Click;
            btnBook.Click += btnBook_Click;
            btnDetails.Click += btnDetails_Click;
            btnNewCustomer.Click += btnNewCustomer_Click;
            btnClose.Click += (sender, e) => Close();
            dgCustomers.CellDoubleClick += (sender, e) => { if (e.RowIndex >= 0) btnBook_Click(sender, e); };

            Controls.AddRange(new Control[]
            {
                lbHeader, cbPrimaryFilter, txPrimaryFilter, cbSecondaryFilter, txSecondaryFilter, btnSearch,
                dgCustomers, btnBook, btnDetails, btnNewCustomer, btnClose
            });
            AcceptButton = btnSearch;
            UpdateButtons();
        }

        private static ComboBox NewFilterCombo(Point location)
        {
            var combo = new ComboBox
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                Location = location,
                Size = new Size(160, 25),
                DisplayMember = "Value"
            };
            combo.Items.AddRange(SearchFields.Cast<object>().ToArray());
            combo.SelectedIndex = 0;
            return combo;
        }

        private static string SelectedField(ComboBox combo)
        {
            return ((KeyValuePair<string, string>)combo.SelectedItem).Key;
        }

        private static Button NewButton(string text, Point location, bool primary)
        {
            return new Button
            {
                Text = text,
                Location = location,
                Size = new Size(105, 30),
                FlatStyle = FlatStyle.Flat,
                BackColor = primary ? Color.FromArgb(0, 174, 219) : Color.White,
                ForeColor = primary ? Color.White : Color.FromArgb(48, 48, 48)
            };
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            var primaryField = SelectedField(cbPrimaryFilter);
            var primaryText = txPrimaryFilter.Text.Trim();
            var secondaryField = SelectedField(cbSecondaryFilter);
            var secondaryText = txSecondaryFilter.Text.Trim();

            if (primaryText.Length == 0)
            {
                ShowMessage(FailMessages.Customers.RequiredPrimarySearchFilterValidation, MessageBoxIcon.Warning);
                return;
            }
            if (primaryText.Length < MinSearchCharacters || (secondaryText.Length > 0 && secondaryText.Length < MinSearchCharacters))
            {
                ShowMessage(FailMessages.Customers.SearchFilterValidation, MessageBoxIcon.Warning);
                return;
            }
            if (secondaryText.Length > 0 && primaryField == secondaryField)
            {
                ShowMessage(FailMessages.Customers.SameSearchFilters, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                Cursor = Cursors.WaitCursor;
                btnSearch.Enabled = false;

                var customers = _context.Customers.SearchCustomers(primaryField, primaryText, secondaryField, secondaryText);
                if (customers == null)
                {
                    dgCustomers.DataSource = null;
                    ShowMessage(AppEnviroment.CantConnectToApMessage, MessageBoxIcon.Error);
                    return;
                }

                var rows = customers
                    .Select(c => new CustomerGridDto { Id = c.Id, FullName = c.FullName, Email1Address = c.Email, CompanyName = c.Employer })
                    .ToList();

                if (!rows.Any())
                {
                    dgCustomers.DataSource = null;
                    ShowMessage(FailMessages.Customers.NoCustomersOnServer, MessageBoxIcon.Information);
                    return;
                }
                if (rows.Count > MaxGridRecords)
                {
                    ShowMessage(FailMessages.Customers.GridRecourdHigh, MessageBoxIcon.Information);
                    rows = rows.Take(MaxGridRecords).ToList();
                }

                dgCustomers.DataSource = rows;
                dgCustomers.Columns["Id"].Visible = false;
                dgCustomers.Columns["FullName"].HeaderText = "Name";
                dgCustomers.Columns["Email1Address"].HeaderText = "Email";
                dgCustomers.Columns["CompanyName"].HeaderText = "Employer";
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                ShowMessage(FailMessages.Customers.CouldNotLoadCustomer, MessageBoxIcon.Error);
            }
            finally
            {
                btnSearch.Enabled = true;
                Cursor = Cursors.Default;
                UpdateButtons();
            }
        }

        private int SelectedCustomerId()
        {
            if (dgCustomers.CurrentRow == null) return 0;
            var row = dgCustomers.CurrentRow.DataBoundItem as CustomerGridDto;
            return row == null ? 0 : row.Id;
        }

        private void UpdateButtons()
        {
            var selected = dgCustomers.Rows.Count > 0;
            btnBook.Enabled = selected;
            btnDetails.Enabled = selected;
        }

        /// <summary>
        /// Opens the booking screens for the selected customer. This form waits hidden; when the
        /// booking screens ask to go back to the search, it comes back (or, opened from the
        /// calendar, closes with boolBackToSearch set so the ribbon reopens the search).
        /// </summary>
        private void btnBook_Click(object sender, EventArgs e)
        {
            var customerId = SelectedCustomerId();
            if (customerId == 0) return;

            try
            {
                _bookingForm = new BN1SelectService(customerId, _hasDate ? _datePicked : DateTime.Now);
                if (_bookingForm.IsDisposed) return;

                _bookingForm.Closed += bookingForm_Closed;
                Hide();
                _bookingForm.Show();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                Show();
            }
        }

        private void bookingForm_Closed(object sender, EventArgs e)
        {
            boolBackToSearch = _bookingForm.boolBackToSearch;
            if (boolBackToSearch && !_hasDate)
            {
                boolBackToSearch = false;
                Show();
                return;
            }
            Close();
        }

        private void btnDetails_Click(object sender, EventArgs e)
        {
            var customerId = SelectedCustomerId();
            if (customerId == 0) return;

            var trackedCustomer = _context.Customers.GetAllCustomers().FirstOrDefault(x => x.Id == customerId);
            if (trackedCustomer == null)
            {
                ShowMessage(FailMessages.Customers.CouldNotLoadCustomer, MessageBoxIcon.Error);
                return;
            }

            var details = new CustomerDetails(false, trackedCustomer);
            if (!details.IsDisposed) details.Show();
        }

        private void btnNewCustomer_Click(object sender, EventArgs e)
        {
            var details = new CustomerDetails(false);
            if (!details.IsDisposed) details.Show();
        }

        private void ShowMessage(string message, MessageBoxIcon icon)
        {
            MessageBox.Show(this, message, AppEnviroment.ProductName, MessageBoxButtons.OK, icon);
        }
    }
}
