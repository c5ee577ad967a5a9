using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    /// <summary>
    /// The GUID and TypeIdentifier make the runtime treat this as the same type as Office's own
    /// ribbon control interface.
    /// </summary>
    [ComImport, GuidAttribute("000C0395-0000-0000-C000-000000000046"), TypeIdentifier]
    public interface IRibbonControl
    {
        /// <summary>
        /// Office supplies the window that hosts the control, handed over as IDispatch.
        /// </summary>
        [DispId(2)] object Context { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
    }
}
