/*
 * Describes one service booked inside an appointment, with its timing, status and cost, and owns
 * lists of add-ons, employees and rooms tied to it through their appointmentServiceId.
 */
using System;
using System.Collections.Generic;

namespace BelraVio.OutlookConnectUp.Dtos
{
    public class AppointmentService
    {
        public int id { get; set; }
        public int appointmentId { get; set; }
        public int locationId { get; set; }
        public int serviceId { get; set; }
        public string serviceTitle { get; set; }
        public DateTime startTimestamp { get; set; }
        public DateTime endTimestamp { get; set; }
        public int appointmentStatusId { get; set; }
        public int numberInGroup { get; set; }
        public int costAmount { get; set; }
        public int subServiceId { get; set; }
        public int packageId { get; set; }
        public int serviceGroupId { get; set; }
        public DateTime createTimestamp { get; set; }
        public DateTime lastUpdateTimestamp { get; set; }
        /// <summary>
        /// The three lists stay null when the JSON omits them, so iterate only after a null check;
        /// the timestamps become DateTime.MinValue in that case.
        /// </summary>
        public IList<AppointmentServiceAddon> appointmentServiceAddon { get; set; }
        public IList<AppointmentServiceEmployee> appointmentServiceEmployee { get; set; }
        public IList<AppointmentServiceRoom> appointmentServiceRoom { get; set; }
    }
}
