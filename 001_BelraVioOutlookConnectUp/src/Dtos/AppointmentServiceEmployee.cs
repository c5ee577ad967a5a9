/*
 * Assigns one employee to a booked service by appointmentServiceId, with creation and last-update
 * times.
 */
using System;
using Newtonsoft.Json;

namespace BelraVio.OutlookConnectUp.Dtos
{
    public class AppointmentServiceEmployee
    {
        public int id { get; set; }
        public int appointmentServiceId { get; set; }
        public int employeeId { get; set; }
        public DateTime createTimestamp { get; set; }
        public DateTime lastUpdateTimestamp { get; set; }
    }
}
