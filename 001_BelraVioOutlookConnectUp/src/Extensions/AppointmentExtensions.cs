/*
 * Converts appointment data between the API DTOs (AppointmentSingleDto, which holds service ids as
 * int arrays, and AppointmentRecurrentDto, which holds them as ServiceWrapperDto lists), the local
 * records (UnSyncAppts, TrackedAppointment, RaptDetail, RaptMaster), recurring-series DTOs, and
 * Outlook interop AppointmentItems, which become MockAppointmentItem. Each conversion copies
 * scalar fields and rebuilds the add-on service collection in the form the target expects. The
 * primary service is a single int on the local records and a one-element array or list on the
 * DTOs; conversions back to a record take the first element. A few conversions read the shared
 * SessionState customer and service lists, or call LoadAddonServices on a TrackedAppointment
 * before reading its add-ons. The last methods block an Outlook entry id through SessionState and
 * release it on a 10-second timer.
 */
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Session;

namespace BelraVio.OutlookConnectUp.Extensions
{
    /// <summary>
    /// Every method is an extension method, so callers chain conversions such as unsynced record to
    /// tracked appointment to DTO. Each call returns a new object and assigns nothing back to its
    /// source.
    /// </summary>
    public static class AppointmentExtensions
    {
        /// <summary>
        /// Builds an unsynced local record from a recurrent DTO. Every add-on is tagged with the
        /// DTO's Id as TrackedAppointmentId. Fields that are not assigned below, such as the
        /// description and the vehicle and dealer fields, keep the UnSyncAppts defaults.
        /// </summary>
        public static UnSyncAppts ToUnSyncAppointment(this AppointmentRecurrentDto item)
        {
            var trackedAddOnServices = new List<TrackedAddonService>();
            // A null add-on collection yields an empty list, not null, so TrackedAddonServices on
            // the result is never null.
            if (item.AddonServices != null)
            {
                foreach (var addOnService in item.AddonServices)
                {
                    trackedAddOnServices.Add(new TrackedAddonService()
                    {
                        ServiceId = addOnService.id,
                        TrackedAppointmentId = item.Id
                    });
                }
            }
            // Services keeps only the first service id. A null Services list throws, and First()
            // throws InvalidOperationException on an empty list. For example, services
            // [{id=7},{id=9}] give Services = 7, and 9 is dropped.
            var forApi = new UnSyncAppts
            {
                ClientId = item.ClientId,
                ClientMasterId = item.ClientMasterId,
                CustomerId = item.CustomerId,
                EmployeeId = item.EmployeeId,
                EndTimestamp = item.EndTimestamp,
                Id = item.Id,
                NumberInGroup = item.NumberInGroup,
                Services = item.Services.Select(s => s.id).First(),
                StartTimestamp = item.StartTimestamp,
                StatusId = item.StatusId,
                IsPrivate = item.IsPrivate,
                CustomerNotes = item.CustomerNotes,
                TrackedAddonServices = trackedAddOnServices
            };
            return forApi;
        }


        /// <summary>
        /// Turns an unsynced record into a single DTO by reducing each TrackedAddonService to its
        /// ServiceId. For example, Services = 7 with add-on rows for services 3 and 5 gives
        /// Services [7] and AddonServices [3, 5].
        /// </summary>
        public static AppointmentSingleDto ToAppointmentSingleDto(this UnSyncAppts item)
        {
            var trackedAddOnServices = new List<int>();
            // A null add-on list on the record gives an empty AddonServices array.
            if (item.TrackedAddonServices != null)
            {
                foreach (var addOnService in item.TrackedAddonServices)
                {
                    trackedAddOnServices.Add(addOnService.ServiceId);
                }
            }
            // The single int service is wrapped in a one-element array, because the DTO carries
            // services as an array.
            var forApi = new AppointmentSingleDto
            {
                ClientId = item.ClientId,
                ClientMasterId = item.ClientMasterId,
                CustomerId = item.CustomerId,
                EmployeeId = item.EmployeeId,
                EndTimestamp = item.EndTimestamp,
                Id = item.Id,
                NumberInGroup = item.NumberInGroup,
                Services = new[] { item.Services },
                StartTimestamp = item.StartTimestamp,
                StatusId = item.StatusId,
                CustomerNotes = item.CustomerNotes,
                IsPrivate = item.IsPrivate,
                ReserveDescription = item.ReserveDescription,
                AddonServices = trackedAddOnServices.ToArray()
            };
            return forApi;
        }

        /// <summary>
        /// Builds a recurrent DTO from an unsynced record, but reads the add-ons through a
        /// converted TrackedAppointment rather than from item directly.
        /// </summary>
        public static AppointmentRecurrentDto ToAppointmentRecurrentDto(this UnSyncAppts item)
        {          

            var trackedAddOnServices = new List<ServiceWrapperDto>();
            // ToTrackedAppointment sets ApiId to 0 and copies the record's add-on entries into a
            // new list. The loop below reads whatever that copy holds after LoadAddonServices has
            // run, so the result can differ from item.TrackedAddonServices.
            var ta = item.ToTrackedAppointment();
            ta.LoadAddonServices();
            if (ta.TrackedAddonServices != null)
            {
                foreach (var addOnService in ta.TrackedAddonServices)
                {
                    trackedAddOnServices.Add(new ServiceWrapperDto()
                    {
                        id = addOnService.ServiceId
                    });
                }
            }
            // ReserveDescription on the record becomes Description on the recurrent DTO. The
            // single service is wrapped as a one-element ServiceWrapperDto list.
            var forApi = new AppointmentRecurrentDto
            {
                ClientId = item.ClientId,
                ClientMasterId = item.ClientMasterId,
                CustomerId = item.CustomerId,
                EmployeeId = item.EmployeeId,
                EndTimestamp = item.EndTimestamp,
                Id = item.Id,
                NumberInGroup = item.NumberInGroup,
                Services = new List<ServiceWrapperDto> { new ServiceWrapperDto() { id = item.Services } },
                StartTimestamp = item.StartTimestamp,
                StatusId = item.StatusId,
                IsPrivate = item.IsPrivate,
                CustomerNotes = item.CustomerNotes,
                Description = item.ReserveDescription,
                AddonServices = trackedAddOnServices
            };
            return forApi;
        }

        /// <summary>
        /// Converts a single DTO to a recurrent DTO, wrapping each add-on int in a
        /// ServiceWrapperDto and copying the vehicle, dealer and room fields. WhenUpdated is
        /// carried over as LastUpdatedTimestamp.
        /// </summary>
        public static AppointmentRecurrentDto ToAppointmentRecurrentDto(this AppointmentSingleDto item)
        {
            var trackedAddOnServices = new List<ServiceWrapperDto>();
            // A null AddonServices array gives an empty wrapper list.
            if (item.AddonServices != null)
            {
                foreach (var addOnService in item.AddonServices)
                {
                    trackedAddOnServices.Add(new ServiceWrapperDto()
                    {
                        id = addOnService
                    });
                }
            }
            // Only the first service survives. A null Services array becomes id 0, while an empty,
            // non-null array throws IndexOutOfRangeException. For example, Services [4, 9] gives
            // Services [{id=4}].
            var forApi = new AppointmentRecurrentDto
            {
                ClientId = item.ClientId,
                ClientMasterId = item.ClientMasterId,
                CustomerId = item.CustomerId,
                EmployeeId = item.EmployeeId,
                EndTimestamp = item.EndTimestamp,
                Id = item.Id,
                NumberInGroup = item.NumberInGroup,
                Services = new List<ServiceWrapperDto> { new ServiceWrapperDto() { id = item.Services == null ? 0 : item.Services[0] } },
                StartTimestamp = item.StartTimestamp,
                StatusId = item.StatusId,
                Description = item.ReserveDescription,
                CustomerNotes = item.CustomerNotes,
                IsPrivate = item.IsPrivate,
                AddonServices = trackedAddOnServices,
                PONumber = item.PONumber,
                VehicleOther = item.VehicleOther,
                DealerName = item.DealerName,
                DealerAddress = item.DealerAddress,
                VIN = item.VIN,
                Odometer = item.Odometer,
                SalvageReason = item.SalvageReason,
                CertNumber = item.CertNumber,
                RoomId = item.RoomId,
                LastUpdatedTimestamp = item.WhenUpdated
            };
            return forApi;
        }

        /// <summary>
        /// Converts a recurrent DTO back to a single DTO by flattening the add-on wrappers to ints.
        /// Description maps to ReserveDescription. IsPrivate, CustomerNotes and the vehicle fields
        /// are not assigned, so they keep the AppointmentSingleDto defaults.
        /// </summary>
        public static AppointmentSingleDto ToAppointmentSingleDto(this AppointmentRecurrentDto item)
        {
            var trackedAddOnServices = new List<int>();
            if (item.AddonServices != null)
            {
                foreach (var addOnService in item.AddonServices)
                {
                    trackedAddOnServices.Add(addOnService.id);
                }
            }
            // First() needs at least one entry in Services. An empty list throws
            // InvalidOperationException and a null one throws, so the DTO must always carry a
            // primary service.
            var forApi = new AppointmentSingleDto
            {
                ClientId = item.ClientId,
                ClientMasterId = item.ClientMasterId,
                CustomerId = item.CustomerId,
                EmployeeId = item.EmployeeId,
                EndTimestamp = item.EndTimestamp,
                Id = item.Id,
                NumberInGroup = item.NumberInGroup,
                Services = new[] { item.Services.Select(s => s.id).First() },
                StartTimestamp = item.StartTimestamp,
                StatusId = item.StatusId,                
                ReserveDescription = item.Description,
                AddonServices = trackedAddOnServices.ToArray()
            };
            return forApi;
        }

        /// <summary>
        /// Builds an unsynced record from a single DTO. Unlike ToUnSyncAppointment, the add-on rows
        /// get no TrackedAppointmentId, so it is left at its default.
        /// </summary>
        public static UnSyncAppts ToUnSyncAppointmentDto(this AppointmentSingleDto item)
        {
            var taskm = new List<TrackedAddonService>();
            // The if and foreach run without braces; only the Add call is inside the loop.
            if (item.AddonServices != null)
                foreach (var addOnService in item.AddonServices)
                    taskm.Add(new TrackedAddonService()
                    {
                        ServiceId = addOnService
                    });
            
            // Services[0] throws when the array is null or empty. Notes, privacy, description and
            // vehicle fields are not assigned here.
            var forApi = new UnSyncAppts
            {
                ClientId = item.ClientId,
                ClientMasterId = item.ClientMasterId,
                CustomerId = item.CustomerId,
                EmployeeId = item.EmployeeId,
                EndTimestamp = item.EndTimestamp,
                Id = item.Id,
                NumberInGroup = item.NumberInGroup,
                Services = item.Services[0],
                StartTimestamp = item.StartTimestamp,
                StatusId = item.StatusId,
                TrackedAddonServices = taskm
            };

            return forApi;
        }

        /// <summary>
        /// Converts a Rapt detail row to a single DTO. Body becomes CustomerNotes and APId becomes
        /// the DTO Id, and Start and End are assigned as they are.
        /// </summary>
        public static AppointmentSingleDto ToAppointmentSingleDto(this RaptDetail rapt)
        {
            var addonservices = new List<int>();
            // A null TrackedAddonServices gives an empty AddonServices array.
            if (rapt.TrackedAddonServices != null)
                foreach (var addonservice in rapt.TrackedAddonServices)
                    addonservices.Add(addonservice.ServiceId);

            // The single Services int becomes a one-element array, and RecurringId is carried over
            // so the DTO stays tied to its series.
            var forApi = new AppointmentSingleDto
            {
                ClientId = rapt.ClientId,
                ClientMasterId = rapt.ClientMasterId,
                CustomerId = rapt.CustomerId,
                CustomerNotes = rapt.Body,
                EmployeeId = rapt.EmployeeId,
                Id = rapt.APId,
                NumberInGroup = rapt.NumberInGroup,
                RecurringId = rapt.RecurringId,
                Services = new[] { rapt.Services },
                StatusId = rapt.StatusId,
                StartTimestamp = rapt.Start,
                EndTimestamp = rapt.End,              
                AddonServices = addonservices.ToArray()
                
            };
            return forApi;
        }

        /// <summary>
        /// Converts a Rapt master row to a single DTO. Id and StatusId are not set, so they keep
        /// their defaults.
        /// </summary>
        public static AppointmentSingleDto ToAppointmentSingleDto(this RaptMaster rapt)
        {
            var addonservices = new List<int>();
            if (rapt.TrackedAddonServices != null)
                foreach (var addonservice in rapt.TrackedAddonServices)
                    addonservices.Add(addonservice.ServiceId);
            // Unlike the RaptDetail overload, Start and End here are formatted with
            // ToApiDateString before they are assigned to the timestamp fields.
            var forApi = new AppointmentSingleDto
            {
                ClientId = rapt.ClientId,
                ClientMasterId = rapt.ClientMasterId,
                CustomerId = rapt.CustomerId,               
                EmployeeId = rapt.EmployeeId,               
                NumberInGroup = rapt.NumberInGroup,
                RecurringId = rapt.RecurringId,
                Services = new[] { rapt.Services },
                StartTimestamp = rapt.Start.ToApiDateString(),
                EndTimestamp = rapt.End.ToApiDateString(),               
                AddonServices = addonservices.ToArray()
            };
            return forApi;
        }

        /// <summary>
        /// Builds a RaptDetail from a single DTO, reading SessionState to compose the Subject.
        /// SessionState.Customers and SessionState.Services must already be loaded.
        /// </summary>
        public static RaptDetail ToRaptDetail(this AppointmentSingleDto rapt)
        {
            var addonservices = new List<TrackedAddonService>();
            // Each add-on int becomes a TrackedAddonService carrying only a ServiceId.
            if (rapt.AddonServices != null)
                foreach (var addonservice in rapt.AddonServices)
                    addonservices.Add(new TrackedAddonService()
                    {
                        ServiceId = addonservice
                    });
            // Subject has the form "<customer FullName> - <service title>". Both lookups use
            // First, so a CustomerId missing from SessionState.Customers, or a first service id
            // missing from SessionState.Services, throws InvalidOperationException. Services[0]
            // and the Select/First both take the first service, and an empty array throws before
            // the lookup.
            return new RaptDetail
            {
                APId = rapt.Id,
                ClientId = rapt.ClientId,
                ClientMasterId = rapt.ClientMasterId,
                CustomerId = rapt.CustomerId,
                Body = rapt.CustomerNotes,
                EmployeeId = rapt.EmployeeId,                
                NumberInGroup = rapt.NumberInGroup,
                RecurringId = rapt.RecurringId,
                Services = rapt.Services[0],
                StatusId = rapt.StatusId,
                Start = rapt.StartTimestamp,
                End = rapt.EndTimestamp,
                Subject = $"{SessionState.Customers.First(s => s.Id == rapt.CustomerId).CustomerDetails.FullName} - {SessionState.Services.First(s => s.id == rapt.Services.Select(sx => sx).First()).serviceDetails.title}",
                TrackedAddonServices = addonservices
            };
        }

        /// <summary>
        /// Converts a persisted TrackedAppointment to a single DTO. ApiId becomes Id, RecurringApId
        /// becomes RecurringId and Reason becomes ReserveDescription.
        /// </summary>
        public static AppointmentSingleDto ToAppointmentSingleDto(this TrackedAppointment item)
        {
            var trackedAddOnServices = new List<int>();
            // LoadAddonServices is called on item itself before its add-on list is read, so the
            // list used below is the one present after that call.
            item.LoadAddonServices();
            if (item.TrackedAddonServices != null)
            {
                foreach (var addOnService in item.TrackedAddonServices)
                {
                    trackedAddOnServices.Add(addOnService.ServiceId);
                }
            }
            // The single Services int is wrapped into a one-element array. The vehicle, dealer,
            // certificate and room fields are passed through unchanged.
            var forApi = new AppointmentSingleDto
            {
                ClientId = item.ClientId,
                ClientMasterId = item.ClientMasterId,
                CustomerId = item.CustomerId,
                CustomerNotes = item.CustomerNotes,
                EmployeeId = item.EmployeeId,
                Id = item.ApiId,
                StatusId = item.StatusId,
                IsPrivate = item.IsPrivate,
                NumberInGroup = item.NumberInGroup,
                Services = new[] { item.Services },
                StartTimestamp = item.StartTimestamp,
                EndTimestamp = item.EndTimestamp,
                RecurringId = item.RecurringApId,
                ReserveDescription = item.Reason,
                AddonServices = trackedAddOnServices.ToArray(),
                PONumber = item.PONumber,
                VehicleOther = item.VehicleOther,
                DealerName = item.DealerName,
                DealerAddress = item.DealerAddress,
                VIN = item.VIN,
                Odometer = item.Odometer,
                SalvageReason = item.SalvageReason,
                CertNumber = item.CertNumber,
                RoomId = item.RoomId
            };
            return forApi;
        }

        /// <summary>
        /// Recurrent counterpart of the method above. It also calls LoadAddonServices first and
        /// maps Reason to Description. RoomId is not assigned here, while the single-DTO version
        /// copies it.
        /// </summary>
        public static AppointmentRecurrentDto ToAppointmentRecurrentDto(this TrackedAppointment item)
        {
            var trackedAddOnServices = new List<ServiceWrapperDto>();
            item.LoadAddonServices();
            if (item.TrackedAddonServices != null)
            {
                foreach (var addOnService in item.TrackedAddonServices)
                {
                    trackedAddOnServices.Add(new ServiceWrapperDto()
                    {
                        id = addOnService.ServiceId
                    });
                }
            }
            // AddonServices is given an array of wrappers built from the loaded add-on rows; an
            // empty list gives an empty array.
            var forApi = new AppointmentRecurrentDto
            {
                ClientId = item.ClientId,
                ClientMasterId = item.ClientMasterId,
                CustomerId = item.CustomerId,
                CustomerNotes = item.CustomerNotes,
                EmployeeId = item.EmployeeId,
                Id = item.ApiId,
                IsPrivate = item.IsPrivate,
                NumberInGroup = item.NumberInGroup,
                Services = new List<ServiceWrapperDto> { new ServiceWrapperDto() { id = item.Services } },
                StartTimestamp = item.StartTimestamp,
                EndTimestamp = item.EndTimestamp,
                RecurringId = item.RecurringApId,
                Description = item.Reason,
                StatusId = item.StatusId,
                AddonServices = trackedAddOnServices.ToArray(),
                PONumber = item.PONumber,
                VehicleOther = item.VehicleOther,
                DealerName = item.DealerName,
                DealerAddress = item.DealerAddress,
                VIN = item.VIN,
                Odometer = item.Odometer,
                SalvageReason = item.SalvageReason,
                CertNumber = item.CertNumber
            };
            return forApi;
        }

        /// <summary>
        /// Creates a TrackedAppointment from an unsynced record. ApiId is always 0, whatever the
        /// record's Id, so the result is not linked to a server-side appointment id.
        /// </summary>
        public static TrackedAppointment ToTrackedAppointment(this UnSyncAppts item)
        {
            var addons = new List<TrackedAddonService>();
            // The entries are added to a new list, so adding or removing items on one list does
            // not change the other. The entries themselves are the ones the record holds.
            if (item.TrackedAddonServices != null)
                foreach (var addonssync in item.TrackedAddonServices)
                    addons.Add(addonssync);

            // OutlookId, Subject and TrackAppointmentType come from the record, and
            // ReserveDescription is stored as Reason.
            var trackedAppointment = new TrackedAppointment
            {
                ApiId = 0,
                ClientId = item.ClientId,
                ClientMasterId = item.ClientMasterId,
                CustomerId = item.CustomerId,
                CustomerNotes = item.CustomerNotes,
                EmployeeId = item.EmployeeId,                
                IsPrivate = item.IsPrivate,
                NumberInGroup = item.NumberInGroup,
                Services = item.Services,
                StatusId = item.StatusId,
                OutlookId = item.OutlookId,
                Reason = item.ReserveDescription,
                StartTimestamp = item.StartTimestamp,
                EndTimestamp = item.EndTimestamp,
                Subject = item.Subject,
                TrackAppointmentType = item.TrackAppointmentType,
                TrackedAddonServices = addons,
                PONumber = item.PONumber,
                VehicleOther = item.VehicleOther,
                DealerName = item.DealerName,
                DealerAddress = item.DealerAddress,
                VIN = item.VIN,
                Odometer = item.Odometer,
                SalvageReason = item.SalvageReason,
                CertNumber = item.CertNumber
            };

            return trackedAppointment;
        }

        /// <summary>
        /// Copies an Outlook AppointmentItem into a MockAppointmentItem and classifies it by its
        /// recurrence state.
        /// </summary>
        public static MockAppointmentItem ToMockAppointmentItem(this Microsoft.Office.Interop.Outlook.AppointmentItem item)
        {
            OpenApponintmentTypes obj;
            // Convert.ToString returns an empty string for null. That case skips the switch and is
            // treated as Regular.
            var recurrenceState = System.Convert.ToString(item.RecurrenceState);
            if (recurrenceState != string.Empty)
            {
                // olApptMaster maps to Series and olApptOccurrence to Occurrence.
                // olApptNotRecurring and any other state, such as olApptException, map to Regular.
                switch (item.RecurrenceState)
                {
                    case Microsoft.Office.Interop.Outlook.OlRecurrenceState.olApptMaster:
                        {
                            obj = OpenApponintmentTypes.Series;
                            break;
                        }

                    case Microsoft.Office.Interop.Outlook.OlRecurrenceState.olApptNotRecurring:
                        {
                            obj = OpenApponintmentTypes.Regular;
                            break;
                        }

                    case Microsoft.Office.Interop.Outlook.OlRecurrenceState.olApptOccurrence:
                        {
                            obj = OpenApponintmentTypes.Occurrence;
                            break;
                        }

                    default:
                        {
                            obj = OpenApponintmentTypes.Regular;
                            break;
                        }
                }
            }
            else
            {
                obj = OpenApponintmentTypes.Regular;
            }
            // BusyStatus is stored as the enum's text name, while the other properties are copied
            // as they are.
            var mockAppointment = new MockAppointmentItem
            {
                EntryId = item.EntryID,
                Body = item.Body,
                Categories = item.Categories,
                IsRecurring = item.IsRecurring,
                BusyStatus = item.BusyStatus.ToString(),
                ItemType = obj,
                Sensitivity = item.Sensitivity,
                Subject = item.Subject,
                RequiredAttendies = item.RequiredAttendees,
                Start = item.Start,
                End = item.End
            };
            return mockAppointment;
        }

        /// <summary>
        /// Variant used for cancellations. It has no empty-string guard and no Series case, so a
        /// series master falls to the default and is classed as Regular. BusyStatus is not copied.
        /// </summary>
        public static MockAppointmentItem ToMockCancelAppointmentItem(this Microsoft.Office.Interop.Outlook.AppointmentItem item)
        {
            OpenApponintmentTypes obj;
            // Only olApptOccurrence maps to Occurrence; olApptNotRecurring and every other state
            // map to Regular.
            switch (item.RecurrenceState)
            {
                case Microsoft.Office.Interop.Outlook.OlRecurrenceState.olApptNotRecurring:
                    {
                        obj = OpenApponintmentTypes.Regular;
                        break;
                    }

                case Microsoft.Office.Interop.Outlook.OlRecurrenceState.olApptOccurrence:
                    {
                        obj = OpenApponintmentTypes.Occurrence;
                        break;
                    }

                default:
                    {
                        obj = OpenApponintmentTypes.Regular;
                        break;
                    }
            }
            var mockAppointment = new MockAppointmentItem
            {
                EntryId = item.EntryID,
                Body = item.Body,
                Categories = item.Categories,
                IsRecurring = item.IsRecurring,
                ItemType = obj,
                Sensitivity = item.Sensitivity,
                Subject = item.Subject,
                RequiredAttendies = item.RequiredAttendees,
                Start = item.Start,
                End = item.End
            };
            return mockAppointment;
        }

        /// <summary>
        /// Converts a Rapt detail row to a recurrent DTO. IsPrivate is always false, and the notes
        /// and description are not assigned.
        /// </summary>
        public static AppointmentRecurrentDto ToAppointmentRecurrentDto(this RaptDetail item)
        {
            var trackedAddOnServices = new List<ServiceWrapperDto>();
            // A null TrackedAddonServices gives an empty wrapper list.
            if (item.TrackedAddonServices != null)
            {
                foreach (var addOnService in item.TrackedAddonServices)
                {
                    trackedAddOnServices.Add(new ServiceWrapperDto()
                    {
                        id = addOnService.ServiceId
                    });
                }
            }
            // The single Services int is wrapped in a one-element ServiceWrapperDto list, and APId
            // becomes the DTO Id.
            var forApi = new AppointmentRecurrentDto
            {
                Id = item.APId,
                ClientId = item.ClientId,
                ClientMasterId = item.ClientMasterId,
                CustomerId = item.CustomerId,
                EmployeeId = item.EmployeeId,
                IsPrivate = false,
                EndTimestamp = item.End,
                StartTimestamp = item.Start,
                Services = new List<ServiceWrapperDto>() { new ServiceWrapperDto() { id = item.Services } },
                RecurringId = item.RecurringId,
                StatusId = item.StatusId,
                NumberInGroup = item.NumberInGroup,
                AddonServices = trackedAddOnServices
            };
            return forApi;
        }

        /// <summary>
        /// Builds the recurrent DTO for one occurrence of a reserve. CustomerId and Services are
        /// not assigned, so they keep their defaults, and the detail's Subject is sent as
        /// Description.
        /// </summary>
        public static AppointmentRecurrentDto ToOccurrenceReserve(this RaptDetail item)
        {
            var trackedAddOnServices = new List<ServiceWrapperDto>();
            if (item.TrackedAddonServices != null)
            {
                foreach (var addOnService in item.TrackedAddonServices)
                {
                    trackedAddOnServices.Add(new ServiceWrapperDto()
                    {
                        id = addOnService.ServiceId
                    });
                }
            }
            // IsPrivate is always false. The add-on wrappers are still copied, even though no
            // primary service is set.
            var forApi = new AppointmentRecurrentDto
            {
                Id = item.APId,
                ClientId = item.ClientId,
                ClientMasterId = item.ClientMasterId,
                EmployeeId = item.EmployeeId,
                IsPrivate = false,
                EndTimestamp = item.End,
                StartTimestamp = item.Start,
                RecurringId = item.RecurringId,
                StatusId = item.StatusId,
                NumberInGroup = item.NumberInGroup,               
                Description = item.Subject,
                AddonServices = trackedAddOnServices
            };
            return forApi;
        }

        /// <summary>
        /// Same as ToOccurrenceReserve except that it also sets CustomerId and wraps Services.
        /// Subject again becomes Description.
        /// </summary>
        public static AppointmentRecurrentDto ToOccurrenceAppointment(this RaptDetail item)
        {
            var trackedAddOnServices = new List<ServiceWrapperDto>();
            if (item.TrackedAddonServices != null)
            {
                foreach (var addOnService in item.TrackedAddonServices)
                {
                    trackedAddOnServices.Add(new ServiceWrapperDto()
                    {
                        id = addOnService.ServiceId
                    });
                }
            }
            // IsPrivate is always false, and Body is not copied.
            var forApi = new AppointmentRecurrentDto
            {
                Id = item.APId,
                ClientId = item.ClientId,
                ClientMasterId = item.ClientMasterId,
                CustomerId = item.CustomerId,
                EmployeeId = item.EmployeeId,
                IsPrivate = false,
                EndTimestamp = item.End,
                StartTimestamp = item.Start,
                RecurringId = item.RecurringId,
                StatusId = item.StatusId,
                NumberInGroup = item.NumberInGroup,
                Description = item.Subject,
                Services = new List<ServiceWrapperDto>() { new ServiceWrapperDto() { id = item.Services } },
                AddonServices = trackedAddOnServices
            };
            return forApi;
        }

        /// <summary>
        /// Builds a recurring-series DTO from one appointment. Status is always "Active", Override
        /// is empty, NumberInGroup is 1 and Cost is 0.
        /// </summary>
        public static RecurringAppointmentDto ToRecurringAppointmentDto(this AppointmentRecurrentDto rsrv)
        {
            // The appointment's EndTimestamp becomes RecurEnd after parsing with ToDateTime and
            // re-formatting with ToApiDateString. AddonServices is always an empty array, whatever
            // add-ons rsrv carries, and no services are assigned.
            var server = new RecurringAppointmentDto
            {
                ClientId = rsrv.ClientId,
                CustomerId = rsrv.CustomerId,
                DefaultStatusId = rsrv.StatusId,
                Status = "Active",
                Override = "",
                NumberInGroup = 1,
                EmployeeId = rsrv.EmployeeId,
                Cost = 0,
                StartTimestamp = rsrv.StartTimestamp,
                RecurEnd = rsrv.EndTimestamp.ToDateTime().ToApiDateString(),
                Reason = rsrv.Description,
                AddonServices = new List<ServiceWrapperDto>().ToArray()

            };
            return server;
        }

        /// <summary>
        /// Creates a local RaptMaster for a recurring series. entryId and clientMasterId come from
        /// the caller, not from the DTO.
        /// </summary>
        public static RaptMaster ToRaptMaster(this RecurringAppointmentDto item, string entryId, int clientMasterId)
        {
            // Only the first entry of ServicesA is kept. A null or empty ServicesA throws before
            // anything else is built.
            var services = item.ServicesA[0].id;

            var addonservices = new List<RaptMasterAddonServices>();
            // Each add-on wrapper becomes a RaptMasterAddonServices row; a null array gives an
            // empty list.
            if (item.AddonServices != null)
                foreach (var servicewrapper in item.AddonServices)
                    addonservices.Add(new RaptMasterAddonServices()
                    {
                        ServiceId = servicewrapper.id
                    });
            // Start and End are parsed to DateTime with ToDateTime, while RecurEnd, RecurAt and
            // RecurOn are copied as they are. ObjectType is always Appointment, and Override,
            // NumberInGroup and Cost get fixed values.
            var rimport = new RaptMaster
            {
                RecurringId = item.Id,
                EntryId = entryId,
                Services = services,
                Start = item.StartTimestamp.ToDateTime(),
                End = item.EndTimestamp.ToDateTime(),
                RecurEnd = item.RecurEnd,
                RecurAt = item.RecurAt,
                RecurOn = item.RecurOn,
                ClientId = item.ClientId,
                CustomerId = item.CustomerId,
                ClientMasterId = clientMasterId,
                DefaultStatusId = item.DefaultStatusId,
                Status = item.Status,
                Override = "",
                NumberInGroup = 1,
                EmployeeId = item.EmployeeId,
                Cost = 0,
                ObjectType = RecurringObjectTypes.Appointment,
                TrackedAddonServices = addonservices
            };
            return rimport;
        }

        /// <summary>
        /// Marks the Outlook entry id as blocked in the shared SessionState, and IsBlocked reports
        /// true for it afterwards.
        /// </summary>
        public static void Block(this string entryId)
        {
            SessionState.BlockOutlookItemId(entryId);
        }

        /// <summary>
        /// Does not unblock at once. It starts a 10-second System.Timers.Timer, and the entry stays
        /// blocked until that timer fires. For example, Block at 0 s and UnBlock at 2 s leave
        /// IsBlocked true until about 12 s.
        /// </summary>
        public static void UnBlock(this string entryId)
        {
            var deleteTimer = new System.Timers.Timer(10000); // unblock after 10seconds
            // The lambda captures the timer so the handler can stop it. Elapsed is raised on a
            // thread-pool thread, not on the caller's thread.
            deleteTimer.Elapsed += ((sender, args) => UnBlockOutlookId(entryId, deleteTimer));
            deleteTimer.Start();
        }

        /// <summary>
        /// Stops the timer before unblocking. AutoReset is true by default, so without Stop the
        /// handler would run again every 10 seconds.
        /// </summary>
        static void UnBlockOutlookId(string entryId, System.Timers.Timer timer)
        {
            timer.Stop();
            SessionState.UnBlockOutlookItemId(entryId);
        }

        /// <summary>
        /// Only asks SessionState whether the entry id is in its blocked set; it changes no state.
        /// </summary>
        public static bool IsBlocked(this string entryId)
        {
            return SessionState.IsOutlookItemBlocked(entryId);
        }

    }
}
