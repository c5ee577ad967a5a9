/*
 * Keeps a local table of appointment and reserve changes that were not synced, keyed by Outlook
 * EntryID together with the track type (appointment or reserve). Add records a failed API call and
 * merges it with any pending row for the same key. AddItemToRemove replaces that row outright.
 * GetAllForView turns the rows into display text, and GetAppt returns the newest row for an
 * EntryID. The write methods log exceptions and return false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.DbRepositories;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Session;

namespace BelraVio.OutlookConnectUp.Controllers
{
    public class UnSyncAppointmentsController
    {
        /// <summary>
        /// Add new UnSyncItem to DB
        /// </summary>
        public bool Add<T>(Microsoft.Office.Interop.Outlook.AppointmentItem outlookAppointment, AppointmentRecurrentDto newAppointment, ActionTypes actionType, TrackAppointmentTypes trackAppointmentType,ResponseHandlerDto<T> apiResponse,bool isPrivate=false) where T:class
        {
            bool result;
            try
            {
                // Only the first service id is stored. The value is 0 when Services is null, and
                // FirstOrDefault also gives 0 for an empty list.
                var services = 0;
                var appConfigDto = SessionState.AppConfig;
                if (newAppointment.Services!=null)
                    services = newAppointment.Services.Select(x => x.id).FirstOrDefault();

                //DATABASE Service
                var unsyncItemApiToDb = new UnSyncAppts
                {
                    ClientId = newAppointment.ClientId,
                    ClientMasterId = newAppointment.ClientMasterId,
                    CustomerId = newAppointment.CustomerId,
                    EmployeeId = newAppointment.EmployeeId,
                    EndTimestamp = newAppointment.EndTimestamp,
                    NumberInGroup = newAppointment.NumberInGroup,
                    Services = services,
                    StartTimestamp = newAppointment.StartTimestamp,
                    StatusId = newAppointment.StatusId,
                    OutlookId = outlookAppointment.EntryID,
                    Subject = outlookAppointment.Subject,
                    Type = actionType,
                    IsPrivate = isPrivate,
                    CustomerNotes = newAppointment.CustomerNotes,
                    DateCreated = DateTime.Now,
                    ReserveDescription = newAppointment.Description,
                    ErrorText = apiResponse.ResponseMessage,
                    TrackAppointmentType = trackAppointmentType,
                    ErrorCode = apiResponse.ResponseStatusId
                };

                // At most one row per EntryID and track type is kept, so a second failure for the
                // same item changes the existing row instead of adding another. With no match, the
                // new row is inserted, and the result is true when Add reports more than zero
                // rows.
                var reg = Db.Tables.UnSyncItems.Exist(unsyncItemApiToDb.OutlookId, trackAppointmentType);
                if (reg == null)
                {
                    var reccordAdded = Db.Tables.UnSyncItems.Add(unsyncItemApiToDb);
                    var trackAdded = reccordAdded > 0;
                    result = trackAdded;
                    return result;
                }

                // When the pending row is a New* action, it is deleted and the incoming data is
                // re-inserted under that New* type, so a later update does not lose the pending
                // create. For example, a pending NewReserve followed by a failed UpdateReserve
                // leaves one NewReserve row holding the updated fields. Any other earlier type
                // falls through to the in-place update below.
                if (reg.Type != actionType)
                {
                    switch (reg.Type)
                    {
                        case ActionTypes.NewAppointment:
                        case ActionTypes.NewPrivateAppointment:
                        case ActionTypes.NewReserve:
                            Db.Tables.UnSyncItems.Remove(unsyncItemApiToDb.OutlookId,reg.Type);
                            unsyncItemApiToDb.Type = reg.Type;
                            var newRecordAdded = Db.Tables.UnSyncItems.Add(unsyncItemApiToDb);
                            var newTrackAdded = newRecordAdded > 0;
                            result = newTrackAdded;
                            return result;
                    }
                }

                // The row keeps its Id but takes every other field from the incoming change,
                // including the action type. For example, a pending UpdateAppointment becomes
                // DeleteAppointment.
                unsyncItemApiToDb.Id = reg.Id;
                var recordUpdated =Db.Tables.UnSyncItems.Update(unsyncItemApiToDb);
                var trackUpdated = recordUpdated;
                result = trackUpdated;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Builds the row from an already tracked appointment instead of an API response, so
        /// ErrorCode is left unset. Any existing row for the key is deleted whatever its action
        /// type, and then a fresh row is inserted. The result is true when Add reports more than
        /// zero rows.
        /// </summary>
        public bool AddItemToRemove(TrackedAppointment osAppt, ActionTypes actionType,
            TrackAppointmentTypes trackAppointmentType, string errorText = "", bool isPrivate = false)
        {
            try
            {
                var appConfigDto = SessionState.AppConfig;
                var unsyncItemApiToDb = new UnSyncAppts
                {
                    ClientId = osAppt.ClientId,
                    ClientMasterId = osAppt.ClientMasterId,
                    CustomerId = osAppt.CustomerId,
                    EmployeeId = osAppt.EmployeeId,
                    EndTimestamp = osAppt.EndTimestamp,
                    NumberInGroup = osAppt.NumberInGroup,
                    Services = osAppt.Services,
                    StartTimestamp = osAppt.StartTimestamp,
                    StatusId = osAppt.StatusId,
                    OutlookId = osAppt.OutlookId,
                    Subject = osAppt.Subject,
                    Type = actionType,
                    IsPrivate = isPrivate,
                    CustomerNotes = osAppt.CustomerNotes,
                    DateCreated = DateTime.Now,
                    ReserveDescription = osAppt.Reason,
                    ErrorText = errorText,
                    TrackAppointmentType = trackAppointmentType
                };

                var reg = Db.Tables.UnSyncItems.Exist(osAppt.OutlookId,trackAppointmentType);
                if (reg != null)
                {
                    Db.Tables.UnSyncItems.Remove(reg);
                }
                var reccordAdded = Db.Tables.UnSyncItems.Add(unsyncItemApiToDb);
                var trackAdded = reccordAdded > 0;
                return trackAdded;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        public IEnumerable<UnSyncAppts> GetAll()
        {
            var lst = Db.Tables.UnSyncItems.GetAll();
            return lst;
        }

        /// <summary>
        /// An exception partway through the loop is logged, and the items converted so far are
        /// still returned. With no rows, the result is an empty list.
        /// </summary>
        public IEnumerable<UnSyncItemDto> GetAllForView()
        {
            var result = new List<UnSyncItemDto>();
            try
            {
                var lst = GetAll().ToList();
                if (!lst.Any()) return result;
                foreach (var item in lst)
                {
                    var convertedItem = new UnSyncItemDto()
                    {
                        UnSyncItemId = item.Id,
                        Problems = item.ErrorText,
                        StartDate = item.StartTimestamp,


                    };
                    // A track type not matched here leaves AppointmentReserve and SubjectReason
                    // unset.
                    switch (item.TrackAppointmentType)
                    {
                        case TrackAppointmentTypes.Appointment:
                            convertedItem.AppointmentReserve = "Appointment";
                            convertedItem.SubjectReason = item.Subject;
                            break;
                        case TrackAppointmentTypes.Reserve:
                            // Private appointments are tracked as reserves and are only told apart
                            // by IsPrivate. They show the Outlook subject, while plain reserves
                            // show their description.
                            if (item.IsPrivate)
                            {
                                convertedItem.AppointmentReserve = "Private Appointment";
                                convertedItem.SubjectReason = item.Subject;
                            }
                            else
                            {
                                convertedItem.AppointmentReserve = "Reserve";
                                convertedItem.SubjectReason = item.ReserveDescription;
                            }
                            break;
                    }
                    
                    // Action types not listed leave ActionType unset. Delete actions are labelled
                    // with the "RemoveRecurrences" prefix.
                    switch (item.Type)
                    {
                        //Appointments
                        case ActionTypes.NewAppointment:
                            convertedItem.ActionType = "New Appointment";
                            break;
                        case ActionTypes.UpdateAppointment:
                            convertedItem.ActionType = "Update Appointment";
                            break;
                        case ActionTypes.DeleteAppointment:
                            convertedItem.ActionType = "RemoveRecurrences Appointment";
                            break;
                        //Reserves
                        case ActionTypes.NewReserve:
                            convertedItem.ActionType = "New Reserve";
                            break;
                        case ActionTypes.UpdateReserve:
                            convertedItem.ActionType = "Update Reserve";
                            break;
                        case ActionTypes.DeleteReserve:
                            convertedItem.ActionType = "RemoveRecurrences Reserve";
                            break;
                        //PrivateAppointments
                        case ActionTypes.NewPrivateAppointment:
                            convertedItem.ActionType = "New Private Appointment";
                            break;
                        case ActionTypes.UpdatePrivateAppoinment:
                            convertedItem.ActionType = "Update Private Appointment";
                            break;
                        case ActionTypes.SetToPrivateAppointment:
                            convertedItem.ActionType = "Set Appointment to Private";
                            break;
                        case ActionTypes.SetToRegularAppointment:
                            convertedItem.ActionType = "Set Appointment to Regular";
                            break;
                        case ActionTypes.DeletePrivateAppointment:
                            convertedItem.ActionType = "RemoveRecurrences Private Appointment";
                            break;
                    }
                    result.Add(convertedItem);
                }

            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
            
            return result;
        }

        public void Remove(UnSyncAppts item)
        {
            Db.Tables.UnSyncItems.Remove(item);

        }

        public AppointmentSingleDto GetAppt(string entryId)
        {
            // An EntryID can match several rows, one per track type, and the most recently created
            // row wins. The method returns null when there is no match.
            var unsyncAppt = Db.Tables.UnSyncItems.GetItem(entryId).OrderByDescending(x=>x.DateCreated).FirstOrDefault();
            return unsyncAppt == null ? null : unsyncAppt.ToAppointmentSingleDto();
        }

    }
}
