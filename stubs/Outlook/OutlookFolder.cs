// Stands in for Outlook's folders: a folder with its items and sub-folders, the Items
// collection (Add, Restrict, Sort, IncludeRecurrences and the ItemAdd/ItemChange events), the
// folder's BeforeItemMove event, and the Table a folder gives with GetTable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

namespace Outlook.StandIn
{
    /// <summary>
    /// A folder holding items of one type. Deleted items move to Deleted Items, and from there
    /// they are gone.
    /// </summary>
    public class OutlookFolder : Folder
    {
        private readonly OutlookApplication _application;
        private readonly List<OutlookItem> _contents = new List<OutlookItem>();
        private readonly List<OutlookItems> _listeners = new List<OutlookItems>();
        private readonly OutlookFolders _folders;

        internal OutlookFolder(OutlookApplication application, OutlookFolder parent, string name, OlItemType defaultItemType)
        {
            _application = application;
            Parent = parent;
            Name = name;
            DefaultItemType = defaultItemType;
            _folders = new OutlookFolders(application, this);
        }

        public event MAPIFolderEvents_12_BeforeItemMoveEventHandler BeforeItemMove;

        public OutlookFolder Parent { get; private set; }

        public string Name { get; set; }

        public OlItemType DefaultItemType { get; private set; }

        public Application Application
        {
            get { return _application; }
        }

        /// <summary>A new collection of the folder's items each time, as Outlook gives.</summary>
        public Items Items
        {
            get { return new OutlookItems(_application, this, null, null, false, false); }
        }

        public Folders Folders
        {
            get { return _folders; }
        }

        /// <summary>The items stored in the folder now (series masters, not occurrences).</summary>
        public IList<OutlookItem> Contents
        {
            get
            {
                lock (_application.SyncRoot)
                {
                    return _contents.ToList();
                }
            }
        }

        /// <summary>
        /// A table of the folder's items, optionally restricted by a filter such as
        /// "[Subject] = 'x'".
        /// </summary>
        public Table GetTable(object Filter, object TableContents)
        {
            var filter = Filter as string;
            var parsed = string.IsNullOrEmpty(filter) ? null : ItemFilter.Parse(filter);
            return new OutlookTable(_application, Contents.Where(x => parsed == null || parsed.Matches(x)).ToList());
        }

        internal bool IsDeletedItems
        {
            get { return ReferenceEquals(this, _application.DeletedItems); }
        }

        /// <summary>The stored item with the entry id, here or in a sub-folder, or null.</summary>
        internal OutlookItem FindByEntryId(string entryId)
        {
            if (string.IsNullOrEmpty(entryId)) return null;
            lock (_application.SyncRoot)
            {
                var item = _contents.FirstOrDefault(x => string.Equals(x.EntryID, entryId, StringComparison.OrdinalIgnoreCase));
                if (item != null) return item;
            }
            return _folders.All.Select(x => x.FindByEntryId(entryId)).FirstOrDefault(x => x != null);
        }

        internal void Store(OutlookItem item)
        {
            lock (_application.SyncRoot)
            {
                _contents.Add(item);
            }
        }

        internal void Unstore(OutlookItem item)
        {
            lock (_application.SyncRoot)
            {
                _contents.Remove(item);
            }
        }

        internal void Listen(OutlookItems items)
        {
            lock (_application.SyncRoot)
            {
                if (!_listeners.Contains(items)) _listeners.Add(items);
            }
        }

        internal void StopListening(OutlookItems items)
        {
            lock (_application.SyncRoot)
            {
                _listeners.Remove(items);
            }
        }

        internal void RaiseItemAdd(OutlookItem item)
        {
            foreach (var listener in ListenersSnapshot())
                listener.OnItemAdd(item);
        }

        internal void RaiseItemChange(OutlookItem item)
        {
            foreach (var listener in ListenersSnapshot())
                listener.OnItemChange(item);
        }

        internal void RaiseBeforeItemMove(OutlookItem item, OutlookFolder moveTo, ref bool cancel)
        {
            BeforeItemMove?.Invoke(item, moveTo, ref cancel);
        }

        private List<OutlookItems> ListenersSnapshot()
        {
            lock (_application.SyncRoot)
            {
                return _listeners.ToList();
            }
        }
    }

    /// <summary>The sub-folders of a folder, found by name or 1-based position.</summary>
    public class OutlookFolders : Folders
    {
        private readonly OutlookApplication _application;
        private readonly OutlookFolder _parent;
        private readonly List<OutlookFolder> _folders = new List<OutlookFolder>();

        internal OutlookFolders(OutlookApplication application, OutlookFolder parent)
        {
            _application = application;
            _parent = parent;
        }

        internal IList<OutlookFolder> All
        {
            get
            {
                lock (_application.SyncRoot)
                {
                    return _folders.ToList();
                }
            }
        }

        public MAPIFolder this[object Index]
        {
            get
            {
                var all = All;
                var name = Index as string;
                var folder = name != null
                    ? all.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase))
                    : all.ElementAtOrDefault(Convert.ToInt32(Index) - 1);
                if (folder == null)
                    throw new COMException("The attempted operation failed. An object could not be found.", unchecked((int)0x8004010F));
                return folder;
            }
        }

        /// <summary>
        /// Adds a sub-folder, such as a named calendar under the calendar. Type is an
        /// OlDefaultFolders value; left out, the folder holds the parent's item type. A name
        /// already taken raises a COM error.
        /// </summary>
        public MAPIFolder Add(string Name, object Type = null)
        {
            var itemType = _parent.DefaultItemType;
            if (Type != null && !(Type is Missing))
            {
                var folderType = (OlDefaultFolders)Convert.ToInt32(Type);
                itemType = folderType == OlDefaultFolders.olFolderContacts ? OlItemType.olContactItem
                    : folderType == OlDefaultFolders.olFolderCalendar ? OlItemType.olAppointmentItem
                    : OlItemType.olMailItem;
            }
            lock (_application.SyncRoot)
            {
                if (_folders.Any(x => string.Equals(x.Name, Name, StringComparison.OrdinalIgnoreCase)))
                    throw new COMException("Cannot create the folder. A folder with the name " + Name + " already exists.");
                var folder = new OutlookFolder(_application, _parent, Name, itemType);
                _folders.Add(folder);
                return folder;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return All.GetEnumerator();
        }
    }

    /// <summary>
    /// A collection of a folder's items. Restrict gives a narrower collection; with
    /// IncludeRecurrences set on a collection sorted by [Start], a series lists its occurrences
    /// in place of its master, as in Outlook. Enumerating reads the folder as it is then.
    /// </summary>
    public class OutlookItems : Items
    {
        /// <summary>How far an endless series is listed when the filter sets no upper bound on Start or End.</summary>
        private const int EndlessSeriesYears = 5;

        private readonly OutlookApplication _application;
        private readonly OutlookFolder _folder;
        private readonly ItemFilter _filter;
        private string _sortProperty;
        private bool _descending;
        private ItemsEvents_ItemAddEventHandler _itemAdd;
        private ItemsEvents_ItemChangeEventHandler _itemChange;

        internal OutlookItems(OutlookApplication application, OutlookFolder folder, ItemFilter filter, string sortProperty, bool descending, bool includeRecurrences)
        {
            _application = application;
            _folder = folder;
            _filter = filter;
            _sortProperty = sortProperty;
            _descending = descending;
            IncludeRecurrences = includeRecurrences;
        }

        public event ItemsEvents_ItemAddEventHandler ItemAdd
        {
            add
            {
                _itemAdd += value;
                _folder.Listen(this);
            }
            remove
            {
                _itemAdd -= value;
                if (_itemAdd == null && _itemChange == null) _folder.StopListening(this);
            }
        }

        public event ItemsEvents_ItemChangeEventHandler ItemChange
        {
            add
            {
                _itemChange += value;
                _folder.Listen(this);
            }
            remove
            {
                _itemChange -= value;
                if (_itemAdd == null && _itemChange == null) _folder.StopListening(this);
            }
        }

        public bool IncludeRecurrences { get; set; }

        /// <summary>
        /// A new item of the given type (the folder's type when left out) that goes into this
        /// folder on its first Save.
        /// </summary>
        public object Add(object Type)
        {
            var itemType = Type == null || Type is Missing ? _folder.DefaultItemType : (OlItemType)Convert.ToInt32(Type);
            switch (itemType)
            {
                case OlItemType.olAppointmentItem:
                    return new OutlookAppointmentItem(_application, _folder);
                case OlItemType.olContactItem:
                    return new OutlookContactItem(_application, _folder);
                default:
                    throw new COMException("Outlook stand-in: items of type " + itemType + " are not kept.");
            }
        }

        public Items Restrict(string Filter)
        {
            var filter = ItemFilter.Parse(Filter);
            return new OutlookItems(_application, _folder, _filter == null ? filter : ItemFilter.And(_filter, filter), _sortProperty, _descending, IncludeRecurrences);
        }

        public void Sort(string Property, object Descending)
        {
            _sortProperty = Property.Trim().TrimStart('[').TrimEnd(']');
            _descending = Descending is bool && (bool)Descending;
        }

        public IEnumerator GetEnumerator()
        {
            return List().GetEnumerator();
        }

        internal void OnItemAdd(OutlookItem item)
        {
            if (Includes(item))
                _itemAdd?.Invoke(item);
        }

        internal void OnItemChange(OutlookItem item)
        {
            if (Includes(item))
                _itemChange?.Invoke(item);
        }

        /// <summary>A restricted collection raises events only for the items its filter takes.</summary>
        private bool Includes(OutlookItem item)
        {
            try
            {
                return _filter == null || _filter.Matches(item);
            }
            catch (COMException)
            {
                return false;
            }
        }

        private List<OutlookItem> List()
        {
            var expand = IncludeRecurrences && !_descending && string.Equals(_sortProperty, "Start", StringComparison.OrdinalIgnoreCase);
            var until = _filter?.UpperBound() ?? DateTime.Today.AddYears(EndlessSeriesYears);

            var items = new List<OutlookItem>();
            lock (_application.SyncRoot)
            {
                foreach (var item in _folder.Contents)
                {
                    var appointment = item as OutlookAppointmentItem;
                    if (expand && appointment != null && appointment.RecurrenceState == OlRecurrenceState.olApptMaster)
                        items.AddRange(appointment.Occurrences(until));
                    else
                        items.Add(item);
                }
            }

            var result = items.Where(x => _filter == null || _filter.Matches(x)).ToList();
            if (_sortProperty == null) return result;

            var sorted = _descending
                ? result.OrderByDescending(x => x.GetField(_sortProperty), FieldComparer.Instance)
                : result.OrderBy(x => x.GetField(_sortProperty), FieldComparer.Instance);
            return sorted.ToList();
        }
    }

    /// <summary>
    /// A table of items read row by row. It starts with Outlook's default columns; Columns.Add
    /// adds more.
    /// </summary>
    public class OutlookTable : Table
    {
        internal const string StoreEntryIdColumn = "http://schemas.microsoft.com/mapi/proptag/0x0FFB0102";
        internal const string EntryIdColumn = "http://schemas.microsoft.com/mapi/proptag/0x0FFF0102";

        private readonly OutlookApplication _application;
        private readonly List<OutlookItem> _rows;
        private readonly OutlookColumns _columns = new OutlookColumns();
        private int _next;

        internal OutlookTable(OutlookApplication application, List<OutlookItem> rows)
        {
            _application = application;
            _rows = rows;
        }

        public Columns Columns
        {
            get { return _columns; }
        }

        /// <summary>The next row, or null past the last one.</summary>
        public Row GetNextRow()
        {
            if (_next >= _rows.Count) return null;
            return new OutlookRow(_application, _columns, _rows[_next++]);
        }
    }

    /// <summary>The columns of a table, by name.</summary>
    public class OutlookColumns : Columns
    {
        private readonly List<OutlookColumn> _columns = new[] { "EntryID", "Subject", "CreationTime", "LastModificationTime", "MessageClass" }
            .Select(x => new OutlookColumn(x)).ToList();

        internal IList<OutlookColumn> All
        {
            get { return _columns; }
        }

        public Column Add(string Name)
        {
            var column = _columns.FirstOrDefault(x => x.Name == Name);
            if (column != null) return column;
            column = new OutlookColumn(Name);
            _columns.Add(column);
            return column;
        }

        public IEnumerator GetEnumerator()
        {
            return _columns.GetEnumerator();
        }
    }

    public class OutlookColumn : Column
    {
        internal OutlookColumn(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>One item's row of a table.</summary>
    public class OutlookRow : Row
    {
        private readonly OutlookApplication _application;
        private readonly OutlookColumns _columns;
        private readonly OutlookItem _item;

        internal OutlookRow(OutlookApplication application, OutlookColumns columns, OutlookItem item)
        {
            _application = application;
            _columns = columns;
            _item = item;
        }

        /// <summary>
        /// The hex string of a binary column: the item's entry id or its store's entry id. Index
        /// is a column name or a 1-based column position.
        /// </summary>
        public string BinaryToString(object Index)
        {
            var name = Index as string;
            var column = name != null
                ? _columns.All.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase))
                : _columns.All.ElementAtOrDefault(Convert.ToInt32(Index) - 1);
            if (column == null)
                throw new COMException("The property \"" + Index + "\" is not in the table's columns.");

            if (string.Equals(column.Name, OutlookTable.StoreEntryIdColumn, StringComparison.OrdinalIgnoreCase))
                return ((OutlookNameSpace)_application.Session).StoreId;
            if (string.Equals(column.Name, "EntryID", StringComparison.OrdinalIgnoreCase)
                || string.Equals(column.Name, OutlookTable.EntryIdColumn, StringComparison.OrdinalIgnoreCase))
                return _item.EntryID;
            throw new COMException("The property \"" + column.Name + "\" is not a binary property.");
        }
    }
}
