/*
 * Holds one recurring appointment master record as flat properties: client, customer, employee,
 * room and service ids, start and end timestamps, recurrence settings, status and override values.
 * It has no logic of its own, and each member is a plain get/set property tagged as a data member.
 */
using System.Runtime.Serialization;
using BelraVio.OutlookConnectUp.Extensions;

namespace BelraVio.OutlookConnectUp.Dtos
{
    public class ApRaptMasterDto
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public int ClientId { get; set; }
        [DataMember]
        public int CustomerId { get; set; }
        [DataMember]
        public int EmployeeId { get; set; }
        [DataMember]
        public int RoomId { get; set; }
        [DataMember]
        public int ServiceId { get; set; }
        [DataMember]
        public string StartTimeStamp { get; set; }
        [DataMember]
        public string EndTimeStamp { get; set; }
        /// <summary>
        /// Every recurrence setting from here through End is a string, so readers must parse any
        /// number or date out of it.
        /// </summary>
        [DataMember]
        public string RecurTypeId { get; set; }
        [DataMember]
        public string Every { get; set; }
        [DataMember]
        public string EveryOn { get; set; }
        [DataMember]
        public string Number { get; set; }
        [DataMember]
        public string NumberOnDay { get; set; }
        [DataMember]
        public string NumberInMonth { get; set; }
        [DataMember]
        public string End { get; set; }
        [DataMember]
        public string Status { get; set; }
        [DataMember]
        public int DefaultStatusId { get; set; }
        [DataMember]
        public string Override { get; set; }
        [DataMember]
        public int NumberInGroup { get; set; }
    }
}
