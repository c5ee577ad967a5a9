/*
 * Replays appointment changes that were queued while they could not be sent. Each change goes to
 * the appointments API, and the API's result is then written to the local tracked-appointment
 * store. Add and Update both call the API first and write locally only once the API returns an
 * object, so the local record takes its Id from the API. Queued entries in the unsynced-items
 * table are cleared on success or get the API error text on failure, and HandleApiResponse can
 * turn a queued update into a queued creation. The API and table repositories come from shared
 * static accessors, while each instance creates its own AppContext and UnSyncContext.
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
    public class AppointmentsUnSyncRepository
    {
        /// <summary>
        /// These accessors read the shared Api.Services and Db.Tables registries on every use
        /// instead of holding a reference per instance.
        /// </summary>
        private static ApiRepositories.AppointmentsRepository Appointments => ApiRepositories.Api.Services.Appointments;
        private static DbRepositories.TrackedAppointmentRepositoryDb TrackedAppointments => DbRepositories.Db.Tables.TrackedAppointments;
        private static DbRepositories.UnSyncItemsRepositoryDb UnSyncItems => DbRepositories.Db.Tables.UnSyncItems;
        /// <summary>
        /// _context handles local appointment reads and writes, while _unSyncContext is used only
        /// in HandleApiResponse to drop a queued entry.
        /// </summary>
        private readonly AppContext _context;
        private readonly UnSyncContext _unSyncContext;

        public AppointmentsUnSyncRepository()
        {
            _context = new AppContext();
            _unSyncContext = new UnSyncContext();
        }

        /// <summary>
        /// Returns a boolean response carrying the success flag. The flag is false, with
        /// CouldNotSyncAppointment, when the API creates nothing, when the local write fails, or
        /// when an exception is caught and logged. outlookId is the key for both the local record
        /// and the queued NewAppointment entry to clear.
        /// </summary>
        public ResponseHandlerStructDto<bool> Add(AppointmentRecurrentDto newAppointment, string outlookId)
        {
            try
            {
                var apiResponse = Appointments.Add(newAppointment);

                if (apiResponse.ResponseObject == null)
                    return ResponseHandlerHelpers.ReturnBooleanRespose(AppMessages.FailMessages.UnsyncItems.CouldNotSyncAppointment,
                        AppCodes.FailCodes.UnsyncItems.CouldNotSyncAppointment, false);

                // The API-assigned Id is copied onto the DTO before the local write, so the
                // tracked record points at the new remote booking.
                newAppointment.Id = apiResponse.ResponseObject.Id;

                var dbResponse = _context.Appointments.AddUpdateAppointmetToDb(newAppointment, outlookId,
                    TrackAppointmentTypes.Appointment);
                
                if (dbResponse.ResponseObject)
                {
                    // Only the NewAppointment entry for this Outlook item is cleared, and other
                    // queued action types for it stay.
                    UnSyncItems.Remove(outlookId, ActionTypes.NewAppointment);
                }
                else
                {
                    // The remote booking is removed again so the retry does not create a second one.
                    Appointments.Remove(newAppointment.Id);
                    return ResponseHandlerHelpers.ReturnBooleanRespose(AppMessages.FailMessages.UnsyncItems.CouldNotSyncAppointment,
                        AppCodes.FailCodes.UnsyncItems.CouldNotSyncAppointment, false);
                }

                return BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse.ResponseHandlerHelpers.ReturnBooleanRespose(AppMessages.SucceedMessages.UnSyncAppointments.CreateAppointment, 0,
                    true);
            }
            catch (Exception e)
            {
                EventLogger.Error(AppMessages.FailMessages.UnsyncItems.CouldNotSyncAppointment, e);
                return BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse.ResponseHandlerHelpers.ReturnBooleanRespose(AppMessages.FailMessages.UnsyncItems.CouldNotSyncAppointment,
                    AppCodes.FailCodes.UnsyncItems.CouldNotSyncAppointment, false);
            }
        }

        /// <summary>
        /// Finds the tracked appointment by the Outlook EntryID and sends the queued change under
        /// that record's Id. It returns the API object together with the API message, and the
        /// object is null when the local lookup fails. The local copy is refreshed from what the
        /// API returned, not from the queued item.
        /// </summary>
        public Tuple<AppointmentSingleDto, string> Update(UnSyncAppts unSyncItem, Outlook.AppointmentItem olkAppt)
        {
            var localAppt = _context.Appointments.GetLocalAppt(olkAppt.EntryID);
 
            if (localAppt == null)
                return new Tuple<AppointmentSingleDto, string>(null, "Error getting local Appointment");

            var sinlgeAppt = unSyncItem.ToAppointmentSingleDto();
            // Using the Id from the local record makes the API update the booking already linked
            // to this Outlook item.
            sinlgeAppt.Id = localAppt.Id;

            var response = Appointments.Update(sinlgeAppt);

            if (response.ResponseObject != null)
            {
                _context.Appointments.AddUpdateAppointmetToDb(response.ResponseObject.ToAppointmentRecurrentDto(),
                    olkAppt, TrackAppointmentTypes.Appointment);
            }

            return Tuple.Create(response.ResponseObject, response.ResponseMessage);
        }
        
        /// <summary>
        /// Passes the Outlook id to RemoveSeries and returns its result unchanged.
        /// </summary>
        public bool RemoveUnSyncSeries(string outlookId)
        {
            var response = UnSyncItems.RemoveSeries(outlookId);
            return response;
        }

        /// <summary>
        /// Deletes the remote appointment with the DTO's Id and returns the API's success flag.
        /// </summary>
        public bool RemoveApiAppt(AppointmentSingleDto isTracked)
        {
            var removeResponse = Appointments.Remove(isTracked.Id);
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
        /// Saves errorText on the queued item that matches the Outlook id, the start and end stamps
        /// and the action type. If there is no such item, it returns without touching anything
        /// else.
        /// </summary>
        public void HandleApiResponse(string olkApptId, string startTimeStamp, string endTimeStamp,
            ActionTypes newAppointment, string errorText)
        {
            var unSyncedAppt = UnSyncItems.GetItem(olkApptId, startTimeStamp, endTimeStamp, newAppointment);

            if (unSyncedAppt == null) return;

            unSyncedAppt.ErrorText = errorText;

            UnSyncItems.Update(unSyncedAppt);

            //Handle modify does not exists on APi yet error.
            var unSyncedModAppt = UnSyncItems.GetItem(olkApptId, ActionTypes.UpdateAppointment);

            // Both conditions are needed: a queued UpdateAppointment for the same Outlook item,
            // and this exact error text. Without either one, the entry annotated above stays and
            // nothing is converted.
            if (unSyncedModAppt == null || !errorText.Contains("Appointment time slot not found for the given dates and times"))
                return;
            
            // The queued update is rewritten as a NewAppointment, and the entry that received the
            // error text is then dropped through the unsync context.
            UnSyncItems.TransformToUnSyncType(unSyncedModAppt, ActionTypes.NewAppointment);
            _unSyncContext.UnSyncAppointments.Remove(unSyncedAppt);
        }

        /// <summary>
        /// Passes the entry id and action type to UnSyncItems.Remove.
        /// </summary>
        public void RemoveIfExist(string entryId, ActionTypes updateAppointment)
        {
            UnSyncItems.Remove(entryId, updateAppointment);
        }
    }
}
