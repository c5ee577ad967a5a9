/*
 * Assigns one room to a booked service by appointmentServiceId; deleted is an int here, unlike the
 * bool in Repo.AppointmentServiceRoom.
 */
using System;
using Newtonsoft.Json;

namespace BelraVio.OutlookConnectUp.Dtos
{
    public class AppointmentServiceRoom
    {
        public int id { get; set; }
        public int appointmentServiceId { get; set; }
        public int roomId { get; set; }
        public DateTime createTimestamp { get; set; }
        public DateTime lastUpdateTimestamp { get; set; }
        public int deleted { get; set; }
    }

}
