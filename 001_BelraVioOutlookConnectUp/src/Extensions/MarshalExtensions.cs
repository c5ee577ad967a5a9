/*
 * Releases Outlook interop wrappers through repeated Marshal.ReleaseComObject calls.
 * ShutDownAllInstances keeps releasing until the count reaches 0, while GetSingleton stops once
 * one reference remains. The list overloads apply the full release to each element in turn. All
 * public methods share the private Release overloads, which return 0 for a non-COM object, so the
 * loops end at once.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

namespace BelraVio.OutlookConnectUp.Extensions
{
    /// <summary>
    /// Releases Outlook COM objects by calling Marshal.ReleaseComObject, which returns the
    /// wrapper's remaining reference count. An object that is no COM object counts as released (0).
    /// </summary>
    public static class MarshalExtensions
    {
        /// <summary>
        /// Each Release call drops the count by one, so a wrapper at 3 takes three calls (2, 1, 0)
        /// before the loop ends. The return value is always 0.
        /// </summary>
        public static int ShutDownAllInstances(this AppointmentItem item)
        {
            var result = Release(item);
            while (!(result == 0))
            {
                result = Release(item);
            }
            return result;
        }

        /// <summary>
        /// Stops when a release leaves 1. A wrapper at 3 gives 2 and then 1, and the method returns
        /// 1. A wrapper at 1 drops to 0 on the first call, so 0 is returned and the wrapper is
        /// fully released.
        /// </summary>
        public static int GetSingleton(this RecurrencePattern pattern)
        {
            var refCount  = Release(pattern);
            while (refCount != 1)
            {
                if (refCount == 0)
                {
                    return refCount;
                }
                refCount = Release(pattern);
            }
            return refCount;
        }

        /// <summary>
        /// Uses the same stepping as the RecurrencePattern overload: it returns 1 when one
        /// reference is left, or 0 when the wrapper started at one reference.
        /// </summary>
        public static int GetSingleton(this AppointmentItem pattern)
        {
            var refCount  = Release(pattern);
            while (refCount != 1)
            {
                if (refCount == 0)
                {
                    return refCount;
                }
                refCount = Release(pattern);
            }
            return refCount;
        }

        public static int ShutDownAllInstances(this RecurrencePattern item)
        {
            var result = Release(item);
            while (!(result == 0))
            {
                result = Release(item);
            }
            return result;
        }

        public static int ShutDownAllInstances(this UserProperty item)
        {
            var result = Release(item);
            while (!(result == 0))
            {
                result = Release(item);
            }
            return result;
        }

        public static int ShutDownAllInstances(this Items item)
        {
            var result = Release(item);
            while (!(result == 0))
            {
                result = Release(item);
            }
            return result;
        }

        public static int ShutDownAllInstances(this UserProperties item)
        {
            var result = Release(item);
            while (!(result == 0))
            {
                result = Release(item);
            }
            return result;
        }

        /// <summary>
        /// Exception here is the Outlook interop type, since only the Outlook namespace is
        /// imported. The count is taken once before the loop, and each element is released down to
        /// 0; the list itself keeps its entries.
        /// </summary>
        public static void ShutDownAllInstances(this IList<Exception> item)
        {
            var count = item.Count();
            for (var i = 0; i < count; i++)
            {
                var exception = item[i];
                var result = Release(exception);
                while (!(result == 0))
                {
                    result = Release(exception);
                }
            }  
        }

        /// <summary>
        /// Fully releases every appointment in the list; the entries stay in the list, but their
        /// wrappers can no longer be used.
        /// </summary>
        public static void ShutDownAllInstances(this IList<AppointmentItem> item)
        {
            var count = item.Count();
            for (var i = 0; i < count; i++)
            {
                var exception = item[i];
                var result = Release(exception);
                while (!(result == 0))
                {
                    result = Release(exception);
                }
            }
        }

        #region Singleton Releasse

        private static int Release(RecurrencePattern pattern)
        {
             var result = Marshal.IsComObject(pattern) ? Marshal.ReleaseComObject(pattern) : 0;
             return result;
        }

        private static int Release(AppointmentItem pattern)
        {
            var result = Marshal.IsComObject(pattern) ? Marshal.ReleaseComObject(pattern) : 0;
            return result;
        }

        private static int Release(UserProperty pattern)
        {
            var result = Marshal.IsComObject(pattern) ? Marshal.ReleaseComObject(pattern) : 0;
            return result;
        }

        private static int Release(UserProperties pattern)
        {
            var result = Marshal.IsComObject(pattern) ? Marshal.ReleaseComObject(pattern) : 0;
            return result;
        }

        private static int Release(Items pattern)
        {
            var result = Marshal.IsComObject(pattern) ? Marshal.ReleaseComObject(pattern) : 0;
            return result;
        }

        private static int Release(Microsoft.Office.Interop.Outlook.Exception pattern)
        {
            var result = Marshal.IsComObject(pattern) ? Marshal.ReleaseComObject(pattern) : 0;
            return result;
        }


        #endregion

    }

}
