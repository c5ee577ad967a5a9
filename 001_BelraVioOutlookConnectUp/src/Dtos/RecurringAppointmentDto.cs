/*
 * Defines the data shapes for recurring appointments. RecurringAppointmentDto is the working
 * model. RecurringObjectDto carries per-occurrence notes together with nested service and room
 * descriptions. RecurringMasterDto mirrors the PHP record, nested from RootObject through Details,
 * Item, MasterAppointment and AppointmentService down to employee, room and add-on links. Logic
 * lives only in getters: the service id getters merge the main and add-on lists, reason and note
 * text pass through RemoveUnValidCharacters on each read, and failed start dates are parsed into a
 * cached set whose times come from StartTimestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Extensions;

namespace BelraVio.OutlookConnectUp.Dtos
{
    /// <summary>
    /// Because the class is a data contract, DataContractSerializer reads and writes only members
    /// tagged DataMember. Services, the Recur*Object properties, Reason, Body, the master and
    /// appointment objects, FailedStartDatesObject and the vehicle fields are left out.
    /// </summary>
    [DataContract]
    public class RecurringAppointmentDto
    {
        /// <summary>
        /// Appointment Model Properties
        /// </summary>
        [DataMember] public int Id { get; set; }
        /// <summary>
        /// Ids are ints here, while the PHP classes below carry the same kinds of id as strings.
        /// </summary>
        [DataMember] public int ClientId { get; set; }
        [DataMember] public int CustomerId { get; set; }
        [DataMember] public int EmployeeId { get; set; }
        /// <summary>
        /// Main services. ServiceObjects reads and writes this same array, and ServiceIds and
        /// Services take their ids from it first.
        /// </summary>
        [DataMember] public ServiceWrapperDto[] ServicesA { get; set; }

        /// <summary>
        /// This add-on array is kept apart from AddonServices below; the id getters read
        /// AddonServices, not this array.
        /// </summary>
        [DataMember]
        public ServiceWrapperDto[] AddonServicesA
        {
            get;
            set;
        }
        /// <summary>
        /// Single service id, separate from the id arrays built by ServiceIds and Services.
        /// </summary>
        [DataMember] public int ServiceId { get; set; }
        /// <summary>
        /// The hour and minute of StartTimestamp become the time of day of every entry in
        /// FailedStartDatesObject.
        /// </summary>
        [DataMember] public string StartTimestamp { get; set; }
        [DataMember] public string EndTimestamp { get; set; }
        [DataMember] public string RecurAt { get; set; }
        [DataMember] public string RecurOn { get; set; }
        [DataMember] public string RecurrenceRule { get; set; }
        [DataMember] public string CalendarName { get; set; }

        [DataMember] public string EndDate { get; set; }
        [DataMember] public int RoomId { get; set; }

        /// <summary>
        /// Add-on services merged into ServiceIds and Services; a null value is treated as empty.
        /// </summary>
        [DataMember]
        public IEnumerable<ServiceWrapperDto> AddonServices
        {
            get; set;
        }

        /// <summary>
        /// Lists the ids of ServicesA followed by those of AddonServices, keeping order and
        /// duplicates. If ServicesA is null the result is empty even when add-ons exist, and a null
        /// AddonServices adds nothing. Example: ServicesA ids 4 and 7 with one add-on of id 9 give
        /// [4, 7, 9]. A new array is built on each read.
        /// </summary>
        [DataMember]
        public int[] ServiceIds
        {
            get
            {
                if (ServicesA != null)
                {
                    var list = new List<int>();
                    foreach (var serviceWrapperDto in ServicesA)
                    {
                        list.Add(serviceWrapperDto.id);
                    }
                    foreach (var serviceWrapperDto in AddonServices ?? Enumerable.Empty<ServiceWrapperDto>())
                    {
                        list.Add(serviceWrapperDto.id);
                    }
                    return list.ToArray();
                }
                return new int[0];
            }
        }
        /// <summary>
        /// Same list as ServiceIds, built the same way, but without DataMember, so it is not
        /// serialized.
        /// </summary>
        public int[] Services
        {
            get
            {
                if (ServicesA != null)
                {
                    var list = new List<int>();
                    foreach (var serviceWrapperDto in ServicesA)
                    {
                        list.Add(serviceWrapperDto.id);
                    }
                    foreach (var serviceWrapperDto in AddonServices ?? Enumerable.Empty<ServiceWrapperDto>())
                    {
                        list.Add(serviceWrapperDto.id);
                    }
                    return list.ToArray();
                }
                return new int[0];
            }
        }

        /// <summary>
        /// Typed recurrence values, not tagged for serialization and not derived from RecurAt or
        /// RecurOn anywhere in this class.
        /// </summary>
        public AppModel.RecurrenceNumbers RecurAtObject { get; set; }
        public AppModel.RecurrencePeriods RecurOnObject { get; set; }

        [DataMember]
        public string RecurEnd { get; set; }

        /// <summary>
        /// Status, DefaultStatusId, Override and NumberInGroup match the same-named members of
        /// ApRaptMasterDto in name and type.
        /// </summary>
        [DataMember]
        public string Status { get; set; }
        [DataMember]
        public int DefaultStatusId { get; set; }
        [DataMember]
        public string Override { get; set; }
        [DataMember]
        public int NumberInGroup { get; set; }
        [DataMember]
        public int Cost { get; set; }

        /// <summary>
        /// Raw failed occurrence dates; FailedStartDatesObject parses them and replaces their time
        /// of day.
        /// </summary>
        [DataMember]
        public string[] FailedStartDates { get; set; }

        [DataMember]
        public RecurringObjectDto[] RecurringObjects { get; set; }

        /// <summary>
        /// Backing field for Reason. It stores the text as set, and cleaning happens on each read.
        /// </summary>
        private string _reason;
        /// <summary>
        /// Alias for ServicesA under a second serialized name; both names share one array.
        /// </summary>
        [DataMember]
        public ServiceWrapperDto[] ServiceObjects
        {
            get { return ServicesA; }
            set { ServicesA = value; }
        }

        public string Reason
        {
            // Runs RemoveUnValidCharacters on every read, so the stored value stays as assigned
            // and repeated reads repeat the work.
            get { return _reason.RemoveUnValidCharacters(); }
            set { _reason = value; }
        }
        public string Body { get; set; }

        /// <summary>
        /// Full Appointment Object From WFC
        /// </summary>
        public MasterAppointment masterAppointment { get; set; }
        public IList<Appointments> appointments { get; set; }
        public string lastUpdatedTimestamp { get; set; }
        /// <summary>
        /// Cache behind FailedStartDatesObject. It starts null and is filled on the first read that
        /// finds dates.
        /// </summary>
        private HashSet<DateTime> _failedStartDatesObject;
        /// <summary>
        /// Returns null when FailedStartDates is null. Otherwise a non-empty cached set is returned
        /// at once, so changes to FailedStartDates or StartTimestamp made after it is filled do not
        /// show up. An empty cache, such as one left by an empty FailedStartDates, is rebuilt on
        /// each read.
        /// </summary>
        public HashSet<DateTime> FailedStartDatesObject
        {
            get
            {
                if (FailedStartDates == null) return null;

                _failedStartDatesObject = _failedStartDatesObject ?? new HashSet<DateTime>();
                if (_failedStartDatesObject.Any()) return _failedStartDatesObject;

                _failedStartDatesObject.Clear();
                _failedStartDatesObject = new HashSet<DateTime>();

                //Get Time portion from start date time stamp
                var startTime = StartTimestamp.ToDateTime();
                foreach (var fdl in FailedStartDates)
                {
                    var date = fdl.ToDateTime();

                    //By clicking the arrow buttons the app conserves the time of of Monthly or Yearly Recurring appointments
                    // which is why we need to set every time same as original objects time portion
                    var datevalue = new DateTime(date.Year, date.Month, date.Day, startTime.Hour, startTime.Minute, 0);
                    // Example: with a start at 09:30, a failed entry at 14:05 on some day becomes
                    // that day at 09:30:00. Seconds drop to zero, the Kind is Unspecified, and two
                    // entries on the same day collapse to one set member.
                    _failedStartDatesObject.Add(datevalue);
                }

                return _failedStartDatesObject;
            }
        }

        /// <summary>
        /// Vehicle fields carried alongside the appointment without DataMember. Their names and
        /// types differ from AdditionalFields; for example, modelYear is an int here and a string
        /// there.
        /// </summary>
        public int vehicleMakeId { get; set; }
        public string vehicleOther { get; set; }
        public int modelYear { get; set; }
        public string certNumber { get; set; }
        public string certificateNumber { get; set; }
        public string certificateState { get; set; }
        public string vin { get; set; }
        public string dealerName { get; set; }
        public string dealerAddress { get; set; }
        public string salvageReason { get; set; }
        public string odometer { get; set; }
        public string poNumber { get; set; }
    }

    /// <summary>
    /// Holds one occurrence's customer notes and description, both cleaned by
    /// RemoveUnValidCharacters on each read. It also declares nested types for service and room
    /// details, though it has no property of those types.
    /// </summary>
    public class RecurringObjectDto
    {
        private string _customerNotes;
        public string CustomerNotes
        {
            get { return _customerNotes.RemoveUnValidCharacters(); }
            set { _customerNotes = value; }
        }
        private string _description;
        public string Description
        {
            get { return _description.RemoveUnValidCharacters(); }
            set { _description = value; }
        }

        /// <summary>
        /// Service settings, including sort order, spots, tax flag, weekday schedules and localized
        /// terms.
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
            public IList<ServiceScheduleObjects> serviceScheduleObjects { get; set; }
            public IList<LanguageResourceTermObjects> languageResourceTermObjects { get; set; }
            public int clientId { get; set; }
            public int typeId { get; set; }
        }
        /// <summary>
        /// Room with display settings; status and hideFromCustomerView are plain ints.
        /// </summary>
        public class RoomObjects
        {
            public int id { get; set; }
            public int clientId { get; set; }
            public string name { get; set; }
            public string displayName { get; set; }
            public int status { get; set; }
            public int hideFromCustomerView { get; set; }
            public int sortOrder { get; set; }
            public IList<RoomScheduleObjects> roomScheduleObjects { get; set; }
            public IList<RoomServiceAvailabilityObjects> roomServiceAvailabilityObjects { get; set; }
            public IList<LanguageResourceTermObjects> languageResourceTermObjects { get; set; }
        }
        /// <summary>
        /// Weekday hours for one service as integer start and end pairs, Monday through Friday
        /// only, with no weekend fields.
        /// </summary>
        public class ServiceScheduleObjects
        {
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
        }
        /// <summary>
        /// Localized text for one resource, with its language, resource type and attribute ids plus
        /// the matching nested objects. Its timestamps are DateTime, unlike the string timestamps
        /// on the outer DTOs.
        /// </summary>
        public class LanguageResourceTermObjects
        {
            public int id { get; set; }
            public int languageId { get; set; }
            public string value { get; set; }
            public int resourceId { get; set; }
            public int resourceTypeId { get; set; }
            public int resourceAttributeId { get; set; }
            public DateTime createTimestamp { get; set; }
            public DateTime lastUpdateTimestamp { get; set; }
            public ResourceAttributeObject resourceAttributeObject { get; set; }
            public ResourceTypeObject resourceTypeObject { get; set; }
        }
        /// <summary>
        /// Same Monday-to-Friday integer start and end pairs as ServiceScheduleObjects, keyed by
        /// room and client instead of service.
        /// </summary>
        public class RoomScheduleObjects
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
        }
        /// <summary>
        /// Weekday hours for one room and service pair, using the same Monday-to-Friday layout.
        /// </summary>
        public class RoomServiceAvailabilityObjects
        {
            public int clientId { get; set; }
            public int roomId { get; set; }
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
        }
        public class ResourceAttributeObject
        {
            public int id { get; set; }
            public string name { get; set; }
            public int resourceTypeId { get; set; }
        }
        public class ResourceTypeObject
        {
            public int id { get; set; }
            public string name { get; set; }
        }
    }
    //Full PHP recurring appointment class
    public class RecurringMasterDto
    {
        /// <summary>
        /// Schedule of the PHP record: start date, end date and recurrence rule, all as strings.
        /// </summary>
        public class RecurringAppointmentSchedule
        {
            public string startDate { get; set; }
            public string endDate { get; set; }
            public string recurrenceRule { get; set; }
        }

        public class AppointmentServiceEmployee
        {
            /// <summary>
            /// Property names follow the PHP record's keys, including the
            /// __PHP_Incomplete_Class_Name marker, so name-matching deserialization can bind them;
            /// ids here are strings.
            /// </summary>
            public string __PHP_Incomplete_Class_Name { get; set; }
            public string id { get; set; }
            public string appointmentServiceId { get; set; }
            public string employeeId { get; set; }
            public DateTime createTimestamp { get; set; }
            public DateTime lastUpdateTimestamp { get; set; }
            public bool deleted { get; set; }
        }

        public class AppointmentServiceRoom
        {
            public string __PHP_Incomplete_Class_Name { get; set; }
            public string id { get; set; }
            public string appointmentServiceId { get; set; }
            public string roomId { get; set; }
            public DateTime createTimestamp { get; set; }
            public DateTime lastUpdateTimestamp { get; set; }
            public bool deleted { get; set; }
        }

        /// <summary>
        /// Add-on link for an appointment service; serviceId is a string and cost an integer.
        /// </summary>
        public class AppointmentServiceAddon
        {
            public string __PHP_Incomplete_Class_Name { get; set; }
            public string id { get; set; }
            public string appointmentServiceId { get; set; }
            public string serviceId { get; set; }
            public int cost { get; set; }
            public DateTime createTimestamp { get; set; }
            public DateTime lastUpdateTimestamp { get; set; }
            public bool deleted { get; set; }
        }

        /// <summary>
        /// One service within an appointment. Start and end are DateTime, while status, spots and
        /// cost are strings. It also holds lists of the assigned employees, rooms and add-ons.
        /// </summary>
        public class AppointmentService
        {
            public string __PHP_Incomplete_Class_Name { get; set; }
            public string id { get; set; }
            public string appointmentId { get; set; }
            public string locationId { get; set; }
            public string serviceId { get; set; }
            public string serviceTitle { get; set; }
            public DateTime startTimestamp { get; set; }
            public DateTime endTimestamp { get; set; }
            public string appointmentStatusId { get; set; }
            public string spots { get; set; }
            public string cost { get; set; }
            public string subServiceId { get; set; }
            public string customerPackageId { get; set; }
            public string serviceGroupId { get; set; }
            public DateTime createTimestamp { get; set; }
            public DateTime lastUpdateTimestamp { get; set; }
            public bool deleted { get; set; }
            public List<AppointmentServiceEmployee> appointmentServiceEmployee { get; set; }
            public List<AppointmentServiceRoom> appointmentServiceRoom { get; set; }
            public List<AppointmentServiceAddon> appointmentServiceAddon { get; set; }
        }

        /// <summary>
        /// Vehicle-related extra fields. The aces* members and locationId are typed object, so
        /// their shape is left open.
        /// </summary>
        public class AdditionalFields
        {
            public string __PHP_Incomplete_Class_Name { get; set; }
            public string makeId { get; set; }
            public string modelId { get; set; }
            public string otherVehicle { get; set; }
            public string modelYear { get; set; }
            public string certificateNumber { get; set; }
            public string certificateState { get; set; }
            public string vin { get; set; }
            public string dealerName { get; set; }
            public string dealerAddress { get; set; }
            public string salvageReason { get; set; }
            public string odometer { get; set; }
            public string poNumber { get; set; }
            public object acesYear { get; set; }
            public object acesMake { get; set; }
            public object acesModel { get; set; }
            public object acesSubmodel { get; set; }
            public object locationId { get; set; }
        }

        /// <summary>
        /// Top appointment of the record. Its create and update times are DateTime, while
        /// startTimeStamp and endTimeStamp are strings, and customFields is an untyped list.
        /// </summary>
        public class MasterAppointment
        {
            public string __PHP_Incomplete_Class_Name { get; set; }
            public string id { get; set; }
            public string globalId { get; set; }
            public string customerId { get; set; }
            public string petOrChildId { get; set; }
            public string appointmentTypeId { get; set; }
            public string recurringAppointmentId { get; set; }
            public string totalCost { get; set; }
            public string tip { get; set; }
            public string couponId { get; set; }
            public string paymentTypeId { get; set; }
            public string salesRepEmployeeId { get; set; }
            public string internalNotes { get; set; }
            public string externalNotes { get; set; }
            public string reason { get; set; }
            public string interfaceId { get; set; }
            public string createEmployeeId { get; set; }
            public string createLocationId { get; set; }
            public string lastUpdateEmployeeId { get; set; }

            public DateTime createTimestamp { get; set; }
            public DateTime lastUpdateTimestamp { get; set; }

            public bool deleted { get; set; }
            public List<AppointmentService> appointmentService { get; set; }
            public AdditionalFields additionalFields { get; set; }
            public List<object> customFields { get; set; }
            public string startTimeStamp { get; set; }
            public string endTimeStamp { get; set; }
        }

        /// <summary>
        /// One returned recurring appointment, with int ids, string timestamps, the schedule and
        /// the master appointment. ServiceObjects has an internal setter, so only code in this
        /// assembly can assign it.
        /// </summary>
        public class Item
        {
            public int id { get; set; }
            public int clientId { get; set; }
            public int customerId { get; set; }
            public string createTimestamp { get; set; }
            public string lastUpdateTimestamp { get; set; }
            public RecurringAppointmentSchedule recurringAppointmentSchedule { get; set; }
            public MasterAppointment masterAppointment { get; set; }
            public object ServiceObjects { get; internal set; }
        }

        /// <summary>
        /// Count and list of returned items; itemsReturned is a separate value, not computed from
        /// items.
        /// </summary>
        public class Details
        {
            public int itemsReturned { get; set; }
            public List<Item> items { get; set; }
        }

        /// <summary>
        /// Outermost response: a status code and message wrapping Details.
        /// </summary>
        public class RootObject
        {
            public int status { get; set; }
            public string statusMessage { get; set; }
            public Details details { get; set; }
        }
    }
}
