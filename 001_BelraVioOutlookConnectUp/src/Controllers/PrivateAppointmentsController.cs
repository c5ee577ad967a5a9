/*
 * Moves appointments between a private state (a reserve in the API) and a regular state (an
 * appointment in the API), keeping three stores in step: the Outlook calendar, the remote API and
 * local tables for private and tracked appointments. Most operations change the Outlook item, then
 * call the API, then record tracking rows. When an API call fails, the change is still saved
 * locally and handed to the unsynced context with an action type describing what was left undone.
 * Switching kind is always done by removing the item from one API collection and adding it to the
 * other.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BelraVio.OutlookConnectUp;
using Api = BelraVio.OutlookConnectUp.ApiRepositories.Api;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using BelraVio.OutlookConnectUp.AppLogs;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using AppCodes = BelraVio.OutlookConnectUp.Infraestructure.AppCodes;
using BelraVio.OutlookConnectUp.Infraestructure.AppMessages;
using Outlook = BelraVio.OutlookConnectUp.OutlookRespositories.Outlook;
using Microsoft.Office.Interop.Outlook;

namespace BelraVio.OutlookConnectUp.Controllers
{
    public class PrivateAppointmentsController
    {
        /// <summary>
        /// Expression-bodied static properties, so each access reads the table from the shared Db
        /// and every controller instance works on the same tables.
        /// </summary>
        private static DbRepositories.PrivateAppointmentRepositoryDb PrivateAppointments => DbRepositories.Db.Tables.PrivateAppointments;
        private static DbRepositories.TrackedAppointmentRepositoryDb TrackedAppointments => DbRepositories.Db.Tables.TrackedAppointments;
        private static DbRepositories.TrackedAddonServicesRepositoryDb TrackedAddonServices => DbRepositories.Db.Tables.TrackedAddonServices;
        /// <summary>
        /// Both contexts are created per controller instance in the constructor.
        /// </summary>
        private readonly Contexts.AppContext _context;
        private readonly Contexts.UnSyncContext _unSyncContext;

        public PrivateAppointmentsController()
        {
            _context = new Contexts.AppContext();
            _unSyncContext = new Contexts.UnSyncContext();
        }

        /// <summary>
        /// Creates the Outlook item first, then the API reserve. Returns the API result on success,
        /// a truthy empty response if the failed reserve was queued as unsynced, an error if
        /// queuing also failed, and null on any exception.
        /// </summary>
        public ResponseHandlerDto<AppointmentRecurrentDto> Add(AppointmentRecurrentDto osAppt)
        {
            try
            {
                var olkAppt = Outlook.Services.Appointments.Add(osAppt, ApptLocalStatus.NotDefined);

                // A null item means Outlook produced nothing, so no API call or local write has
                // happened yet.
                if (olkAppt == null)
                    return
                        ResponseHandlerHelpers
                            .ReturnErrorForOutlookResponseNotReceived<AppointmentRecurrentDto>();
                var entryId = olkAppt.EntryID;

                // Paired with UnBlock in the finally block, so the entry id is released on every
                // exit from the inner try, including both returns and exceptions.
                entryId.Block();

                try
                {
                    // The unsynced record takes the Outlook EntryID so the private-appointment row
                    // is keyed by the Outlook item.
                    var unSyncItem = osAppt.ToUnSyncAppointment();
                    unSyncItem.OutlookId = olkAppt.EntryID;

                    var result = Api.Services.Reserves.Add(osAppt, AppointmentsInternalTypeIds.RegularReserve);


                    if (result.ResponseObject != null)
                    {
                        // The API id is copied to both objects so the tracking row and the private
                        // row carry the same API id.
                        osAppt.Id = result.ResponseObject.Id;
                        unSyncItem.Id = osAppt.Id;

                        //SAVE TRACK INFO
                        _context.Appointments.AddUpdateAppointmetToDb(osAppt, olkAppt,
                            TrackAppointmentTypes.Reserve);

                        AddUpdatePrivateAppointmentToDb(unSyncItem);
                    }
                    else
                    {
                        // Of this second conversion only its IsPrivate value is passed on below.
                        var unSyncAppt = osAppt.ToUnSyncAppointment();
                        unSyncAppt.OutlookId = olkAppt.EntryID;
                        // On API failure no private-appointment row is written; the Outlook item
                        // stays and the attempt is recorded as a NewPrivateAppointment reserve.
                        return
                            _unSyncContext.UnSyncAppointments.Add(olkAppt, osAppt,
                                ActionTypes.NewPrivateAppointment,
                                TrackAppointmentTypes.Reserve, result, unSyncAppt.IsPrivate)
                                ? ResponseHandlerHelpers
                                    .ReturnTruthyEmptyResponse<AppointmentRecurrentDto,
                                        AppointmentRecurrentDto>()
                                : ResponseHandlerHelpers
                                    .ReturnErrorResponse<AppointmentRecurrentDto>(result.ResponseMessage,
                                        result.ResponseStatusId);
                    }

                    return result;
                }
                catch (System.Exception ex)
                {
                    // Removing the Outlook item undoes the first step, so an exception here leaves
                    // no Outlook entry behind; the caller receives null rather than an error
                    // response.
                    EventLogger.Error(@"Error creating private appointment.", ex);
                    Outlook.Services.Appointments.Remove(olkAppt);
                    return null;
                }
                finally
                {
                    entryId.UnBlock();
                    // Runs after the catch as well, so the removed item's instances are also shut
                    // down.
                    olkAppt.ShutDownAllInstances();
                }
            }
            catch (System.Exception exception)
            {
                // Reached when the Outlook add itself throws, before any entry id was blocked.
                EventLogger.Error(@"Error creating Private appointment", exception);
                return null;
            }
        }

        /// <summary>
        /// Upsert keyed by OutlookId: any existing match is updated, otherwise a new row is
        /// inserted.
        /// </summary>
        public void AddUpdatePrivateAppointmentToDb(UnSyncAppts unSyncItem)
        {
            var item = PrivateAppointments.GetItem(unSyncItem.OutlookId);

            if (item.Any())
            {
                PrivateAppointments.Update(unSyncItem, unSyncItem.OutlookId);
            }
            else
            {
                PrivateAppointments.Add(unSyncItem);
            }
        }

        /// <summary>
        /// Works only against the API; Outlook and local tables are not touched. If the removal
        /// fails its result is returned as is and no reserve is added; if the reserve add fails
        /// after a successful removal, the removal stays in place and the converted add result is
        /// returned.
        /// </summary>
        public ResponseHandlerStructDto<bool> SetToPrivateAppointment(AppointmentRecurrentDto apItem)
        {
            try
            {
                var result = Api.Services.Appointments.Remove(apItem.Id);
                if (!result.ResponseObject)
                    return result;

                var result2 = Api.Services.Reserves.Add(apItem, AppointmentsInternalTypeIds.RegularReserve);

                return result2.ToBooleanResponseHandlerDto();
            }
            catch (System.Exception ex)
            {
                EventLogger.Error(FailMessages.PrivateAppointments.CouldNotModifyOutlookAppointment, ex);
                return
                    ResponseHandlerHelpers.ReturnBooleanRespose(
                        FailMessages.PrivateAppointments.CouldNotModifyOutlookAppointment,
                        AppCodes.FailCodes.PrivateAppointments.CouldNotModifyOutlookAppointment, false);
            }
        }

        /// <summary>
        /// Reverses a private item through the API only. The reserve to remove is found through the
        /// tracked row for the Outlook id, not through apItem.Id, so an untracked item returns an
        /// error before any API call.
        /// </summary>
        public ResponseHandlerDto<AppointmentRecurrentDto> SetToUnPrivateAppointment(UnSyncAppts apItem)
        {
            try
            {
                var tracked = TrackedAppointments.GetAppts(apItem.OutlookId).FirstOrDefault();

                if (tracked == null)
                    return
                        ResponseHandlerHelpers
                            .ReturnErrorResponse<AppointmentRecurrentDto>(
                                FailMessages.PrivateAppointments.CouldNotFindTrackedAppointment,
                                AppCodes.FailCodes.PrivateAppointments.CouldNotFindTrackedAppointment);


                var result = Api.Services.Reserves.Remove(tracked.ApiId);
                if (!result.ResponseObject)
                    return result.ToObjectResponseHandlerDto<AppointmentRecurrentDto, AppointmentRecurrentDto>();


                var result2 = Api.Services.Appointments.Add(apItem.ToAppointmentRecurrentDto());

                // A null response object is turned into an error carrying the API's message and
                // status id.
                return result2.ResponseObject == null
                    ? ResponseHandlerHelpers
                        .ReturnErrorResponse<AppointmentRecurrentDto>(result2.ResponseMessage,
                            result2.ResponseStatusId)
                    : result2;
            }
            catch (System.Exception ex)
            {
                EventLogger.Error(FailMessages.PrivateAppointments.CouldNotModifyOutlookAppointment, ex);
                return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentRecurrentDto>(
                    FailMessages.PrivateAppointments.CouldNotModifyOutlookAppointment,
                    AppCodes.FailCodes.PrivateAppointments.CouldNotModifyOutlookAppointment);
            }
        }


        /// <summary>
        /// Sensitivity is set on the Outlook item before any API call, so it is changed even when
        /// the method later returns null. If the reserve removal fails, tracking is saved from the
        /// local data and a SetToRegularAppointment entry is queued with isPrivate false.
        /// </summary>
        public AppointmentRecurrentDto SetToUnPrivateAppointment(AppointmentSingleDto osAppt, AppointmentItem olkAppt)
        {
            olkAppt.Sensitivity = OlSensitivity.olNormal;
            var result = Api.Services.Reserves.Remove(osAppt.Id);

            if (result.ResponseObject)
            {
                var result2 = Api.Services.Appointments.Add(osAppt.ToAppointmentRecurrentDto());
                // Returning here skips the Outlook update and leaves the private-appointment row
                // in place.
                if (result2.ResponseObject == null) return null;
                _context.Appointments.AddUpdateAppointmetToDb(result2.ResponseObject, olkAppt,
                    TrackAppointmentTypes.Appointment);
            }
            else
            {
                //THIS CHANGE IS SAVED IN OUTLOOK, SO RESPONSE CAN BE TRACKED
                _context.Appointments.AddUpdateAppointmetToDb(osAppt.ToAppointmentRecurrentDto(), olkAppt,
                    TrackAppointmentTypes.Appointment);

                var res = result.ToObjectResponseHandlerDto();
                _unSyncContext.UnSyncAppointments.Add(olkAppt, osAppt.ToAppointmentRecurrentDto(),
                    ActionTypes.SetToRegularAppointment, TrackAppointmentTypes.Reserve, res, false);
            }

            // The Outlook update carries the sensitivity change made above; the private row is
            // then deleted by EntryID on both the success and queued paths.
            Outlook.Services.Appointments.Update(olkAppt, osAppt);
            PrivateAppointments.Remove(olkAppt.EntryID);
            // The result is built from the input, so its Id is osAppt's, not the id of the newly
            // added API appointment.
            return osAppt.ToAppointmentRecurrentDto();
        }

        /// <summary>
        /// Syncs in one of two directions: with updateOlkAppt the unsynced data is written to
        /// Outlook and then to the API; otherwise Outlook's times are copied into the record and
        /// the Outlook item is sent to the API under the tracked API id.
        /// </summary>
        public ResponseHandlerDto<UnSyncAppts> UpdatePrivateAppointent(UnSyncAppts unSyncAppt, AppointmentItem olkAppt,
            bool updateOlkAppt = false)
        {
            try
            {
                // Defaults to 0 when no tracked row exists; only the Outlook-to-API branch uses
                // it.
                var apId = TrackedAppointments.GetAppts(olkAppt.EntryID).Select(a => a.ApiId).FirstOrDefault();

                // Equal dates mean nothing to sync, so no store is written and a truthy response
                // is returned.
                if (olkAppt.AreDatesEquals(unSyncAppt.ToAppointmentRecurrentDto()))
                {
                    return ResponseHandlerHelpers.ReturnTruthyEmptyResponse<UnSyncAppts, UnSyncAppts>();
                }
                if (updateOlkAppt)
                {
                    var olkResult = Outlook.Services.Appointments.Update(olkAppt, unSyncAppt.ToAppointmentSingleDto());
                    // A null Outlook result stops before the API is called.
                    if (olkResult == null)
                    {
                        return ResponseHandlerHelpers
                            .ReturnErrorResponse<UnSyncAppts>(
                                FailMessages.Outlook.ResponseFromOutlookNotReceived,
                                AppCodes.FailCodes.Outlook.ResponseFromOutlookNotReceived);
                    }

                    var guardarioResult = Api.Services.Reserves.Update(unSyncAppt.ToAppointmentRecurrentDto());
                    if (guardarioResult.ResponseObject != null)
                    {
                        // On success the pending UpdatePrivateAppoinment entry is removed, since
                        // the stores now agree; control then falls through to the final return.
                        PrivateAppointments.Update(unSyncAppt, olkAppt.EntryID);
                        _unSyncContext.Appointments.RemoveIfExist(olkAppt.EntryID,
                            ActionTypes.UpdatePrivateAppoinment);
                    }
                    else
                    {
                        var unSyncRes = _unSyncContext.UnSyncAppointments.Add(olkAppt,
                            unSyncAppt.ToAppointmentRecurrentDto(),
                            ActionTypes.UpdatePrivateAppoinment, TrackAppointmentTypes.Reserve, guardarioResult, true);

                        // The local row is updated even though the API update failed, so it
                        // matches what was written to Outlook.
                        PrivateAppointments.Update(unSyncAppt, olkAppt.EntryID);

                        return unSyncRes
                            ? ResponseHandlerHelpers.ReturnTruthyEmptyResponse<UnSyncAppts, UnSyncAppts>()
                            : ResponseHandlerHelpers.ReturnErrorResponse<UnSyncAppts>(
                                guardarioResult.ResponseMessage,
                                guardarioResult.ResponseStatusId);
                    }
                }
                else
                {
                    // Copies Outlook's times in API string format, so the queued record below
                    // carries the times Outlook holds.
                    unSyncAppt.StartTimestamp = olkAppt.Start.ToApiDateTimeString();
                    unSyncAppt.EndTimestamp = olkAppt.End.ToApiDateTimeString();
                    var guardarioResult = Api.Services.Reserves.Update(olkAppt, apId, true);
                    if (guardarioResult.ResponseObject)
                    {
                        PrivateAppointments.Update(olkAppt);
                        _unSyncContext.Appointments.RemoveIfExist(olkAppt.EntryID,
                            ActionTypes.UpdatePrivateAppoinment);
                        return ResponseHandlerHelpers.ReturnTruthyEmptyResponse<UnSyncAppts, UnSyncAppts>();
                    }
                    // The boolean API result is converted to the object response form
                    // UnSyncAppointments.Add takes.
                    var r =
                        guardarioResult.ToObjectResponseHandlerDto();
                    var unSyncRes = _unSyncContext.UnSyncAppointments.Add(olkAppt,
                        unSyncAppt.ToAppointmentRecurrentDto(),
                        ActionTypes.UpdatePrivateAppoinment, TrackAppointmentTypes.Reserve, r, true);

                    // The local row follows Outlook whether or not the unsynced entry was stored.
                    PrivateAppointments.Update(olkAppt);

                    return unSyncRes
                        ? ResponseHandlerHelpers.ReturnTruthyEmptyResponse<UnSyncAppts, UnSyncAppts>()
                        : ResponseHandlerHelpers.ReturnErrorResponse<UnSyncAppts>(guardarioResult.ResponseMessage,
                            guardarioResult.ResponseStatusId);
                }
            }
            catch (System.Exception ex)
            {
                EventLogger.Error(FailMessages.PrivateAppointments.GeneralCouldNotModifyPrivateAppointment, ex);
                return
                    ResponseHandlerHelpers.ReturnErrorResponse<UnSyncAppts>(
                        FailMessages.PrivateAppointments.GeneralCouldNotModifyPrivateAppointment,
                        AppCodes.FailCodes.PrivateAppointments.GeneralCouldNotModifyPrivateAppointment);
            }
            // Reached only from the updateOlkAppt branch after a successful API update.
            return ResponseHandlerHelpers.ReturnTruthyEmptyResponse<UnSyncAppts, UnSyncAppts>();
        }

        /// <summary>
        /// Mirror of the Outlook-based SetToUnPrivateAppointment; always returns true, with API
        /// failures recorded as unsynced entries rather than reported.
        /// </summary>
        public bool SetToPrivateAppointment(UnSyncAppts unSyncItem, AppointmentItem olkAppt)
        {
            var item = unSyncItem.ToAppointmentRecurrentDto();

            olkAppt.Sensitivity = OlSensitivity.olPrivate;
            item.IsPrivate = true;

            // Set before the Outlook update and the insert below, so the private row is keyed by
            // this item's EntryID.
            unSyncItem.OutlookId = olkAppt.EntryID;

            //UPDATE GUARDARIO
            var result = Api.Services.Appointments.Remove(unSyncItem.Id);
            // Three outcomes: both calls succeed and tracking uses the API's reserve; removal
            // succeeds but the reserve fails, queued as NewPrivateAppointment; removal fails,
            // queued as SetToPrivateAppointment.
            if (result.ResponseObject)
            {
                var reserve = Api.Services.Reserves.Add(item, AppointmentsInternalTypeIds.RegularReserve);
                if (reserve.ResponseObject != null)
                {
                    _context.Appointments.AddUpdateAppointmetToDb(reserve.ResponseObject, olkAppt,
                        TrackAppointmentTypes.Reserve);
                }
                else
                {
                    _context.Appointments.AddUpdateAppointmetToDb(item, olkAppt, TrackAppointmentTypes.Reserve);
                    _unSyncContext.UnSyncAppointments.Add(olkAppt, item, ActionTypes.NewPrivateAppointment,
                        TrackAppointmentTypes.Reserve, reserve, true);
                }
            }
            else
            {
                _context.Appointments.AddUpdateAppointmetToDb(item, olkAppt, TrackAppointmentTypes.Reserve);
                var res = result.ToObjectResponseHandlerDto();
                _unSyncContext.UnSyncAppointments.Add(olkAppt, item, ActionTypes.SetToPrivateAppointment,
                    TrackAppointmentTypes.Reserve, res, true);
            }


            // This update writes the olPrivate sensitivity set above to Outlook.
            Outlook.Services.Appointments.Update(olkAppt, unSyncItem.ToAppointmentSingleDto());

            // A plain insert, unlike AddUpdatePrivateAppointmentToDb, so an existing row for this
            // EntryID is not updated.
            PrivateAppointments.Add(unSyncItem);
            return true;
        }

        /// <summary>
        /// Returns the first private row for the entry id, with addon services loaded by apiId from
        /// the tracked table, or null when no row exists.
        /// </summary>
        public AppointmentSingleDto GetAppt(string entryId, int apiId)
        {
            var unSync = PrivateAppointments.GetItem(entryId);

            var appt = unSync.Any()
                ? unSync.First()
                : null;

            if (appt != null)
                appt.TrackedAddonServices =
                    TrackedAddonServices.GetAddonServices(apiId).ToList();

            return unSync.Any()
                ? appt.ToAppointmentSingleDto()
                : null;
        }
    }
}
