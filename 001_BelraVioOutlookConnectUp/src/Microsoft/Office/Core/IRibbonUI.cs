using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    /// <summary>
    /// The GUID and TypeIdentifier make this the same type as Office's ribbon UI interface, which
    /// Office hands to the ribbon's onLoad callback. The add-in calls none of its members.
    /// </summary>
    [ComImport, GuidAttribute("000C03A7-0000-0000-C000-000000000046"), TypeIdentifier]
    public interface IRibbonUI
    {
    }
}
