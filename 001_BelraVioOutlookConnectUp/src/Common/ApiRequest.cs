namespace BelraVio.OutlookConnectUp.Common
{
    /// <summary>
    /// Parameter and JSON field names expected by the scheduling service. The strings must match
    /// the service exactly, including case.
    /// </summary>
    public static class ApiRequest
    {
        public static string CallType { get { return "callType"; } }
        public static string Resource { get { return "resource"; } }
        public static string Data { get { return "data"; } }
        public static string Token { get { return "token"; } }
        public static string JsonCallType { get { return "json"; } }
        /// <summary>
        /// StartDate and DataStartTimeStamp carry the same key, as do EndDate and DataEndTimeStamp.
        /// </summary>
        public static string StartDate { get { return "startTimestamp"; } }
        public static string EndDate { get { return "endTimestamp"; } }
        /// <summary>
        /// The key is spelled "limitNumberofDays" with a lowercase "of", and that spelling is the
        /// one sent.
        /// </summary>
        public static string LimitNumberOfDays { get { return "limitNumberofDays";} }
        public static string DataReturnRecursive { get { return "returnRecursive"; } }
        public static string ShowEmployeeAssignedClients { get { return "showEmployeeAssignedClients"; } }
        //paginated
        public static string DataDetailType{get { return "detailType"; }}
        public static string DataStartTimeStamp { get { return "startTimestamp"; } }
        public static string DataEndTimeStamp { get { return "endTimestamp"; } }
        public static string InclusiveDataStartTimeStamp { get { return "inclusiveStartTimestamp"; } }
        public static string InclusiveDataEndTimeStamp { get { return "inclusiveEndTimestamp"; } }
        public static string DataEmployeeMasterId { get { return "employeeMasterId"; } }
        public static string DataNumberInGroup { get { return "numberInGroup"; } }
        
        //common
        public static string DataCustomerId { get { return "customerId"; } }
        public static string DataServices { get { return "services"; } }
        public static string DataId { get { return "id"; } }
        public static string DataReserveId { get { return "reserveId"; } }
        public static string DataStatusId { get { return "statusId"; } }
        public static string DataCustomProperties { get { return "customProperties"; } }
        public static string DataEmployeeId { get { return "employeeId"; } }
        public static string DataOpenSlots { get { return "onlyShowOpenSlots"; } }
        public static string DataStaffMemberId { get { return "staffMemberId"; } }
        /// <summary>
        /// The reserve reason is sent under the key "description".
        /// </summary>
        public static string DataReserveReason { get { return "description"; } }
        public static string DataRecurringId { get { return "recurringId"; } }
        public static string DataClientMasterId { get { return "clientMasterId"; } }
        public static string DataClientId { get { return "clientId"; } }
        /// <summary>
        /// DataItemsPerPage and DataNumberOfItemsPerPage both carry the same key, "itemsPerPage".
        /// </summary>
        public static string DataItemsPerPage { get { return "itemsPerPage"; } }
        public static string DataCustomerNotes { get { return "customerNotes"; } }
        public static string DataNumberOfItemsPerPage { get { return "itemsPerPage"; } }
        public static string DataPageOffset { get { return "pageOffset"; } }
        public static string checkLastUpdatedSubObjects { get { return "checkLastUpdatedSubObjects"; } }
        public static string DataOnOrAfterLastUpdateTime { get { return "onOrAfterLastUpdateTimestamp"; } }
        /// <summary>
        /// These keys start with a capital letter, unlike the lowercase "startTimestamp" and
        /// "endTimestamp" above.
        /// </summary>
        public static string DataInclusiveStartTimeStamp { get { return "StartTimestamp"; } }
        public static string DataInclusiveEndTimeStamp { get { return "EndTimestamp"; } }
        /// <summary>
        /// Service type filters are sent under the key "typeIds".
        /// </summary>
        public static string ServiceType { get { return "typeIds"; }}

        //customer
        public static string Email { get { return "email"; } }
        public static string Lastname { get { return "lastName"; } }
        public static string MiddleName { get { return "middleName"; } }
        public static string FirstName { get { return "firstName"; } }
        public static string PostalCode { get { return "postalCode"; } }
        public static string State { get { return "state"; } }
        public static string Address1 { get { return "address1"; } }
        public static string DaytimePhone { get { return "daytimePhone"; } }
        public static string MobilePhone { get { return "mobilePhone"; } }
        public static string NighttimePhone { get { return "nighttimePhone"; } }
        public static string PoNumber{ get { return "poNumber"; } }
        public static string VehicleOther { get { return "vehicleOther"; } }
        public static string DealerName { get { return "dealerName"; } }
        public static string DealerAddress { get { return "dealerAddress"; } }
        public static string Vin { get { return "vin"; } }
        public static string Odometer { get { return "odometer"; } }
        public static string SalvageReason { get { return "salvageReason"; } }
        public static string CertNumber { get { return "certNumber"; } }
        /// <summary>
        /// The appointment status is sent under the key "type".
        /// </summary>
        public static string AppointmentStatus { get { return "type"; } }
        public static string SearchEmail { get { return "searchEmail"; } }
        public static string SearchLastname { get { return "searchLastName"; } }
        public static string SearchMiddleName { get { return "searchMiddleName"; } }
        public static string SearchFirstName { get { return "searchFirstName"; } }
        public static string SearchPostalCode { get { return "searchPostalCode"; } }
        public static string SearchState { get { return "searchState"; } }
        public static string SearchAddress1 { get { return "searchAddress1"; } }
        public static string SearchPhone { get { return "searchPhones"; } }
        public static string SearchZip { get { return "searchZip"; } }
        public static string ClientIds { get { return "clientIds"; } }
        public static string RoomId { get { return "roomId"; } }
        
        public static string Ids { get { return "ids"; } }

    }
}
