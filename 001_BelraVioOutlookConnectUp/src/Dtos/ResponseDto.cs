/*
 * Generic reply form: a status code, a message, and a Details payload of type T.
 */
using System.Runtime.Serialization;

namespace BelraVio.OutlookConnectUp.Dtos
{
    public class ResponseDto<T> where T : class 
    {
        [DataMember]
        public int Status { get; set; }
        [DataMember]
        public string StatusMessage { get; set; }
        [DataMember]
        public T Details { get; set; }
    }    
}
