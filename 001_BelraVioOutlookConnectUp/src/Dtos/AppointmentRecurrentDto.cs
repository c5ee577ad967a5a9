/*
 * Carries one appointment, single or recurring, through data-contract serialization: ids,
 * recurrence text, service and add-on lists, notes, vehicle and dealer fields, and room. Only
 * members marked DataMember are serialized, so Duration, IsPrivate, RecurAt and RecurOn stay
 * local. Description and CustomerNotes keep the raw text that was set and return it passed through
 * RemoveUnValidCharacters each time they are read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BelraVio.OutlookConnectUp.AppModel;
using BelraVio.OutlookConnectUp.Extensions;

namespace BelraVio.OutlookConnectUp.Dtos
{
    [DataContract]
    public class AppointmentRecurrentDto
    {
        public AppointmentRecurrentDto()
        {
            // A new instance starts with a fixed early LastUpdatedTimestamp instead of
            // DateTime.MinValue, so any later real update time compares greater.
            LastUpdatedTimestamp = new DateTime(1975, 1, 1);
        }
        public int Duration { get; set; }
        
        [DataMember]
        public int AppointmentMethod { get; set; }
        [DataMember]
        public string RecurrenceRule { get; set; }
        [DataMember]
        public string Every { get; set; }
        [DataMember]
        public DayOfWeek WeekDay { get; set; }

        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public int ClientId { get; set; }

        [DataMember]
        public IEnumerable<ServiceWrapperDto> Services { get; set; }
        [DataMember]
        public IEnumerable<ServiceWrapperDto> AddonServices { get; set; }




        [DataMember]
        public int ClientMasterId { get; set; }
        [DataMember]
        public int EmployeeId { get; set; }
        [DataMember]
        public int CustomerId { get; set; }
        [DataMember]
        public int NumberInGroup { get; set; }

        private string _description;

        [DataMember]
        public string Description
        {
            // The serializer reads through this getter, so serialized output holds the cleaned
            // text while _description keeps the raw value.
            get { return _description.RemoveUnValidCharacters(); }
            set { _description = value; }
        }

        /// <summary>
        /// Start and end are kept as strings, so parsing them and checking their format is left to
        /// callers.
        /// </summary>
        [DataMember]
        public string StartTimestamp { get; set; }
        [DataMember]
        public string EndTimestamp { get; set; }
        [DataMember]
        public int StatusId { get; set; }
        private string _customerNotes;

        [DataMember]
        public string CustomerNotes
        {
            get { return _customerNotes.RemoveUnValidCharacters(); }
            set { _customerNotes = value; }
        }

        [DataMember]
        public string EmployeeNotes { get; set; }

        [DataMember]
        public int RecurringId { get; set; }

        [DataMember]
        public DateTime LastUpdatedTimestamp { get; set; }
        [DataMember]
        public DateTime WhenUpdated { get; set; }

        public bool IsRecurring
        {
            // A RecurringId of 0 marks a single appointment; any other value, including a negative
            // one, counts as recurring.
            get { return RecurringId != 0; }
        }

        public bool IsPrivate { get; set; }
        public RecurrenceNumbers RecurAt { get; set; }
        public RecurrencePeriods RecurOn { get; set; }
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
        public string CalendarName { get; set; }

        [DataMember]
        public int RoomId { get; set; }
    }
}
