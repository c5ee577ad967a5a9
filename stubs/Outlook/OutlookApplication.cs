// Stands in for Outlook itself: the Application the add-in is handed, its Session (NameSpace)
// with the default folders, and the Explorer window with its current folder and view and the
// items selected in it. Everything lives in memory; written from the add-in's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

namespace Outlook.StandIn
{
    /// <summary>
    /// An Outlook session in memory: a Calendar, Contacts and Deleted Items folder and one
    /// explorer showing the calendar.
    /// </summary>
    public class OutlookApplication : Application
    {
        private readonly object _syncRoot = new object();
        private readonly OutlookNameSpace _session;
        private readonly OutlookExplorer _explorer;
        private int _lastEntryId;

        public OutlookApplication()
        {
            _session = new OutlookNameSpace(this);
            _explorer = new OutlookExplorer(this, _session.Calendar);
        }

        /// <summary>Guards the folders' contents; item events are raised outside it.</summary>
        internal object SyncRoot
        {
            get { return _syncRoot; }
        }

        public NameSpace Session
        {
            get { return _session; }
        }

        public OutlookFolder Calendar
        {
            get { return _session.Calendar; }
        }

        public OutlookFolder Contacts
        {
            get { return _session.Contacts; }
        }

        public OutlookFolder DeletedItems
        {
            get { return _session.DeletedItems; }
        }

        public OutlookExplorer Explorer
        {
            get { return _explorer; }
        }

        public Explorer ActiveExplorer()
        {
            return _explorer;
        }

        /// <summary>
        /// A new, unsaved item in no folder; its first Save puts it into the default folder of
        /// its type.
        /// </summary>
        public object CreateItem(OlItemType ItemType)
        {
            switch (ItemType)
            {
                case OlItemType.olAppointmentItem:
                    return new OutlookAppointmentItem(this, null);
                case OlItemType.olContactItem:
                    return new OutlookContactItem(this, null);
                default:
                    throw new COMException("Outlook stand-in: items of type " + ItemType + " are not kept.");
            }
        }

        /// <summary>
        /// A new entry id: a long hex string like Outlook's, holding the store's random part so
        /// that ids of one session never meet those of an earlier one.
        /// </summary>
        internal string NewEntryId()
        {
            var number = System.Threading.Interlocked.Increment(ref _lastEntryId);
            return "00000000" + _session.StoreId.Substring(44) + "0700" + number.ToString("X8");
        }

        internal OutlookFolder DefaultFolderFor(OlItemType itemType)
        {
            return itemType == OlItemType.olContactItem ? _session.Contacts : _session.Calendar;
        }
    }

    /// <summary>
    /// The MAPI session: the default folders and the lookup of items by entry id.
    /// </summary>
    public class OutlookNameSpace : NameSpace
    {
        private readonly OutlookApplication _application;

        internal OutlookNameSpace(OutlookApplication application)
        {
            _application = application;
            StoreId = "0000000038A1BB1005E5101AA1BB08002B2A56C20000" + Guid.NewGuid().ToString("N").ToUpperInvariant();
            Calendar = new OutlookFolder(application, null, "Calendar", OlItemType.olAppointmentItem);
            Contacts = new OutlookFolder(application, null, "Contacts", OlItemType.olContactItem);
            DeletedItems = new OutlookFolder(application, null, "Deleted Items", OlItemType.olMailItem);
        }

        /// <summary>The entry id of the one store, as PR_STORE_ENTRYID gives it.</summary>
        internal string StoreId { get; private set; }

        internal OutlookFolder Calendar { get; private set; }

        internal OutlookFolder Contacts { get; private set; }

        internal OutlookFolder DeletedItems { get; private set; }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            switch (FolderType)
            {
                case OlDefaultFolders.olFolderCalendar:
                    return Calendar;
                case OlDefaultFolders.olFolderContacts:
                    return Contacts;
                case OlDefaultFolders.olFolderDeletedItems:
                    return DeletedItems;
                default:
                    throw new COMException("Outlook stand-in: the folder " + FolderType + " is not kept.");
            }
        }

        /// <summary>
        /// Finds the item with the entry id in any folder, as Outlook does; an unknown id, or a
        /// store id of another store, raises a COM error.
        /// </summary>
        public object GetItemFromID(string EntryIDItem, object EntryIDStore)
        {
            var storeId = EntryIDStore as string;
            if (!string.IsNullOrEmpty(storeId) && !string.Equals(storeId, StoreId, StringComparison.OrdinalIgnoreCase))
                throw new COMException("The operation failed. The store could not be found.", unchecked((int)0x8004010F));

            foreach (var folder in new[] { Calendar, Contacts, DeletedItems })
            {
                var item = folder.FindByEntryId(EntryIDItem);
                if (item != null) return item;
            }
            throw new COMException("The operation failed. An object could not be found.", unchecked((int)0x8004010F));
        }
    }

    /// <summary>
    /// The main window: the folder it shows, its view and the items selected in it.
    /// </summary>
    public class OutlookExplorer : Explorer
    {
        private readonly OutlookApplication _application;
        private OutlookFolder _currentFolder;
        private OutlookSelection _selection = new OutlookSelection(new object[0]);
        private readonly OutlookCalendarView _calendarView = new OutlookCalendarView();

        internal OutlookExplorer(OutlookApplication application, OutlookFolder folder)
        {
            _application = application;
            _currentFolder = folder;
        }

        public event ExplorerEvents_10_FolderSwitchEventHandler FolderSwitch;

        public event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;

        /// <summary>Raised when the add-in brings the explorer window to the front.</summary>
        public event EventHandler Activated;

        public NameSpace Session
        {
            get { return _application.Session; }
        }

        /// <summary>The folder the explorer shows.</summary>
        public OutlookFolder CurrentFolder
        {
            get { return _currentFolder; }
        }

        /// <summary>
        /// The calendar view for a calendar folder, else a table view named after the folder.
        /// </summary>
        public object CurrentView
        {
            get
            {
                if (_currentFolder.DefaultItemType == OlItemType.olAppointmentItem)
                    return _calendarView;
                return new OutlookView(_currentFolder.Name, OlViewType.olTableView);
            }
        }

        /// <summary>The selected items, as Outlook hands them to a ribbon button as its context.</summary>
        public Selection Selection
        {
            get { return _selection; }
        }

        public void Activate()
        {
            Activated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Shows another folder and raises FolderSwitch; the selection is emptied.</summary>
        public void ShowFolder(OutlookFolder folder)
        {
            _currentFolder = folder;
            FolderSwitch?.Invoke();
            Select();
        }

        /// <summary>Selects the given items (none empties the selection) and raises SelectionChange.</summary>
        public void Select(params object[] items)
        {
            _selection = new OutlookSelection(items);
            SelectionChange?.Invoke();
        }

        /// <summary>Sets the time slot selected in the calendar view.</summary>
        public void SelectTime(DateTime start)
        {
            _calendarView.SelectedStartTime = start;
        }
    }

    /// <summary>
    /// The items selected in the explorer, a snapshot taken when the selection changed.
    /// </summary>
    public class OutlookSelection : Selection
    {
        private readonly List<object> _items;

        internal OutlookSelection(IEnumerable<object> items)
        {
            _items = items.ToList();
        }

        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>The item at a 1-based position.</summary>
        public dynamic this[object Index]
        {
            get
            {
                var position = Convert.ToInt32(Index);
                if (position < 1 || position > _items.Count)
                    throw new COMException("Array index out of bounds.", unchecked((int)0x8002000B));
                return _items[position - 1];
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    /// <summary>A view that is no calendar view.</summary>
    public class OutlookView : View
    {
        internal OutlookView(string name, OlViewType viewType)
        {
            Name = name;
            ViewType = viewType;
        }

        public string Name { get; set; }

        public OlViewType ViewType { get; private set; }
    }

    /// <summary>The calendar view; the explorer sets the selected time slot.</summary>
    public class OutlookCalendarView : View, CalendarView
    {
        internal OutlookCalendarView()
        {
            Name = "Calendar";
            SelectedStartTime = DateTime.Today.AddHours(8);
        }

        public string Name { get; set; }

        public OlViewType ViewType
        {
            get { return OlViewType.olCalendarView; }
        }

        public DateTime SelectedStartTime { get; internal set; }
    }
}
