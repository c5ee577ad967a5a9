/*
 * A service reply: numeric status, its message, and a ResponseDetailsDto with the details.
 */
using System.Runtime.Serialization;

namespace BelraVio.OutlookConnectUp.Dtos
{
    [DataContract]
    public class ResponseDataDto
    {
        [DataMember]
        public int status { get; set; }
        [DataMember]
        public string statusMessage { get; set; }
        [DataMember]
        public ResponseDetailsDto details { get; set; }
    }
}
