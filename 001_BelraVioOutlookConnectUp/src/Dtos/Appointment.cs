/*
 * Mutable data-holder classes for a scheduling system's appointments and the services, employees,
 * customers, rooms, statuses and time zones attached to them. Appointments is the root: it holds
 * its own ids, times and notes, and also lists of EmployeeObjects, CustomerObjects, RoomObjects
 * and Services, which in turn hold weekly schedule and language resource term objects.
 * MasterAppointment is a separate, flatter shape that refers to its customer and type by id. No
 * constructor sets any collection, so every list and nested object stays null until something
 * assigns it. The only logic is the read-only Services property on Appointments, which flattens
 * two wrapper collections into one array of ids.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace BelraVio.OutlookConnectUp.Dtos
{
    /// <summary>
    /// Appointment record keyed by id and globalId that refers to its customer, type, recurrence
    /// and payment by plain int ids rather than by nested objects, unlike Appointments below.
    /// </summary>
    public class MasterAppointment
    {
        public int id { get; set; }
        public string globalId { get; set; }
        public int customerId { get; set; }
        public int appointmentTypeId { get; set; }
        public int recurringAppointmentId { get; set; }
        /// <summary>
        /// Both amounts are ints, so neither can hold a fractional value.
        /// </summary>
        public int costAmount { get; set; }
        public int tipAmount { get; set; }
        public string couponId { get; set; }
        public int paymentTypeId { get; set; }
        /// <summary>
        /// A list, so one appointment can carry several payment employee ids, while paymentTypeId
        /// stays a single int.
        /// </summary>
        public IList<int> paymentEmployeeId { get; set; }
        public string internalNotes { get; set; }
        public string externalNotes { get; set; }
        public string reason { get; set; }
        public int interfaceId { get; set; }
        public int createdByEmployeeId { get; set; }
        public int lastUpdatedByEmployeeId { get; set; }
        public DateTime createTimestamp { get; set; }
        public DateTime lastUpdateTimestamp { get; set; }
        public IList<AppointmentService> appointmentService { get; set; }
        public AdditionalFields additionalFields { get; set; }
    }

    /// <summary>
    /// The service schedule objects.
    /// </summary>
    public class ServiceScheduleObjects
    {
        /// <summary>
        /// serviceId ties this schedule row back to its owning service, and id identifies the row
        /// itself.
        /// </summary>
        public int serviceId { get; set; }
        public int id { get; set; }
        /// <summary>
        /// Each weekday has an int start and end pair. Only Monday to Friday are present, so this
        /// class has no fields for weekend hours.
        /// </summary>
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
    }

    /// <summary>
    /// The resource attribute object.
    /// </summary>
    public class ResourceAttributeObject
    {
        public int id { get; set; }
        /// <summary>
        /// clientId is a list here, while most other classes in this namespace hold a single int
        /// clientId.
        /// </summary>
        public IList<int> clientId { get; set; }
        public string name { get; set; }
        public int resourceTypeId { get; set; }
    }

    /// <summary>
    /// The resource type object.
    /// </summary>
    public class ResourceTypeObject
    {
        public int id { get; set; }
        public IList<int> clientId { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// The language resource term objects.
    /// </summary>
    public class LanguageResourceTermObjects
    {
        /// <summary>
        /// One translated text value for the language in languageId, attached to a resource by
        /// resourceId, resourceTypeId and resourceAttributeId.
        /// </summary>
        public int id { get; set; }
        public int languageId { get; set; }
        public string value { get; set; }
        public int resourceId { get; set; }
        public int resourceTypeId { get; set; }
        public int resourceAttributeId { get; set; }
        public DateTime createTimestamp { get; set; }
        public DateTime lastUpdateTimestamp { get; set; }
        /// <summary>
        /// The nested attribute and type objects travel alongside the matching ids above, and
        /// nothing in this class keeps the two in agreement.
        /// </summary>
        public ResourceAttributeObject resourceAttributeObject { get; set; }
        public ResourceTypeObject resourceTypeObject { get; set; }
    }

    /// <summary>
    /// The service details.
    /// </summary>
    public class ServiceDetails
    {
        public string title { get; set; }
        public string description { get; set; }
        public string internalDescription { get; set; }
        /// <summary>
        /// duration and cost are plain ints with no unit attached in this class.
        /// </summary>
        public int duration { get; set; }
        public int cost { get; set; }
        public int sortOrder { get; set; }
        public bool displayToCustomer { get; set; }
        /// <summary>
        /// numberOfSpots sits beside calculateServiceSpots, but nothing here derives one from the
        /// other.
        /// </summary>
        public int numberOfSpots { get; set; }
        public string productCode { get; set; }
        public bool taxable { get; set; }
        public int productCategoryId { get; set; }
        public bool calculateServiceSpots { get; set; }
        /// <summary>
        /// Both lists are null unless they are assigned, so readers must check before iterating.
        /// </summary>
        public IList<ServiceScheduleObjects> serviceScheduleObjects { get; set; }
        public IList<LanguageResourceTermObjects> languageResourceTermObjects { get; set; }
        public int clientId { get; set; }
        public int typeId { get; set; }
    }

    /// <summary>
    /// The services.
    /// </summary>
    public class Services
    {
        /// <summary>
        /// Pairs a service id and a detailType string with the full ServiceDetails. This is the
        /// element type of Appointments.services, not of the int array Appointments.Services.
        /// </summary>
        public int id { get; set; }
        public string detailType { get; set; }
        public ServiceDetails serviceDetails { get; set; }
    }

    /// <summary>
    /// The acl groups.
    /// </summary>
    public class AclGroups
    {
        public int id { get; set; }
        public string name { get; set; }
    }


    /// <summary>
    /// The employee schedule objects.
    /// </summary>
    public class EmployeeScheduleObjects
    {
        /// <summary>
        /// Weekly hours for one employee, linked by employeeId, with Monday to Friday pairs only.
        /// </summary>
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
        public int id { get; set; }
    }

    /// <summary>
    /// The employee service availability objects.
    /// </summary>
    public class EmployeeServiceAvailabilityObjects
    {
        public int clientId { get; set; }
        public int employeeId { get; set; }
        public int serviceId { get; set; }
        public int duration { get; set; }
        public int cost { get; set; }
        /// <summary>
        /// employeeObject and serviceObject are untyped lists, so their elements come back as plain
        /// objects and must be cast by whoever reads them.
        /// </summary>
        public IList<object> employeeObject { get; set; }
        public IList<object> serviceObject { get; set; }
        public IList<int> assignedEmployeeServiceIds { get; set; }
        public int id { get; set; }
        /// <summary>
        /// The only schedule field in this class is a Sunday end-time list. It has no Monday to
        /// Friday pairs, unlike the other schedule classes.
        /// </summary>
        public IList<int> scheduleSundayEndTime { get; set; }
    }

    /// <summary>
    /// The employee objects.
    /// </summary>
    public class EmployeeObjects
    {
        /// <summary>
        /// Full employee profile nested under Appointments.employeeObjects, including contact data,
        /// ACL groups and schedule and availability lists.
        /// </summary>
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
        /// These three lists are independent of one another. Schedule and availability rows carry
        /// their own employeeId, and nothing checks that it matches this id.
        /// </summary>
        public IList<AclGroups> aclGroups { get; set; }
        public IList<EmployeeScheduleObjects> employeeScheduleObjects { get; set; }
        public IList<EmployeeServiceAvailabilityObjects> employeeServiceAvailabilityObjects { get; set; }
        public bool profileImageIsApproved { get; set; }
        public string profileImageUrl { get; set; }
        public string profileSmallImageUrl { get; set; }
        public DateTime lastUpdatedTimestamp { get; set; }
        /// <summary>
        /// languageId is a list of objects here but a list of ints in CustomerDetails.
        /// </summary>
        public IList<object> languageId { get; set; }
        public IList<LanguageResourceTermObjects> languageResourceTermObjects { get; set; }
    }



    /// <summary>
    /// The customer details.
    /// </summary>
    public class CustomerDetails
    {
        /// <summary>
        /// Customer profile held inside CustomerObjects. It has no id of its own, because the id
        /// sits on the wrapping CustomerObjects.
        /// </summary>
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
        /// <summary>
        /// signupDate is a string, while the lastUpdateTimestamp fields are DateTime, so date
        /// parsing of this value is left to the caller.
        /// </summary>
        public string signupDate { get; set; }
        public int customerTypeId { get; set; }
        public bool okayToContact { get; set; }
        public bool okayToCall { get; set; }
        public bool okayToEmail { get; set; }
        public bool okayToMail { get; set; }
        public int paymentTypeId { get; set; }
        public string nameOnCard { get; set; }
        /// <summary>
        /// Card expiration month and year are strings, so leading zeros and formatting pass through
        /// unchanged.
        /// </summary>
        public string creditCardExpirationMonth { get; set; }
        public string creditCardExpirationYear { get; set; }
        public int lastUpdateEmployeeId { get; set; }
        public DateTime lastUpdateTimestamp { get; set; }
        public int leadTypeId { get; set; }
        /// <summary>
        /// assignedToEmployeeId is a string even though employeeId and lastUpdateEmployeeId are
        /// ints.
        /// </summary>
        public string assignedToEmployeeId { get; set; }
        public string employer { get; set; }
        public string occupation { get; set; }
        public string gender { get; set; }
        public int customerStatusId { get; set; }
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
        public IList<int> languageId { get; set; }
        public int clientId { get; set; }
    }

    /// <summary>
    /// The customer objects.
    /// </summary>
    public class CustomerObjects
    {
        /// <summary>
        /// Wraps CustomerDetails with the customer's id, a detailType string and its own
        /// lastUpdateTimestamp, which is separate from the one inside the details.
        /// </summary>
        public int id { get; set; }
        public string detailType { get; set; }
        public CustomerDetails customerDetails { get; set; }
        public DateTime lastUpdateTimestamp { get; set; }
    }

    /// <summary>
    /// The room schedule objects.
    /// </summary>
    public class RoomScheduleObjects
    {
        /// <summary>
        /// Weekly hours for one room, linked by roomId.
        /// </summary>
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
        /// <summary>
        /// Weekday hours are ints, but Saturday and Sunday are untyped lists, so weekend values
        /// cannot be read the same way as weekday ones.
        /// </summary>
        public IList<object> scheduleSaturdayStartTime { get; set; }
        public IList<object> scheduleSaturdayEndTime { get; set; }
        public IList<object> scheduleSundayStartTime { get; set; }
        public IList<object> scheduleSundayEndTime { get; set; }
    }

    /// <summary>
    /// The room service availability objects.
    /// </summary>
    public class RoomServiceAvailabilityObjects
    {
        /// <summary>
        /// Availability of a room for one service, keyed by roomId and serviceId, with its own
        /// weekly hours.
        /// </summary>
        public int clientId { get; set; }
        public int roomId { get; set; }
        public int serviceId { get; set; }
        public IList<object> roomObject { get; set; }
        public IList<object> serviceObject { get; set; }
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
        /// Weekend fields here are int lists, while in RoomScheduleObjects they are object lists.
        /// </summary>
        public IList<int> scheduleSaturdayStartTime { get; set; }
        public IList<int> scheduleSaturdayEndTime { get; set; }
        public IList<int> scheduleSundayStartTime { get; set; }
        public IList<int> scheduleSundayEndTime { get; set; }
    }

    /// <summary>
    /// The room objects.
    /// </summary>
    public class RoomObjects
    {
        /// <summary>
        /// Room profile nested under Appointments.roomObjects, holding its schedules, service
        /// availabilities and translated terms.
        /// </summary>
        public int id { get; set; }
        public int clientId { get; set; }
        public string name { get; set; }
        public string displayName { get; set; }
        /// <summary>
        /// status and hideFromCustomerView are ints, not bools, so callers compare them
        /// numerically.
        /// </summary>
        public int status { get; set; }
        public int hideFromCustomerView { get; set; }
        public int sortOrder { get; set; }
        public IList<RoomScheduleObjects> roomScheduleObjects { get; set; }
        public IList<RoomServiceAvailabilityObjects> roomServiceAvailabilityObjects { get; set; }
        public IList<LanguageResourceTermObjects> languageResourceTermObjects { get; set; }
    }

    /// <summary>
    /// The time zone object.
    /// </summary>
    public class TimeZoneObject
    {
        public int id { get; set; }
        public string timeZone { get; set; }
        /// <summary>
        /// offset is a double, so it can carry fractional hours or minutes, whichever unit the
        /// producer uses.
        /// </summary>
        public double offset { get; set; }
    }

    /// <summary>
    /// The appointment status object.
    /// </summary>
    public class AppointmentStatusObject
    {
        /// <summary>
        /// Status attached to an appointment. statusId on Appointments and id here refer to the
        /// same value only if the producer fills them that way.
        /// </summary>
        public int id { get; set; }
        public int clientId { get; set; }
        public string description { get; set; }
        public int statusType { get; set; }
        /// <summary>
        /// color is kept as a free string with no format checked.
        /// </summary>
        public string color { get; set; }
        public int display { get; set; }
        public int sortOrder { get; set; }
        public IList<LanguageResourceTermObjects> languageResourceTermObjects { get; set; }
    }

    /// <summary>
    /// The application interface object.
    /// </summary>
    public class ApplicationInterfaceObject
    {
        /// <summary>
        /// Identifies the interface an appointment came through by id and code, alongside the int
        /// interfaceId on Appointments.
        /// </summary>
        public int id { get; set; }
        public string code { get; set; }
    }


    /// <summary>
    /// Root appointment shape. It carries ids for client, customer, employee and room, and also the
    /// expanded objects for each, plus the wrapper collections that feed the computed Services ids.
    /// </summary>
    public class Appointments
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
        /// Start and end are DateTime, and nothing checks that the end comes after the start.
        /// </summary>
        public DateTime startTimestamp { get; set; }
        public DateTime endTimestamp { get; set; }
        /// <summary>
        /// The lowercase services holds full Services objects. C# treats it as a separate member
        /// from the uppercase Services int array below, so the two are never kept in step.
        /// </summary>
        public IList<Services> services { get; set; }

        public string customerNotes { get; set; }
        public string employeeNotes { get; set; }
        public int statusId { get; set; }
        /// <summary>
        /// Several fields that are single ints on MasterAppointment, such as paymentTypeId and
        /// createdByEmployeeId, are untyped lists here.
        /// </summary>
        public IList<object> paymentEmployeeId { get; set; }
        public int costAmount { get; set; }
        public int tipAmount { get; set; }
        public IList<object> paymentTypeId { get; set; }
        public string couponId { get; set; }
        public int typeId { get; set; }
        public int numberInGroup { get; set; }
        public int recurringId { get; set; }
        public string cancellationReason { get; set; }
        public DateTime whenAdded { get; set; }
        public DateTime whenUpdated { get; set; }
        public IList<object> createdByEmployeeId { get; set; }
        public IList<object> lastUpdatedByEmployeeId { get; set; }
        public IList<object> packageId { get; set; }
        public IList<object> durationId { get; set; }
        public IList<object> vehicleMakeId { get; set; }
        public IList<object> vehicleModelId { get; set; }
        public string vehicleOther { get; set; }
        public IList<object> modelYear { get; set; }
        public string certNumber { get; set; }
        public string certState { get; set; }
        public string vin { get; set; }
        public string dealerName { get; set; }
        public string dealerAddress { get; set; }
        public string salvageReason { get; set; }
        public string odometer { get; set; }
        public string poNumber { get; set; }
        public string gender { get; set; }
        /// <summary>
        /// RecurrenceRule is the only PascalCase data property on this class. It is a free string
        /// and is not parsed here.
        /// </summary>
        public string RecurrenceRule { get; set; }
        public IList<object> followUpDate { get; set; }
        /// <summary>
        /// Each nested object list may be null or empty, and nothing here guarantees it holds a
        /// match for employeeId, customerId or roomId.
        /// </summary>
        public IList<EmployeeObjects> employeeObjects { get; set; }
        public IList<object> parentCustomerObject { get; set; }
        public IList<CustomerObjects> customerObjects { get; set; }
        public IList<RoomObjects> roomObjects { get; set; }
        public TimeZoneObject timeZoneObject { get; set; }
        public AppointmentStatusObject appointmentStatusObject { get; set; }
        public ApplicationInterfaceObject applicationInterfaceObject { get; set; }
        public IList<object> appointmentAcesVehicleObject { get; set; }

        /// <summary>
        /// Extra services whose ids are appended after those of ServicesA. They are used only when
        /// ServicesA is non-null.
        /// </summary>
        [DataMember]
        public IEnumerable<ServiceWrapperDto> AddonServices { get; set; }

        // Kind of hackish:
        [DataMember]
        public ServiceWrapperDto[] ServicesA { get; set; }
        /// <summary>
        /// Read-only and rebuilt on every access, so each get allocates a new array, and changes to
        /// ServicesA or AddonServices show up on the next read.
        /// </summary>
        public int[] Services
        {
            get
            {
                // A null ServicesA decides the result by itself: the getter returns an empty array
                // even when AddonServices holds entries.
                if (ServicesA != null)
                {
                    // A List is used because the final count depends on whether AddonServices is
                    // present.
                    var ret = new List<int>();

                    foreach (var wrapperDto in ServicesA)
                    {
                        // ids keep the order of ServicesA, and duplicates are kept. For example,
                        // ServicesA ids 3 and 5 with addon id 9 give [3, 5, 9], and ServicesA ids
                        // 3 and 3 give [3, 3].
                        ret.Add(wrapperDto.id);
                    }

                    // When AddonServices is null, only the ServicesA ids are returned.
                    if (AddonServices != null)
                    {
                        foreach (var wrapperDto in AddonServices)
                        {
                            ret.Add(wrapperDto.id);
                        }
                    }

                    // Copies the list into a fresh array, so a caller that changes the result does
                    // not affect later reads.
                    return ret.ToArray();
                }
                else
                {
                    // Returns an empty array rather than null, so callers can iterate without a
                    // null check.
                    return new int[] { };
                }

            }
        }
    }
}
