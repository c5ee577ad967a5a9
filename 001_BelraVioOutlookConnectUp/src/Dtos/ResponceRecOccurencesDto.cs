/*
 * Describes, as a tree of plain nested classes with no logic, one response carrying a list of
 * records. RootObject holds a numeric status, a message and Details, whose items list holds one
 * Item per record. Each Item embeds its services, employees, customers and rooms, each with weekly
 * schedule blocks and language term lists, along with time zone, status and interface records.
 * Nothing here validates or converts values: timestamps stay strings, int members read 0 when
 * unset, and object members hold whatever was assigned. The numbered look-alike classes have
 * identical members but are distinct types that cannot be assigned to one another.
 */
using System.Collections.Generic;

namespace BelraVio.OutlookConnectUp.Dtos
{
    /// <summary>
    /// ResponceRecOccurencesDto has no members of its own and only scopes the nested classes, so
    /// outside code names them as ResponceRecOccurencesDto.RootObject,
    /// ResponceRecOccurencesDto.Item and so on.
    /// </summary>
    public class ResponceRecOccurencesDto
    {
        /// <summary>
        /// The weekday start and end times are non-nullable ints, so a weekday value that was never
        /// set reads as 0 and cannot be told apart from a real 0. The Saturday and Sunday members
        /// are object and can stay null.
        /// </summary>
        public class ServiceScheduleObject
        {
            /// <summary>
            /// serviceId refers to a service by number. Nothing here checks it against the id of
            /// the Service whose details hold this block.
            /// </summary>
            public int serviceId { get; set; }
            public int id { get; set; }
            public int scheduleMondayStartTime { get; set; }
            public int scheduleMondayEndTime { get; set; }
            public int scheduleTuesdayStartTime { get; set; }
            public int scheduleTuesdayEndTime { get; set; }
            public int scheduleWednesdayStartTime { get; set; }
            public int scheduleWednesdayEndTime { get; set; }
            public int scheduleThursdayStartTime { get; set; }
            public int scheduleThursdayEndTime { get; set; }
            public int scheduleFridayStartTime { get; set; }
            public int scheduleFridayEndTime { get; set; }
            /// <summary>
            /// Because the weekend members are object, a caller must test for null and convert
            /// before any arithmetic, and must cast before comparing them with the weekday ints.
            /// </summary>
            public object scheduleSaturdayStartTime { get; set; }
            public object scheduleSaturdayEndTime { get; set; }
            public object scheduleSundayStartTime { get; set; }
            public object scheduleSundayEndTime { get; set; }
        }

        /// <summary>
        /// clientId is object here, unlike the int clientId elsewhere, so it can be null.
        /// resourceTypeId refers by number to a ResourceTypeObject id, and nothing here enforces
        /// that link.
        /// </summary>
        public class ResourceAttributeObject
        {
            public int id { get; set; }
            public object clientId { get; set; }
            public string name { get; set; }
            public int resourceTypeId { get; set; }
        }

        public class ResourceTypeObject
        {
            public int id { get; set; }
            public object clientId { get; set; }
            public string name { get; set; }
        }

        /// <summary>
        /// Each term carries both the numeric keys resourceTypeId and resourceAttributeId and the
        /// embedded objects they name. Nothing keeps the numbers equal to the embedded objects' id
        /// values, and the embedded objects default to null when unset.
        /// </summary>
        public class LanguageResourceTermObject
        {
            public int id { get; set; }
            public int languageId { get; set; }
            public string value { get; set; }
            public int resourceId { get; set; }
            public int resourceTypeId { get; set; }
            public int resourceAttributeId { get; set; }
            /// <summary>
            /// Both timestamps are raw strings. Comparing or ordering them as times needs parsing
            /// first, because string order matches time order only when every value has the same
            /// fixed-width format.
            /// </summary>
            public string createTimestamp { get; set; }
            public string lastUpdateTimestamp { get; set; }
            public ResourceAttributeObject resourceAttributeObject { get; set; }
            public ResourceTypeObject resourceTypeObject { get; set; }
        }

        /// <summary>
        /// ServiceDetails has no id member; the service id lives on the enclosing Service. Its
        /// lists default to null when unset, so read them only after a null check.
        /// </summary>
        public class ServiceDetails
        {
            public string title { get; set; }
            public string description { get; set; }
            public string internalDescription { get; set; }
            public int duration { get; set; }
            public int cost { get; set; }
            public int sortOrder { get; set; }
            public bool displayToCustomer { get; set; }
            public int numberOfSpots { get; set; }
            public string productCode { get; set; }
            public bool taxable { get; set; }
            public int productCategoryId { get; set; }
            public bool calculateServiceSpots { get; set; }
            public List<ServiceScheduleObject> serviceScheduleObjects { get; set; }
            /// <summary>
            /// The element type is int?, so entries may be null and must be filtered or defaulted
            /// before being used as ints.
            /// </summary>
            public List<int?> assignedServiceIds { get; set; }
            public List<LanguageResourceTermObject> languageResourceTermObjects { get; set; }
            public int clientId { get; set; }
            public int typeId { get; set; }
        }

        /// <summary>
        /// Pairs the service id with detailType and the details object. A caller that needs the id
        /// together with the details must read both from this wrapper.
        /// </summary>
        public class Service
        {
            public int id { get; set; }
            public string detailType { get; set; }
            public ServiceDetails serviceDetails { get; set; }
        }

        public class AclGroup
        {
            public int id { get; set; }
            public string name { get; set; }
        }

        /// <summary>
        /// Follows the same weekday-int and weekend-object pattern as ServiceScheduleObject, keyed
        /// by employeeId instead of serviceId.
        /// </summary>
        public class EmployeeScheduleObject
        {
            public int clientId { get; set; }
            public int employeeId { get; set; }
            public int scheduleMondayStartTime { get; set; }
            public int scheduleMondayEndTime { get; set; }
            public int scheduleTuesdayStartTime { get; set; }
            public int scheduleTuesdayEndTime { get; set; }
            public int scheduleWednesdayStartTime { get; set; }
            public int scheduleWednesdayEndTime { get; set; }
            public int scheduleThursdayStartTime { get; set; }
            public int scheduleThursdayEndTime { get; set; }
            public int scheduleFridayStartTime { get; set; }
            public int scheduleFridayEndTime { get; set; }
            public object scheduleSaturdayStartTime { get; set; }
            public object scheduleSaturdayEndTime { get; set; }
            public object scheduleSundayStartTime { get; set; }
            public object scheduleSundayEndTime { get; set; }
            public int id { get; set; }
        }

        /// <summary>
        /// Unlike the schedule classes, the weekday times here are int?, so null means no value
        /// while 0 stays a real time. Code that handles both kinds must treat null and 0
        /// differently.
        /// </summary>
        public class EmployeeServiceAvailabilityObject
        {
            public int clientId { get; set; }
            public int employeeId { get; set; }
            public int serviceId { get; set; }
            public int duration { get; set; }
            public int cost { get; set; }
            /// <summary>
            /// employeeObject and serviceObject are typed object, not EmployeeObject or Service, so
            /// reading their members needs a cast or a conversion first.
            /// </summary>
            public object employeeObject { get; set; }
            public object serviceObject { get; set; }
            /// <summary>
            /// The element type is object, so the list accepts values of any kind and each entry
            /// must be converted before use.
            /// </summary>
            public List<object> assignedEmployeeServiceIds { get; set; }
            public int id { get; set; }
            public int? scheduleMondayStartTime { get; set; }
            public int? scheduleMondayEndTime { get; set; }
            public int? scheduleTuesdayStartTime { get; set; }
            public int? scheduleTuesdayEndTime { get; set; }
            public int? scheduleWednesdayStartTime { get; set; }
            public int? scheduleWednesdayEndTime { get; set; }
            public int? scheduleThursdayStartTime { get; set; }
            public int? scheduleThursdayEndTime { get; set; }
            public int? scheduleFridayStartTime { get; set; }
            public int? scheduleFridayEndTime { get; set; }
            public object scheduleSaturdayStartTime { get; set; }
            public object scheduleSaturdayEndTime { get; set; }
            public object scheduleSundayStartTime { get; set; }
            public object scheduleSundayEndTime { get; set; }
        }

        /// <summary>
        /// Has the same members as ResourceAttributeObject but is a separate type, so moving a
        /// value between the two means copying it member by member.
        /// </summary>
        public class ResourceAttributeObject2
        {
            public int id { get; set; }
            public object clientId { get; set; }
            public string name { get; set; }
            public int resourceTypeId { get; set; }
        }

        public class ResourceTypeObject2
        {
            public int id { get; set; }
            public object clientId { get; set; }
            public string name { get; set; }
        }

        /// <summary>
        /// The four term classes differ only in which numbered attribute and type classes they
        /// embed, so a helper written for one cannot take the others without copying.
        /// </summary>
        public class LanguageResourceTermObject2
        {
            public int id { get; set; }
            public int languageId { get; set; }
            public string value { get; set; }
            public int resourceId { get; set; }
            public int resourceTypeId { get; set; }
            public int resourceAttributeId { get; set; }
            public string createTimestamp { get; set; }
            public string lastUpdateTimestamp { get; set; }
            public ResourceAttributeObject2 resourceAttributeObject { get; set; }
            public ResourceTypeObject2 resourceTypeObject { get; set; }
        }

        /// <summary>
        /// Gathers an employee's profile, contact data and three nested lists. timeZoneId is only a
        /// number and is not linked here to the Item's own TimeZoneObject.
        /// </summary>
        public class EmployeeObject
        {
            public int id { get; set; }
            public int clientId { get; set; }
            public string lastName { get; set; }
            public string firstName { get; set; }
            public string middleName { get; set; }
            public string displayName { get; set; }
            public string company { get; set; }
            public string bio { get; set; }
            public string notes { get; set; }
            public string status { get; set; }
            public string email { get; set; }
            public int typeId { get; set; }
            public bool displayToCustomer { get; set; }
            public int sortOrder { get; set; }
            public string homePhone { get; set; }
            public string workPhone { get; set; }
            public string mobilePhone { get; set; }
            public string fax { get; set; }
            public int salesPersonId { get; set; }
            public string taxIdNumber { get; set; }
            public string address { get; set; }
            public string city { get; set; }
            public string state { get; set; }
            public string postalCode { get; set; }
            public int mobileCarrierId { get; set; }
            public int timeZoneId { get; set; }
            public int appointmentLeadTime { get; set; }
            /// <summary>
            /// These lists are reference-typed with no initializer, so each stays null unless
            /// assigned and must be checked before iteration.
            /// </summary>
            public List<AclGroup> aclGroups { get; set; }
            public List<EmployeeScheduleObject> employeeScheduleObjects { get; set; }
            public List<EmployeeServiceAvailabilityObject> employeeServiceAvailabilityObjects { get; set; }
            public bool profileImageIsApproved { get; set; }
            public string profileImageUrl { get; set; }
            public string profileSmallImageUrl { get; set; }
            public string lastUpdatedTimestamp { get; set; }
            public object languageId { get; set; }
            public List<LanguageResourceTermObject2> languageResourceTermObjects { get; set; }
        }

        /// <summary>
        /// Most contact members are strings, but email and customerStatusId are object, so they may
        /// hold null or non-string values and need conversion.
        /// </summary>
        public class CustomerDetails
        {
            public int employeeId { get; set; }
            public int parentId { get; set; }
            public string firstName { get; set; }
            public string lastName { get; set; }
            public string middleName { get; set; }
            public string address1 { get; set; }
            public string address2 { get; set; }
            public string city { get; set; }
            public string state { get; set; }
            public string postalCode { get; set; }
            public string daytimePhone { get; set; }
            public string nighttimePhone { get; set; }
            public string mobilePhone { get; set; }
            public string fax { get; set; }
            public object email { get; set; }
            public string otherAddress1 { get; set; }
            public string otherAddress2 { get; set; }
            public string otherCity { get; set; }
            public string otherState { get; set; }
            public string otherPostalCode { get; set; }
            public string otherPhone1 { get; set; }
            public string otherPhone2 { get; set; }
            public string login { get; set; }
            public bool temporaryPassword { get; set; }
            public string signupDate { get; set; }
            public int customerTypeId { get; set; }
            public bool okayToContact { get; set; }
            public bool okayToCall { get; set; }
            public bool okayToEmail { get; set; }
            public bool okayToMail { get; set; }
            public int paymentTypeId { get; set; }
            public string lastFourOnCard { get; set; }
            public string nameOnCard { get; set; }
            public string creditCardExpirationMonth { get; set; }
            public string creditCardExpirationYear { get; set; }
            public string merchantToken { get; set; }
            public int lastUpdateEmployeeId { get; set; }
            public string lastUpdateTimestamp { get; set; }
            public int leadTypeId { get; set; }
            /// <summary>
            /// assignedToEmployeeId is a string while employeeId is an int, so matching them needs
            /// a conversion on one side.
            /// </summary>
            public string assignedToEmployeeId { get; set; }
            public string employer { get; set; }
            public string occupation { get; set; }
            public string birthDate { get; set; }
            public string gender { get; set; }
            public object customerStatusId { get; set; }
            public bool allowLogin { get; set; }
            public string dropDownTypeId1 { get; set; }
            public string dropDownTypeId2 { get; set; }
            public string dropDownTypeId3 { get; set; }
            public string accountNumber { get; set; }
            public string specialNeeds { get; set; }
            public string prefix { get; set; }
            public string primaryInsurance { get; set; }
            public string primaryInsured { get; set; }
            public string secondaryInsurance { get; set; }
            public string insuranceType { get; set; }
            public string insurancePlanNumber { get; set; }
            public string insuranceGroupNumber { get; set; }
            public string ssn { get; set; }
            public string referredBy { get; set; }
            public string internalAlertMessage { get; set; }
            public int mobileCarrierId { get; set; }
            public int timeZoneId { get; set; }
            public object loginChangeDate { get; set; }
            public object passwordChangeDate { get; set; }
            public object updateInformationPromptDate { get; set; }
            public object languageId { get; set; }
            public int clientId { get; set; }
        }

        /// <summary>
        /// Mirrors the Service shape, with an id, a detailType and a details object. customers is
        /// List&lt;object&gt;, so its entries are untyped.
        /// </summary>
        public class CustomerObject
        {
            public int id { get; set; }
            public string detailType { get; set; }
            public CustomerDetails customerDetails { get; set; }
            public List<object> customers { get; set; }
            public string lastUpdateTimestamp { get; set; }
        }

        /// <summary>
        /// Same weekday-int and weekend-object pattern as the other schedule classes, keyed by
        /// roomId.
        /// </summary>
        public class RoomScheduleObject
        {
            public int clientId { get; set; }
            public int roomId { get; set; }
            public int id { get; set; }
            public int scheduleMondayStartTime { get; set; }
            public int scheduleMondayEndTime { get; set; }
            public int scheduleTuesdayStartTime { get; set; }
            public int scheduleTuesdayEndTime { get; set; }
            public int scheduleWednesdayStartTime { get; set; }
            public int scheduleWednesdayEndTime { get; set; }
            public int scheduleThursdayStartTime { get; set; }
            public int scheduleThursdayEndTime { get; set; }
            public int scheduleFridayStartTime { get; set; }
            public int scheduleFridayEndTime { get; set; }
            public object scheduleSaturdayStartTime { get; set; }
            public object scheduleSaturdayEndTime { get; set; }
            public object scheduleSundayStartTime { get; set; }
            public object scheduleSundayEndTime { get; set; }
        }

        /// <summary>
        /// Unlike EmployeeServiceAvailabilityObject, the weekday times here are non-nullable ints,
        /// so a missing value reads 0 rather than null.
        /// </summary>
        public class RoomServiceAvailabilityObject
        {
            public int clientId { get; set; }
            public int roomId { get; set; }
            public int serviceId { get; set; }
            public object roomObject { get; set; }
            public object serviceObject { get; set; }
            public int id { get; set; }
            public int scheduleMondayStartTime { get; set; }
            public int scheduleMondayEndTime { get; set; }
            public int scheduleTuesdayStartTime { get; set; }
            public int scheduleTuesdayEndTime { get; set; }
            public int scheduleWednesdayStartTime { get; set; }
            public int scheduleWednesdayEndTime { get; set; }
            public int scheduleThursdayStartTime { get; set; }
            public int scheduleThursdayEndTime { get; set; }
            public int scheduleFridayStartTime { get; set; }
            public int scheduleFridayEndTime { get; set; }
            public object scheduleSaturdayStartTime { get; set; }
            public object scheduleSaturdayEndTime { get; set; }
            public object scheduleSundayStartTime { get; set; }
            public object scheduleSundayEndTime { get; set; }
        }

        public class ResourceAttributeObject3
        {
            public int id { get; set; }
            public object clientId { get; set; }
            public string name { get; set; }
            public int resourceTypeId { get; set; }
        }

        public class ResourceTypeObject3
        {
            public int id { get; set; }
            public object clientId { get; set; }
            public string name { get; set; }
        }

        public class LanguageResourceTermObject3
        {
            public int id { get; set; }
            public int languageId { get; set; }
            public string value { get; set; }
            public int resourceId { get; set; }
            public int resourceTypeId { get; set; }
            public int resourceAttributeId { get; set; }
            public string createTimestamp { get; set; }
            public string lastUpdateTimestamp { get; set; }
            public ResourceAttributeObject3 resourceAttributeObject { get; set; }
            public ResourceTypeObject3 resourceTypeObject { get; set; }
        }

        /// <summary>
        /// status and hideFromCustomerView are ints rather than bool, so any integer is kept as
        /// given. Callers decide which values count as set.
        /// </summary>
        public class RoomObject
        {
            public int id { get; set; }
            public int clientId { get; set; }
            public string name { get; set; }
            public string displayName { get; set; }
            public int status { get; set; }
            public int hideFromCustomerView { get; set; }
            public int sortOrder { get; set; }
            public List<RoomScheduleObject> roomScheduleObjects { get; set; }
            public List<RoomServiceAvailabilityObject> roomServiceAvailabilityObjects { get; set; }
            public List<LanguageResourceTermObject3> languageResourceTermObjects { get; set; }
        }

        /// <summary>
        /// offset is a double, so fractional values are kept rather than truncated; timeZone is
        /// only a text name.
        /// </summary>
        public class TimeZoneObject
        {
            public int id { get; set; }
            public string timeZone { get; set; }
            public double offset { get; set; }
        }

        public class ResourceAttributeObject4
        {
            public int id { get; set; }
            public object clientId { get; set; }
            public string name { get; set; }
            public int resourceTypeId { get; set; }
        }

        public class ResourceTypeObject4
        {
            public int id { get; set; }
            public object clientId { get; set; }
            public string name { get; set; }
        }

        public class LanguageResourceTermObject4
        {
            public int id { get; set; }
            public int languageId { get; set; }
            public string value { get; set; }
            public int resourceId { get; set; }
            public int resourceTypeId { get; set; }
            public int resourceAttributeId { get; set; }
            public string createTimestamp { get; set; }
            public string lastUpdateTimestamp { get; set; }
            public ResourceAttributeObject4 resourceAttributeObject { get; set; }
            public ResourceTypeObject4 resourceTypeObject { get; set; }
        }

        /// <summary>
        /// color is kept as a raw string and display as an int. Neither is checked or converted
        /// here.
        /// </summary>
        public class AppointmentStatusObject
        {
            public int id { get; set; }
            public int clientId { get; set; }
            public string description { get; set; }
            public int statusType { get; set; }
            public string color { get; set; }
            public int display { get; set; }
            public int sortOrder { get; set; }
            public List<LanguageResourceTermObject4> languageResourceTermObjects { get; set; }
        }

        public class ApplicationInterfaceObject
        {
            public int id { get; set; }
            public string code { get; set; }
        }

        /// <summary>
        /// Holds customerId, employeeId and roomId as plain ints next to the embedded
        /// customerObjects, employeeObjects and roomObjects lists. Nothing makes the ids and the
        /// lists agree, and an unset id reads 0.
        /// </summary>
        public class Item
        {
            public int id { get; set; }
            public int clientId { get; set; }
            public int clientMasterId { get; set; }
            public int customerId { get; set; }
            public string globalId { get; set; }
            public int interfaceId { get; set; }
            public int employeeId { get; set; }
            public int roomId { get; set; }
            /// <summary>
            /// The record's span is stored only as two strings, so any duration has to be derived
            /// by parsing both timestamps.
            /// </summary>
            public string startTimestamp { get; set; }
            public string endTimestamp { get; set; }
            public List<Service> services { get; set; }
            public string customerNotes { get; set; }
            public string employeeNotes { get; set; }
            public int statusId { get; set; }
            /// <summary>
            /// Members typed object, such as this one, can be null or hold any value, and must be
            /// cast before use.
            /// </summary>
            public object paymentEmployeeId { get; set; }
            public int costAmount { get; set; }
            public int tipAmount { get; set; }
            public object paymentTypeId { get; set; }
            public string couponId { get; set; }
            public int typeId { get; set; }
            public int numberInGroup { get; set; }
            /// <summary>
            /// recurringId is a non-nullable int, so a record without one reads 0.
            /// </summary>
            public int recurringId { get; set; }
            public string cancellationReason { get; set; }
            public string whenAdded { get; set; }
            public string whenUpdated { get; set; }
            public object createdByEmployeeId { get; set; }
            public object lastUpdatedByEmployeeId { get; set; }
            public object packageId { get; set; }
            public object durationId { get; set; }
            public object vehicleMakeId { get; set; }
            public object vehicleModelId { get; set; }
            public string vehicleOther { get; set; }
            public object modelYear { get; set; }
            public string certNumber { get; set; }
            public string certState { get; set; }
            public string vin { get; set; }
            public string dealerName { get; set; }
            public string dealerAddress { get; set; }
            public string salvageReason { get; set; }
            public string odometer { get; set; }
            public string poNumber { get; set; }
            public string gender { get; set; }
            public object followUpDate { get; set; }
            /// <summary>
            /// The embedded lists and objects from here down default to null when unset, and
            /// callers must check them before reading.
            /// </summary>
            public List<EmployeeObject> employeeObjects { get; set; }
            public object parentCustomerObject { get; set; }
            public List<CustomerObject> customerObjects { get; set; }
            public List<RoomObject> roomObjects { get; set; }
            public TimeZoneObject timeZoneObject { get; set; }
            public AppointmentStatusObject appointmentStatusObject { get; set; }
            public ApplicationInterfaceObject applicationInterfaceObject { get; set; }
            public object appointmentAcesVehicleObject { get; set; }
        }

        /// <summary>
        /// itemsReturned is a separate number. Nothing ties it to items.Count, so loops should run
        /// over items itself.
        /// </summary>
        public class Details
        {
            public int itemsReturned { get; set; }
            public List<Item> items { get; set; }
        }

        /// <summary>
        /// Top of the tree. status and statusMessage are always present as members, but details is
        /// null when unset, so check it before reading items.
        /// </summary>
        public class RootObject
        {
            public int status { get; set; }
            public string statusMessage { get; set; }
            public Details details { get; set; }
        }

    }
}
