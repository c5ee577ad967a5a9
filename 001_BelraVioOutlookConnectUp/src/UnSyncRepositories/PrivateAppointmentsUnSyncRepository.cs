/*
 * Replays changes to private appointments, which are sent to the API as reserves of the
 * RegularReserve type. Most methods look up the tracked record for the Outlook item to get the API
 * id, then call the reserves or appointments API. Only after that do they write the API's result
 * back locally with the matching tracking type. SetToPrivateAppointment and
 * SetToRegularAppointment move an item between the appointment and reserve kinds by deleting it
 * from one and creating it in the other. Remove deletes the reserve remotely and then the local
 * rows keyed by the Outlook id.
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

namespace BelraVio.OutlookConnectUp.UnSyncRepositories
{
    // ReSharper disable once InconsistentNaming
    public class PrivateAppointmentsUnSyncRepository
    {
        /// <summary>
        /// These static accessors read the shared API and table registries on each use, so only
        /// _context belongs to the instance.
        /// </summary>
        private static ApiRepositories.AppointmentsRepository Appointments => ApiRepositories.Api.Services.Appointments;
        private static ApiRepositories.ReservesRepository Reserves => ApiRepositories.Api.Services.Reserves;
        private static DbRepositories.PrivateAppointmentRepositoryDb PrivateAppointments => DbRepositories.Db.Tables.PrivateAppointments;
        private static DbRepositories.TrackedAppointmentRepositoryDb TrackedAppointments => DbRepositories.Db.Tables.TrackedAppointments;
        private static DbRepositories.UnSyncItemsRepositoryDb UnSyncItems => DbRepositories.Db.Tables.UnSyncItems;
        private readonly AppContext _context;

        public PrivateAppointmentsUnSyncRepository()
        {
            _context = new AppContext();
        }

        /// <summary>
        /// Creates the reserve remotely, flags the DTO private and stores it locally as a Reserve.
        /// The result is false only when the API returns no object or when an exception is caught
        /// and logged.
        /// </summary>
        public ResponseHandlerStructDto<bool> Add(AppointmentRecurrentDto newAppointment, string outlookId)
        {
            try
            {
                var apiResponse = Reserves.Add(newAppointment, AppointmentsInternalTypeIds.RegularReserve);

                if (apiResponse.ResponseObject == null)
                    return ResponseHandlerHelpers.ReturnBooleanRespose(AppMessages.FailMessages.UnsyncItems.CouldNotSyncReserve,
                        AppCodes.FailCodes.UnsyncItems.CouldNotSyncReserve, false);

                apiResponse.ResponseObject.IsPrivate = true;
                // IsPrivate is set on the DTO because that DTO is what gets saved locally next.
                newAppointment.IsPrivate = true;

                newAppointment.Id = apiResponse.ResponseObject.Id;

                var dbResponse = _context.Appointments.AddUpdateAppointmetToDb(newAppointment, outlookId,
                        TrackAppointmentTypes.Reserve);

                if (dbResponse.ResponseObject)
                {
                    // Once the tracked record is saved, a copy keyed by the Outlook id also goes
                    // to the private-appointments table. After that, the NewPrivateAppointment
                    // queue entry is cleared.
                    var unSyncAppt = newAppointment.ToUnSyncAppointment();
                    unSyncAppt.OutlookId = outlookId;

                    _context.PrivateAppointments.AddUpdatePrivateAppointmentToDb(unSyncAppt);

                    UnSyncItems.Remove(outlookId, ActionTypes.NewPrivateAppointment);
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
        /// Needs both the live Outlook item and a tracked record for it, and returns false if
        /// either is missing. The tracked record's ApiId becomes the queued item's Id, so the
        /// update targets the existing remote reserve.
        /// </summary>
        public bool Update(UnSyncAppts item)
        {
            var outlookItem = OutlookRespositories.Outlook.Services.Appointments.GetItem(item.OutlookId);

            if (outlookItem == null) return false;

            var trackedAppt = TrackedAppointments.GetAppts(item.OutlookId).FirstOrDefault();

            if (trackedAppt == null) return false;

            item.Id = trackedAppt.ApiId;

            var apiResponse = Reserves.Update(item.ToAppointmentRecurrentDto());

            if (apiResponse.ResponseObject == null) return false;

            // The API response is flagged private before it overwrites the local record, so the
            // item stays private locally.
            apiResponse.ResponseObject.IsPrivate = true;

            _context.Appointments.AddUpdateAppointmetToDb(apiResponse.ResponseObject, outlookItem,
                TrackAppointmentTypes.Reserve);

            return true;
        }

        /// <summary>
        /// Turns a regular appointment into a private reserve in three steps. The remote
        /// appointment is deleted, a RegularReserve is created from the queued item, and the local
        /// record is rewritten from the API result as a Reserve. The method returns false at the
        /// first step that fails. IsPrivate is set on the item before any check, so it is already
        /// set when the method returns false.
        /// </summary>
        public bool SetToPrivateAppointment(UnSyncAppts item)
        {
            item.IsPrivate = true;

            var outlookItem = OutlookRespositories.Outlook.Services.Appointments.GetItem(item.OutlookId);

            if (outlookItem == null) return false;
            
            var trackedAppt = TrackedAppointments.GetAppts(item.OutlookId).FirstOrDefault();

            if (trackedAppt == null) return false;

            var removeAppt = Appointments.Remove(trackedAppt.ApiId);

            if (!removeAppt.ResponseObject) return false;

            var apiResponse = Reserves.Add(item.ToAppointmentRecurrentDto(),
                AppointmentsInternalTypeIds.RegularReserve);

            if (apiResponse.ResponseObject == null) return false;

            apiResponse.ResponseObject.IsPrivate = true;

            _context.Appointments.AddUpdateAppointmetToDb(apiResponse.ResponseObject, outlookItem,
                TrackAppointmentTypes.Reserve);

            return true;
        }

        /// <summary>
        /// Reverse of SetToPrivateAppointment: deletes the remote reserve and creates an
        /// appointment from the tracked record rather than from queued data. The result is then
        /// stored locally as an Appointment.
        /// </summary>
        public bool SetToRegularAppointment(UnSyncAppts item)
        {
            var outlookItem = OutlookRespositories.Outlook.Services.Appointments.GetItem(item.OutlookId);
            if (outlookItem == null) return false;
            var trackedAppt = TrackedAppointments.GetAppts(item.OutlookId).FirstOrDefault();
            if (trackedAppt == null) return false;

            var removeAppt = Reserves.Remove(trackedAppt.ApiId);
            if (!removeAppt.ResponseObject) return false;

            var apiResponse = Appointments.Add(trackedAppt.ToAppointmentRecurrentDto());
            if (apiResponse.ResponseObject == null) return false;

            _context.Appointments.AddUpdateAppointmetToDb(apiResponse.ResponseObject, outlookItem,
                TrackAppointmentTypes.Appointment);
            return true;
        }

        /// <summary>
        /// Does not look up the Outlook item. Once the remote reserve is deleted, the
        /// private-appointment row, the tracked record and the queued series for the Outlook id are
        /// removed. If the remote delete fails, nothing local is touched.
        /// </summary>
        public bool Remove(UnSyncAppts item)
        {
            var trackedAppt = TrackedAppointments.GetAppts(item.OutlookId).FirstOrDefault();

            if (trackedAppt == null) return false;

            var removeAppt = Reserves.Remove(trackedAppt.ApiId);
            if (!removeAppt.ResponseObject) return false;

            PrivateAppointments.Remove(item.OutlookId);
            TrackedAppointments.Remove(item.OutlookId);
            UnSyncItems.RemoveSeries(item.OutlookId);

            return true;
        }
    }
}
