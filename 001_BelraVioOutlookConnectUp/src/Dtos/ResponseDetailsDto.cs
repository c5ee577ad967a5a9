/*
 * Collects every field that one reply's details section may carry: authentication token with its
 * id and times, client and employee ids, vehicle and dealer fields, error strings, room sharing, a
 * recurring schedule, a master appointment, failed items and an appointment array. A given reply
 * fills only some of these members, and the rest keep their defaults. Most names are lower-case,
 * but Room_Sharing and the vehicle and dealer fields are not. The class has no DataContract
 * attributes.
 */
namespace BelraVio.OutlookConnectUp.Dtos
{
    public class ResponseDetailsDto
    {
        public int customerId { get; set; }
        public int id { get; set; }
        public int authenticationEntityId { get; set; }
        public int interfaceId { get; set; }
        public int employeeId { get; set; }
        public string token { get; set; }
        public string apiUrl { get; set; }
        public string createdTimestamp { get; set; }
        public string expireTimestamp { get; set; }
        public int clientId { get; set; }
        public int clientMasterId { get; set; }
        public string employeeMasterId { get; set; }
        public string PONumber { get; set; }
        public string ConfirmationNumber { get; set; }
        public int VehicleMakeId { get; set; }
        public int VehicleModelId { get; set; }
        public string ModelYear { get; set; }
        public string VehicleOther { get; set; }
        public string VIN { get; set; }
        public string Odometer { get; set; }
        public string DealerName { get; set; }
        public string DealerAddress { get; set; }
        public string SalvageReason { get; set; }
        public string CertNumber { get; set; }
        public string[] errors { get; set; }
        public string Room_Sharing { get; set; }
        public string createTimestamp { get; set; }
        public string lastUpdateTimestamp { get; set; }
        public RecurringAppointmentSchedule recurringAppointmentSchedule { get; set; }
        public MasterAppointment masterAppointment { get; set; }
        public object[] failedItems { get; set; }
        public Repo.Appointment[] appointments { get; set; }
    }
}
