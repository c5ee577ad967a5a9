/*
 * Describes a slot query and its answer. TimeSlotsDto names the client, services, employee, time
 * range and duration, and carries the resulting SlotDto entries, each with its span and spot
 * counts. NumberOfSpots and Slot are a smaller shape holding only a spot count per slot.
 */
using BelraVio.OutlookConnectUp.DbModel;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BelraVio.OutlookConnectUp.Dtos
{
    public class TimeSlotsDto
    {
        [DataMember]
        public int ClientId { get; set; }

        /// <summary>
        /// Services and ServiceId are both present, and nothing here relates the array to the
        /// single id.
        /// </summary>
        [DataMember]
        public int[] Services { get; set; }

        [DataMember]
        public int ServiceId { get; set; }

        [DataMember]
        public int EmployeeId { get; set; }

        [DataMember]
        public string StartTimestamp { get; set; }

        [DataMember]
        public string EndTimestamp { get; set; }

        [DataMember]
        public int Duration { get; set; }

        [DataMember]
        public IEnumerable<SlotDto> Slots { get; set; }
    }

    public class SlotDto
    {
        [DataMember]
        public string StartTimestamp { get; set; }

        [DataMember]
        public string EndTimestamp { get; set; }

        [DataMember]
        public int SlotDuration { get; set; }

        [DataMember]
        public int NumberOfSpots { get; set; }

        /// <summary>
        /// NumberOfSpotsTaken is stored separately, and nothing here keeps it at or below
        /// NumberOfSpots.
        /// </summary>
        [DataMember]
        public int NumberOfSpotsTaken { get; set; }
    }

    public class NumberOfSpots
    {
        public Slot[] slots { get; set; }
    }

    public class Slot
    {
        public int numberOfSpots { get; set; }
    }
}
