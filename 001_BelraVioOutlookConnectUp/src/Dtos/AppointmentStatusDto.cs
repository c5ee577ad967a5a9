/*
 * Describes one appointment status as a data contract: its id, owning client, description, status
 * type, color, a display value and a sort position.
 */
using System.Runtime.Serialization;
using BelraVio.OutlookConnectUp.DbModel;

namespace BelraVio.OutlookConnectUp.Dtos
{
    [DataContract]
    public class AppointmentStatusDto
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int ClientId { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int StatusType { get; set; }

        [DataMember]
        public string Color { get; set; }

        [DataMember]
        public int Display { get; set; }

        [DataMember]
        public int SortOrder { get; set; }
    }
}
