/*
 * Top-level response envelope; with DataContract, serializers include only DataMember properties,
 * and Details resolves to Repo.Details through the static import.
 */
using System.Runtime.Serialization;
using static BelraVio.OutlookConnectUp.Dtos.Repo;
using Newtonsoft.Json;


namespace BelraVio.OutlookConnectUp.Dtos
{
    [DataContract]
    public class RespDataDto
    {
        [DataMember]
        public int status { get; set; }
        [DataMember]
        public string statusMessage { get; set; }
        [DataMember]
        public Details details { get; set; }        
    }
}
