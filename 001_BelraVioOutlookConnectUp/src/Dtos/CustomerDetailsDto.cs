/*
 * Describes one customer record as exchanged through data-contract serialization. It holds the ids
 * of customer, client, location and employee, plus contact details, contact consents, login data,
 * status and notes. Nullable ints and bools keep a missing value apart from 0 or false. FullName,
 * FullAddress, Synced and RowTrack have no DataMember, so they stay local. The name and address
 * properties are rebuilt from their parts on every read.
 */
using System.Runtime.Serialization;

namespace BelraVio.OutlookConnectUp.Dtos
{
    [DataContract]
    public class CustomerDetailsDto
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int ClientId { get; set; }

        [DataMember]
        public int LocationId { get; set; }

        [DataMember]
        public int EmployeeId { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string MiddleName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string Address1 { get; set; }

        [DataMember]
        public string Address2 { get; set; }

        [DataMember]
        public string City { get; set; }

        [DataMember]
        public string State { get; set; }

        [DataMember]
        public string PostalCode { get; set; }

        [DataMember]
        public string DaytimePhone { get; set; }

        [DataMember]
        public string NighttimePhone { get; set; }

        [DataMember]
        public string MobilePhone { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string Login { get; set; }

        /// <summary>
        /// A null value here stays distinct from 0, as it does for every nullable id and flag
        /// below.
        /// </summary>
        [DataMember]
        public int? LeadTypeId { get; set; }

        [DataMember]
        public int? PaymentTypeId { get; set; }

        [DataMember]
        public bool? OkayToContact { get; set; }

        [DataMember]
        public bool? OkayToCall { get; set; }

        [DataMember]
        public bool? OkayToEmail { get; set; }

        [DataMember]
        public bool? OkayToMail { get; set; }

        [DataMember]
        public string NameOnCard { get; set; }

        [DataMember]
        public string Employer { get; set; }

        [DataMember]
        public string Occupation { get; set; }

        /// <summary>
        /// BirthDate, like LastUpdateTimeStamp, is a plain string, so nothing here checks its
        /// format.
        /// </summary>
        [DataMember]
        public string BirthDate { get; set; }

        [DataMember]
        public string Gender { get; set; }

        [DataMember]
        public int? CustomerStatusId { get; set; }

        [DataMember]
        public bool AllowLogin { get; set; }

        [DataMember]
        public int? CustomerTypeId { get; set; }

        [DataMember]
        public int? AssignedToEmployeeId { get; set; }

        [DataMember]
        public string AccountNumber { get; set; }

        [DataMember]
        public string Password { get; set; }
        
        [DataMember]
        public string SpecialNeeds { get; set; }

        [DataMember]
        public string InternalAlertMessage { get; set; }

        [DataMember]
        public string ReferredBy { get; set; }

        [DataMember]
        public string DetailType { get; set; }
        
        [DataMember]
        public string LastUpdateTimeStamp { get; set; }
        public string FullName
        {
            // string.Format turns a null part into an empty string. A missing first name therefore
            // gives a leading space, e.g. " Smith".
            get { return string.Format("{0} {1}", FirstName, LastName); }
        }
        public string FullAddress 
        {
            // Address2 is left out of the result. With every part null the result is ", , , ".
            get { return string.Format("{0}, {1}, {2}, {3}", Address1, City, State, PostalCode);}
        }
        
        public bool Synced { get; set; }
        
        public string RowTrack { get; set; }
    }
}
