/*
 * Adds a ToHashSet extension that copies any sequence into a new HashSet, dropping duplicates by
 * default equality.
 */
namespace BelraVio.OutlookConnectUp.Extensions
{
    using System.Collections.Generic;

    public static class EnumerableExtensions 
    {
        public static HashSet<T> ToHashSet<T>(this System.Collections.Generic.IEnumerable<T> source)
        {
            return new HashSet<T>(source);
        }
    }
}
