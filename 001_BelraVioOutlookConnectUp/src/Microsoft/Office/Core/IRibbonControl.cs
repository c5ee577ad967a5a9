using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    /// <summary>
    /// The GUID matches Office's own ribbon control interface. No TypeIdentifier: with it the
    /// compiler hides the type from other assemblies, so Outlook's host could not implement it.
    /// </summary>
    [ComImport, GuidAttribute("000C0395-0000-0000-C000-000000000046")]
    public interface IRibbonControl
    {
        /// <summary>
        /// Office supplies the window that hosts the control, handed over as IDispatch.
        /// </summary>
        [DispId(2)] object Context { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
    }
}
