/*
 * Wraps a returned collection with a count; only Items is marked DataMember.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BelraVio.OutlookConnectUp.Dtos
{
    public class BaseDto<T> where T : class 
    {
        public int ItemsReturned { get; set; }

        [DataMember]
        public IEnumerable<T> Items { get; set; }
    }
}
