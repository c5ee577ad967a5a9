/*
 * Carries one appointment's fields as a data contract: ids for client, customer, employee,
 * services and room, start and end timestamps held as strings, notes, vehicle and dealer details,
 * and recurrence data. Three text properties keep the raw value in a private field and clean it
 * only when read, so every reader, including a serializer, sees the filtered text. Only members
 * marked as data members take part in serialization.
 */
using System;
using System.Runtime.Serialization;
using BelraVio.OutlookConnectUp.AppModel;
using BelraVio.OutlookConnectUp.Extensions;
using Newtonsoft.Json;


namespace BelraVio.OutlookConnectUp.Dtos
{
    [DataContract]
    public class AppointmentSingleDto
    {
        /// <summary>
        /// These fields hold the text exactly as assigned; the matching properties filter it on
        /// every read, so a value read back can differ from the value that was set.
        /// </summary>
        private string _reserveDescription;
        private string _customerNotes;
        private string _employeeNotes;

        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public int ClientId { get; set; }
        [DataMember]
        public int[] Services { get; set; }

        [DataMember]
        public int[] serviceId { get; set; }

        [DataMember]

        public int[] AddonServices { get; set; }
        [DataMember]
        public int ClientMasterId { get; set; }
        [DataMember]
        public int EmployeeId { get; set; }
        [DataMember]
        public int CustomerId { get; set; }
        [DataMember]
        public int NumberInGroup { get; set; }
        [DataMember]
        public string StartTimestamp { get; set; }
        [DataMember]
        public string EndTimestamp { get; set; }
        [DataMember]
        public int StatusId { get; set; }
        [DataMember]
        public string CustomerNotes
        {
            // Each read runs the character filter again on the stored value; nothing is cached.
            get { return _customerNotes.RemoveUnValidCharacters(); }
            set { _customerNotes = value; }
        }
        [DataMember]
        public string EmployeeNotes
        {
            get { return _employeeNotes.RemoveUnValidCharacters(); }
            set { _employeeNotes = value; }
        }
        [DataMember]

        public int RecurringId { get; set; }

        [DataMember]
        public string ReserveDescription
        {
            get { return _reserveDescription.RemoveUnValidCharacters(); }
            set { _reserveDescription = value; }
        }
        [DataMember]

        public string PONumber { get; set; }
        [DataMember]
        public string ConfirmationNumber { get; set; }
        [DataMember]
        public int VehicleMakeId { get; set; }
        [DataMember]

        public int VehicleModelId { get; set; }
        [DataMember]

        public string ModelYear { get; set; }
        [DataMember]

        public string VehicleOther { get; set; }
        [DataMember]

        public string VIN { get; set; }
        [DataMember]

        public string Odometer { get; set; }
        [DataMember]

        public string DealerName { get; set; }
        [DataMember]

        public string DealerAddress { get; set; }
        [DataMember]

        public string SalvageReason { get; set; }
        [DataMember]

        public string CertNumber { get; set; }

        [DataMember]
        public int RoomId { get; set; }


        /// <summary>
        /// These four properties lack a DataMember attribute, so under the class's DataContract
        /// they are skipped when the object is serialized or deserialized and keep only what code
        /// assigns.
        /// </summary>
        public bool IsPrivate { get; set; }
        public bool IsRecurring { get; set; }
        public RecurrenceNumbers RecurAt { get; set; }
        public RecurrencePeriods RecurOn { get; set; }
        [DataMember]
        public string CalendarName { get; set; }
        [DataMember]
        public string RecurrenceRule { get; set; }
        [DataMember]
        public DateTime WhenUpdated { get; set; }
    }
}
