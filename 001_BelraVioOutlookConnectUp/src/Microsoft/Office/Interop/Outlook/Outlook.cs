using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// Local copies of Outlook interop types. Each GUID or TypeIdentifier name must match Outlook's
    /// own, or the runtime will not treat the copy as equivalent.
    /// </summary>
    [ComImport]
    [Guid("00063044-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface RecurrencePattern
    {
        /// <summary>
        /// Used by monthly and yearly patterns.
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
        /// Bit flags from OlDaysOfWeek, combined with OR. For example, Monday and Friday give 2 |
        /// 32 = 34.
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
        /// For the Nth recurrence types, says which week of the month the occurrence falls in.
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
        /// Counts in units of the recurrence type. For example, weekly with Interval 2 means every
        /// other week.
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
        /// When true, the pattern repeats with no end, and PatternEndDate does not bound it.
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

        [DispId(4098)]
        DateTime PatternEndDate
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4098)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4098)]
            [param: In]
            set;
        }

        [DispId(4104)]
        DateTime PatternStartDate
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4104)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4104)]
            [param: In]
            set;
        }

        [DispId(4103)]
        OlRecurrenceType RecurrenceType
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4103)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4103)]
            [param: In]
            set;
        }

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
        /// Returns the occurrence that starts on the given date. Outlook raises a COM error when
        /// none does, so callers should expect a COMException.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4111)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AppointmentItem GetOccurrence([In] DateTime StartDate);
    }

    /// <summary>
    /// Outlook collections are 1-based, so the first selected item is at index 1.
    /// </summary>
    [ComImport]
    [Guid("00063087-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface Selection : IEnumerable
    {
        [DispId(80)] int Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(80)] get; }
        object this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
    }

    [ComImport]
    [Guid("0006303D-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface UserProperties : IEnumerable
    {
        /// <summary>
        /// Accepts either a property name or a 1-based position.
        /// </summary>
        [DispId(0)]
        UserProperty this[[In, MarshalAs(UnmanagedType.Struct)] object Index]
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        /// <summary>
        /// Creates a custom property on the item. The item must be saved for the value to persist.
        /// </summary>
        [DispId(102)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        UserProperty Add([In, MarshalAs(UnmanagedType.BStr)] string Name, [In] OlUserPropertyType Type, [Optional, MarshalAs(UnmanagedType.Struct), In] object AddToFolderFields, [Optional, MarshalAs(UnmanagedType.Struct), In] object DisplayFormat);
    }

    [ComImport]
    [Guid("00063042-0000-0000-C000-000000000046")]
    [DefaultMember("Value")]
    [TypeIdentifier]
    public interface UserProperty
    {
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

    [ComImport]
    [Guid("00063006-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface MAPIFolder
    {
        Items Items { [DispId(12544), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        Application Application { [DispId(61440), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        OlItemType DefaultItemType { [DispId(12550), MethodImpl(MethodImplOptions.InternalCall)] get; }
        Folders Folders { [DispId(8451), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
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
        /// Filter is optional. Leaving it out returns a table of every item in the folder.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(64285)]
        Table GetTable([In, Optional, MarshalAs(UnmanagedType.Struct)] object Filter, [Optional, In, MarshalAs(UnmanagedType.Struct)] object TableContents);
    }

    [ComImport]
    [Guid("00063095-0000-0000-C000-000000000046")]
    [DefaultMember("Name")]
    [TypeIdentifier]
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

    [ComImport]
    [Guid("000630A8-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface ItemProperties : IEnumerable
    {
        [DispId(0)]
        ItemProperty this[[MarshalAs(UnmanagedType.Struct), In] object Index]
        {
            [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(102)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ItemProperty Add([MarshalAs(UnmanagedType.BStr), In] string Name, [In] OlUserPropertyType Type, [Optional, MarshalAs(UnmanagedType.Struct), In] object AddToFolderFields, [MarshalAs(UnmanagedType.Struct), In, Optional] object DisplayFormat);
    }

    [ComImport]
    [DefaultMember("Value")]
    [Guid("000630A7-0000-0000-C000-000000000046")]
    [TypeIdentifier]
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
    /// Values are powers of two so that several days can share one mask.
    /// </summary>
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlDaysOfWeek")]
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
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlItemType")]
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
    /// No explicit values, so members number 0 to 3 in order. Reordering them changes what
    /// Outlook's values map to.
    /// </summary>
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlRecurrenceState")]
    public enum OlRecurrenceState
    {
        olApptNotRecurring,
        olApptMaster,
        olApptOccurrence,
        olApptException
    }
    /// <summary>
    /// Values must match Outlook's own numbering, because they cross COM as plain integers.
    /// </summary>
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlRecurrenceType")]
    public enum OlRecurrenceType
    {
        olRecursDaily = 0,
        olRecursWeekly = 1,
        olRecursMonthly = 2,
        olRecursMonthNth = 3,
        olRecursYearly = 5,
        olRecursYearNth = 6,
    }
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlSensitivity")]
    public enum OlSensitivity
    {
        olNormal = 0,
        olPersonal = 1,
        olPrivate = 2,
        olConfidential = 3,
    }
    /// <summary>
    /// Numbered implicitly from 0, so the order of members must stay as it is.
    /// </summary>
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlViewType")]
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
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlUserPropertyType")]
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
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.ExplorerEvents_10_SelectionChangeEventHandler")]
    public delegate void ExplorerEvents_10_SelectionChangeEventHandler();
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.ExplorerEvents_10_FolderSwitchEventHandler")]
    public delegate void ExplorerEvents_10_FolderSwitchEventHandler();
    /// <summary>
    /// Item arrives as IDispatch and may be any item type. Test its type before casting.
    /// </summary>
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.ItemsEvents_ItemAddEventHandler")]
    public delegate void ItemsEvents_ItemAddEventHandler([MarshalAs(UnmanagedType.IDispatch), In] object Item);
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.ItemsEvents_ItemChangeEventHandler")]
    public delegate void ItemsEvents_ItemChangeEventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object Item);
    /// <summary>
    /// Setting Cancel to true stops the deletion.
    /// </summary>
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.ItemEvents_10_BeforeDeleteEventHandler")]
    public delegate void ItemEvents_10_BeforeDeleteEventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object Item, [In, Out] ref bool Cancel);
    /// <summary>
    /// Outlook passes MoveTo as null when the item is being deleted permanently rather than moved.
    /// Setting Cancel to true keeps the item where it is.
    /// </summary>
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.MAPIFolderEvents_12_BeforeItemMoveEventHandler")]
    public delegate void MAPIFolderEvents_12_BeforeItemMoveEventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object Item, [In, MarshalAs(UnmanagedType.Interface)] MAPIFolder MoveTo, [In, Out] ref bool Cancel);
}
