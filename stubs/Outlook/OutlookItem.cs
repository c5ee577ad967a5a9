// Stands in for what Outlook's items share: the entry id given on first save, Save (ItemAdd or
// ItemChange on the folder), Delete (BeforeDelete and BeforeItemMove, each cancellable, then a
// move to Deleted Items), the user properties; and for the contact item itself.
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
    /// An item of a folder. A new item has an empty entry id and is in no folder's contents
    /// until it is saved.
    /// </summary>
    public abstract class OutlookItem
    {
        private string _entryId = "";

        internal OutlookItem(OutlookApplication application, OutlookFolder folder)
        {
            Application = application;
            Folder = folder;
            Properties = new OutlookUserProperties();
        }

        /// <summary>Raised by Delete; a handler that sets Cancel keeps the item.</summary>
        public event ItemEvents_10_BeforeDeleteEventHandler BeforeDelete;

        internal OutlookApplication Application { get; private set; }

        /// <summary>The folder the item is in, or goes into on its first Save.</summary>
        public OutlookFolder Folder { get; internal set; }

        public virtual string EntryID
        {
            get { return _entryId; }
        }

        public UserProperties UserProperties
        {
            get { return Properties; }
        }

        /// <summary>The item's properties as ItemProperties; only the added (custom) ones are kept.</summary>
        public ItemProperties ItemProperties
        {
            get { return Properties; }
        }

        internal OutlookUserProperties Properties { get; set; }

        internal abstract OlItemType ItemType { get; }

        /// <summary>
        /// Stores a new item in its folder (the default one for an item made by CreateItem) and
        /// raises ItemAdd there; for a stored item, raises ItemChange.
        /// </summary>
        public virtual void Save()
        {
            bool added;
            OutlookFolder folder;
            lock (Application.SyncRoot)
            {
                added = _entryId == "";
                if (added)
                {
                    Folder = Folder ?? Application.DefaultFolderFor(ItemType);
                    _entryId = Application.NewEntryId();
                    Folder.Store(this);
                }
                folder = Folder;
            }
            if (added)
                folder.RaiseItemAdd(this);
            else
                folder.RaiseItemChange(this);
        }

        /// <summary>
        /// Raises BeforeDelete on the item, then BeforeItemMove on its folder; unless one is
        /// cancelled the item moves to Deleted Items, or, from there, is gone.
        /// </summary>
        public virtual void Delete()
        {
            if (!RaiseBeforeDelete()) return;
            var folder = Folder;
            if (_entryId == "" || folder == null) return;

            var moveTo = folder.IsDeletedItems ? null : Application.DeletedItems;
            var cancel = false;
            folder.RaiseBeforeItemMove(this, moveTo, ref cancel);
            if (cancel) return;

            folder.Unstore(this);
            Folder = moveTo;
            if (moveTo == null) return;
            moveTo.Store(this);
            moveTo.RaiseItemAdd(this);
        }

        /// <summary>
        /// The value of a property as Restrict and Sort name it ("Start", "Subject", ...), else
        /// of a user property; a name the item does not know raises a COM error.
        /// </summary>
        internal object GetField(string name)
        {
            object value;
            if (string.Equals(name, "EntryID", StringComparison.OrdinalIgnoreCase)) return EntryID;
            if (TryGetField(name, out value)) return value;
            var property = Properties.Find(name);
            if (property != null) return property.Value;
            throw new COMException("The property \"" + name + "\" in the condition is not valid.");
        }

        internal abstract bool TryGetField(string name, out object value);

        /// <summary>Raises BeforeDelete; false when a handler cancelled.</summary>
        internal bool RaiseBeforeDelete()
        {
            var cancel = false;
            BeforeDelete?.Invoke(this, ref cancel);
            return !cancel;
        }
    }

    /// <summary>
    /// The custom properties of an item, reached as UserProperties or as ItemProperties.
    /// </summary>
    public class OutlookUserProperties : UserProperties, ItemProperties
    {
        private readonly List<OutlookUserProperty> _properties = new List<OutlookUserProperty>();

        /// <summary>The property with the name, or at a 1-based position; null for an unknown name.</summary>
        public UserProperty this[object Index]
        {
            get
            {
                var name = Index as string;
                if (name != null) return Find(name);
                var position = Convert.ToInt32(Index);
                if (position < 1 || position > _properties.Count)
                    throw new COMException("Array index out of bounds.", unchecked((int)0x8002000B));
                return _properties[position - 1];
            }
        }

        ItemProperty ItemProperties.this[object Index]
        {
            get { return (OutlookUserProperty)this[Index]; }
        }

        /// <summary>Adds a property with the type's empty value; a name already there is returned as it is.</summary>
        public UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields, object DisplayFormat)
        {
            var property = Find(Name);
            if (property != null) return property;
            property = new OutlookUserProperty(Name, Type);
            _properties.Add(property);
            return property;
        }

        ItemProperty ItemProperties.Add(string Name, OlUserPropertyType Type, object AddToFolderFields, object DisplayFormat)
        {
            return (OutlookUserProperty)Add(Name, Type, AddToFolderFields, DisplayFormat);
        }

        public IEnumerator GetEnumerator()
        {
            return _properties.GetEnumerator();
        }

        internal OutlookUserProperty Find(string name)
        {
            return _properties.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        internal OutlookUserProperties Copy()
        {
            var copy = new OutlookUserProperties();
            copy._properties.AddRange(_properties.Select(x => new OutlookUserProperty(x.Name, x.Type) { Value = x.Value }));
            return copy;
        }
    }

    public class OutlookUserProperty : UserProperty, ItemProperty
    {
        internal OutlookUserProperty(string name, OlUserPropertyType type)
        {
            Name = name;
            Type = type;
            switch (type)
            {
                case OlUserPropertyType.olText:
                    Value = "";
                    break;
                case OlUserPropertyType.olYesNo:
                    Value = false;
                    break;
                case OlUserPropertyType.olDateTime:
                    // Outlook's "None" date.
                    Value = new DateTime(4501, 1, 1);
                    break;
                case OlUserPropertyType.olInteger:
                    Value = 0;
                    break;
                default:
                    Value = 0.0;
                    break;
            }
        }

        public string Name { get; private set; }

        public OlUserPropertyType Type { get; private set; }

        public object Value { get; set; }
    }

    /// <summary>A contact of the Contacts folder.</summary>
    public class OutlookContactItem : OutlookItem, ContactItem
    {
        internal OutlookContactItem(OutlookApplication application, OutlookFolder folder)
            : base(application, folder)
        {
            FirstName = "";
            MiddleName = "";
            LastName = "";
            CompanyName = "";
            JobTitle = "";
            Email1Address = "";
            BusinessTelephoneNumber = "";
            MobileTelephoneNumber = "";
            BusinessAddress = "";
            BusinessAddressCity = "";
            BusinessAddressState = "";
            BusinessAddressPostalCode = "";
            HomeAddress = "";
            HomeAddressCity = "";
            HomeAddressState = "";
            HomeAddressPostalCode = "";
        }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public string CompanyName { get; set; }

        public string JobTitle { get; set; }

        public string Email1Address { get; set; }

        public string BusinessTelephoneNumber { get; set; }

        public string MobileTelephoneNumber { get; set; }

        public string BusinessAddress { get; set; }

        public string BusinessAddressCity { get; set; }

        public string BusinessAddressState { get; set; }

        public string BusinessAddressPostalCode { get; set; }

        public string HomeAddress { get; set; }

        public string HomeAddressCity { get; set; }

        public string HomeAddressState { get; set; }

        public string HomeAddressPostalCode { get; set; }

        internal override OlItemType ItemType
        {
            get { return OlItemType.olContactItem; }
        }

        internal override bool TryGetField(string name, out object value)
        {
            var property = GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            value = property != null && property.PropertyType == typeof(string) ? property.GetValue(this) : null;
            return property != null && property.PropertyType == typeof(string);
        }
    }
}
