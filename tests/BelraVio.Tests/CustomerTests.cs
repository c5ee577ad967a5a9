using System;
using System.Linq;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.DbRepositories;
using BelraVio.OutlookConnectUp.Views;
using Newtonsoft.Json.Linq;
using Xunit;
using OutlookInterop = Microsoft.Office.Interop.Outlook;

namespace BelraVio.Tests
{
    /// <summary>
    /// Jobs 8, 9 and 10: search customer, new customer and update customer, from the ribbon.
    /// </summary>
    [Collection("AddIn")]
    public class CustomerTests
    {
        private readonly AddIn _addIn;

        public CustomerTests(AddIn addIn)
        {
            _addIn = addIn;
        }

        /// <summary>Ribbon New Customer: fills the form and presses Save.</summary>
        private CustomerDetails NewCustomer(string firstName, string lastName, string email)
        {
            _addIn.Host.Invoke("OnNewCustomer", "NewCustomer");
            var view = AddIn.Opened<CustomerDetails>();
            Assert.NotNull(view);
            Ui.Type(view, "txfirstName", firstName);
            Ui.Type(view, "txlastName", lastName);
            Ui.Type(view, "txemail", email);
            Ui.Click(view, "btnSave");
            return view;
        }

        private static TrackedCustomer LocalCustomer(string email)
        {
            return Db.Tables.TrackedCustomers.GetAll().SingleOrDefault(c => c.Email == email);
        }

        /// <summary>The customer's details as the booking service keeps them, or null.</summary>
        private JToken ServiceCustomer(Func<JToken, bool> match)
        {
            return _addIn.ServiceItems("customers").Select(c => c["customerDetails"]).FirstOrDefault(match);
        }


        [Fact]
        public void New_customer_is_saved_to_the_service_the_local_database_and_an_Outlook_contact()
        {
            using (var dialogs = new Dialogs())
            {
                var view = NewCustomer("Nina", "Hart", "nina.hart@mail.example");
                Assert.True(AddIn.Wait(() => view.IsDisposed, 20), string.Join(" | ", dialogs.Texts));

                var local = LocalCustomer("nina.hart@mail.example");
                Assert.NotNull(local);
                Assert.True(local.Synced);
                Assert.Equal("Hart", (string)ServiceCustomer(c => (int)c["id"] == local.Id)["lastName"]);
                var contact = _addIn.OutlookItem<OutlookInterop.ContactItem>(local.EntryId);
                Assert.NotNull(contact);
                Assert.Equal("Nina", contact.FirstName);
                Assert.Equal("nina.hart@mail.example", contact.Email1Address);
            }
        }

        [Theory]
        [InlineData("", "ada.lind@mail.example", "lbfirstName", "First name is a required field")]
        [InlineData("Ada", "ada.lind(at)mail.example", "lbemail", "Email Address Not Valid")]
        public void New_customer_with_a_required_field_empty_or_an_invalid_email_is_refused(string firstName, string email, string label, string message)
        {
            using (var dialogs = new Dialogs())
            {
                var view = NewCustomer(firstName, "Quenby", email);
                try
                {
                    Assert.Contains(dialogs.Texts, t => t.Contains("There are errors in the form"));
                    Assert.Equal(message, Ui.Field<ErrorProvider>(view, "errCustomer").GetError(Ui.Field<Control>(view, label)));
                    Assert.False(view.IsDisposed);
                    Assert.Null(LocalCustomer(email));
                    Assert.Null(ServiceCustomer(c => (string)c["lastName"] == "Quenby"));
                }
                finally
                {
                    view.Dispose();
                }
            }
        }

        [Fact]
        public void Search_customer_with_no_match_says_so()
        {
            using (var dialogs = new Dialogs())
            {
                _addIn.Host.Invoke("OnSearchCustomer", "SearchCustomer");
                var search = AddIn.Opened<Search>();
                try
                {
                    Ui.Type(search, "txPrimaryFilter", "Zyxwv");
                    Ui.Click(search, "btnSearch");
                    Assert.Contains(dialogs.Texts, t => t.Contains("We were unable to find matching results"));
                    Assert.Equal(0, Ui.Field<DataGridView>(search, "dgCustomers").Rows.Count);
                }
                finally
                {
                    search.Dispose();
                }
            }
        }

        [Fact]
        public void Search_customer_finds_the_service_customer_and_opens_its_details()
        {
            using (var dialogs = new Dialogs())
            {
                _addIn.Host.Invoke("OnSearchCustomer", "SearchCustomer");
                var search = AddIn.Opened<Search>();
                Assert.NotNull(search);
                try
                {
                    Ui.Type(search, "txPrimaryFilter", "fisch");
                    Ui.Click(search, "btnSearch");
                    var grid = Ui.Field<DataGridView>(search, "dgCustomers");
                    Assert.Equal(new[] { "Laura Fischer" }, grid.Rows.Cast<DataGridViewRow>().Select(r => ((string)r.Cells["FullName"].Value).Trim()));
                    Assert.NotNull(LocalCustomer("laura.fischer@mail.example"));

                    Ui.Click(search, "btnDetails");
                    var details = AddIn.Opened<CustomerDetails>();
                    Assert.NotNull(details);
                    Assert.True(details.IsUpdate);
                    Assert.Equal("Laura", Ui.Field<Control>(details, "txfirstName").Text);
                    Assert.Equal("555-0111", Ui.Field<Control>(details, "txmobilePhone").Text);
                    details.Dispose();
                }
                finally
                {
                    search.Dispose();
                }
            }
        }

        [Fact]
        public void Update_customer_from_its_contact_changes_the_service_the_local_database_and_the_contact()
        {
            using (var dialogs = new Dialogs())
            {
                var created = NewCustomer("Omar", "Reyes", "omar.reyes@mail.example");
                Assert.True(AddIn.Wait(() => created.IsDisposed, 20), string.Join(" | ", dialogs.Texts));
                var local = LocalCustomer("omar.reyes@mail.example");

                _addIn.Host.Outlook.Explorer.Select(_addIn.OutlookItem<OutlookInterop.ContactItem>(local.EntryId));
                Assert.True((bool)_addIn.Host.Invoke("ShowUpdateCustomer", "UpdateCustomer"));
                _addIn.Host.Invoke("OnUpdateCustomer", "UpdateCustomer");
                var view = AddIn.Opened<CustomerDetails>();
                Assert.NotNull(view);
                Assert.Equal("Omar", Ui.Field<Control>(view, "txfirstName").Text);
                Ui.Type(view, "txlastName", "Reyes-Lind");
                Ui.Type(view, "txmobilePhone", "555-0199");
                Ui.Click(view, "btnSave");
                Assert.True(AddIn.Wait(() => view.IsDisposed, 20), string.Join(" | ", dialogs.Texts));

                var remote = ServiceCustomer(c => (int)c["id"] == local.Id);
                Assert.Equal("Reyes-Lind", (string)remote["lastName"]);
                Assert.Equal("555-0199", (string)remote["mobilePhone"]);
                Assert.Equal("Reyes-Lind", LocalCustomer("omar.reyes@mail.example").LastName);
                var contact = _addIn.OutlookItem<OutlookInterop.ContactItem>(local.EntryId);
                Assert.Equal("Reyes-Lind", contact.LastName);
                Assert.Equal("555-0199", contact.MobileTelephoneNumber);
            }
        }
    }
}
