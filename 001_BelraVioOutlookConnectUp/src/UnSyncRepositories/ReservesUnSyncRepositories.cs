/*
 * Replays queued reserves against the reserves API and writes the results to the local
 * tracked-appointment store with the Reserve type. The API is called first, the local write
 * happens only when the API returns an object, and the queued entry is cleared only after the
 * local write succeeds. HandleNotExistingTimeSlot saves the error on the failing queue entry. When
 * the API reports the reserve slot missing and an UpdateReserve is queued, it turns that update
 * into a NewReserve.
 */
using System;
using System.Linq;
using AppContext = BelraVio.OutlookConnectUp.Contexts.AppContext;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using BelraVio.OutlookConnectUp.AppLogs;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using AppMessages = BelraVio.OutlookConnectUp.Infraestructure.AppMessages;
using AppCodes = BelraVio.OutlookConnectUp.Infraestructure.AppCodes;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace BelraVio.OutlookConnectUp.UnSyncRepositories
{
    public class ReservesUnSyncRepositories
    {
        private static ApiRepositories.ReservesRepository Reserves => ApiRepositories.Api.Services.Reserves;
        private static DbRepositories.TrackedAppointmentRepositoryDb TrackedAppointments => DbRepositories.Db.Tables.TrackedAppointments;
        private static DbRepositories.UnSyncItemsRepositoryDb UnSyncItems => DbRepositories.Db.Tables.UnSyncItems;
        /// <summary>
        /// _context serves local appointment reads and writes, while _unSyncContext is used only to
        /// drop a queued entry in HandleNotExistingTimeSlot.
        /// </summary>
        private readonly AppContext _context;
        private readonly UnSyncContext _unSyncContext;

        public ReservesUnSyncRepositories()
        {
            _unSyncContext = new UnSyncContext();
            _context = new AppContext();
        }

        /// <summary>
        /// Returns CouldNotSyncAppointment when the API creates nothing, and CouldNotSyncReserve
        /// after logging a caught exception. The NewReserve queue entry is cleared only when the
        /// local write reports success.
        /// </summary>
        public ResponseHandlerStructDto<bool> Add(AppointmentRecurrentDto osAppt, string outlookId)
        {
            try
            {
                var apiResponse = Reserves.Add(osAppt, AppointmentsInternalTypeIds.RegularReserve);

                if (apiResponse.ResponseObject == null)
                {
                    return ResponseHandlerHelpers.ReturnBooleanRespose(AppMessages.FailMessages.UnsyncItems.CouldNotSyncAppointment,
                        AppCodes.FailCodes.UnsyncItems.CouldNotSyncAppointment, false);
                }

                // The API Id goes onto the DTO before saving, so the local record points at the
                // new reserve.
                osAppt.Id = apiResponse.ResponseObject.Id;
   
                var dbResponse = _context.Appointments.AddUpdateAppointmetToDb(osAppt, outlookId,
                    TrackAppointmentTypes.Reserve);

                if (dbResponse.ResponseObject)
                {
                    UnSyncItems.Remove(outlookId, ActionTypes.NewReserve);
                }
                
                return ResponseHandlerHelpers.ReturnBooleanRespose(AppMessages.SucceedMessages.UnSyncAppointments.CreateAppointment, 0,
                    true);
            }
            catch (Exception e)
            {
                EventLogger.Error(AppMessages.FailMessages.UnsyncItems.CouldNotSyncReserve, e);
                return ResponseHandlerHelpers.ReturnBooleanRespose(AppMessages.FailMessages.UnsyncItems.CouldNotSyncReserve,
                    AppCodes.FailCodes.UnsyncItems.CouldNotSyncReserve, false);
            }
        }

        /// <summary>
        /// Passes the entry id and action type to UnSyncItems.Remove.
        /// </summary>
        public void RemoveIfExist(string entryId, ActionTypes updateAppointment)
        {
            UnSyncItems.Remove(entryId, updateAppointment);
        }

        /// <summary>
        /// Finds the tracked record by the Outlook EntryID to get the reserve Id. With no record,
        /// it returns a CouldNotGetLocalReserve error response and does not call the API. The API
        /// response is returned as is, and the local record is refreshed from it only when it
        /// carries an object.
        /// </summary>
        public ResponseHandlerDto<AppointmentRecurrentDto> Update(UnSyncAppts unSyncItem, Outlook.AppointmentItem olkAppt)
        {
            var localAppt = _context.Appointments.GetLocalAppt(olkAppt.EntryID);
 
            if (localAppt == null)
                return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentRecurrentDto>(
                    AppMessages.FailMessages.UnsyncItems.CouldNotGetLocalReserve,
                    AppCodes.FailCodes.UnsyncItems.CouldNotGetLocalReserve);

            var recAppt = unSyncItem.ToAppointmentRecurrentDto();
            recAppt.Id = localAppt.Id;

            var response = Reserves.Update(recAppt);

            if (response.ResponseObject != null)
            {
                _context.Appointments.AddUpdateAppointmetToDb(response.ResponseObject,
                    olkAppt, TrackAppointmentTypes.Reserve);
            }

            return response;
        }

        /// <summary>
        /// Saves the error text on the queued entry that matches the Outlook id, time range and
        /// action type, or returns false when no entry matches. It also returns false when the
        /// conversion below does not apply, and otherwise returns TransformToUnSyncType's result.
        /// </summary>
        public bool HandleNotExistingTimeSlot(string olkApptId, string startTimeStamp, string endTimeStamp,
            ActionTypes actionType, string errorText)
        {
            var unSyncedRsv = UnSyncItems.GetItem(olkApptId, startTimeStamp, endTimeStamp,
                actionType);

            if (unSyncedRsv == null)return false;
            
            unSyncedRsv.ErrorText = errorText;

            UnSyncItems.Update(unSyncedRsv);

            var unSyncedModAppt = UnSyncItems.GetItem(olkApptId, ActionTypes.UpdateReserve);

            // Two things are required before the update is rewritten as a NewReserve and the
            // annotated entry is removed from the unsync context: a queued UpdateReserve for the
            // same Outlook item, and this exact error text.
            if (unSyncedModAppt == null || !errorText.Contains("Reserve time slot not found for the given dates and times"))
                return false;
            
            var transform = UnSyncItems.TransformToUnSyncType(unSyncedModAppt, ActionTypes.NewReserve);
            _unSyncContext.UnSyncAppointments.Remove(unSyncedRsv);

            return transform;
        }

        /// <summary>
        /// Deletes the reserve with the DTO's Id and returns the API's success flag.
        /// </summary>
        public bool RemoveApiAppt(AppointmentSingleDto isRsvTracked)
        {
            var removeResponse = Reserves.Remove(isRsvTracked.Id);
            return removeResponse.ResponseObject;
        }

        /// <summary>
        /// Deletes the tracked row by its local integer id and returns the table repository's
        /// result.
        /// </summary>
        public bool RemoveTrackedAppointment(int trackedApptId)
        {
            var trackedRemoveResponse = TrackedAppointments.Remove(trackedApptId);
            return trackedRemoveResponse;
        }

        /// <summary>
        /// Passes the Outlook id to RemoveSeries and returns its result.
        /// </summary>
        public bool RemoveUnSyncSeries(string outlookId)
        {
            var response = UnSyncItems.RemoveSeries(outlookId);
            return response;
        }
    }
}
