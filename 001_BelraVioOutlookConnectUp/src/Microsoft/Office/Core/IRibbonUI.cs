using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    /// <summary>
    /// The GUID matches Office's ribbon UI interface, which Office hands to the ribbon's onLoad
    /// callback. The add-in calls none of its members. No TypeIdentifier, as for IRibbonControl.
    /// </summary>
    [ComImport, GuidAttribute("000C03A7-0000-0000-C000-000000000046")]
    public interface IRibbonUI
    {
    }
}
