/*
 * Keeps recurring reserve series consistent across the remote API, the Outlook calendar and two
 * local tables: one master row per series and one detail row per occurrence. Creating or updating
 * a series runs in a fixed order. First the API is called, then the API occurrences are paged in,
 * then the Outlook series is written, then occurrences the API reported as failed are deleted from
 * Outlook, and last the local rows are written. Sync pulls the remote masters and drops canceled
 * ones. It then removes local series that are gone remotely, reconciles the series present on both
 * sides, and creates the ones that exist only remotely. While a series is being edited, its
 * Outlook entry id is blocked, and finally blocks unblock it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Session;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.AppLogs;
using BelraVio.OutlookConnectUp.AppModel;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.DbModel;
using Microsoft.Office.Interop.Outlook;
using AppMessages = BelraVio.OutlookConnectUp.Infraestructure.AppMessages;
using AppCodes = BelraVio.OutlookConnectUp.Infraestructure.AppCodes;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using Exception = System.Exception;

namespace BelraVio.OutlookConnectUp.Controllers.RecurringReserves
{
    /// <summary>
    /// Holds no instance state; every store is reached through the static repository properties
    /// below.
    /// </summary>
    public class RecurringReservesController
    {
        /// <summary>
        /// Expression-bodied properties re-read the service locators on every access, so each call
        /// uses whatever repository they return at that moment.
        /// </summary>
        private static ApiRepositories.RecurringReservesRepository ApiRecurringReserves => ApiRepositories.Api.Services.RecurringReserves;
        private static OutlookRespositories.OlkRecurringReservesRepository OlkRecurringReserves => OutlookRespositories.Outlook.Services.RecurringReserves;
        private static OutlookRespositories.OlkAppointmentsRepository OlkAppointments => OutlookRespositories.Outlook.Services.Appointments;
        private static DbRepositories.RaptMasterRepository RaptMasterTable => DbRepositories.Db.Tables.RaptMaster;
        private static DbRepositories.RaptDetailRepository RaptDetailTable => DbRepositories.Db.Tables.RaptDetail;
        private static DbRepositories.UnSyncActionsRepository UnSyncActions => DbRepositories.Db.Tables.UnSyncActions;
        /// <summary>
        /// Creates a series in the order API, API occurrences, Outlook, local rows. On success it
        /// returns the original API response. isEndless is passed to Outlook and stored on the
        /// master row, but it is not sent to the API.
        /// </summary>
        public ResponseHandlerDto<RecurringAppointmentDto> Add(RecurringAppointmentDto rsrv, bool isEndless = false)
        {
            try
            {
                var response = ApiRecurringReserves.Add(rsrv);
                // The API created nothing, so there is nothing to undo; the API's own message and
                // status go back to the caller.
                if (response.ResponseObject == null) return response;
                var localApiRrsrv = response.ResponseObject;

                // A null result means one of the page requests returned null; an empty list means
                // the API reported no occurrences.
                var remoteRrsrvDetails = GetOccurrencesFromAP(localApiRrsrv.Id);
                if (remoteRrsrvDetails == null || !remoteRrsrvDetails.Item1.Any())
                {
                    // The API series exists but has no usable occurrences, so it is removed again
                    // before the error is returned.
                    RollBackApiRsrv(localApiRrsrv);
                    return ResponseHandlerHelpers.ReturnErrorResponse<RecurringAppointmentDto>(
                    AppMessages.FailMessages.RecurringAppointments.CouldNotGetApiDetails,
                    ResponseStatuses.CouldNotGetApiDetails.ToInt32());
                    
                }

                

                // The Outlook series is created only after the API has accepted the series and
                // listed its occurrences. A null result means Outlook failed, and at this point
                // only the API series needs undoing.
                var olkRaptMaster = OlkRecurringReserves.Add(rsrv, isEndless);
                if (olkRaptMaster == null)
                {
                    RollBackApiRsrv(localApiRrsrv);
                    return ResponseHandlerHelpers.ReturnErrorResponse<RecurringAppointmentDto>(
                 AppMessages.FailMessages.RecurringAppointments.CouldNotGetApiDetails,
                 ResponseStatuses.CouldNotGetApiDetails.ToInt32());
                    
                }

                var entryId = olkRaptMaster.EntryId;
                try
                {
                    // The block covers everything from here to the finally block: failed-date
                    // deletions, row building and both table writes.
                    entryId.Block();
                    // The raw FailedStartDates value is checked for null before its parsed
                    // FailedStartDatesObject form is enumerated.
                    if (localApiRrsrv.FailedStartDates != null && localApiRrsrv.FailedStartDatesObject.Any())
                    {
                        // Deletes from the Outlook series the occurrences the API could not
                        // create, so both sides describe the same dates.
                        DeleteFailedDates(localApiRrsrv, olkRaptMaster);
                    }

                    // Builds one detail row per API occurrence, each pointing at the new Outlook
                    // entry id and carrying the Outlook subject.
                    var localRrsrvDetails = GetRrsrvDetailsFromSeries(remoteRrsrvDetails.Item1, olkRaptMaster);

                    // Identity and subject come from Outlook, while the schedule, client, employee
                    // and status come from the API series. Start and End are converted from the
                    // API timestamps.
                    var localraptMaster = new RaptMaster
                    {
                        EntryId = olkRaptMaster.EntryId,
                        ClientId = localApiRrsrv.ClientId,
                        Subject = olkRaptMaster.Subject,
                        Start = localApiRrsrv.StartTimestamp.ToDateTime(),
                        End = localApiRrsrv.EndTimestamp.ToDateTime(),
                        RecurAt = localApiRrsrv.RecurAt,
                        RecurOn = localApiRrsrv.RecurOn,
                        Status = localApiRrsrv.Status,
                        RecurEnd = localApiRrsrv.RecurEnd,
                        EmployeeId = localApiRrsrv.EmployeeId,
                        NumberInGroup = localApiRrsrv.NumberInGroup,
                        RecurringId = localApiRrsrv.Id,
                        IsEndless = isEndless,
                        MarkedForRevision = false,
                        ObjectType = RecurringObjectTypes.Reserve
                    };
                     // The master is inserted before the details, which is why a detail failure
                     // below rolls back the master row as well.
                     RaptMasterTable.Add(localraptMaster);

                    if (!AddRaptDetailsToDatabase(localRrsrvDetails))
                    {
                        // RollBackAll undoes the local rows first, then the API series, then the
                        // Outlook item.
                        RollBackAll(localraptMaster, localApiRrsrv, olkRaptMaster);
                        return ResponseHandlerHelpers.ReturnErrorResponse<RecurringAppointmentDto>(
                            AppMessages.FailMessages.RecurringAppointments.CouldNotAddRaptToLocalDataBase,
                            ResponseStatuses.CouldNotAddRaptToLocalDataBase.ToInt32());
                    }
                    return response;
                }
                catch (Exception ex)
                {
                    // Reached when any step after the Outlook creation throws. The Outlook item is
                    // removed first, then the API series.
                    EventLogger.Error(AppMessages.FailMessages.RecurringReserves.CouldNotAddRrsrvoLocalDatabase, ex);
                    RollBackOutlookRrsrv(olkRaptMaster);
                    RollBackApiRsrv(response.ResponseObject);
                    return ResponseHandlerHelpers.ReturnErrorResponse<RecurringAppointmentDto>(
                        AppMessages.FailMessages.RecurringReserves.CouldNotAddRrsrvoLocalDatabase,
                        AppCodes.FailCodes.Outlook.ResponseFromOutlookNotReceived);
                }
                finally
                {
                    // Runs on every exit from the inner try, including the early error return, so
                    // the entry id never stays blocked.
                    entryId.UnBlock();
                }
            }
            catch (Exception ex)
            {
                // Catches failures that happen before an Outlook item exists, such as the API call
                // throwing; no rollback is attempted here.
                EventLogger.Error(AppMessages.FailMessages.RecurringReserves.GeneralErrorCreatingRrsrv, ex);
                return ResponseHandlerHelpers.ReturnErrorResponse<RecurringAppointmentDto>(
                    AppMessages.FailMessages.RecurringReserves.GeneralErrorCreatingRrsrv,
                    ResponseStatuses.ErrorCreatingRapt.ToInt32());
            }
        }
        
        /// <summary>
        /// Updates an existing series in the order API, API occurrences, Outlook master, local
        /// rows. No earlier step is undone when a later one fails; the error is only reported. The
        /// stored master's entry id stays blocked for the whole method.
        /// </summary>
        public ResponseHandlerDto<RecurringAppointmentDto> UpdateRrsrvSeries(RecurringAppointmentDto localRrsrv, RaptMaster localRrsrvMaster, bool isEndless)
        {
            var localEntryId = localRrsrvMaster.EntryId;
            try
            {
                localEntryId.Block();
                var apiResponse = ApiRecurringReserves.UpdateSeries(localRrsrv);
                // The API's own message and status id are passed back unchanged.
                if (apiResponse.ResponseObject == null)
                {
                    return ResponseHandlerHelpers.ReturnErrorResponse<RecurringAppointmentDto>(
                        apiResponse.ResponseMessage,
                        apiResponse.ResponseStatusId);
                }
                var apiRrsrvModel = apiResponse.ResponseObject;

                var occurencesRrString = GetOccurrencesFromAP(apiRrsrvModel.Id);
                if (!occurencesRrString.Item1.Any())
                {
                    return ResponseHandlerHelpers.ReturnErrorResponse<RecurringAppointmentDto>(
                    AppMessages.FailMessages.RecurringReserves.CouldNotGetApiDetails,
                    AppCodes.FailCodes.RecurringReserves.CouldNotGetApiDetails);
                }

                // The model sent to Outlook gets the caller's parsed recurrence objects instead of
                // the ones in the API response.
                apiRrsrvModel.RecurAtObject = localRrsrv.RecurAtObject;
                apiRrsrvModel.RecurOnObject = localRrsrv.RecurOnObject;

                var olkMockMaster = OlkRecurringReserves.UpdateRrsrvMaster(apiRrsrvModel, localRrsrvMaster.EntryId, false);
                if (olkMockMaster == null)
                {
                    return ResponseHandlerHelpers.ReturnErrorForOutlookResponseNotReceived<RecurringAppointmentDto>();
                }

                try
                {
                    if (apiResponse.ResponseObject.FailedStartDates != null && apiResponse.ResponseObject.FailedStartDates.Any())
                    {
                        DeleteFailedDates(apiRrsrvModel, olkMockMaster);
                    }

                    var localRaptDetails = GetRrsrvDetailsFromSeries(occurencesRrString.Item1, olkMockMaster);

                    // Unlike Add, Start and End here come from the updated Outlook item, not from
                    // the API timestamps.
                    var localRrsrvMasterResponse = new RaptMaster
                    {
                        RecurringId = apiRrsrvModel.Id,
                        EntryId = olkMockMaster.EntryId,
                        Start = olkMockMaster.Start,
                        End = olkMockMaster.End,
                        RecurEnd = apiRrsrvModel.RecurEnd,
                        RecurAt = apiRrsrvModel.RecurAt,
                        RecurOn = apiRrsrvModel.RecurOn,
                        Subject = olkMockMaster.Subject,
                        Status = apiRrsrvModel.Status,
                        ClientId = apiRrsrvModel.ClientId,
                        EmployeeId = apiRrsrvModel.EmployeeId,
                        NumberInGroup = apiRrsrvModel.NumberInGroup,
                        IsEndless = isEndless,
                        MarkedForRevision = false,
                        ObjectType = RecurringObjectTypes.Reserve
                    };

                    // Replaces the master and the whole detail set in one step; see
                    // UpdateRrsrvSeriesOnLocalDb for the order of deletes and inserts.
                    var hasTheLocalResponseBeenSet = UpdateRrsrvSeriesOnLocalDb(localRrsrvMasterResponse, apiRrsrvModel, localRrsrv, localRaptDetails);
                    if (!hasTheLocalResponseBeenSet)
                    {
                        return ResponseHandlerHelpers.ReturnErrorResponse<RecurringAppointmentDto>(
                        AppMessages.FailMessages.RecurringReserves.CouldNotUpdateSeriesOnLocalDb,
                        AppCodes.FailCodes.RecurringReserves.CouldNotUpdateSeriesOnLocalDb);
                    }
                    return apiResponse;
                }
                catch (Exception ex)
                {
                    EventLogger.Error(AppMessages.FailMessages.RecurringReserves.CouldNotModifySeries, ex);
                    return ResponseHandlerHelpers.ReturnErrorResponse<RecurringAppointmentDto>(
                        AppMessages.FailMessages.RecurringReserves.CouldNotModifySeries,
                        AppCodes.FailCodes.RecurringReserves.CoulNotModifySeries);
                }
            }
            catch (Exception ex)
            {
                EventLogger.Error(AppMessages.FailMessages.RecurringAppointments.CouldNotModifySeries, ex);
                return ResponseHandlerHelpers.ReturnErrorResponse<RecurringAppointmentDto>(
                    AppMessages.FailMessages.RecurringAppointments.CouldNotModifySeries,
                    AppCodes.FailCodes.RecurringAppointments.CoulNotModifySeries);
            }
            finally
            {
                // The block is released on every exit, including the API and Outlook error returns
                // above.
                if (!string.IsNullOrEmpty(localEntryId))
                {
                    localEntryId.UnBlock();
                }
            }
        }

        /// <summary>
        /// Deletes the old master row by the series id before inserting the new one, which keeps
        /// that id. If a step throws after the delete, no master row remains. Details are replaced
        /// as a whole set for the old id.
        /// </summary>
        private static bool UpdateRrsrvSeriesOnLocalDb(RaptMaster dbRaptMaster, RecurringAppointmentDto apiRrsrv, RecurringAppointmentDto locRrsrv, IEnumerable<RaptDetail> dbRaptDetails)
        {
            try
            {
                RaptMasterTable.Delete(locRrsrv.Id);
                RaptMasterTable.Add(dbRaptMaster);
                RaptDetailTable.RemoveSeriesOccurrences(locRrsrv.Id);
                RaptDetailTable.AddRange(dbRaptDetails);
                return true;
            }
            catch (Exception ex)
            {
                EventLogger.Error(AppMessages.FailMessages.RecurringReserves.CouldNotUpdateSeriesOnLocalDb, ex);
                return false;
            }
        }

        /// <summary>
        /// Used when a change starts in Outlook. The mock item already holds the edited entry id,
        /// times and subject, so only the API and the local rows are updated. Any failure is turned
        /// into an unsynced-action record and a false result. Nothing is rolled back and no entry
        /// id is blocked.
        /// </summary>
        public bool UpdateRrsrvSeriesFromOutlook(RecurringAppointmentDto localRrsrv,RaptMaster localRrsrvMaster, bool isEndless, MockAppointmentItem mockItem)
        {

            try
            {
                var apiResponse = ApiRecurringReserves.UpdateSeries(localRrsrv);
                // Throwing sends every failure path into the single catch that records the
                // unsynced action.
                if (apiResponse.ResponseObject == null) throw new Exception(apiResponse.ResponseMessage);
                var apiRrsrvModel = apiResponse.ResponseObject;

                var occurencesRrString = GetOccurrencesFromAP(apiRrsrvModel.Id);
                // The tuple's second item becomes the exception text.
                if (!occurencesRrString.Item1.Any()) throw new Exception(occurencesRrString.Item2);

                apiRrsrvModel.RecurAtObject = localRrsrv.RecurAtObject;
                apiRrsrvModel.RecurOnObject = localRrsrv.RecurOnObject;

                if (apiRrsrvModel.FailedStartDates != null && apiRrsrvModel.FailedStartDatesObject.Any())
                {
                    // Failed API dates are removed from the Outlook series named by the mock
                    // item's entry id.
                    DeleteFailedDates(apiRrsrvModel, mockItem);
                }

                var localRaptDetails = GetRrsrvDetailsFromSeries(occurencesRrString.Item1, mockItem);

                var localRrsrvMasterResponse = new RaptMaster
                {
                    RecurringId = apiRrsrvModel.Id,
                    EntryId = mockItem.EntryId,
                    Start = mockItem.Start,
                    End = mockItem.End,
                    RecurEnd = apiRrsrvModel.RecurEnd,
                    RecurAt = apiRrsrvModel.RecurAt,
                    RecurOn = apiRrsrvModel.RecurOn,
                    Subject = mockItem.Subject,
                    Status = apiRrsrvModel.Status,
                    ClientId = apiRrsrvModel.ClientId,
                    EmployeeId = apiRrsrvModel.EmployeeId,
                    NumberInGroup = apiRrsrvModel.NumberInGroup,
                    IsEndless = isEndless,
                    MarkedForRevision = false,
                    ObjectType = RecurringObjectTypes.Reserve
                };

                // Updates the master row in place, whereas UpdateRrsrvSeriesOnLocalDb deletes and
                // re-adds it.
                RaptMasterTable.Update(localRrsrvMasterResponse);
                // Detail rows are replaced as a set, keyed by the series id the API returned.
                RaptDetailTable.RemoveSeriesOccurrences(apiRrsrvModel.Id);
                RaptDetailTable.AddRange(localRaptDetails);
            }
            catch (Exception ex)
            {
                // Records the failed update in the unsynced-actions table with its action type,
                // object type, texts and creation time.
                UnSyncActions.Add(new UnSyncedAction
                {
                    ActionType = ActionTypes.UpdateRecurringRecurringItem,
                    ErrorDescription = "Error Updating Recurring Reserve/Appointment",
                    Description = "Error Syncing Recurring Item with Server",
                    ObjectType = ObjectTypes.Recurrence,
                    DateCreated = DateTime.Now,
                    ActionTypeStringValue = "Updating Recurring Item"
                });
                AppLogs.EventLogger.Error("Error Syncing Recurring Item with Server", ex);
                
                return false;
            }
            return true;



        }

        
        /// <summary>
        /// Best-effort undo: any failure is logged and swallowed, so a chain of rollbacks keeps
        /// going.
        /// </summary>
        private void RollBackApiRsrv(RecurringAppointmentDto apiRrsrvMaster)
        {
            try
            {
                ApiRecurringReserves.RemoveSeries(apiRrsrvMaster.Id);
            }
            catch (Exception ex)
            {
                EventLogger.Error("Error doing api rapt rollback", ex);
            }
        }

        /// <summary>
        /// If GetItem returns null, the Delete call throws, and the catch logs it like any other
        /// failure.
        /// </summary>
        private void RollBackOutlookRrsrv(MockAppointmentItem olkRaptMaster)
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
        /// Details are removed before the master, both by the Outlook entry id; a failure is logged
        /// and ends the rollback.
        /// </summary>
        private void RollBackRsrvDataBase(RaptMaster raptMaster)
        {
            try
            {
                RaptDetailTable.Remove(raptMaster.EntryId);
                RaptMasterTable.Remove(raptMaster.EntryId);
            }
            catch (Exception ex)
            {
                EventLogger.Error("Error doing local database rollback", ex);
            }
        }

        

        /// <summary>
        /// Turns a table exception into false, so Add can take its RollBackAll path instead of its
        /// general catch.
        /// </summary>
        private bool AddRaptDetailsToDatabase(IEnumerable<RaptDetail> recurrencesDetails)
        {
            try
            {
                RaptDetailTable.AddRange(recurrencesDetails);
                return true;
            }
            catch (Exception ex)
            {
                EventLogger.Error(AppMessages.FailMessages.RecurringAppointments.CouldNotAddRaptToLocalDataBase, ex);
                return false;
            }
        }

        /// <summary>
        /// Each step catches its own exceptions, so a failing step does not stop the ones after it.
        /// </summary>
        private void RollBackAll(RaptMaster raptMaster, RecurringAppointmentDto apiRapt, MockAppointmentItem olkRaptMaster)
        {
            RollBackRsrvDataBase(raptMaster);
            RollBackApiRsrv(apiRapt);
            RollBackOutlookRrsrv(olkRaptMaster);
        }


        /// <summary>
        /// Brings local and Outlook series in line with the server. If both the remote and local
        /// lists are non-empty, series are reconciled one by one; otherwise local series are wiped
        /// and the remote ones are recreated. Any exception ends the sync where it stands, and the
        /// steps already done stay in effect.
        /// </summary>
        public void Sync()
        {
            try
            {
                var rrsrvMasterResponses = ApiRecurringReserves.GetRrsrvMasters();
                // No remote list means the whole sync is skipped and nothing local is touched.
                if (rrsrvMasterResponses.Item1 == null) return;
               
                // Only local masters inside the session's recurring date range take part in the
                // comparison.
                var dateRange = SessionState.RecurringDateRange;
                var localRrsrvMastersCollection = RaptMasterTable.GetAllRReserveMasters(dateRange);
                var localRrsrvMasters = localRrsrvMastersCollection.ToList();
                var rrsrvMasters = EnumerableExtensions.ToHashSet(rrsrvMasterResponses.Item1);
                // Canceled series are dropped before any comparison, so local copies of them
                // fall into the untrack set and are removed from the database, and none is created.
                rrsrvMasters.RemoveWhere(x => x.DefaultStatusId == SessionState.GetCanceledStatus());
                
                // Example: with 5 remote and 3 local series, the reconcile branch runs. With 0
                // remote series, every local series in range is deleted in the else branch.
                if (localRrsrvMasters.Any() && rrsrvMasters.Any())
                {
                    // Local masters absent remotely and starting no later than the sync date lose
                    // their database rows here; their Outlook items are handled in
                    // CheckForRrsvMasterChanges.
                    var rrsrvsToUntrack = GetRrsrvsToUntrack(rrsrvMasters, localRrsrvMasters);
                    
                    UntrackRrsrvs(rrsrvsToUntrack);

                    // Present means a remote Id that matches a local RecurringId; only these go
                    // through the change checks.
                    var presentRrsrvsMaster = GetPresentRrsrvs(rrsrvMasters, localRrsrvMasters);

                    //Check for changes
                    CheckForRrsvMasterChanges(presentRrsrvsMaster, localRrsrvMasters);
                    //Check for  changes
                    CheckForRsrvpDetailChanges(presentRrsrvsMaster, localRrsrvMasters);

                    //Creating inclusions
                    var noPresentRrsrvs = GetNoPresentRrsrvs((rrsrvMasters), localRrsrvMasters);
                    // Remote series with no local master are created in Outlook and the database.
                    if (noPresentRrsrvs.Any())
                    {
                        CreateNewRrsrvs(noPresentRrsrvs);
                    }

                }
                else
                {
                    //Otherwise remove all local series first
                    var allLocalRrsrvMasters = RaptMasterTable.GetAllRReserveMasters(dateRange).ToList();
                    // When no local series exists, this finds nothing and the branch only creates
                    // series. When the remote list is empty, every local series in range is
                    // deleted.
                    if (allLocalRrsrvMasters.Any())
                    {
                        KillThemAll(allLocalRrsrvMasters);
                    }
                    //Now creating
                    if (rrsrvMasters.Any())
                    {
                        // With no local masters left, every remaining remote series is new.
                        CreateNewRrsrvs(rrsrvMasters);
                    }

                }
            }
            catch (Exception ex)
            {
                EventLogger.Error("Error syncing recurring appointments.", ex);
            }
        }

        

        /// <summary>
        /// For each series, it fetches the occurrences, resolves the recurrence lookups and creates
        /// the Outlook series. It then reconciles Outlook occurrences with the API and writes the
        /// rows. A series with no occurrences, or one that Outlook fails to create, is skipped
        /// without a log entry.
        /// </summary>
        private void CreateNewRrsrvs(IEnumerable<RecurringAppointmentDto> rrsrvMasterList)
        {
            foreach (var rrsrv in rrsrvMasterList)
            {
                var apiOcccurrences = GetOccurrencesFromAP(rrsrv.Id);
                if (apiOcccurrences.Item1 == null || !apiOcccurrences.Item1.Any()) continue;
                // The string codes are turned into session lookup objects before Outlook creation;
                // an unknown code yields the default value.
                rrsrv.RecurAtObject = GetRecurAt(rrsrv.RecurAt);
                rrsrv.RecurOnObject = GetRecurOn(rrsrv.RecurOn);
               
                var olkResponse = OlkRecurringReserves.Add(rrsrv, false);
                if (olkResponse == null) continue;

                var entryId = olkResponse.EntryId;

                try
                {

                    entryId.Block();

                    // Deletes Outlook occurrences the API lacks and corrects those whose times or
                    // subject differ, before any rows are written.
                    CheckOccurrences(rrsrv, olkResponse, apiOcccurrences.Item1);
                    var localRaptDetails = GetRrsrvDetailsFromSeries(apiOcccurrences.Item1, olkResponse);
                    
                    if (localRaptDetails != null)
                    {

                        AddSeriesToLocalDb(olkResponse, rrsrv, localRaptDetails);
                    }
                    else
                    {
                        EventLogger.Error("Error Matching appointments", new Exception("Error Matching appointments"));
                    }
                }
                catch (Exception ex)
                {

                    // An exception for one series is logged and the loop moves on to the next
                    // series.
                    EventLogger.Error("Error Syncing Recurring reserve second part", ex);

                }
                finally
                {
                    // Released even when occurrence checks or row writes throw.
                    entryId.UnBlock();
                }

            }


        }

        /// <summary>
        /// Writes the master row and then the detail rows for a newly created series. RecurEnd is
        /// the series end timestamp turned into a short date string, so its format follows the
        /// current culture. IsEndless is stored as false.
        /// </summary>
        private static void AddSeriesToLocalDb(MockAppointmentItem olkResponse, RecurringAppointmentDto rrsrv, IEnumerable<RaptDetail> recurrencesDetails)
        {
            var localRecurrenceMaster = new RaptMaster
            {
                EntryId = olkResponse.EntryId,
                Subject = olkResponse.Subject,
                Start = olkResponse.Start,
                End = olkResponse.End,
                RecurAt = rrsrv.RecurAt,
                RecurOn = rrsrv.RecurOn,
                ClientId = rrsrv.ClientId,
                RecurEnd = rrsrv.EndTimestamp.ToDateTime().ToShortDateString(),
                EmployeeId = rrsrv.EmployeeId,
                NumberInGroup = rrsrv.NumberInGroup,
                RecurringId = rrsrv.Id,
                IsEndless = false,
                MarkedForRevision = false,
                ObjectType = RecurringObjectTypes.Reserve
            };

            RaptMasterTable.Add(localRecurrenceMaster);
            RaptDetailTable.AddRange(recurrencesDetails);

        }

        /// <summary>
        /// Collects the Outlook occurrences between the series start and end timestamps, keeps
        /// those whose entry id equals the master's, and reconciles them with the API occurrences.
        /// </summary>
        private void CheckOccurrences(RecurringAppointmentDto rrsrv, MockAppointmentItem olkMockMaster, IEnumerable<AppointmentRecurrentDto> apiOcccurrences)
        {
            var olkSeries =  OlkAppointments.GetMockOccurrences(rrsrv.StartTimestamp.ToDateTime(), rrsrv.EndTimestamp.ToDateTime());
            // With no Outlook occurrences in that span, both the deletion and the update steps are
            // skipped.
            if (olkSeries == null || !olkSeries.Any()) return;
            var olkOccurrences = olkSeries.Where(x => x.EntryId == olkMockMaster.EntryId).ToList();
            UpdateOccurrencesFirstSync(rrsrv, olkMockMaster, apiOcccurrences, olkOccurrences);

        }


        /// <summary>
        /// Deletion runs first because GetExceptions gives up when the Outlook and API counts
        /// differ. Removing the extra Outlook occurrences lets the update step pair them up.
        /// </summary>
        private void UpdateOccurrencesFirstSync(RecurringAppointmentDto rrsrv, MockAppointmentItem olkMockMaster, IEnumerable<AppointmentRecurrentDto> apiOcccurrences, IList<MockAppointmentItem> olkOccurrences)
        {
            DeleteNoPresentOccurrences(olkMockMaster, apiOcccurrences, olkOccurrences);
            UpdateOccurrences(apiOcccurrences, rrsrv, olkMockMaster.EntryId);
        }


        /// <summary>
        /// Acts only when the counts differ. Candidates are Outlook occurrences whose calendar date
        /// has no API occurrence on the same date; time of day is ignored. Example: 10 Outlook and
        /// 8 API occurrences give a difference of 2, so at most 2 unmatched dates are deleted.
        /// </summary>
        private void DeleteNoPresentOccurrences(MockAppointmentItem olkMockMaster, IEnumerable<AppointmentRecurrentDto> apiOcccurrences, IList<MockAppointmentItem> olkOccurrences)
        {

            var apiOccurrencesCount = apiOcccurrences.Count();
            var olkOccurrrencesCount = olkOccurrences.Count();
            var countDifference = olkOccurrrencesCount - apiOccurrencesCount;
            // Equal counts end the check even if individual dates disagree.
            if (countDifference == 0) return;

            var olkOccurrencesDates = olkOccurrences.Select(x => x.Start.Date).ToArray();
            var apiOccurrencesDates = apiOcccurrences.Select(x => x.StartTimestamp.ToDateTime().Date).ToArray();
            var noPresentDates = olkOccurrencesDates.Where(x => !apiOccurrencesDates.Contains(x));
            if (noPresentDates.Any())
            {
                DeleteNoPresentDates(noPresentDates, olkMockMaster, countDifference, olkOccurrences);
            }

        }

        /// <summary>
        /// Each date is turned back into an occurrence time using the master's start hour and
        /// minute. That occurrence is deleted, and the matching item is dropped from olkOccurrences
        /// so the caller's list reflects the deletion. Example: a master starting at 09:30 and an
        /// unmatched date give that date at 09:30. The loop stops once countDifference deletions
        /// have been counted. A negative difference is never reached, so every unmatched date is
        /// tried.
        /// </summary>
        private void DeleteNoPresentDates(IEnumerable<DateTime> noPresentDates, MockAppointmentItem olkMockMaster, int countDifference, IList<MockAppointmentItem> olkOccurrences)
        {
            var olkMaster = OlkAppointments.GetItem(olkMockMaster.EntryId);
            RecurrencePattern olkMasterPattern = olkMaster.GetRecurrencePattern();
            // The pattern was taken before this call and is still used for the lookups below.
            olkMaster.ShutDownAllInstances();

            var counter = 0;
            foreach (var date in noPresentDates)
            {
               
                try
                {
                    var currentDate = date.AddHours(olkMockMaster.Start.Hour).AddMinutes(olkMockMaster.Start.Minute);
                    var initialPattern = olkMasterPattern.GetOccurrence(currentDate);
                    initialPattern.Delete();
                    initialPattern.ShutDownAllInstances();
                    // The counter increases only after a successful delete, so a date whose lookup
                    // throws does not count toward the limit.
                    counter++;

                    var itemToRemove = olkOccurrences.First(x => x.Start == currentDate);
                    olkOccurrences.Remove(itemToRemove);


                    if (counter == countDifference) break;

                }
                catch (Exception ex)
                {
                    // Each date is attempted separately; one failure does not stop the rest.
                    EventLogger.Error("Error trying to delete no present occurrence date on sync method", ex);
                }

            }
        }

        /// <summary>
        /// Deletes the Outlook item when it is found, then the master and detail rows by
        /// RecurringId. An exception here is not caught locally and ends the loop in Sync's catch.
        /// </summary>
        private static void KillThemAll(IEnumerable<RaptMaster> localRrsrvMasterList)
        {
            foreach (var localRrsrvMaster in localRrsrvMasterList)
            {
                var apptItem = OlkAppointments.GetItem(localRrsrvMaster.EntryId);
                if (apptItem != null)
                {
                    apptItem.Delete();
                    apptItem.ShutDownAllInstances();
                }

                RaptMasterTable.Delete(localRrsrvMaster.RecurringId);
                RaptDetailTable.RemoveSeriesOccurrences(localRrsrvMaster.RecurringId);
            }
        }
         

      
        

        /// <summary>
        /// The present list holds just the remote masters that have a local match, so this untrack
        /// set equals the one Sync passed to UntrackRrsrvs. Those database rows are already gone,
        /// and here their Outlook items are deleted. Afterwards, each present master that
        /// ReserveHasChanged reports as different is rewritten.
        /// </summary>
        private void CheckForRrsvMasterChanges(List<RecurringAppointmentDto> rrsrvMasterList, List<RaptMaster> localRrsrvMasterList)
        {
            //UnTrack
            var rrsrvsToUntrack = GetRrsrvsToUntrack(rrsrvMasterList, localRrsrvMasterList);
            if (rrsrvsToUntrack.Any())
            {
                foreach (var rsrvToUntack in rrsrvsToUntrack)
                {
                    var occurrence = OlkAppointments.GetItem(rsrvToUntack.EntryId);
                    // A series whose Outlook item cannot be found is skipped entirely, including
                    // its row removal.
                    if (occurrence == null) continue;
                    occurrence.Delete();
                    occurrence.ShutDownAllInstances();
                    RaptMasterTable.Remove(rsrvToUntack.EntryId);
                    RaptDetailTable.RemoveSeriesOccurrences(rsrvToUntack.RecurringId);

                }
            }
                foreach (var rrsrv in rrsrvMasterList)
                {
                    var recurringId = rrsrv.Id;
                    var localRrsrv = localRrsrvMasterList.FirstOrDefault(x => x.RecurringId == recurringId);
                    if (localRrsrv == null) continue;
                    // The local master is found by RecurringId, and its entry id tells
                    // UpdateRrsrvMaster which Outlook item to rewrite.
                    if (rrsrv.ReserveHasChanged(localRrsrv)) UpdateRrsrvMaster(rrsrv, localRrsrv.EntryId); 
                    
                }
           


        }

        /// <summary>
        /// Rewrites the Outlook master from the remote series, reconciles its occurrences, then
        /// updates the master row and replaces the detail rows. It returns without changes if the
        /// API has no occurrences or Outlook returns no item.
        /// </summary>
        private void UpdateRrsrvMaster(RecurringAppointmentDto rsrv, string entryId)
        {
            var remoteDetails = GetOccurrencesFromAP(rsrv.Id);
            if (remoteDetails.Item1 == null || !remoteDetails.Item1.Any()) return;
            rsrv.RecurAtObject = GetRecurAt(rsrv.RecurAt);
            rsrv.RecurOnObject = GetRecurOn(rsrv.RecurOn);
            var olkApptItem = OlkRecurringReserves.UpdateRrsrvMaster(rsrv, entryId, false);
            if (olkApptItem != null)
            {
                CheckOccurrences(rsrv, olkApptItem, remoteDetails.Item1);
                var localRsrvDetails = GetRrsrvDetailsFromSeries(remoteDetails.Item1, olkApptItem);
                // The first object's description becomes the stored subject; with no recurring
                // objects there is none.
                var description = rsrv.RecurringObjects.FirstOrDefault()?.Description; 
                var localRrsrvMaster = new RaptMaster
                {
                    EntryId = olkApptItem.EntryId,
                    Start = olkApptItem.Start,
                    End = olkApptItem.End,
                    RecurAt = rsrv.RecurAt,
                    RecurOn = rsrv.RecurOn,
                    ClientId = rsrv.ClientId,
                    EmployeeId = rsrv.EmployeeId,
                    NumberInGroup = rsrv.NumberInGroup,
                    Subject = description,
                    RecurringId = rsrv.Id,
                    IsEndless = false,
                    MarkedForRevision = false,
                    ObjectType = RecurringObjectTypes.Reserve
                };
                // Updated in place; IsEndless is reset to false for this series.
                RaptMasterTable.Update(localRrsrvMaster);
                RaptDetailTable.RemoveSeriesOccurrences(rsrv.Id);
                RaptDetailTable.AddRange(localRsrvDetails);
            }

        }

       

        /// <summary>
        /// For each present series that has local detail rows, the API occurrences are compared
        /// with the rows by API id. Missing rows are added and stale ones deleted. Outlook
        /// occurrences whose times or subject differ are then corrected, and the Outlook series is
        /// updated from the master. An exception for one series ends the loop for all later ones.
        /// </summary>
        private void CheckForRsrvpDetailChanges(List<RecurringAppointmentDto> rrsrvMasterList, List<RaptMaster> localRrsrvMasterList)
        {
            try
            {
                foreach (var master in rrsrvMasterList)
                {
                    var localMaster = localRrsrvMasterList.FirstOrDefault(x => x.RecurringId == master.Id);
                    if (localMaster == null) continue;
                    var occurrencesRrString = GetOccurrencesFromAP(master.Id);
                    // A series with no API occurrences keeps its local rows untouched.
                    if (!occurrencesRrString.Item1.Any()) continue;

                    var rrsrvDetails = occurrencesRrString.Item1.ToList();

                    var localRrsrvDetails = RaptDetailTable.GetAll(master.Id);
                    // Without local detail rows there is nothing to compare against, so the series
                    // is skipped.
                    if (!localRrsrvDetails.Any()) continue;


                    TrackOrUntrackOccurrences(rrsrvDetails, localRrsrvDetails.ToList(), localMaster);


                    UpdateOccurrences(rrsrvDetails, master, localMaster.EntryId);

                    OlkRecurringReserves.UpdateRapt(master, localMaster.EntryId);
                }
            }
            catch (Exception ex)
            {
                EventLogger.Error("Errro checking for rapt detail changes on sync method", ex);
            }

        }

        /// <summary>
        /// Untracking runs before tracking; the new rows added by TrackOccurrences are not part of
        /// the list UnTrackOccurrences examines.
        /// </summary>
        private static void TrackOrUntrackOccurrences(List<AppointmentRecurrentDto> rrsrvDetails, List<RaptDetail> rrsrvDetailsLocal, RaptMaster localrsrvMaster)
        {
            UnTrackOccurrences(rrsrvDetails, rrsrvDetailsLocal);
            TrackOccurrences(rrsrvDetails, rrsrvDetailsLocal, localrsrvMaster);
        }

        /// <summary>
        /// API occurrences whose Id is not among the local APId values become new detail rows tied
        /// to the local master's entry id. This only writes rows; Outlook is not changed.
        /// </summary>
        private static void TrackOccurrences(List<AppointmentRecurrentDto> rrsrvDetails, List<RaptDetail> rrsrvDetailsLocal, RaptMaster localrsrvMaster)
        {
            try
            {
                var localRaptDetailIds = rrsrvDetailsLocal.Select(x => x.APId).ToArray();
                var toTrack = rrsrvDetails.Where(x => !localRaptDetailIds.Contains(x.Id));
                if (toTrack.Any())
                {
                    var raptDetailsToInsert = toTrack.Select(x => new RaptDetail
                    {
                        RecurringId = x.RecurringId,
                        ObjectType = RecurringObjectTypes.Reserve,
                        NumberInGroup = x.NumberInGroup,
                        APId = x.Id,
                        ClientId = x.ClientId,
                        ClientMasterId = x.ClientMasterId,
                        EmployeeId = x.EmployeeId,
                        RaptMasterEntryId = localrsrvMaster.EntryId,
                        StatusId = x.StatusId,
                        Start = x.StartTimestamp,
                        End = x.EndTimestamp
                    });

                    RaptDetailTable.AddRange(raptDetailsToInsert);
                }
            }
            catch (Exception ex)
            {
                EventLogger.Error("Error getting track of occurrence on sync method", ex);
            }

        }

        /// <summary>
        /// Local rows whose APId no longer appears in the API list are removed from Outlook and
        /// from the table. The Outlook series is looked up through the first such row's master
        /// entry id, and that one pattern is used for every row.
        /// </summary>
        private static void UnTrackOccurrences(List<AppointmentRecurrentDto> rrsrvDetails, List<RaptDetail> rrsrvDetailsLocal)
        {
            try
            {
                var rrsrvDetailIds = rrsrvDetails.Select(x => x.Id).ToArray();
                var toUntrack = rrsrvDetailsLocal.Where(x => !rrsrvDetailIds.Contains(x.APId));
                if (toUntrack.Any())
                {
                    var seriesSubject = toUntrack.First();
                    var olkAppt = OlkAppointments.GetItem(seriesSubject.RaptMasterEntryId);
                    var recurrencePattern = olkAppt.GetRecurrencePattern();
                    olkAppt.ShutDownAllInstances();


                    foreach (var detailToRemove in toUntrack)
                    {

                        try
                        {
                            // The occurrence is located by the row's stored start timestamp.
                            var occurrence = recurrencePattern.GetOccurrence(detailToRemove.Start.ToDateTime());
                            occurrence.Delete();
                            occurrence.ShutDownAllInstances();
                        }
                        catch (Exception)
                        {
                            // A failed lookup or delete is logged at info level and does not stop
                            // the row removal below.
                            EventLogger.Info("Syncing Occurrence");
                        }
                    }
                    recurrencePattern.ShutDownAllInstances();
                    // The rows are removed even if some of the Outlook deletions failed.
                    RaptDetailTable.RemoveRange(toUntrack);
                }
            }
            catch (Exception ex)
            {
                EventLogger.Error("Error untracking reserve from sync method", ex);
            }
            
                  
        }

        /// <summary>
        /// Removes only database rows, details before master, both by RecurringId; Outlook items
        /// are left for CheckForRrsvMasterChanges.
        /// </summary>
        private void UntrackRrsrvs(IEnumerable<RaptMaster> rrsrvsToUntrack)
        {
            foreach (var rsrvToUntack in rrsrvsToUntrack)
            {
                RaptDetailTable.RemoveSeriesOccurrences(rsrvToUntack.RecurringId);
                RaptMasterTable.Delete(rsrvToUntack.RecurringId);

            }
        }

        /// <summary>
        /// Pages through the API from page 0 and keeps asking while the last page returned 100 or
        /// more items. Example: 230 occurrences take three calls (100, 100, 30). Exactly 200 take
        /// three calls as well, the last returning 0. A null response on any page returns null and
        /// discards the pages already gathered. On success the message is an empty string.
        /// </summary>
        private static Tuple<List<AppointmentRecurrentDto>, string> GetOccurrencesFromAP(int masterId)
        {
            var rrsrvDetailsList = new List<AppointmentRecurrentDto>();
            var pageNumber = 0;
            int actualCount;
            var countDifference = 0;
            do
            {
                var response = ApiRecurringReserves.GetOccurrencesByRecurringId(masterId, pageNumber);
                if (response == null) return null;
                rrsrvDetailsList.AddRange(response.Item1);
                actualCount = rrsrvDetailsList.Count;
                countDifference = Convert.ToInt32(response.Item1.Count());
                pageNumber++;
            }
            while (countDifference >= 100);
            return Tuple.Create(rrsrvDetailsList, "");

        }

        /// <summary>
        /// Remote series whose Id matches no local RecurringId, that is, series to create.
        /// </summary>
        private HashSet<RecurringAppointmentDto> GetNoPresentRrsrvs(IEnumerable<RecurringAppointmentDto> rrsrvsMasterList, IEnumerable<RaptMaster> localRrsrvMasterList)
        {
            var localMasterIds = localRrsrvMasterList.Select(x => x.RecurringId).ToArray();
            var noPresentRrsrvs = rrsrvsMasterList.Where(x => !localMasterIds.Contains(x.Id));
            return EnumerableExtensions.ToHashSet(noPresentRrsrvs);
        }

        /// <summary>
        /// Remote series whose Id matches a local RecurringId.
        /// </summary>
        private List<RecurringAppointmentDto> GetPresentRrsrvs(HashSet<RecurringAppointmentDto> rrsrvMasterList, List<RaptMaster> localRrsrvMasterList)
        {
            var localMasterIds = localRrsrvMasterList.Select(x => x.RecurringId).ToArray();
            var presentrsrvs = rrsrvMasterList.Where(x => localMasterIds.Contains(x.Id));
            return presentrsrvs.ToList();
        }

        /// <summary>
        /// Pairs API and Outlook occurrences by position after sorting both by start within the
        /// session date range. Only pairs whose start, end or subject differ are returned, with an
        /// empty API description compared as "Reserved". It returns null when Outlook has no
        /// recurring items in range, none for this series, or a different count than the API.
        /// Example: 3 in range on each side, where the second Outlook item starts an hour before
        /// its API twin, gives one pair at index 1.
        /// </summary>
        private Tuple<List<AppointmentRecurrentDto>, List<MockAppointmentItem>> GetExceptions(IEnumerable<AppointmentRecurrentDto> apiSeries, MockAppointmentItem mockAppointment)
        {
            var localApiSeriesToLoop = new List<AppointmentRecurrentDto>();
            var localOlkSeries = new List<MockAppointmentItem>();
            
            var dateRange = SessionState.RecurringDateRange;
            // Only API occurrences that lie wholly inside the range are kept, that is, start at or
            // after its start and end at or before its end.
            var apiSeriesPortion = apiSeries
                .Where(x => x.StartTimestamp.ToDateTime() >= dateRange.Item1 && x.EndTimestamp.ToDateTime() <= dateRange.Item2)
                .OrderBy(x => x.StartTimestamp.ToDateTime()).ToList();
            var olkAppointments = OlkAppointments.GetRecurringAppointmentsInRange(dateRange.Item1, dateRange.Item2);
            if (!olkAppointments.Any()) return null;
            var olkSeriesPortion = olkAppointments.Where(x => x.EntryID == mockAppointment.EntryId).OrderBy(x => x.Start);
            var olkSeriesCount = olkSeriesPortion.Count();
            if (!olkSeriesPortion.Any() || olkSeriesCount != apiSeriesPortion.Count)
            {
                return null;
            }
            var olkSeriesPortionList = olkSeriesPortion.ToList();
            
            for (var i = 0; i < olkSeriesCount; i++)
            {
                var outlookSerie = olkSeriesPortionList[i];
                var apiSerie = apiSeriesPortion[i];

                var description = string.IsNullOrEmpty(apiSerie.Description) ? "Reserved" : apiSerie.Description;

                if (outlookSerie.Start != apiSerie.StartTimestamp.ToDateTime() ||
                    outlookSerie.End != apiSerie.EndTimestamp.ToDateTime() ||
                    outlookSerie.Subject != description)
                {
                    // Both lists grow together, so index i in one matches index i in the other.
                    localOlkSeries.Add(outlookSerie.ToMockAppointmentItem());
                    localApiSeriesToLoop.Add(apiSerie);
                }
            }

            return Tuple.Create(localApiSeriesToLoop, localOlkSeries);
        }

        /// <summary>
        /// Selects local masters whose RecurringId is absent from the given remote list and whose
        /// Start is no later than the first value of the sync date range. Later-starting local
        /// masters are kept even if they are missing remotely.
        /// </summary>
        private IEnumerable<RaptMaster> GetRrsrvsToUntrack(IEnumerable<RecurringAppointmentDto> rrsrvMasterList, List<RaptMaster> localRrsrvMasterList)
        {
            var dateToSync = SessionState.GetDateTimeRangeToSync();
            var rrsrvMasterIds = rrsrvMasterList.Select(x => x.Id).ToArray();

            var rrsrvToUntrack = localRrsrvMasterList.Where(x =>
                !rrsrvMasterIds.Contains(x.RecurringId) && x.Start <= dateToSync.Item1.ToDateTime());
            return rrsrvToUntrack.ToList();
        }

        /// <summary>
        /// For each mismatched pair from GetExceptions, it takes the Outlook occurrence at the
        /// Outlook start and overwrites it with the API values. Nothing changes when the counts do
        /// not line up or nothing differs.
        /// </summary>
        private void UpdateOccurrences(IEnumerable<AppointmentRecurrentDto> rsrvDetails ,RecurringAppointmentDto master, string olkEntryId)
        {
            var olkAppt = OlkAppointments.GetItem(olkEntryId);
            if (olkAppt == null) return;

            var olkMockAppt = olkAppt.ToMockAppointmentItem();
            olkMockAppt.Start = master.StartTimestamp.ToDateTime();
            olkMockAppt.End = master.EndTimestamp.ToDateTime();

            var exceptions = GetExceptions(rsrvDetails, olkMockAppt);

         
            if (exceptions == null || !exceptions.Item1.Any()) return;

            var initialPattern = olkAppt.GetRecurrencePattern();

            var count = exceptions.Item1.Count;

            for (var i = 0; i < count; i++)
            {
                try
                {
                    var olkException = exceptions.Item2[i];
                    var apiException = exceptions.Item1[i];
                    // Looked up by the Outlook start of the pair, because that is where the
                    // occurrence currently sits.
                    var olkOccurrence = initialPattern.GetOccurrence(olkException.Start);
                    UpdateSingleOcurrence(olkOccurrence, apiException);

                }
                catch (Exception ex)
                {
                    // A failed lookup for one pair is logged and the remaining pairs are still
                    // processed.
                    EventLogger.Error(ErrorCodes.PosibleDateMismatch, ex);
                }
                
            }
            initialPattern.ShutDownAllInstances();
            olkAppt.ShutDownAllInstances();
        }

        /// <summary>
        /// Writes the subject (defaulting to "Reserved"), start and end to the occurrence and saves
        /// it. The detail row is then updated with the raw API description, which may be empty. Any
        /// failure is logged, and the occurrence is released in the finally block either way.
        /// </summary>
        private static void UpdateSingleOcurrence(AppointmentItem occurrence, AppointmentRecurrentDto detail)
        {
            try
            {
                var description = string.IsNullOrEmpty(detail.Description) ? "Reserved" : detail.Description;
                occurrence.Subject = description;
                occurrence.Start = detail.StartTimestamp.ToDateTime();
                occurrence.End = detail.EndTimestamp.ToDateTime();
                occurrence.Save();
                RaptDetailTable.Update(detail, detail.Description);
            }
            catch (Exception ex)
            {
                EventLogger.Error(ErrorCodes.CheckingRaptOcurrences, ex);
            }
            finally
            {
                occurrence.ShutDownAllInstances();
            }

        }

        /// <summary>
        /// Deletes the Outlook occurrence at each failed start date-time. A date with no matching
        /// occurrence is logged and skipped, and a missing Outlook item means nothing is done.
        /// </summary>
        private void DeleteFailedDates(RecurringAppointmentDto rrsrv, MockAppointmentItem olkResponse)
        {
            var olkAppt = OlkAppointments.GetItem(olkResponse.EntryId);
            if (olkAppt == null) return;
            var initialPattern = olkAppt.GetRecurrencePattern();
            olkAppt.ShutDownAllInstances();
            foreach (var date in rrsrv.FailedStartDatesObject)
            {
                try
                {
                    var occurrence = initialPattern.GetOccurrence(date);
                    occurrence.Delete();
                    occurrence.ShutDownAllInstances();
                }
                catch (Exception ex)
                {
                    EventLogger.Error("Error getting ocurrence for failed date in recurring series", ex);
                }
            }
            
        }

        
        /// <summary>
        /// Maps a stored RecurAt code to the session's lookup entry; no match gives the default
        /// value.
        /// </summary>
        private RecurrenceNumbers GetRecurAt(string value)
        {
            
            var recurAt = SessionState.RecurrenceNumbers.FirstOrDefault(x => x.Value == value);
            return recurAt;

        }

        /// <summary>
        /// Maps a stored RecurOn code to the session's lookup entry; no match gives the default
        /// value.
        /// </summary>
        private RecurrencePeriods GetRecurOn(string value)
        {
            var recurOn = SessionState.RecurrencePeriods.FirstOrDefault(x => x.Value == value);
            return recurOn;
           
        }


        /// <summary>
        /// Builds one row per API occurrence, all sharing the Outlook master's entry id and
        /// subject, with Exception set to false. Empty input gives an empty list.
        /// </summary>
        private IEnumerable<RaptDetail> GetRrsrvDetailsFromSeries(IEnumerable<AppointmentRecurrentDto> raptDetails, MockAppointmentItem olkResponse)
        {
            var list = new List<RaptDetail>();

            foreach (var raptDetail in raptDetails)
            {
                var record = new RaptDetail
                {
                    APId = raptDetail.Id,
                    ClientId = raptDetail.ClientId,
                    ClientMasterId = raptDetail.ClientMasterId,
                    EmployeeId = raptDetail.EmployeeId,
                    Body = raptDetail.CustomerNotes,
                    NumberInGroup = raptDetail.NumberInGroup,
                    RaptMasterEntryId = olkResponse.EntryId,
                    RecurringId = raptDetail.RecurringId,
                    StatusId = raptDetail.StatusId,
                    Subject = olkResponse.Subject,
                    Start = raptDetail.StartTimestamp,
                    End = raptDetail.EndTimestamp,
                    ObjectType = RecurringObjectTypes.Reserve,
                    Exception = false
                };
                list.Add(record);
            }
            return list;
        }


        /// <summary>
        /// Looks up the local master row by Outlook entry id.
        /// </summary>
        public RaptMaster GetMasterItem(string entryId)
        {
            var localItem = RaptMasterTable.GetItem(entryId);
            return localItem;
        }


        /// <summary>
        /// Looks up the local detail row that corresponds to the given Outlook item.
        /// </summary>
        public RaptDetail GetDetailItem(MockAppointmentItem olkItem)
        {
            return RaptDetailTable.GetItem(olkItem);
        }

       


       

    }
}
