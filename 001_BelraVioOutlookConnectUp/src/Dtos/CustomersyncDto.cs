namespace BelraVio.OutlookConnectUp.Dtos
{
    /// <summary>
    /// Flat customer row written to the tracked customers table when customers are pulled from
    /// the service. The nullable ids and flags of CustomerDetailsDto are resolved by the caller
    /// (ids to 0, contact flags to true).
    /// </summary>
    public class CustomersyncDto
    {
        public int Id { get; set; }
        public string EntryId { get; set; }
        public int ClientId { get; set; }
        public int LocationId { get; set; }
        public int EmployeeId { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string DaytimePhone { get; set; }
        public string NighttimePhone { get; set; }
        public string MobilePhone { get; set; }
        public string Email { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public int LeadTypeId { get; set; }
        public int PaymentTypeId { get; set; }
        public bool OkayToContact { get; set; }
        public bool OkayToCall { get; set; }
        public bool OkayToEmail { get; set; }
        public bool OkayToMail { get; set; }
        public string NameOnCard { get; set; }
        public string Employer { get; set; }
        public string Occupation { get; set; }
        public string Gender { get; set; }
        public string BirthDate { get; set; }
        public int CustomerStatusId { get; set; }
        public bool AllowLogin { get; set; }
        public int CustomerTypeId { get; set; }
        public int AssignedToEmployeeId { get; set; }
        public string AccountNumber { get; set; }
        public string SpecialNeeds { get; set; }
        public string InternalAlertMessage { get; set; }
        public string ReferredBy { get; set; }
        public string DetailType { get; set; }
        public string LastUpdateTimeStamp { get; set; }
        public bool Synced { get; set; }
        public string RowTrack { get; set; }
    }
}
