/*
 * Interface through which Office asks an add-in for ribbon markup: GetCustomUI receives a ribbon
 * id and returns the markup, both passed as BSTR strings.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    [ComImport, GuidAttribute("000C0396-0000-0000-C000-000000000046"), TypeIdentifier]
    public interface IRibbonExtensibility
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.BStr)]
        string GetCustomUI([In, MarshalAs(UnmanagedType.BStr)] string RibbonID);
    }
}
