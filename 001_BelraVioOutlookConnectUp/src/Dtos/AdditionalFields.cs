/*
 * Holds vehicle, certificate, dealer and purchase-order details for one appointment, linked by
 * appointmentId, as public auto-properties whose camelCase names are the keys a JSON binder
 * matches.
 */
using Newtonsoft.Json;

namespace BelraVio.OutlookConnectUp.Dtos
{
    public class AdditionalFields
    {
        public int appointmentId { get; set; }
        /// <summary>
        /// Repo.AdditionalFields carries the same data under makeId, modelId and otherVehicle, so
        /// the two classes bind different JSON keys.
        /// </summary>
        public int vehicleMakeId { get; set; }
        public int vehicleModelId { get; set; }
        public string vehicleOther { get; set; }
        public int modelYear { get; set; }
        public string certificateNumber { get; set; }
        public string certificateState { get; set; }
        public string vin { get; set; }
        public string dealerName { get; set; }
        public string dealerAddress { get; set; }
        public string salvageReason { get; set; }
        public int odometer { get; set; }
        public string poNumber { get; set; }
        public string acesYear { get; set; }
        public string acesMake { get; set; }
        public string acesModel { get; set; }
        public string acesSubmodel { get; set; }
    }
}
