// Stands in for Outlook's host: creates the in-memory Outlook, starts the add-in as Outlook does,
// shows the ribbon the add-in returns as buttons that call its callbacks, and shows the calendar
// (each occurrence of a series) and the contacts so that an item can be selected, added, changed
// or deleted, and a contact edited.
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using BelraVio.OutlookConnectUp;
using BelraVio.OutlookConnectUp.Ribbons;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Outlook;
using Outlook.StandIn;
using OutlookInterop = Microsoft.Office.Interop.Outlook;

namespace BelraVio.Host
{
    /// <summary>Outlook's part of starting an add-in: the host services, startup and the ribbon.</summary>
    public class OutlookHost : IServiceProvider, IRibbonUI
    {
        public OutlookApplication Outlook { get; } = new OutlookApplication();
        public ThisAddin AddIn { get; private set; }
        public ApptPlusRibbon Ribbon { get; private set; }

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(OutlookInterop.Application) ? Outlook : null;
        }

        public void Start()
        {
            AddIn = new ThisAddin(new OutlookFactory(), this);
            AddIn.OnStartup();
            Ribbon = (ApptPlusRibbon)AddIn.GetRibbonExtensibility();
            Ribbon.Ribbon_Load(this);
        }

        /// <summary>The buttons of the explorer's ribbon XML, tab and context menus alike.</summary>
        public XElement[] RibbonButtons()
        {
            var xml = XDocument.Parse(Ribbon.GetCustomUI("Microsoft.Outlook.Explorer"));
            return xml.Descendants().Where(e => e.Name.LocalName == "button").ToArray();
        }

        /// <summary>Calls a ribbon callback with a control whose Context is the explorer's selection.</summary>
        public object Invoke(string callback, string controlId)
        {
            var control = new RibbonControl { Id = controlId, Context = Outlook.Explorer.Selection };
            return typeof(ApptPlusRibbon).GetMethod(callback).Invoke(Ribbon, new object[] { control });
        }

        private class RibbonControl : IRibbonControl
        {
            public string Id { get; set; }
            public object Context { get; set; }
        }
    }

    public class HostWindow : Form
    {
        private readonly OutlookHost _host;
        private readonly FlowLayoutPanel _ribbon = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 64 };
        private readonly ListView _calendar = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
        private readonly TextBox _subject = new TextBox { Width = 200, Text = "Appointment" };
        private readonly DateTimePicker _start = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm", Width = 140 };
        private readonly NumericUpDown _minutes = new NumericUpDown { Minimum = 5, Maximum = 600, Value = 60, Width = 60 };
        private readonly ListView _contacts = new ListView { Dock = DockStyle.Right, Width = 340, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
        private readonly TextBox _firstName = new TextBox { Width = 100 }, _lastName = new TextBox { Width = 100 }, _email = new TextBox { Width = 170 };
        private readonly TextBox _businessPhone = new TextBox { Width = 100 }, _mobilePhone = new TextBox { Width = 100 };

        /// <summary>How far ahead the calendar lists the occurrences of a series.</summary>
        private const int DaysAhead = 90;

        public HostWindow(OutlookHost host)
        {
            _host = host;
            Text = "Outlook (stand-in): Calendar";
            Size = new Size(1150, 600);
            _calendar.Columns.Add("Subject", 300);
            _calendar.Columns.Add("Start", 160);
            _calendar.Columns.Add("End", 160);
            _calendar.SelectedIndexChanged += (s, e) => _host.Outlook.Explorer.Select(_calendar.SelectedItems.Cast<ListViewItem>().Select(i => i.Tag).ToArray());
            _contacts.Columns.Add("Contact", 160);
            _contacts.Columns.Add("Email", 170);
            _contacts.SelectedIndexChanged += (s, e) => SelectContact();

            var edit = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
            edit.Controls.AddRange(new Control[] { _subject, _start, _minutes, Button("Add", AddItem), Button("Change", ChangeItem), Button("Delete", DeleteItem), Button("Refresh", (s, e) => RefreshAll()) });
            var contact = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
            contact.Controls.AddRange(new Control[] { Label("First name"), _firstName, Label("Last name"), _lastName, Label("Email"), _email, Label("Phone"), _businessPhone, Label("Mobile"), _mobilePhone, Button("Save contact", SaveContact) });
            Controls.Add(_calendar);
            Controls.Add(_contacts);
            Controls.Add(edit);
            Controls.Add(contact);
            Controls.Add(_ribbon);

            _host.Outlook.Explorer.SelectionChange += RefreshRibbon;
            Shown += (s, e) => RefreshAll();
            FormClosed += (s, e) => _host.AddIn.OnShutdown();
        }

        private static Button Button(string text, EventHandler click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }

        private static Label Label(string text)
        {
            return new Label { Text = text, AutoSize = true, Margin = new Padding(3, 8, 0, 0) };
        }

        private void RefreshAll()
        {
            _calendar.Items.Clear();
            // As Outlook's calendar shows them: each occurrence of a series, sorted by start.
            var items = _host.Outlook.Calendar.Items;
            items.Sort("[Start]");
            items.IncludeRecurrences = true;
            foreach (var item in items.Restrict("[Start] < '" + DateTime.Today.AddDays(DaysAhead).ToString("g") + "'").OfType<OutlookInterop.AppointmentItem>())
                _calendar.Items.Add(new ListViewItem(new[] { item.Subject, item.Start.ToString("g"), item.End.ToString("g") }) { Tag = item });
            _contacts.Items.Clear();
            foreach (var item in _host.Outlook.Contacts.Contents.OfType<OutlookInterop.ContactItem>())
                _contacts.Items.Add(new ListViewItem(new[] { item.FirstName + " " + item.LastName, item.Email1Address }) { Tag = item });
            // The lists are made anew with nothing selected; selecting raises SelectionChange.
            _host.Outlook.Explorer.Select();
        }

        /// <summary>A button per ribbon control, shown when its getVisible callback says so.</summary>
        private void RefreshRibbon()
        {
            _ribbon.Controls.Clear();
            foreach (var button in _host.RibbonButtons())
            {
                string id = (string)button.Attribute("id"), onAction = (string)button.Attribute("onAction");
                // Outlook shows a context menu only for a selected item of its kind.
                if (button.Parent.Name.LocalName == "contextMenu" && !ShowsMenu((string)button.Parent.Attribute("idMso"))) continue;
                var visible = (string)button.Attribute("getVisible");
                if (visible != null && !Call<bool>(visible, id)) continue;
                var getLabel = (string)button.Attribute("getLabel");
                var label = getLabel != null ? Call<string>(getLabel, id) : (string)button.Attribute("label");
                _ribbon.Controls.Add(Button(label ?? id, (s, e) => Call<object>(onAction, id)));
            }
        }

        private bool ShowsMenu(string menu)
        {
            var selection = _host.Outlook.Explorer.Selection;
            if (selection.Count == 0) return false;
            return menu == "ContextMenuContactItem" ? selection[1] is OutlookInterop.ContactItem : selection[1] is OutlookInterop.AppointmentItem;
        }

        private T Call<T>(string callback, string id)
        {
            try
            {
                return (T)_host.Invoke(callback, id);
            }
            catch (TargetInvocationException ex)
            {
                Console.Error.WriteLine(callback + ": " + ex.InnerException);
                return default(T);
            }
        }

        private OutlookInterop.AppointmentItem Selected => _calendar.SelectedItems.Count == 0 ? null : (OutlookInterop.AppointmentItem)_calendar.SelectedItems[0].Tag;

        private void AddItem(object sender, EventArgs e)
        {
            var item = (OutlookInterop.AppointmentItem)_host.Outlook.CreateItem(OutlookInterop.OlItemType.olAppointmentItem);
            Fill(item);
            RefreshAll();
        }

        private void ChangeItem(object sender, EventArgs e)
        {
            if (Selected == null) return;
            Fill(Selected);
            RefreshAll();
        }

        private void Fill(OutlookInterop.AppointmentItem item)
        {
            item.Subject = _subject.Text;
            item.Start = _start.Value;
            item.End = _start.Value.AddMinutes((double)_minutes.Value);
            item.Save();
        }

        private OutlookInterop.ContactItem SelectedContact => _contacts.SelectedItems.Count == 0 ? null : (OutlookInterop.ContactItem)_contacts.SelectedItems[0].Tag;

        /// <summary>Selects the contact in the explorer, so its context menu shows, and fills the fields with its values.</summary>
        private void SelectContact()
        {
            var contact = SelectedContact;
            _host.Outlook.Explorer.Select(contact == null ? new object[0] : new object[] { contact });
            if (contact == null) return;
            _firstName.Text = contact.FirstName;
            _lastName.Text = contact.LastName;
            _email.Text = contact.Email1Address;
            _businessPhone.Text = contact.BusinessTelephoneNumber;
            _mobilePhone.Text = contact.MobileTelephoneNumber;
        }

        /// <summary>Sets the fields' values on the selected contact and saves it, which raises the contacts' ItemChange.</summary>
        private void SaveContact(object sender, EventArgs e)
        {
            var contact = SelectedContact;
            if (contact == null) return;
            contact.FirstName = _firstName.Text;
            contact.LastName = _lastName.Text;
            contact.Email1Address = _email.Text;
            contact.BusinessTelephoneNumber = _businessPhone.Text;
            contact.MobileTelephoneNumber = _mobilePhone.Text;
            contact.Save();
            RefreshAll();
        }

        private void DeleteItem(object sender, EventArgs e)
        {
            Selected?.Delete();
            RefreshAll();
        }

        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            // Outlook goes on when an add-in's window throws.
            Application.ThreadException += (s, e) => Console.Error.WriteLine(e.Exception);
            // Outlook's window exists before it loads its add-ins: the UI thread builds the first
            // control, so that the add-in's background work completes on this thread.
            var host = new OutlookHost();
            var window = new HostWindow(host);
            host.Start();
            Application.Run(window);
        }
    }
}
