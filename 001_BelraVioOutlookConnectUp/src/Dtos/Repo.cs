/*
 * Mirrors one nested JSON response for a recurring appointment booking as a tree of plain classes
 * nested in Repo. RootObject carries a status, a message and Details, and Details holds the
 * recurrence schedule, the master appointment, the failed items and the list of appointments. Each
 * Appointment embeds its services, employees, customers, rooms, time zone, status and interface
 * objects, which in turn embed schedules, availability rows and language terms. No class runs
 * logic; binding works only by matching property names and types to JSON keys, so renaming a
 * property or changing its type changes which payload values it receives or whether the payload
 * binds at all.
 */
using System;
using System.Collections.Generic;

namespace BelraVio.OutlookConnectUp.Dtos
{
    /// <summary>
    /// Repo is only a container. Inside its body its nested classes hide the top-level DTOs of the
    /// same simple name, so AppointmentService in MasterAppointment means Repo.AppointmentService,
    /// not Dtos.AppointmentService.
    /// </summary>
    public class Repo
    {
        /// <summary>
        /// Same three string fields as the top-level RecurringAppointmentSchedule, but a separate
        /// type, so one cannot be assigned to the other without copying each field.
        /// </summary>
        public class RecurringAppointmentSchedule
        {
            public string startDate { get; set; }
            public string endDate { get; set; }
            public string recurrenceRule { get; set; }
        }

        /// <summary>
        /// Adds a bool deleted flag that the top-level AppointmentServiceAddon lacks; a missing key
        /// leaves it false.
        /// </summary>
        public class AppointmentServiceAddon
        {
            public int id { get; set; }
            public int appointmentServiceId { get; set; }
            public int serviceId { get; set; }
            public int cost { get; set; }
            public DateTime createTimestamp { get; set; }
            public DateTime lastUpdateTimestamp { get; set; }
            public bool deleted { get; set; }
        }

        /// <summary>
        /// Employee assignment on a booked service, also with a deleted flag; the DateTime fields
        /// become DateTime.MinValue when their keys are absent.
        /// </summary>
        public class AppointmentServiceEmployee
        {
            public int id { get; set; }
            public int appointmentServiceId { get; set; }
            public int employeeId { get; set; }
            public DateTime createTimestamp { get; set; }
            public DateTime lastUpdateTimestamp { get; set; }
            public bool deleted { get; set; }
        }

        /// <summary>
        /// Room assignment on a booked service; here deleted is a bool, where the top-level
        /// AppointmentServiceRoom uses an int.
        /// </summary>
        public class AppointmentServiceRoom
        {
            public int id { get; set; }
            public int appointmentServiceId { get; set; }
            public int roomId { get; set; }
            public DateTime createTimestamp { get; set; }
            public DateTime lastUpdateTimestamp { get; set; }
            public bool deleted { get; set; }
        }

        /// <summary>
        /// Booked service inside the master appointment. Its names differ from the top-level
        /// AppointmentService: spots, cost and customerPackageId in place of numberInGroup,
        /// costAmount and packageId. The same JSON therefore fills only the fields of the class
        /// whose names match and leaves the others at 0.
        /// </summary>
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
            public int spots { get; set; }
            public int cost { get; set; }
            public int subServiceId { get; set; }
            public int customerPackageId { get; set; }
            public int serviceGroupId { get; set; }
            /// <summary>
            /// These two timestamps stay raw strings while start and end are parsed DateTime
            /// values, so comparing across them needs an explicit parse of these two first.
            /// </summary>
            public string createTimestamp { get; set; }
            public string lastUpdateTimestamp { get; set; }
            public bool deleted { get; set; }
            /// <summary>
            /// The child lists use the nested Repo types, not the top-level DTOs, and remain null
            /// if their key is absent.
            /// </summary>
            public List<AppointmentServiceAddon> appointmentServiceAddon { get; set; }
            public List<AppointmentServiceEmployee> appointmentServiceEmployee { get; set; }
            public List<AppointmentServiceRoom> appointmentServiceRoom { get; set; }
        }

        /// <summary>
        /// Vehicle details of the master appointment; the keys makeId, modelId and otherVehicle
        /// stand where the top-level AdditionalFields uses vehicleMakeId, vehicleModelId and
        /// vehicleOther.
        /// </summary>
        public class AdditionalFields
        {
            public int appointmentId { get; set; }
            public int makeId { get; set; }
            public int modelId { get; set; }
            public string otherVehicle { get; set; }
            /// <summary>
            /// Year and odometer are int here but object and string on Appointment, so copying
            /// between the two needs a conversion.
            /// </summary>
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

        /// <summary>
        /// Parent record of the booking, carrying customer, totals, notes and creator ids, the
        /// booked services, the vehicle fields and untyped custom fields; Details holds it beside
        /// the appointments list.
        /// </summary>
        public class MasterAppointment
        {
            public int id { get; set; }
            /// <summary>
            /// globalId is a string and stays null if absent, while int fields such as customerId
            /// read 0 instead.
            /// </summary>
            public string globalId { get; set; }
            public int customerId { get; set; }
            public int petOrChildId { get; set; }
            public int appointmentTypeId { get; set; }
            /// <summary>
            /// A missing recurringAppointmentId and an explicit 0 both read as 0, because the
            /// property is a non-nullable int.
            /// </summary>
            public int recurringAppointmentId { get; set; }
            public int totalCost { get; set; }
            public int tip { get; set; }
            public string couponId { get; set; }
            /// <summary>
            /// Fields typed object accept any JSON value, including null, unlike the int fields, so
            /// their runtime type depends on the payload and must be checked before use.
            /// </summary>
            public object paymentTypeId { get; set; }
            public object salesRepEmployeeId { get; set; }
            public string internalNotes { get; set; }
            public string externalNotes { get; set; }
            public string reason { get; set; }
            public int interfaceId { get; set; }
            public int createEmployeeId { get; set; }
            public int createLocationId { get; set; }
            public int lastUpdateEmployeeId { get; set; }
            public DateTime createTimestamp { get; set; }
            public DateTime lastUpdateTimestamp { get; set; }
            public bool deleted { get; set; }
            public List<AppointmentService> appointmentService { get; set; }
            public AdditionalFields additionalFields { get; set; }
            /// <summary>
            /// customFields is a list of untyped entries; this class fixes no shape for them.
            /// </summary>
            public List<object> customFields { get; set; }
        }

        /// <summary>
        /// One entry of Details.failedItems, pairing a date string with its status message; neither
        /// value is parsed.
        /// </summary>
        public class FailedItem
        {
            public string date { get; set; }
            public string statusMessage { get; set; }
        }

        /// <summary>
        /// Service payload nested under Service.serviceDetails. assignedServiceIds is
        /// List&lt;int?&gt;, so it accepts null entries, whereas EmployeeServiceAvailabilityObject
        /// uses List&lt;int&gt; for its id list.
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
            /// <summary>
            /// serviceScheduleObjects and languageResourceTermObjects are untyped lists here,
            /// unlike the typed lists on EmployeeObject.
            /// </summary>
            public List<object> serviceScheduleObjects { get; set; }
            public List<int?> assignedServiceIds { get; set; }
            public List<object> languageResourceTermObjects { get; set; }
            public int clientId { get; set; }
            public int typeId { get; set; }
        }

        /// <summary>
        /// Wrapper pairing a service id and detailType string with its details;
        /// Appointment.services holds a list of these.
        /// </summary>
        public class Service
        {
            public int id { get; set; }
            public string detailType { get; set; }
            public ServiceDetails serviceDetails { get; set; }
        }

        /// <summary>
        /// Group entry in EmployeeObject.aclGroups, holding only an id and a name.
        /// </summary>
        public class AclGroup
        {
            public int id { get; set; }
            public string name { get; set; }
        }

        /// <summary>
        /// Weekly hours of one employee. The Monday to Friday bounds are int, so a JSON null there
        /// fails to bind, while the weekend bounds are object and take null.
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
        /// Per-service availability of an employee with its own duration, cost and weekly bounds;
        /// employeeObject and serviceObject are untyped, and assignedEmployeeServiceIds cannot hold
        /// null entries because it is List&lt;int&gt;.
        /// </summary>
        public class EmployeeServiceAvailabilityObject
        {
            public int clientId { get; set; }
            public int employeeId { get; set; }
            public int serviceId { get; set; }
            public int duration { get; set; }
            public int cost { get; set; }
            public object employeeObject { get; set; }
            public object serviceObject { get; set; }
            public List<int> assignedEmployeeServiceIds { get; set; }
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
        /// Attribute record embedded in LanguageResourceTermObject; clientId is object so it can
        /// hold null.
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
        /// Text value for one languageId, tied to a resource by resourceId, resourceTypeId and
        /// resourceAttributeId, with its attribute and type objects embedded; EmployeeObject holds
        /// a list of these.
        /// </summary>
        public class LanguageResourceTermObject
        {
            public int id { get; set; }
            public int languageId { get; set; }
            public string value { get; set; }
            public int resourceId { get; set; }
            public int resourceTypeId { get; set; }
            public int resourceAttributeId { get; set; }
            public string createTimestamp { get; set; }
            public string lastUpdateTimestamp { get; set; }
            public ResourceAttributeObject resourceAttributeObject { get; set; }
            public ResourceTypeObject resourceTypeObject { get; set; }
        }

        /// <summary>
        /// Full employee record embedded in Appointment.employeeObjects, carrying contact data,
        /// schedules, per-service availability and language terms.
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
            public List<AclGroup> aclGroups { get; set; }
            public List<EmployeeScheduleObject> employeeScheduleObjects { get; set; }
            public List<EmployeeServiceAvailabilityObject> employeeServiceAvailabilityObjects { get; set; }
            public bool profileImageIsApproved { get; set; }
            public string profileImageUrl { get; set; }
            public string profileSmallImageUrl { get; set; }
            /// <summary>
            /// The key here is lastUpdatedTimestamp, not lastUpdateTimestamp as on most other
            /// classes; the property name must match the payload key to bind.
            /// </summary>
            public string lastUpdatedTimestamp { get; set; }
            public object languageId { get; set; }
            public List<LanguageResourceTermObject> languageResourceTermObjects { get; set; }
        }


        /// <summary>
        /// Customer profile under CustomerObject.customerDetails. Many ids and dates are object
        /// rather than int or string, so a null in the payload binds to them without error.
        /// </summary>
        public class CustomerDetails
        {
            public int employeeId { get; set; }
            public object parentId { get; set; }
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
            public string email { get; set; }
            public string otherAddress1 { get; set; }
            public string otherAddress2 { get; set; }
            public string otherCity { get; set; }
            public string otherState { get; set; }
            public string otherPostalCode { get; set; }
            public string otherPhone1 { get; set; }
            public string otherPhone2 { get; set; }
            public string login { get; set; }
            public bool temporaryPassword { get; set; }
            public object signupDate { get; set; }
            public object customerTypeId { get; set; }
            public bool okayToContact { get; set; }
            public bool okayToCall { get; set; }
            public bool okayToEmail { get; set; }
            public bool okayToMail { get; set; }
            public object paymentTypeId { get; set; }
            public string lastFourOnCard { get; set; }
            public string nameOnCard { get; set; }
            public object creditCardExpirationMonth { get; set; }
            public object creditCardExpirationYear { get; set; }
            public string merchantToken { get; set; }
            public object lastUpdateEmployeeId { get; set; }
            public string lastUpdateTimestamp { get; set; }
            public object leadTypeId { get; set; }
            public object assignedToEmployeeId { get; set; }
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
            public object mobileCarrierId { get; set; }
            public object timeZoneId { get; set; }
            public object loginChangeDate { get; set; }
            public object passwordChangeDate { get; set; }
            public object updateInformationPromptDate { get; set; }
            public object languageId { get; set; }
            /// <summary>
            /// Like employeeId, clientId is a non-nullable int, so a JSON null for either fails to
            /// bind.
            /// </summary>
            public int clientId { get; set; }
        }

        /// <summary>
        /// Customer wrapper with id, detailType and details; customers is an untyped list.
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
        /// Weekly hours of one room, with the same split of int weekday bounds and object weekend
        /// bounds as the employee schedule.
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
        /// Per-service availability of a room; like EmployeeServiceAvailabilityObject it embeds
        /// untyped roomObject and serviceObject.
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

        /// <summary>
        /// Copy of the ResourceAttributeObject shape, referenced here only by
        /// LanguageResourceTermObject2; same fields, separate type.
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
        /// Room language term, identical in shape to LanguageResourceTermObject but not assignable
        /// to it.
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
        /// Room record embedded in Appointment.roomObjects; status and hideFromCustomerView are
        /// typed int, so code reading them compares numbers, not booleans.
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
            public List<LanguageResourceTermObject2> languageResourceTermObjects { get; set; }
        }

        /// <summary>
        /// Time zone attached to an appointment; offset is a double, so a fractional offset keeps
        /// its fraction.
        /// </summary>
        public class TimeZoneObject
        {
            public int id { get; set; }
            public string timeZone { get; set; }
            public double offset { get; set; }
        }

        /// <summary>
        /// Third copy of the attribute, type and term shapes, referenced here only from
        /// AppointmentStatusObject.
        /// </summary>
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
        /// Appointment status definition with description, color and sort order plus its own
        /// language terms; statusType and display are ints.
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
            public List<LanguageResourceTermObject3> languageResourceTermObjects { get; set; }
        }

        /// <summary>
        /// Interface record holding only an id and a code, embedded as
        /// Appointment.applicationInterfaceObject.
        /// </summary>
        public class ApplicationInterfaceObject
        {
            public int id { get; set; }
            public string code { get; set; }
        }

        /// <summary>
        /// One appointment in the response. Unlike MasterAppointment it stores start, end and audit
        /// times as strings and the certificate fields as certNumber and certState, and it embeds
        /// full employee, customer, room, time zone, status and interface objects beside its bare
        /// ids.
        /// </summary>
        public class Appointment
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
            /// Start and end are strings, not DateTime, so ordering or arithmetic needs a parse
            /// first; a plain string compare follows time order only if every value shares one
            /// format.
            /// </summary>
            public string startTimestamp { get; set; }
            public string endTimestamp { get; set; }
            /// <summary>
            /// services holds Service wrappers with ServiceDetails, not the AppointmentService
            /// records used by MasterAppointment.
            /// </summary>
            public List<Service> services { get; set; }
            public string customerNotes { get; set; }
            public string employeeNotes { get; set; }
            public int statusId { get; set; }
            public object paymentEmployeeId { get; set; }
            public int costAmount { get; set; }
            public int tipAmount { get; set; }
            public object paymentTypeId { get; set; }
            public string couponId { get; set; }
            public int typeId { get; set; }
            public int numberInGroup { get; set; }
            public int recurringId { get; set; }
            public string cancellationReason { get; set; }
            public string whenAdded { get; set; }
            public string whenUpdated { get; set; }
            public object createdByEmployeeId { get; set; }
            public object lastUpdatedByEmployeeId { get; set; }
            public object packageId { get; set; }
            public object durationId { get; set; }
            /// <summary>
            /// Vehicle ids and year are object and odometer is a string, so these accept null,
            /// which the int fields of AdditionalFields cannot hold.
            /// </summary>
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
            public int numberOfFiles { get; set; }
            public List<EmployeeObject> employeeObjects { get; set; }
            public object parentCustomerObject { get; set; }
            public List<CustomerObject> customerObjects { get; set; }
            public List<RoomObject> roomObjects { get; set; }
            public TimeZoneObject timeZoneObject { get; set; }
            public AppointmentStatusObject appointmentStatusObject { get; set; }
            public ApplicationInterfaceObject applicationInterfaceObject { get; set; }
            /// <summary>
            /// appointmentAcesVehicleObject is untyped; its contents depend entirely on the
            /// payload.
            /// </summary>
            public object appointmentAcesVehicleObject { get; set; }
        }

        /// <summary>
        /// Body of the response, grouping the recurrence schedule, the master appointment,
        /// failedItems and the appointments list; each list stays null if its key is missing.
        /// </summary>
        public class Details
        {
            public int id { get; set; }
            public int clientId { get; set; }
            public int customerId { get; set; }
            public string createTimestamp { get; set; }
            public string lastUpdateTimestamp { get; set; }
            /// <summary>
            /// RecurringAppointmentSchedule here resolves to the nested Repo type, not the
            /// top-level class of the same name.
            /// </summary>
            public RecurringAppointmentSchedule recurringAppointmentSchedule { get; set; }
            public MasterAppointment masterAppointment { get; set; }
            public List<FailedItem> failedItems { get; set; }
            public List<Appointment> appointments { get; set; }
        }

        /// <summary>
        /// Root of the payload; RespDataDto has the same three members and also types its details
        /// as this Details class.
        /// </summary>
        public class RootObject
        {
            /// <summary>
            /// status is a plain int with no validation, and details stays null when its key is
            /// absent, so check it before reading further down.
            /// </summary>
            public int status { get; set; }
            public string statusMessage { get; set; }
            public Details details { get; set; }
        }


    }
}
