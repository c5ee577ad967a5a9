using System;
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using BelraVio.OutlookConnectUp.AppLogs;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Session;
using AppMessages = BelraVio.OutlookConnectUp.Infraestructure.AppMessages;
using AppCodes = BelraVio.OutlookConnectUp.Infraestructure.AppCodes;
using Exception = System.Exception;

namespace BelraVio.OutlookConnectUp.Controllers.RecurringAppointments
{
    /// <summary>
    /// Keeps recurring appointment series in step between the service, the Outlook calendar and
    /// the local tables: the series master in RaptMaster and every occurrence as a tracked
    /// appointment carrying the series id.
    /// </summary>
    public class RecurringAppointmentsController
    {
        private static ApiRepositories.RecurringAppointmentsRepository ApiRapts => ApiRepositories.Api.Services.RecurringAppointments;
        private static OutlookRespositories.OlkRecurringAppointmentRepositoty OlkRapts => OutlookRespositories.Outlook.Services.RecurringAppointments;
        private static OutlookRespositories.OlkAppointmentsRepository OlkAppointments => OutlookRespositories.Outlook.Services.Appointments;
        private static DbRepositories.RaptMasterRepository RaptMasterTable => DbRepositories.Db.Tables.RaptMaster;
        private static DbRepositories.TrackedAppointmentRepositoryDb TrackedAppointments => DbRepositories.Db.Tables.TrackedAppointments;
        private static DbRepositories.UnSyncActionsRepository UnSyncActions => DbRepositories.Db.Tables.UnSyncActions;

        /// <summary>
        /// Creates the series on the service, then in Outlook, then tracks it locally. Returns null
        /// when any step fails; the steps already done are rolled back.
        /// </summary>
        public ResponseHandlerDto<Repo.RootObject> Add(RecurringAppointmentDto rapt, bool isEndless = false)
        {
            try
            {
                var response = ApiRapts.Add(rapt);
                if (response == null || response.ResponseObject == null) return null;
                var apiDetails = response.ResponseObject.details;

                var occurrences = GetOccurrencesFromAP(apiDetails.id);
                if (occurrences == null || !occurrences.Any())
                {
                    // Without occurrences the series cannot be mirrored, so it is removed again.
                    RollBackApiRapt(apiDetails.id);
                    return null;
                }

                rapt.Id = apiDetails.id;
                var olkRaptMaster = OlkRapts.Add(rapt, isEndless);
                if (olkRaptMaster == null)
                {
                    RollBackApiRapt(apiDetails.id);
                    return null;
                }

                var entryId = olkRaptMaster.EntryId;
                try
                {
                    entryId.Block();
                    if (apiDetails.failedItems != null && apiDetails.failedItems.Any())
                    {
                        // Dates the service could not book are removed from the Outlook series.
                        DeleteFailedDates(apiDetails.failedItems.Select(x => x.date.ToDateTime()), olkRaptMaster);
                    }

                    var localRaptMaster = rapt.ToRaptMaster(entryId, SessionState.AppConfig.ClientMasterId);
                    localRaptMaster.Subject = olkRaptMaster.Subject;
                    localRaptMaster.Body = rapt.Body;
                    localRaptMaster.RoomId = rapt.RoomId;
                    localRaptMaster.RecurEnd = rapt.RecurEnd;
                    localRaptMaster.RecurrenceRule = rapt.RecurrenceRule;
                    localRaptMaster.CalendarName = rapt.CalendarName;
                    localRaptMaster.IsEndless = isEndless;
                    AddSeriesToLocalDb(localRaptMaster, rapt.AddonServices == null ? new int[0] : rapt.AddonServices.Select(x => x.id).ToArray(), occurrences, olkRaptMaster);
                    return response;
                }
                catch (Exception ex)
                {
                    EventLogger.Error(AppMessages.FailMessages.RecurringAppointments.CouldNotAddRaptToLocalDataBase, ex);
                    RollBackDataBase(entryId, apiDetails.id);
                    RollBackOutlookRapt(olkRaptMaster);
                    RollBackApiRapt(apiDetails.id);
                    return null;
                }
                finally
                {
                    entryId.UnBlock();
                }
            }
            catch (Exception ex)
            {
                EventLogger.Error(AppMessages.FailMessages.RecurringAppointments.GeneralErrorCreatingRapt, ex);
                return null;
            }
        }

        /// <summary>
        /// Sends the edited series from the modify view. The service builds a new set of
        /// occurrences, the Outlook master is rewritten from it and the local rows are replaced.
        /// </summary>
        public ResponseHandlerDto<Repo.RootObject> UpdateRaptSeries(RecurringAppointmentDto rapt, RaptMaster localRaptMaster, bool isEndless)
        {
            var localEntryId = localRaptMaster.EntryId;
            try
            {
                localEntryId.Block();
                var apiResponse = ApiRapts.UpdateRecSeries(rapt);
                if (apiResponse == null || apiResponse.ResponseObject == null)
                {
                    return ResponseHandlerHelpers.ReturnErrorResponse<Repo.RootObject>(
                        apiResponse == null ? AppMessages.FailMessages.RecurringAppointments.CouldNotModifySeries : apiResponse.ResponseMessage,
                        apiResponse == null ? AppCodes.FailCodes.RecurringAppointments.CoulNotModifySeries : apiResponse.ResponseStatusId);
                }
                var apiDetails = apiResponse.ResponseObject.details;

                var occurrences = GetOccurrencesFromAP(apiDetails.id);
                if (occurrences == null || !occurrences.Any())
                {
                    return ResponseHandlerHelpers.ReturnErrorResponse<Repo.RootObject>(
                        AppMessages.FailMessages.RecurringAppointments.CouldNotGetApiDetails,
                        AppCodes.FailCodes.RecurringAppointments.CouldNotGetApiDetails);
                }

                var olkMockMaster = OlkRapts.UpdateRaptMaster(apiDetails, localEntryId, isEndless);
                if (olkMockMaster == null)
                {
                    return ResponseHandlerHelpers.ReturnErrorForOutlookResponseNotReceived<Repo.RootObject>();
                }

                try
                {
                    if (apiDetails.failedItems != null && apiDetails.failedItems.Any())
                    {
                        DeleteFailedDates(apiDetails.failedItems.Select(x => x.date.ToDateTime()), olkMockMaster);
                    }

                    rapt.Id = apiDetails.id;
                    var newRaptMaster = rapt.ToRaptMaster(olkMockMaster.EntryId, localRaptMaster.ClientMasterId);
                    newRaptMaster.Subject = olkMockMaster.Subject;
                    // The view sends the first occurrence's end; the series ends where the master now does.
                    newRaptMaster.End = olkMockMaster.End;
                    newRaptMaster.Body = rapt.Body;
                    newRaptMaster.RoomId = rapt.RoomId;
                    newRaptMaster.RecurEnd = rapt.RecurEnd;
                    newRaptMaster.RecurrenceRule = rapt.RecurrenceRule;
                    newRaptMaster.CalendarName = localRaptMaster.CalendarName;
                    newRaptMaster.IsEndless = isEndless;

                    // The old series rows go first: the service may have given the new set a new
                    // series id, so they are found by the old one.
                    RollBackDataBase(localEntryId, localRaptMaster.RecurringId);
                    AddSeriesToLocalDb(newRaptMaster, rapt.AddonServices == null ? new int[0] : rapt.AddonServices.Select(x => x.id).ToArray(), occurrences, olkMockMaster);
                    return apiResponse;
                }
                catch (Exception ex)
                {
                    EventLogger.Error(AppMessages.FailMessages.RecurringAppointments.CouldNotUpdateSeriesOnLocalDb, ex);
                    return ResponseHandlerHelpers.ReturnErrorResponse<Repo.RootObject>(
                        AppMessages.FailMessages.RecurringAppointments.CouldNotUpdateSeriesOnLocalDb,
                        AppCodes.FailCodes.RecurringAppointments.CouldNotUpdateSeriesOnLocalDb);
                }
            }
            catch (Exception ex)
            {
                EventLogger.Error(AppMessages.FailMessages.RecurringAppointments.CouldNotModifySeries, ex);
                return ResponseHandlerHelpers.ReturnErrorResponse<Repo.RootObject>(
                    AppMessages.FailMessages.RecurringAppointments.CouldNotModifySeries,
                    AppCodes.FailCodes.RecurringAppointments.CoulNotModifySeries);
            }
            finally
            {
                if (!string.IsNullOrEmpty(localEntryId))
                {
                    localEntryId.UnBlock();
                }
            }
        }

        /// <summary>
        /// Used when the series was changed in Outlook, so nothing is written to Outlook here. A
        /// failure is queued as an unsynced action and reported as false.
        /// </summary>
        public bool UpdateRaptSeriesFromOutlook(RecurringAppointmentDto rapt, RaptMaster localRaptMaster, bool isEndless, MockAppointmentItem mockItem)
        {
            try
            {
                var apiResponse = ApiRapts.UpdateRecSeries(rapt);
                if (apiResponse == null || apiResponse.ResponseObject == null)
                    throw new Exception(apiResponse == null ? AppMessages.FailMessages.RecurringAppointments.CouldNotModifySeries : apiResponse.ResponseMessage);
                var apiDetails = apiResponse.ResponseObject.details;

                var occurrences = GetOccurrencesFromAP(apiDetails.id);
                if (occurrences == null || !occurrences.Any())
                    throw new Exception(AppMessages.FailMessages.RecurringAppointments.CouldNotGetApiDetails);

                if (apiDetails.failedItems != null && apiDetails.failedItems.Any())
                {
                    DeleteFailedDates(apiDetails.failedItems.Select(x => x.date.ToDateTime()), mockItem);
                }

                var newRaptMaster = new RaptMaster
                {
                    RecurringId = apiDetails.id,
                    EntryId = mockItem.EntryId,
                    ClientId = localRaptMaster.ClientId,
                    CustomerId = rapt.CustomerId,
                    EmployeeId = rapt.EmployeeId,
                    ClientMasterId = localRaptMaster.ClientMasterId,
                    Services = localRaptMaster.Services,
                    Start = mockItem.Start,
                    End = mockItem.End,
                    RoomId = localRaptMaster.RoomId,
                    RecurAt = rapt.RecurAt,
                    RecurOn = rapt.RecurOn,
                    RecurEnd = rapt.RecurEnd,
                    RecurrenceRule = apiDetails.recurringAppointmentSchedule == null ? localRaptMaster.RecurrenceRule : apiDetails.recurringAppointmentSchedule.recurrenceRule,
                    CalendarName = localRaptMaster.CalendarName,
                    Subject = mockItem.Subject,
                    Body = mockItem.Body,
                    NumberInGroup = localRaptMaster.NumberInGroup,
                    Status = localRaptMaster.Status,
                    DefaultStatusId = localRaptMaster.DefaultStatusId,
                    Override = localRaptMaster.Override,
                    Cost = localRaptMaster.Cost,
                    IsEndless = isEndless,
                    MarkedForRevision = false,
                    ObjectType = RecurringObjectTypes.Appointment
                };
                var addonIds = DbRepositories.Db.Tables.RaptMasterAddonServices.GetAddonServices(localRaptMaster.Id).Select(x => x.ServiceId).ToArray();

                RollBackDataBase(localRaptMaster.EntryId, localRaptMaster.RecurringId);
                AddSeriesToLocalDb(newRaptMaster, addonIds, occurrences, mockItem);
            }
            catch (Exception ex)
            {
                UnSyncActions.Add(new UnSyncedAction
                {
                    ActionType = ActionTypes.UpdateRecurringRecurringItem,
                    ErrorDescription = "Error Updating Recurring Reserve/Appointment",
                    Description = "Error Syncing Recurring Item with Server",
                    ObjectType = ObjectTypes.Recurrence,
                    DateCreated = DateTime.Now,
                    ActionTypeStringValue = "Updating Recurring Item"
                });
                EventLogger.Error("Error Syncing Recurring Item with Server", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Mirrors the service's recurring appointment masters of the sync window into Outlook and
        /// the local tables: series gone from the service are removed, changed ones rewritten and
        /// new ones created. A failed read of the masters leaves everything as it is.
        /// </summary>
        public void Sync()
        {
            try
            {
                var response = ApiRapts.GetRaptMasters();
                if (response == null || response.ResponseObject == null || response.ResponseObject.details == null) return;

                var apiRapts = (response.ResponseObject.details.items ?? new List<RecurringMasterDto.Item>())
                    .Where(x => x.masterAppointment != null && x.masterAppointment.appointmentService != null && x.masterAppointment.appointmentService.Any())
                    .ToList();
                // Canceled series are dropped first, so their local copies are removed below.
                var canceledStatus = SessionState.GetCanceledStatus().ToString();
                apiRapts.RemoveAll(x => x.masterAppointment.appointmentService[0].appointmentStatusId == canceledStatus);

                var localRapts = RaptMasterTable.GetAllRAppointmentMasters(SessionState.RecurringDateRange).ToList();
                var apiIds = apiRapts.Select(x => x.id).ToArray();

                foreach (var localRapt in localRapts.Where(x => !apiIds.Contains(x.RecurringId)))
                {
                    RemoveSeries(localRapt);
                }

                foreach (var apiRapt in apiRapts)
                {
                    var localRapt = localRapts.FirstOrDefault(x => x.RecurringId == apiRapt.id);
                    try
                    {
                        if (localRapt == null)
                        {
                            CreateSeries(apiRapt);
                        }
                        else if (apiRapt.HasChanged(localRapt))
                        {
                            UpdateSeries(apiRapt, localRapt);
                        }
                    }
                    catch (Exception ex)
                    {
                        EventLogger.Error(ErrorCodes.SyncingRapts, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                EventLogger.Error("Error syncing recurring appointments.", ex);
            }
        }

        public RaptMaster GetMasterItem(string entryId)
        {
            var localItem = RaptMasterTable.GetItem(entryId);
            return localItem;
        }

        /// <summary>
        /// The tracked occurrence at the Outlook item's times, with its add-on services loaded;
        /// null when the item belongs to no tracked series or no occurrence matches.
        /// </summary>
        public TrackedAppointment GetDetailItem(MockAppointmentItem olkItem)
        {
            var master = RaptMasterTable.GetItem(olkItem.EntryId);
            if (master == null) return null;
            var offset = DbRepositories.Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(master.ClientId);
            var detail = TrackedAppointments.GetItemOccurence(olkItem, offset);
            if (detail != null) detail.LoadAddonServices();
            return detail;
        }

        private void CreateSeries(RecurringMasterDto.Item apiRapt)
        {
            var occurrences = GetOccurrencesFromAP(apiRapt.id);
            // A series with no occurrences on the service is not created in Outlook.
            if (occurrences == null || !occurrences.Any()) return;

            var olkMockMaster = OlkRapts.AddRecMasterToOutlook(apiRapt, false);
            if (olkMockMaster == null) return;

            var entryId = olkMockMaster.EntryId;
            try
            {
                entryId.Block();
                AddSeriesToLocalDb(ToRaptMaster(apiRapt, olkMockMaster), AddonIds(apiRapt), occurrences, olkMockMaster);
            }
            finally
            {
                entryId.UnBlock();
            }
        }

        private void UpdateSeries(RecurringMasterDto.Item apiRapt, RaptMaster localRapt)
        {
            var occurrences = GetOccurrencesFromAP(apiRapt.id);
            if (occurrences == null || !occurrences.Any()) return;

            var olkMockMaster = OlkRapts.UpdateRaptMaster(apiRapt, localRapt.EntryId, localRapt.IsEndless);
            if (olkMockMaster == null) return;

            var entryId = olkMockMaster.EntryId;
            try
            {
                entryId.Block();
                var raptMaster = ToRaptMaster(apiRapt, olkMockMaster);
                raptMaster.IsEndless = localRapt.IsEndless;
                RollBackDataBase(localRapt.EntryId, localRapt.RecurringId);
                AddSeriesToLocalDb(raptMaster, AddonIds(apiRapt), occurrences, olkMockMaster);
            }
            finally
            {
                entryId.UnBlock();
            }
        }

        /// <summary>
        /// Deletes the Outlook series and every local row of a series the service no longer has.
        /// </summary>
        private void RemoveSeries(RaptMaster localRapt)
        {
            try
            {
                var olkItem = OlkAppointments.GetItem(localRapt.EntryId);
                if (olkItem != null)
                {
                    olkItem.Delete();
                    olkItem.ShutDownAllInstances();
                }
            }
            catch (Exception ex)
            {
                EventLogger.Error("Error removing recurring appointment from outlook", ex);
            }
            RollBackDataBase(localRapt.EntryId, localRapt.RecurringId);
        }

        /// <summary>
        /// Writes the master row, its add-on services (keyed by the local master id, as
        /// LoadAddonServices reads them) and one tracked appointment per service occurrence.
        /// </summary>
        private static void AddSeriesToLocalDb(RaptMaster raptMaster, int[] addonIds, IEnumerable<AppointmentRecurrentDto> occurrences, MockAppointmentItem olkMockMaster)
        {
            raptMaster.LastUpdatedTimestamp = DateTime.Now.ToApiDateTimeString();
            RaptMasterTable.Add(raptMaster);
            var storedMaster = RaptMasterTable.GetItem(raptMaster.EntryId);
            if (storedMaster != null)
            {
                foreach (var addonId in addonIds)
                {
                    DbRepositories.Db.Tables.RaptMasterAddonServices.Add(addonId, storedMaster.Id);
                }
            }

            foreach (var occurrence in occurrences)
            {
                var trackedOccurrence = new TrackedAppointment
                {
                    OutlookId = olkMockMaster.EntryId,
                    ApiId = occurrence.Id,
                    RecurringApId = raptMaster.RecurringId,
                    TrackAppointmentType = TrackAppointmentTypes.Appointment,
                    IsRecurring = true,
                    IsPrivate = false,
                    ClientId = occurrence.ClientId,
                    Services = occurrence.Services != null && occurrence.Services.Any() ? occurrence.Services.First().id : raptMaster.Services,
                    ClientMasterId = occurrence.ClientMasterId,
                    EmployeeId = occurrence.EmployeeId,
                    CustomerId = occurrence.CustomerId,
                    NumberInGroup = occurrence.NumberInGroup,
                    StartTimestamp = occurrence.StartTimestamp,
                    EndTimestamp = occurrence.EndTimestamp,
                    StatusId = occurrence.StatusId,
                    CustomerNotes = occurrence.CustomerNotes,
                    EmployeeNotes = occurrence.EmployeeNotes,
                    Subject = olkMockMaster.Subject,
                    LastUpdatedTimestamp = occurrence.LastUpdatedTimestamp,
                    PONumber = occurrence.PONumber,
                    VehicleOther = occurrence.VehicleOther,
                    VIN = occurrence.VIN,
                    Odometer = occurrence.Odometer,
                    DealerName = occurrence.DealerName,
                    DealerAddress = occurrence.DealerAddress,
                    SalvageReason = occurrence.SalvageReason,
                    CertNumber = occurrence.CertNumber,
                    RoomId = occurrence.RoomId,
                    RecurrenceRule = raptMaster.RecurrenceRule,
                    CalendarName = raptMaster.CalendarName,
                    ObjectType = RecurringObjectTypes.Appointment
                };
                TrackedAppointments.AddData(trackedOccurrence);

                if (occurrence.AddonServices == null) continue;
                // Add-ons of an occurrence are keyed by its service id, as for single
                // appointments, plus the series id they are removed by.
                foreach (var addon in occurrence.AddonServices)
                {
                    DbRepositories.Db.Tables.TrackedAddonServices.Add(addon.id, occurrence.Id, raptMaster.RecurringId);
                }
            }
        }

        private static RaptMaster ToRaptMaster(RecurringMasterDto.Item apiRapt, MockAppointmentItem olkMockMaster)
        {
            var master = apiRapt.masterAppointment;
            var service = master.appointmentService[0];
            return new RaptMaster
            {
                RecurringId = apiRapt.id,
                EntryId = olkMockMaster.EntryId,
                ClientId = apiRapt.clientId,
                CustomerId = apiRapt.customerId,
                EmployeeId = SessionState.AppConfig.EmployeeId,
                ClientMasterId = SessionState.AppConfig.ClientMasterId,
                Services = Convert.ToInt32(service.serviceId),
                Start = master.startTimeStamp.ToDateTime(),
                End = master.endTimeStamp.ToDateTime(),
                RoomId = service.appointmentServiceRoom != null && service.appointmentServiceRoom.Any() ? Convert.ToInt32(service.appointmentServiceRoom[0].roomId) : 0,
                RecurEnd = apiRapt.recurringAppointmentSchedule.endDate,
                RecurrenceRule = apiRapt.recurringAppointmentSchedule.recurrenceRule,
                CalendarName = SessionState.CalendarName,
                Subject = olkMockMaster.Subject,
                Body = master.externalNotes,
                NumberInGroup = 1,
                Status = "Active",
                DefaultStatusId = Convert.ToInt32(service.appointmentStatusId),
                Override = "",
                Cost = 0,
                IsEndless = false,
                MarkedForRevision = false,
                ObjectType = RecurringObjectTypes.Appointment
            };
        }

        private static int[] AddonIds(RecurringMasterDto.Item apiRapt)
        {
            var addons = apiRapt.masterAppointment.appointmentService[0].appointmentServiceAddon;
            return addons == null ? new int[0] : addons.Select(x => Convert.ToInt32(x.serviceId)).ToArray();
        }

        /// <summary>
        /// Reads every page of the series' occurrences; null when a page fails.
        /// </summary>
        private static List<AppointmentRecurrentDto> GetOccurrencesFromAP(int recurringId)
        {
            var occurrences = new List<AppointmentRecurrentDto>();
            var pageNumber = 0;
            int pageCount;
            do
            {
                var response = ApiRapts.GetOccurrencesByRecurringId(recurringId, pageNumber);
                if (response == null || response.Item1 == null) return null;
                occurrences.AddRange(response.Item1);
                pageCount = response.Item1.Count();
                pageNumber++;
            } while (pageCount >= 100);
            return occurrences;
        }

        private static void DeleteFailedDates(IEnumerable<DateTime> failedDates, MockAppointmentItem olkMockMaster)
        {
            var olkAppt = OlkAppointments.GetItem(olkMockMaster.EntryId);
            if (olkAppt == null) return;
            var pattern = olkAppt.GetRecurrencePattern();
            olkAppt.ShutDownAllInstances();
            foreach (var date in failedDates)
            {
                try
                {
                    // The occurrence is found by the failed date at the series' start time.
                    var occurrence = pattern.GetOccurrence(date.Date.AddHours(olkMockMaster.Start.Hour).AddMinutes(olkMockMaster.Start.Minute));
                    occurrence.Delete();
                    occurrence.ShutDownAllInstances();
                }
                catch (Exception ex)
                {
                    EventLogger.Error("Error getting ocurrence for failed date in recurring series", ex);
                }
            }
            pattern.ShutDownAllInstances();
        }

        private static void RollBackApiRapt(int recurringId)
        {
            try
            {
                ApiRapts.RemoveSeries(recurringId);
            }
            catch (Exception ex)
            {
                EventLogger.Error("Error doing api rapt rollback", ex);
            }
        }

        private static void RollBackOutlookRapt(MockAppointmentItem olkRaptMaster)
        {
            try
            {
                var appointmentItem = OlkAppointments.GetItem(olkRaptMaster.EntryId);
                appointmentItem.Delete();
                appointmentItem.ShutDownAllInstances();
            }
            catch (Exception ex)
            {
                EventLogger.Error("Error doing outlook rapt rollback", ex);
            }
        }

        /// <summary>
        /// Removes the master row, its add-ons, the tracked occurrences and their add-ons.
        /// </summary>
        private static void RollBackDataBase(string entryId, int recurringId)
        {
            try
            {
                var master = RaptMasterTable.GetItem(entryId);
                if (master != null) DbRepositories.Db.Tables.RaptMasterAddonServices.RemoveAll(master.Id);
                RaptMasterTable.Remove(entryId);
                DbRepositories.Db.Tables.TrackedAddonServices.RemoveRecAll(recurringId);
                TrackedAppointments.RemoveOldOccurances(recurringId);
            }
            catch (Exception ex)
            {
                EventLogger.Error(AppMessages.FailMessages.RecurringAppointments.CouldNotRemoveRaptFromDb, ex);
            }
        }
    }
}
