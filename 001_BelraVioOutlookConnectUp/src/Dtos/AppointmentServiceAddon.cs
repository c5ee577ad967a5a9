/*
 * One add-on priced against a booked service, linked back by appointmentServiceId; its cost is a
 * whole int.
 */
using System;
using Newtonsoft.Json;

namespace BelraVio.OutlookConnectUp.Dtos
{
    public class AppointmentServiceAddon
    {
        public int id { get; set; }
        public int appointmentServiceId { get; set; }
        public int serviceId { get; set; }
        public int cost { get; set; }
        public DateTime createTimestamp { get; set; }
        public DateTime lastUpdateTimestamp { get; set; }
    }
}
