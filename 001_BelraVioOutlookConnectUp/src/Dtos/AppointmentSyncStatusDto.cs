/*
 * Pairs a sync status id with its name as a two-member data contract.
 */
using System.Runtime.Serialization;

namespace BelraVio.OutlookConnectUp.Dtos
{
    [DataContract]
    public class AppointmentSyncStatusDto
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string StatusName { get; set; }
    }
}
