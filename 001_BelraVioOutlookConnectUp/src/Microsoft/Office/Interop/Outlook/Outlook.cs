/*
 * Declares the Outlook object model that the code calls through COM: the application and its
 * session, explorers and views, folders and item collections, appointments and their recurrence,
 * contacts, tables and custom properties, and the enums and event delegates these use. The types
 * chain together: Application.Session gives a NameSpace, GetDefaultFolder gives a MAPIFolder, and
 * its Items collection yields AppointmentItem objects through Sort, Restrict or enumeration.
 * Several pairs share one GUID, such as _AppointmentItem and AppointmentItem; the plain name adds
 * the events, which arrive from an IDispatch source interface linked by ComEventInterface. Enum
 * values cross to Outlook as integers, so each must keep its number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// Local copies of Outlook interop types. Each GUID must match Outlook's own. They carry no
    /// TypeIdentifier: Mono has no type equivalence, and with it the compiler hides the types from
    /// every other assembly, so the stand-in Outlook could not implement them.
    /// </summary>
    [ComImport]
    [Guid("00063044-0000-0000-C000-000000000046")]
    public interface RecurrencePattern
    {
        /// <summary>
        /// Day of the month used by monthly and yearly patterns, for example 15 for the fifteenth.
        /// Each DispId is the dispatch id used when a member is called late-bound. InternalCall
        /// marks accessors that have no managed body: the runtime forwards each call to the COM
        /// object.
        /// </summary>
        [DispId(4096)]
        int DayOfMonth
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4096)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4096)]
            [param: In]
            set;
        }

        /// <summary>
        /// Bit mask of OlDaysOfWeek values for weekly and Nth patterns, combined with |. For
        /// example, olMonday | olWednesday | olFriday gives 2 + 8 + 32 = 42.
        /// </summary>
        [DispId(4097)]
        OlDaysOfWeek DayOfWeekMask
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4097)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4097)]
            [param: In]
            set;
        }

        /// <summary>
        /// Time of day at which each occurrence ends.
        /// </summary>
        [DispId(4108)]
        DateTime EndTime
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4108)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4108)]
            [param: In]
            set;
        }

        /// <summary>
        /// Which week of the month for olRecursMonthNth and olRecursYearNth patterns. For example,
        /// Instance 2 with olTuesday in DayOfWeekMask means the second Tuesday.
        /// </summary>
        [DispId(4099)]
        int Instance
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4099)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4099)]
            [param: In]
            set;
        }

        /// <summary>
        /// Number of pattern units between occurrences; with olRecursWeekly, 2 means every other
        /// week.
        /// </summary>
        [DispId(4100)]
        int Interval
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4100)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4100)]
            [param: In]
            set;
        }

        /// <summary>
        /// Month from 1 to 12 for yearly patterns, for example 3 for March.
        /// </summary>
        [DispId(4102)]
        int MonthOfYear
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4102)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4102)]
            [param: In]
            set;
        }

        /// <summary>
        /// True when the series repeats without an end date.
        /// </summary>
        [DispId(4107)]
        bool NoEndDate
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4107)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4107)]
            [param: In]
            set;
        }

        /// <summary>
        /// Date of the last occurrence of the series.
        /// </summary>
        [DispId(4098)]
        DateTime PatternEndDate
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4098)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4098)]
            [param: In]
            set;
        }

        /// <summary>
        /// Date of the first occurrence of the series.
        /// </summary>
        [DispId(4104)]
        DateTime PatternStartDate
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4104)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4104)]
            [param: In]
            set;
        }

        /// <summary>
        /// Kind of repetition. Set it before the fields that depend on it, such as DayOfWeekMask,
        /// Instance or DayOfMonth.
        /// </summary>
        [DispId(4103)]
        OlRecurrenceType RecurrenceType
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4103)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4103)]
            [param: In]
            set;
        }

        /// <summary>
        /// Time of day at which each occurrence starts.
        /// </summary>
        [DispId(4105)]
        DateTime StartTime
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4105)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4105)]
            [param: In]
            set;
        }

        /// <summary>
        /// Returns the occurrence that starts at StartDate, which must match both its date and its
        /// start time. Outlook raises a COM error when no occurrence starts then.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4111)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AppointmentItem GetOccurrence([In] DateTime StartDate);
    }

    /// <summary>
    /// Items currently selected in an explorer. Count gives how many there are, and the indexer
    /// takes a 1-based position.
    /// </summary>
    [ComImport]
    [Guid("00063087-0000-0000-C000-000000000046")]
    public interface Selection : IEnumerable
    {
        [DispId(80)] int Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(80)] get; }
        /// <summary>
        /// The result is dynamic, so member calls on it bind at run time through IDispatch. A
        /// member the item lacks fails only then, so test the item's type, for example against
        /// AppointmentItem, before using it.
        /// </summary>
        dynamic this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
    }

    /// <summary>
    /// Custom properties attached to one item, reached by name or by 1-based position.
    /// </summary>
    [ComImport]
    [Guid("0006303D-0000-0000-C000-000000000046")]
    public interface UserProperties : IEnumerable
    {
        [DispId(0)]
        UserProperty this[[In, MarshalAs(UnmanagedType.Struct)] object Index]
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        /// <summary>
        /// Creates a custom property of the given type on the item; it is stored only when the item
        /// is saved. The two optional arguments may be omitted, in which case a missing-argument
        /// value is sent. AddToFolderFields set to true also adds the property as a field of the
        /// folder.
        /// </summary>
        [DispId(102)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        UserProperty Add([In, MarshalAs(UnmanagedType.BStr)] string Name, [In] OlUserPropertyType Type, [Optional, MarshalAs(UnmanagedType.Struct), In] object AddToFolderFields, [Optional, MarshalAs(UnmanagedType.Struct), In] object DisplayFormat);
    }

    /// <summary>
    /// One custom property. Value is a VARIANT, so it comes back boxed, for example as a string for
    /// olText or a double for olNumber.
    /// </summary>
    [ComImport]
    [Guid("00063042-0000-0000-C000-000000000046")]
    [DefaultMember("Value")]
    public interface UserProperty
    {
        /// <summary>
        /// DispId 0 makes Value the default COM property; DefaultMember names it for reflection and
        /// late-bound callers.
        /// </summary>
        [DispId(0)]
        object Value
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
    }

    /// <summary>
    /// A folder in the store. Items holds its contents, Folders its subfolders, and DefaultItemType
    /// the kind of item it holds. Casting the same object to Folder exposes its events.
    /// </summary>
    [ComImport]
    [Guid("00063006-0000-0000-C000-000000000046")]
    public interface MAPIFolder
    {
        Items Items { [DispId(12544), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        Application Application { [DispId(61440), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// olAppointmentItem for a calendar folder, which lets code tell calendar folders apart
        /// from others.
        /// </summary>
        OlItemType DefaultItemType { [DispId(12550), MethodImpl(MethodImplOptions.InternalCall)] get; }
        Folders Folders { [DispId(8451), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// Display name of the folder; setting it renames the folder.
        /// </summary>
        string Name
        {
            [DispId(12289), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(12289), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Returns a Table of the folder's items, read row by row. Filter limits the rows in the
        /// same way as Restrict. Both arguments are optional.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(64285)]
        Table GetTable([In, Optional, MarshalAs(UnmanagedType.Struct)] object Filter, [Optional, In, MarshalAs(UnmanagedType.Struct)] object TableContents);
    }

    /// <summary>
    /// A folder view, with Name as its default member. When ViewType is olCalendarView, the same
    /// object can be cast to CalendarView.
    /// </summary>
    [ComImport]
    [Guid("00063095-0000-0000-C000-000000000046")]
    [DefaultMember("Name")]
    public interface View
    {
        string Name
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        OlViewType ViewType { [MethodImpl(MethodImplOptions.InternalCall), DispId(404)] get; }
    }

    /// <summary>
    /// All properties of an item, built-in and custom, reached by name or by 1-based position.
    /// </summary>
    [ComImport]
    [Guid("000630A8-0000-0000-C000-000000000046")]
    public interface ItemProperties : IEnumerable
    {
        [DispId(0)]
        ItemProperty this[[MarshalAs(UnmanagedType.Struct), In] object Index]
        {
            [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Adds a custom property, as UserProperties.Add does; it persists only after the item is
        /// saved.
        /// </summary>
        [DispId(102)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ItemProperty Add([MarshalAs(UnmanagedType.BStr), In] string Name, [In] OlUserPropertyType Type, [Optional, MarshalAs(UnmanagedType.Struct), In] object AddToFolderFields, [MarshalAs(UnmanagedType.Struct), In, Optional] object DisplayFormat);
    }

    /// <summary>
    /// Value holds the property's current value as a VARIANT, boxed on the managed side.
    /// </summary>
    [ComImport]
    [DefaultMember("Value")]
    [Guid("000630A7-0000-0000-C000-000000000046")]
    public interface ItemProperty
    {
        object Value
        {
            [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
            [param: MarshalAs(UnmanagedType.Struct)]
            [param: In]
            set;
        }
    }

    /// <summary>
    /// Members of the running Outlook application. Code works with Application, which shares this
    /// GUID, so a cast to either reaches the same COM interface.
    /// </summary>
    [ComImport]
    [Guid("00063001-0000-0000-C000-000000000046")]
    public interface _Application
    {
        /// <summary>
        /// The NameSpace through which default folders and items looked up by entry id are reached.
        /// </summary>
        NameSpace Session { [DispId(61451), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Returns null when Outlook has no explorer window open.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(273)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Explorer ActiveExplorer();

        /// <summary>
        /// The new item is not in any folder until it is saved; it then goes to the default folder
        /// of its type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(266)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object CreateItem([In] OlItemType ItemType);
    }

    /// <summary>
    /// The coclass interface: "new Application()" creates ApplicationClass, which only an
    /// installed Outlook can provide.
    /// </summary>
    [ComImport]
    [Guid("00063001-0000-0000-C000-000000000046")]
    [CoClass(typeof(ApplicationClass))]
    public interface Application : _Application
    {
    }

    /// <summary>
    /// A COM class whose GUID is the class id used for activation. Creating it throws a
    /// COMException when that class is not registered.
    /// </summary>
    [ComImport]
    [Guid("0006F03A-0000-0000-C000-000000000046")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ApplicationClass
    {
    }

    /// <summary>
    /// Session-level access to the user's store.
    /// </summary>
    [ComImport]
    [Guid("00063002-0000-0000-C000-000000000046")]
    public interface _NameSpace
    {
        /// <summary>
        /// Returns the user's default folder of the given kind, for example olFolderCalendar for
        /// the calendar.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8459)]
        [return: MarshalAs(UnmanagedType.Interface)]
        MAPIFolder GetDefaultFolder([In] OlDefaultFolders FolderType);

        /// <summary>
        /// EntryIDStore is optional; Outlook raises a COM error when no item has the given id.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8457)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetItemFromID([In, MarshalAs(UnmanagedType.BStr)] string EntryIDItem, [In, Optional, MarshalAs(UnmanagedType.Struct)] object EntryIDStore);
    }

    /// <summary>
    /// The type code works with; it shares its GUID with _NameSpace, so both casts reach the same
    /// interface.
    /// </summary>
    [ComImport]
    [Guid("00063002-0000-0000-C000-000000000046")]
    public interface NameSpace : _NameSpace
    {
    }

    /// <summary>
    /// Members of a window that shows a folder.
    /// </summary>
    [ComImport]
    [Guid("00063003-0000-0000-C000-000000000046")]
    public interface _Explorer
    {
        NameSpace Session { [DispId(61451), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// Returned as a plain object. Cast it to View, and to CalendarView when its ViewType is
        /// olCalendarView, to read SelectedStartTime.
        /// </summary>
        object CurrentView { [DispId(8704), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Struct)] get; }

        /// <summary>
        /// Brings this explorer window to the front.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8467)]
        void Activate();
    }

    /// <summary>
    /// Source interface that Outlook calls when explorer events occur. InterfaceIsIDispatch means
    /// each call arrives through IDispatch::Invoke and is matched to a method by its DispId.
    /// </summary>
    [ComImport]
    [Guid("0006304F-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ExplorerEvents_10
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(61442)]
        void FolderSwitch();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(61447)]
        void SelectionChange();
    }

    /// <summary>
    /// ComEventInterface ties these .NET events to the source interface, so subscribing with += on
    /// an Explorer connects a sink that raises them.
    /// </summary>
    [ComEventInterface(typeof(ExplorerEvents_10), typeof(ExplorerEvents_10))]
    public interface ExplorerEvents_10_Event
    {
        /// <summary>
        /// Raised after the explorer shows another folder.
        /// </summary>
        event ExplorerEvents_10_FolderSwitchEventHandler FolderSwitch;

        /// <summary>
        /// Raised when the user selects other items in the explorer.
        /// </summary>
        event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;
    }

    /// <summary>
    /// An explorer's members together with its events. Keep a reference to the Explorer for as long
    /// as its events are wanted, because the event connection lives on that wrapper.
    /// </summary>
    [ComImport]
    [Guid("00063003-0000-0000-C000-000000000046")]
    public interface Explorer : _Explorer, ExplorerEvents_10_Event
    {
    }

    /// <summary>
    /// An item's editing window. It declares no members, so it serves only as a type to hold, pass
    /// or cast to; a cast asks the COM object for this interface.
    /// </summary>
    [ComImport]
    [Guid("00063005-0000-0000-C000-000000000046")]
    public interface Inspector
    {
    }

    /// <summary>
    /// Calendar-specific members of a view, reached by casting a View whose ViewType is
    /// olCalendarView.
    /// </summary>
    [ComImport]
    [Guid("000630F0-0000-0000-C000-000000000046")]
    public interface _CalendarView
    {
        /// <summary>
        /// Start of the time slot the user has selected in the calendar.
        /// </summary>
        DateTime SelectedStartTime { [DispId(64428), MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    [ComImport]
    [Guid("000630F0-0000-0000-C000-000000000046")]
    public interface CalendarView : _CalendarView
    {
    }

    /// <summary>
    /// Source interface for folder events, called through IDispatch and matched by DispId.
    /// </summary>
    [ComImport]
    [Guid("000630F7-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface MAPIFolderEvents_12
    {
        /// <summary>
        /// Raised before an item leaves the folder. MoveTo is the target folder, and is null when
        /// the item is deleted outright. Setting Cancel to true keeps the item where it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(64706)]
        void BeforeItemMove([In, MarshalAs(UnmanagedType.IDispatch)] object Item, [In, MarshalAs(UnmanagedType.Interface)] MAPIFolder MoveTo, [In, Out] ref bool Cancel);
    }

    /// <summary>
    /// Links BeforeItemMove to the source interface above; subscribe through a Folder cast of the
    /// folder.
    /// </summary>
    [ComEventInterface(typeof(MAPIFolderEvents_12), typeof(MAPIFolderEvents_12))]
    public interface MAPIFolderEvents_12_Event
    {
        event MAPIFolderEvents_12_BeforeItemMoveEventHandler BeforeItemMove;
    }

    /// <summary>
    /// The coclass interface of a folder: a MAPIFolder that also raises the folder events.
    /// </summary>
    [ComImport]
    [Guid("00063006-0000-0000-C000-000000000046")]
    public interface Folder : MAPIFolder, MAPIFolderEvents_12_Event
    {
    }

    /// <summary>
    /// Members of a folder's subfolder collection; code works with Folders, which shares this GUID.
    /// </summary>
    [ComImport]
    [Guid("00063040-0000-0000-C000-000000000046")]
    public interface _Folders : IEnumerable
    {
        /// <summary>
        /// Accepts a folder name or a 1-based position. Outlook raises a COM error when no folder
        /// has the name.
        /// </summary>
        MAPIFolder this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(81)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport]
    [Guid("00063040-0000-0000-C000-000000000046")]
    public interface Folders : _Folders
    {
    }

    /// <summary>
    /// Members of a folder's item collection; code works with Items, which adds the ItemAdd and
    /// ItemChange events.
    /// </summary>
    [ComImport]
    [Guid("00063041-0000-0000-C000-000000000046")]
    public interface _Items : IEnumerable
    {
        /// <summary>
        /// When true, a restricted or enumerated collection lists each occurrence of a series in
        /// place of its master. Outlook honours it only on a collection sorted by [Start].
        /// </summary>
        [DispId(206)]
        bool IncludeRecurrences
        {
            // Set it after Sort("[Start]") and before Restrict, since Restrict builds its result
            // using the setting in force at that moment.
            [MethodImpl(MethodImplOptions.InternalCall), DispId(206)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(206)]
            [param: In]
            set;
        }

        /// <summary>
        /// Creates a new item in this folder, of the folder's default item type when Type is
        /// omitted. The item is stored only once it is saved.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(95)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Add([In, Optional, MarshalAs(UnmanagedType.Struct)] object Type);

        /// <summary>
        /// Returns a new collection holding the items that match the filter, for example
        /// "[Start] >= '12/14/2015 10:00 AM'".
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(100)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Items Restrict([In, MarshalAs(UnmanagedType.BStr)] string Filter);

        /// <summary>
        /// Property is a bracketed property name such as "[Start]".
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(97)]
        void Sort([In, MarshalAs(UnmanagedType.BStr)] string Property, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Descending);
    }

    /// <summary>
    /// Source interface for item collection events, called through IDispatch and matched by DispId.
    /// </summary>
    [ComImport]
    [Guid("00063077-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ItemsEvents
    {
        /// <summary>
        /// Item arrives as a plain object, and in a calendar folder it need not be an appointment,
        /// so check its type before casting.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(61441)]
        void ItemAdd([In, MarshalAs(UnmanagedType.IDispatch)] object Item);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(61442)]
        void ItemChange([In, MarshalAs(UnmanagedType.IDispatch)] object Item);
    }

    [ComEventInterface(typeof(ItemsEvents), typeof(ItemsEvents))]
    public interface ItemsEvents_Event
    {
        /// <summary>
        /// Raised when an item is added to the folder, by the user or by code.
        /// </summary>
        event ItemsEvents_ItemAddEventHandler ItemAdd;

        /// <summary>
        /// Raised when an item of the folder is saved with changes.
        /// </summary>
        event ItemsEvents_ItemChangeEventHandler ItemChange;
    }

    /// <summary>
    /// Keep a reference to the collection for as long as its events are wanted: once the
    /// collection is released, Outlook raises no more events through it.
    /// </summary>
    [ComImport]
    [Guid("00063041-0000-0000-C000-000000000046")]
    public interface Items : _Items, ItemsEvents_Event
    {
    }

    /// <summary>
    /// Source interface for events of a single item, called through IDispatch.
    /// </summary>
    [ComImport]
    [Guid("0006302B-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ItemEvents_10
    {
        /// <summary>
        /// Setting Cancel to true stops the deletion; the ref parameter carries the handler's value
        /// back to Outlook.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(64117)]
        void BeforeDelete([In, MarshalAs(UnmanagedType.IDispatch)] object Item, [In, Out] ref bool Cancel);
    }

    /// <summary>
    /// Links BeforeDelete to the source interface above, for AppointmentItem and ContactItem
    /// objects.
    /// </summary>
    [ComEventInterface(typeof(ItemEvents_10), typeof(ItemEvents_10))]
    public interface ItemEvents_10_Event
    {
        event ItemEvents_10_BeforeDeleteEventHandler BeforeDelete;
    }

    /// <summary>
    /// Members of one calendar item. Property changes stay on the object until Save writes them to
    /// the store.
    /// </summary>
    [ComImport]
    [Guid("00063033-0000-0000-C000-000000000046")]
    public interface _AppointmentItem
    {
        /// <summary>
        /// Plain-text notes of the appointment.
        /// </summary>
        string Body
        {
            [DispId(37120), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(37120), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// How the appointment's time shows to others, for example olBusy or olTentative.
        /// </summary>
        OlBusyStatus BusyStatus
        {
            [DispId(33285), MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(33285), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        /// <summary>
        /// Category names separated by the list separator, for example "Red, Blue".
        /// </summary>
        string Categories
        {
            [DispId(36865), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(36865), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// End of the appointment in local time.
        /// </summary>
        DateTime End
        {
            [DispId(33294), MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(33294), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        /// <summary>
        /// Empty until the item is first saved; an occurrence shares the entry id of its master.
        /// </summary>
        string EntryID { [DispId(61470), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// True when the item has a recurrence pattern.
        /// </summary>
        bool IsRecurring { [DispId(33315), MethodImpl(MethodImplOptions.InternalCall)] get; }
        ItemProperties ItemProperties { [DispId(64009), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// olApptMaster for the series item, olApptOccurrence for an unchanged instance,
        /// olApptException for a changed instance, and olApptNotRecurring for an item outside any
        /// series.
        /// </summary>
        OlRecurrenceState RecurrenceState { [DispId(62789), MethodImpl(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// Required attendees' names, separated by semicolons.
        /// </summary>
        string RequiredAttendees
        {
            [DispId(3588), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(3588), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Privacy level of the appointment, for example olPrivate.
        /// </summary>
        OlSensitivity Sensitivity
        {
            [DispId(54), MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(54), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        /// <summary>
        /// Start in local time. Setting it moves End so that the duration stays the same: a 9:00 to
        /// 10:00 item given Start 14:00 ends at 15:00. Set Start before End.
        /// </summary>
        DateTime Start
        {
            [DispId(33293), MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(33293), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        string Subject
        {
            [DispId(55), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(55), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Custom properties of this appointment; a new one is added through UserProperties.Add and
        /// persists on Save.
        /// </summary>
        UserProperties UserProperties { [DispId(63510), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Deletes the item, or, called on an occurrence, only that occurrence.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(61514)]
        void Delete();

        /// <summary>
        /// Makes the item recurring when it was not; the pattern starts as weekly on the item's day.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(61604)]
        [return: MarshalAs(UnmanagedType.Interface)]
        RecurrencePattern GetRecurrencePattern();

        /// <summary>
        /// Closes the item's inspector window. olSave saves changes, olDiscard drops them, and
        /// olPromptForSave asks the user.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(61475)]
        void Close([In] OlInspectorClose SaveMode);

        /// <summary>
        /// Writes pending changes to the store. For an item already in a folder, this raises
        /// ItemChange on that folder's Items; for a newly stored item, it raises ItemAdd.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(61512)]
        void Save();
    }

    /// <summary>
    /// The coclass interface of an appointment: the item's members and its events.
    /// </summary>
    [ComImport]
    [Guid("00063033-0000-0000-C000-000000000046")]
    public interface AppointmentItem : _AppointmentItem, ItemEvents_10_Event
    {
    }

    /// <summary>
    /// Members of one contact. Names, addresses, phone numbers and email are plain strings, and
    /// Save writes them to the store.
    /// </summary>
    [ComImport]
    [Guid("00063021-0000-0000-C000-000000000046")]
    public interface _ContactItem
    {
        /// <summary>
        /// Whole business address; the City, State and PostalCode properties below hold its parts.
        /// </summary>
        string BusinessAddress
        {
            [DispId(32795), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(32795), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        string BusinessAddressCity
        {
            [DispId(32838), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(32838), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        string BusinessAddressPostalCode
        {
            [DispId(32837), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(32837), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        string BusinessAddressState
        {
            [DispId(32839), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(32839), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        string BusinessTelephoneNumber
        {
            [DispId(14856), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(14856), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        string CompanyName
        {
            [DispId(14870), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(14870), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// The contact's first email address.
        /// </summary>
        string Email1Address
        {
            [DispId(32899), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(32899), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Empty until the contact is first saved.
        /// </summary>
        string EntryID { [DispId(61470), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string FirstName
        {
            [DispId(14854), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(14854), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Whole home address; the City, State and PostalCode properties below hold its parts.
        /// </summary>
        string HomeAddress
        {
            [DispId(32794), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(32794), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        string HomeAddressCity
        {
            [DispId(14937), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(14937), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        string HomeAddressPostalCode
        {
            [DispId(14939), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(14939), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        string HomeAddressState
        {
            [DispId(14940), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(14940), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        string JobTitle
        {
            [DispId(14871), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(14871), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        string LastName
        {
            [DispId(14865), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(14865), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        string MiddleName
        {
            [DispId(14916), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(14916), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        string MobileTelephoneNumber
        {
            [DispId(14876), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(14876), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Writes the contact's pending changes to the store.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(61512)]
        void Save();
    }

    /// <summary>
    /// Contact members together with the BeforeDelete event.
    /// </summary>
    [ComImport]
    [Guid("00063021-0000-0000-C000-000000000046")]
    public interface ContactItem : _ContactItem, ItemEvents_10_Event
    {
    }


    /// <summary>
    /// A changed or deleted occurrence of a series.
    /// </summary>
    [ComImport]
    [Guid("0006304D-0000-0000-C000-000000000046")]
    public interface Exception
    {
    }

    /// <summary>
    /// Declares no members, so it serves only as a type to hold, pass or cast to.
    /// </summary>
    [ComImport]
    [Guid("00063007-0000-0000-C000-000000000046")]
    public interface Attachment
    {
    }

    /// <summary>
    /// A table of a folder's items, read row by row. Outlook gives it a default set of columns;
    /// Columns.Add adds more, by property name or schema name.
    /// </summary>
    [ComImport]
    [Guid("000630D2-0000-0000-C000-000000000046")]
    public interface Table
    {
        /// <summary>
        /// The columns of this table; each Row holds one value per column.
        /// </summary>
        Columns Columns { [DispId(64099), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Returns the next row and moves past it, or null once the end of the table is reached.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(64093)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Row GetNextRow();
    }

    /// <summary>
    /// Column collection of a Table; Add takes a property name such as "Subject" or a schema name.
    /// </summary>
    [ComImport]
    [Guid("000630D4-0000-0000-C000-000000000046")]
    public interface Columns : IEnumerable
    {
        /// <summary>
        /// Returns the new column, whose values then appear in each row read from the table.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(95)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Column Add([In, MarshalAs(UnmanagedType.BStr)] string Name);
    }

    /// <summary>
    /// Declares no members; Columns.Add returns it but it offers nothing to call.
    /// </summary>
    [ComImport]
    [Guid("000630D5-0000-0000-C000-000000000046")]
    public interface Column
    {
    }

    /// <summary>
    /// One row of a Table, as returned by GetNextRow.
    /// </summary>
    [ComImport]
    [Guid("000630D3-0000-0000-C000-000000000046")]
    public interface Row
    {
        /// <summary>
        /// Index is a 1-based column position or a column name; a binary value such as an entry
        /// id comes back as a hex string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(64107)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string BinaryToString([In, MarshalAs(UnmanagedType.Struct)] object Index);
    }

    /// <summary>
    /// Each day is its own bit, so days combine into one DayOfWeekMask. For example, Sunday and
    /// Saturday give 1 + 64 = 65. The bitwise | works on these values even though the enum has no
    /// Flags attribute.
    /// </summary>
    public enum OlDaysOfWeek
    {
        olSunday = 1,
        olMonday = 2,
        olTuesday = 4,
        olWednesday = 8,
        olThursday = 16,
        olFriday = 32,
        olSaturday = 64
    }
    /// <summary>
    /// Values for AppointmentItem.BusyStatus, passed to Outlook as integers.
    /// </summary>
    public enum OlBusyStatus
    {
        olFree = 0,
        olTentative = 1,
        olBusy = 2,
        olOutOfOffice = 3,
        olWorkingElsewhere = 4
    }
    /// <summary>
    /// Argument of GetDefaultFolder; olFolderCalendar selects the calendar and olFolderContacts the
    /// contacts folder.
    /// </summary>
    public enum OlDefaultFolders
    {
        olFolderDeletedItems = 3,
        olFolderOutbox = 4,
        olFolderSentMail = 5,
        olFolderInbox = 6,
        olFolderCalendar = 9,
        olFolderContacts = 10,
        olFolderJournal = 11,
        olFolderNotes = 12,
        olFolderTasks = 13,
        olFolderDrafts = 16,
    }
    /// <summary>
    /// Argument of AppointmentItem.Close, passed to Outlook as an integer.
    /// </summary>
    public enum OlInspectorClose
    {
        olSave = 0,
        olDiscard = 1,
        olPromptForSave = 2,
    }
    /// <summary>
    /// Argument of CreateItem. olAppointmentItem yields an object castable to AppointmentItem, and
    /// olContactItem one castable to ContactItem.
    /// </summary>
    public enum OlItemType
    {
        olMailItem = 0,
        olAppointmentItem = 1,
        olContactItem = 2,
        olTaskItem = 3,
        olJournalItem = 4,
        olNoteItem = 5,
        olPostItem = 6,
        olDistributionListItem = 7,
        olMobileItemSMS = 11,
        olMobileItemMMS = 12,
    }
    /// <summary>
    /// No values are given, so these are 0 to 3 in declaration order; moving a member would change
    /// which number it stands for.
    /// </summary>
    public enum OlRecurrenceState
    {
        olApptNotRecurring,
        olApptMaster,
        olApptOccurrence,
        olApptException
    }
    /// <summary>
    /// Values for RecurrencePattern.RecurrenceType. The Nth kinds read Instance with DayOfWeekMask,
    /// while olRecursMonthly and olRecursYearly read DayOfMonth.
    /// </summary>
    public enum OlRecurrenceType
    {
        olRecursDaily = 0,
        olRecursWeekly = 1,
        olRecursMonthly = 2,
        olRecursMonthNth = 3,
        olRecursYearly = 5,
        olRecursYearNth = 6,
    }
    /// <summary>
    /// Values for AppointmentItem.Sensitivity, passed to Outlook as integers.
    /// </summary>
    public enum OlSensitivity
    {
        olNormal = 0,
        olPersonal = 1,
        olPrivate = 2,
        olConfidential = 3,
    }
    /// <summary>
    /// No values are given, so these are 0 to 7 by position; olCalendarView is 2, and that is the
    /// value compared against View.ViewType.
    /// </summary>
    public enum OlViewType
    {
        olTableView,
        olCardView,
        olCalendarView,
        olIconView,
        olTimelineView,
        olBusinessCardView,
        olDailyTaskListView,
        olPeopleView
    }
    /// <summary>
    /// Type argument of UserProperties.Add and ItemProperties.Add. It decides how Value is stored,
    /// for example olText as a string or olYesNo as a bool.
    /// </summary>
    public enum OlUserPropertyType
    {
        olOutlookInternal = 0,
        olText = 1,
        olNumber = 3,
        olDateTime = 5,
        olYesNo = 6,
        olDuration = 7,
        olKeywords = 11,
        olPercent = 12,
        olCurrency = 14,
        olFormula = 18,
        olCombination = 19,
        olInteger = 20,
        olEnumeration = 21,
        olSmartFrom = 22
    }
    /// <summary>
    /// Delegate shapes for the events above; each must match the parameters of its source method so
    /// that the sink can forward the call.
    /// </summary>
    public delegate void ExplorerEvents_10_SelectionChangeEventHandler();
    public delegate void ExplorerEvents_10_FolderSwitchEventHandler();
    /// <summary>
    /// Item is marshalled from IDispatch to a plain object; the handler casts it to the item type
    /// it expects.
    /// </summary>
    public delegate void ItemsEvents_ItemAddEventHandler([MarshalAs(UnmanagedType.IDispatch), In] object Item);
    public delegate void ItemsEvents_ItemChangeEventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object Item);
    /// <summary>
    /// Cancel is passed by ref so that a true set by the handler travels back to Outlook and stops
    /// the delete.
    /// </summary>
    public delegate void ItemEvents_10_BeforeDeleteEventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object Item, [In, Out] ref bool Cancel);
    /// <summary>
    /// MoveTo is the target folder, or null for an outright delete; setting Cancel to true keeps
    /// the item in place.
    /// </summary>
    public delegate void MAPIFolderEvents_12_BeforeItemMoveEventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object Item, [In, MarshalAs(UnmanagedType.Interface)] MAPIFolder MoveTo, [In, Out] ref bool Cancel);
}
