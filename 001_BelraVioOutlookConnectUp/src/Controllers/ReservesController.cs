/*
 * Keeps reserves in step across the server API, the Outlook calendar and the local tracking
 * tables. Sync reads reserves from the API page by page, filters them, and creates or edits a
 * calendar entry for each one. It then deletes tracked entries that the server no longer returns.
 * Add, Update and Remove write to the server and to Outlook in a fixed order. When the server call
 * fails without status 1, Add and the DTO-based Update queue the action in the unsync context and
 * return success instead of an error. ModifyOutlookReserve and the DTO-based Update overloads
 * block the Outlook entry id while they edit and unblock it in a finally clause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Infraestructure.AppDialogs;
using BelraVio.OutlookConnectUp.Infraestructure.AppMessages;
using BelraVio.OutlookConnectUp.OutlookRespositories;
using BelraVio.OutlookConnectUp.Session;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.AppLogs;
using Api = BelraVio.OutlookConnectUp.ApiRepositories.Api;
using Db = BelraVio.OutlookConnectUp.DbRepositories.Db;
using AppCodes = BelraVio.OutlookConnectUp.Infraestructure.AppCodes;
using AppointmentItem = Microsoft.Office.Interop.Outlook.AppointmentItem;

namespace BelraVio.OutlookConnectUp.Controllers {
	public class ReservesController {
        /// <summary>
        /// These static properties read the shared Outlook and database singletons on each access,
        /// so every controller instance works against the same stores.
        /// </summary>
        private static Outlook Services => Outlook.Services;
        private static DbRepositories.PrivateAppointmentRepositoryDb PrivateAppointments => Db.Tables.PrivateAppointments;
        private static DbRepositories.TrackedAppointmentRepositoryDb TrackedAppointments => Db.Tables.TrackedAppointments;
        private static DbRepositories.TrackedLocationsRepository TrackedLocations => Db.Tables.TrackedLocations;

		/// <summary>
		/// Each controller creates its own contexts. The unsync context holds actions that reached
		/// Outlook but not the server, so they can be replayed later.
		/// </summary>
		private readonly Contexts.AppContext _context;
        private readonly UnSyncContext _unSyncContext;

		public ReservesController() {
            _unSyncContext = new UnSyncContext();
            _context = new Contexts.AppContext();
        }

        public void Sync() {
			try {
                // The state is set to Online before the first request. Any exception that escapes
                // the loop flips it to Offline, and then neither AddRange nor UnTrackReserves
                // runs.
                SessionState.SetReservesState(SyncResourcesStates.Online);
				var results = new List<AppointmentRecurrentDto>();
                // skip is a page index, not an item offset. It grows by 1 per request.
                var skip = 0;
				int currentTake;
				do {
					var appointment = Api.Services.Reserves.GetAll(true, skip);
					if (appointment == null) throw new Exception(appointment.Item2);
					var filterReserves = FilterReserves(appointment.Item1);
					results.AddRange(filterReserves);
					// The count is taken from the unfiltered page, so filtering never ends paging
					// early. Example: pages of 100, 100 and 37 items make three calls with skip 0,
					// 1 and 2. If the last full page holds exactly 100 items, one more call
					// returns 0 items and stops the loop.
					currentTake = appointment.Item1.Count();
					skip++;
				} while (!(currentTake < 100));
				// AddRange runs before UnTrackReserves, so a reserve the server still returns is
				// recreated or updated before missing ones are removed.
				AddRange(results.ToList());
                UnTrackReserves(results.ToList());
			}
			catch (Exception e) {
                SessionState.SetReservesState(SyncResourcesStates.Offline);
				ErrorLog.LogTheError(e);
			}
		}

		/// <summary>
		/// Reserves whose description contains the reference text, and occurrences of recurring
		/// reserves (which the recurring reserves sync keeps in their Outlook series), are left
		/// out of the sync. They are neither added to the calendar nor counted as present on the
		/// server.
		/// </summary>
		private List<AppointmentRecurrentDto> FilterReserves(IEnumerable<AppointmentRecurrentDto> reserves) {
			return reserves.Where(x => { return !x.IsRecurring && !x.Description.Contains(AppEnviroment.OutlookReferenceText); }).ToList();
		}
		
		public void AddRange(IEnumerable<AppointmentRecurrentDto> appointments) {

			// An input that is already a list is reused. Any other sequence is materialized once.
			var enumerable = appointments as IList<AppointmentRecurrentDto> ?? appointments.ToList();
			
			foreach (var apptItem in enumerable) {
				// Each reserve has its own try block, so one failing item is logged and the rest
				// still sync.
				try {
					var apptLocalStatus = Services.Appointments.AppointmentExist(apptItem);
					switch (apptLocalStatus) {
						case ApptLocalStatus.NotExist:
							var appointmentItem = Services.Reserves.Add(apptItem);
							// Tracking is written only when Outlook returned the created item. A
							// null result leaves no tracking row, so AppointmentExist can report
							// it as missing again on the next sync.
							if (appointmentItem != null) {
								_context.Appointments.AddUpdateAppointmetToDb(apptItem, appointmentItem, TrackAppointmentTypes.Reserve);
							}
							break;
						// An existing entry is still passed to Services.Reserves.Update. A status
						// with no case here does nothing.
						case ApptLocalStatus.Exist:
							Services.Reserves.Update(apptItem);
							EventLogger.Info("Reserve Already Added");
							break;
						case ApptLocalStatus.Modified:
							// The stored times and subject are rewritten through the tracked
							// Outlook item first. Services.Reserves.Update then runs on the DTO.
							ModifyOutlookReserve(apptItem);
							Services.Reserves.Update(apptItem);
							break;
					}
				} catch (Exception e) {
					ErrorLog.LogTheError(e);
				}
			}
		}

		public ResponseHandlerDto<AppointmentRecurrentDto> Add(AppointmentRecurrentDto osAppt, string olkApptId = "") {
			try {
				// The Outlook item is created before the server is called. Every failure path
				// below removes or queues that item, so the calendar and the server do not drift
				// apart silently.
				var apptItem = Services.Reserves.Add(osAppt);
				if (apptItem == null) {
					return ResponseHandlerHelpers.ReturnErrorForOutlookResponseNotReceived<AppointmentRecurrentDto>();
				}
				try {
					var saveResult = Api.Services.Reserves.Add(osAppt, AppointmentsInternalTypeIds.RegularReserve);
					if (saveResult.ResponseObject != null) {
						// The server-assigned id is copied into the DTO before tracking, so the
						// tracking row stores the API id that later lookups and UnTrackReserves
						// match on.
						osAppt.Id = saveResult.ResponseObject.Id;
						_context.Appointments.AddUpdateAppointmetToDb(osAppt, apptItem, TrackAppointmentTypes.Reserve);
					} else {
						// Status 1 is treated as a hard rejection: the new calendar entry is
						// deleted and an error is returned. Any other failure keeps the entry and
						// queues a NewReserve action.
						if (saveResult.ResponseStatusId == 1) {
							Services.Reserves.Remove(apptItem);
							return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentRecurrentDto>(saveResult.ResponseMessage,
								ResponseStatuses.GeneralErrorCreatingReserve.ToInt32());
						}
						return _unSyncContext.UnSyncAppointments.Add(apptItem, osAppt, ActionTypes.NewReserve, TrackAppointmentTypes.Reserve, saveResult)
							? ResponseHandlerHelpers.ReturnTruthyEmptyResponse<AppointmentRecurrentDto, AppointmentRecurrentDto>()
							: ResponseHandlerHelpers.ReturnErrorResponse<AppointmentRecurrentDto>(saveResult.ResponseMessage, saveResult.ResponseStatusId);
					}
					return saveResult;
				} catch (Exception w) {
					ErrorLog.LogTheError(w);
					// An exception during the server step also deletes the Outlook entry that was
					// just created.
					Services.Reserves.Remove(apptItem);
					return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentRecurrentDto>(FailMessages.Reserves.CouldNotCreateReserve, ResponseStatuses.GeneralErrorCreatingReserve.ToInt32());
				} finally {
					// This runs on every exit from the inner block, including the early returns,
					// so the Outlook item is always released.
					apptItem.ShutDownAllInstances();
				}
			} catch (Exception e) {
				ErrorLog.LogTheError(e);
				return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentRecurrentDto>(FailMessages.Reserves.CouldNotCreateReserve, ResponseStatuses.GeneralErrorCreatingReserve.ToInt32());
			}
		}

		public void ModifyOutlookReserve(AppointmentRecurrentDto apItem) {
			// The tracking row is looked up by API id. A row marked private is edited through its
			// Outlook entry, and only the times change.
			var dbAppt = Db.Tables.TrackedAppointments.GetAppts(apItem.Id).FirstOrDefault();
			
			if (dbAppt != null && dbAppt.IsPrivate) {
				var privateAppointment = Services.Appointments.GetItem(dbAppt.OutlookId);
				if (privateAppointment == null) return;
				var blocked = privateAppointment.EntryID;
				try {
					blocked.Block();
					privateAppointment.Start = Convert.ToDateTime(apItem.StartTimestamp);
					privateAppointment.End = Convert.ToDateTime(apItem.EndTimestamp);
					privateAppointment.Save();
					// The DTO is flagged private before tracking, so the refreshed row keeps its
					// private status.
					apItem.IsPrivate = true;
					_context.Appointments.AddUpdateAppointmetToDb(apItem, privateAppointment, TrackAppointmentTypes.Reserve);
					PrivateAppointments.Update(privateAppointment);
				} catch (Exception e) {
					ErrorLog.LogTheError(e);
				} finally {
					// Unblocking and releasing happen even when the save throws.
					blocked.UnBlock();
					privateAppointment.ShutDownAllInstances();
				}
			} else {
				// First throws when no tracking row matches the API id. Called from AddRange, that
				// exception is logged for this item only.
				var olkApptId = Db.Tables.TrackedAppointments.GetAppts(apItem.Id).Select(a => a.OutlookId).First();
				var updatedAppointment = Services.Appointments.GetItem(olkApptId);
				if (updatedAppointment != null) {
					var blocked = updatedAppointment.EntryID;
					try {
						blocked.Block();
						updatedAppointment.Start = Convert.ToDateTime(apItem.StartTimestamp);
						updatedAppointment.End = Convert.ToDateTime(apItem.EndTimestamp);
						// An empty description falls back to the reserve prefix, so the entry
						// never has a blank subject.
						updatedAppointment.Subject = apItem.Description == "" ? Dialogs.Reserves.ReservePrefix : apItem.Description;
						updatedAppointment.Save();
						_context.Appointments.AddUpdateAppointmetToDb(apItem, updatedAppointment, TrackAppointmentTypes.Reserve);
					} catch (Exception e) {
						ErrorLog.LogTheError(e);
					} finally {
						blocked.UnBlock();
						updatedAppointment.ShutDownAllInstances();
					}
				} else {
					// If the tracked entry no longer exists in the calendar, it is recreated
					// in the calendar instead of being edited.
					var recreatedItem = Services.Reserves.Add(apItem);
					if (recreatedItem != null) {
						_context.Appointments.AddUpdateAppointmetToDb(apItem, recreatedItem, TrackAppointmentTypes.Reserve);
						recreatedItem.ShutDownAllInstances();
					}
				}
			}
		}
		
		/// <summary>
		/// Removes local reserves that the server no longer returns. It works only on the API ids
		/// of the given list.
		/// </summary>
		public void UnTrackReserves(IEnumerable<AppointmentRecurrentDto> items) {
			try {
                var localAppointments = Db.Tables.TrackedAppointments.GetAll(TrackAppointmentTypes.Reserve).ToList();
				var dateRange = SessionState.GetDateTimeRangeToSync();
                // Only rows starting on or before the end of the sync range count, and rows with a
                // sync in progress are skipped. Rows beyond the range are never removed here.
                var localResults = localAppointments.Where(a => a.StartTimestamp.ToDateTime() <= dateRange.Item2.ToDateTime() && !a.SyncIsInProgress).Select(a => a.ApiId).ToArray();
                var apiResults = items.Select(i => i.Id).ToArray();
			    // Example: local ids {5,7,9} and API ids {7} remove 5 and 9. If the API list is
			    // empty, every eligible local row is removed. If there are no eligible local rows,
			    // nothing happens.
			    if (localResults.Any() && apiResults.Any()) {
			        var toRemove = localResults.Where(a => !apiResults.Contains(a)).ToList();
			        if (!toRemove.Any()) return;
			        foreach (var u in toRemove) {
			            RemoveReserveFromCalendar(localAppointments, u);
			        }

			    }
                else if (!apiResults.Any()) { foreach (var u in localResults) {
		                    RemoveReserveFromCalendar(localAppointments, u);
		                }
		        }
            }
			catch (Exception e) {
				ErrorLog.LogTheError(e);
			}
		}

	    /// <summary>
	    /// The calendar entry is deleted by API id. Its row is then found in the full tracked list,
	    /// and private and tracking rows are removed. An exception stops the later steps for this
	    /// id only.
	    /// </summary>
	    private static void RemoveReserveFromCalendar(IEnumerable<TrackedAppointment> localAppointments, int u) {
	        try {
	            Services.Appointments.Delete(u);
	            var toDelete = localAppointments.First(x => x.ApiId == u);
	            // Private rows are keyed by Outlook id, while tracking rows are removed by API id.
	            if (toDelete.IsPrivate) PrivateAppointments.Remove(toDelete.OutlookId);
	            TrackedAppointments.Remove(u);
	        } catch (Exception e) {
	            ErrorLog.LogTheError(e);
	        }
	    }

	    public bool Remove(string olkApptId) {
			try {
				// The tracking row is looked up by Outlook entry id. If none exists, false is
				// returned and the finally clause still unblocks the id.
				var localAppointment = Db.Tables.TrackedAppointments.GetAppts(olkApptId).FirstOrDefault();
				if (localAppointment == null) return false;
				var isPrivate = localAppointment.IsPrivate;
				var result = Api.Services.Reserves.Remove(localAppointment.ApiId);
				if (result.ResponseObject) {
					_unSyncContext.Reserves.RemoveUnSyncSeries(localAppointment.OutlookId);
					if (localAppointment.IsPrivate) PrivateAppointments.Remove(olkApptId);
                    // True is returned only when the server delete succeeded and the tracking row
                    // was removed.
                    return result.ResponseObject && TrackedAppointments.Remove(olkApptId);
				} else {
					// When the server delete fails, the deletion is queued as a
					// private-appointment or reserve delete, and the result reports whether
					// queueing worked.
					var createdAsUnSyncItem = _unSyncContext.UnSyncAppointments.AddItemToRemove(localAppointment,
						isPrivate ? ActionTypes.DeletePrivateAppointment : ActionTypes.DeleteReserve,
						TrackAppointmentTypes.Reserve, result.ResponseMessage, isPrivate);
					return createdAsUnSyncItem;
				}
				
			} catch (Exception e) {
				ErrorLog.LogTheError(e);
			}
			finally {
				// The id is unblocked on every exit, including after an exception.
				olkApptId.UnBlock();
			}
			return false;
		}

		/// <summary>
		/// Unlike the overload taking an Outlook id, this one clears pending series from the
		/// Appointments unsync store, leaves private rows alone and always queues a DeleteReserve
		/// action.
		/// </summary>
		public bool Remove(TrackedAppointment dbAppt) {
			try {
				var result = Api.Services.Reserves.Remove(dbAppt.ApiId);
				if (result.ResponseObject) {
					_unSyncContext.Appointments.RemoveUnSyncSeries(dbAppt.OutlookId);
					return result.ResponseObject && TrackedAppointments.Remove(dbAppt.OutlookId);
				}
				var createdAsUnSyncItem = _unSyncContext.UnSyncAppointments.AddItemToRemove(dbAppt, ActionTypes.DeleteReserve, TrackAppointmentTypes.Reserve, result.ResponseMessage);
				return createdAsUnSyncItem;
			} catch (Exception e) {
				ErrorLog.LogTheError(e);
			}
			finally {
				dbAppt.OutlookId.UnBlock();
			}
			return false;
		}

		/// <summary>
		/// The server is updated first and Outlook second. Returning early when the Outlook item
		/// cannot be fetched skips the block, so nothing needs unblocking on that path.
		/// </summary>
		public ResponseHandlerDto<AppointmentRecurrentDto> Update(AppointmentRecurrentDto osAppt, MockAppointmentItem olkAppt) {
			try {
				var blockedEntryId = olkAppt.EntryId;
				var apptItem = Services.Appointments.GetItem(olkAppt.EntryId);
				if (apptItem == null) {
					return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentRecurrentDto>(FailMessages.Outlook.CouldNotGetAppointmentFromOutlook, AppCodes.FailCodes.Outlook.CouldNotGetAppointmentFromOutlook);
				}
				try {
					blockedEntryId.Block();
					var partialResult = Api.Services.Reserves.Update(osAppt);
					if (partialResult.ResponseObject != null) {
						var ap = Services.Reserves.Update(osAppt, apptItem);
						if (ap == null) {
							return ResponseHandlerHelpers.ReturnErrorForOutlookResponseNotReceived<AppointmentRecurrentDto>();
						}
						_context.Appointments.AddUpdateAppointmetToDb(osAppt, ap, TrackAppointmentTypes.Reserve);
						// After a successful server update, any pending UpdateReserve action for
						// this entry is dropped, so it is not replayed later.
						_unSyncContext.Appointments.RemoveIfExist(ap.EntryID, ActionTypes.UpdateReserve);
					} else {
						// Status 1 returns an error before Outlook is touched. Other failures
						// still apply the change in Outlook and queue it.
						if (partialResult.ResponseStatusId == 1) {
							return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentRecurrentDto>(partialResult.ResponseMessage, ResponseStatuses.GeneralErrorCreatingReserve.ToInt32());
						}
						var ap = Services.Reserves.Update(osAppt, apptItem);
						if (ap == null) {
							return ResponseHandlerHelpers.ReturnErrorForOutlookResponseNotReceived<AppointmentRecurrentDto>();
						}
						// Whether a tracking row exists is checked before queueing, and the row is
						// refreshed only if it was already there.
						var trackedAppointmetExist = Db.Tables.TrackedAppointments.Exist(osAppt.Id);
						_unSyncContext.UnSyncAppointments.Add(ap, osAppt, ActionTypes.UpdateReserve, TrackAppointmentTypes.Reserve, partialResult);
						if (trackedAppointmetExist) {
							// The existing tracking row is refreshed by entry id with the
							// reserve tracking type.
							_context.Appointments.AddUpdateAppointmetToDb(osAppt, blockedEntryId, TrackAppointmentTypes.Reserve);
						}
						return ResponseHandlerHelpers.ReturnTruthyEmptyResponse<AppointmentRecurrentDto,AppointmentRecurrentDto>();
					}
					return partialResult;
				} catch (Exception e) {
					ErrorLog.LogTheError(e);
					return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentRecurrentDto>(FailMessages.Reserves.CouldNotModifyReserve, AppCodes.FailCodes.Reserves.CouldNotModifyReserve);
				} finally {
					// The Outlook item is released before the entry id is unblocked, on every exit
					// from the inner block.
					apptItem.ShutDownAllInstances();
					blockedEntryId.UnBlock();
				}
			} catch (Exception e) {
				ErrorLog.LogTheError(e);
				return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentRecurrentDto>(FailMessages.Reserves.CouldNotModifyReserve, AppCodes.FailCodes.Reserves.CouldNotModifyReserve);
			}
		}

		/// <summary>
		/// Treats the Outlook item as the source of truth, for example after it was moved in the
		/// calendar. The server update is sent only when the times differ from the tracking row.
		/// </summary>
		public void Update(TrackedAppointment dbAppt, AppointmentItem olkAppt) {
			try {
				var trackedLocation = Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(dbAppt.ClientId);
				var olkStartDate = olkAppt.Start;
				var olkEndDate = olkAppt.End;

				// The location offset, in hours, is compared with the machine's base UTC offset,
				// which ignores daylight saving. Example: a location at -5 on a machine at -3 gets
				// both times converted to the client zone. Equal offsets leave the times
				// unchanged.
				if (Convert.ToDouble(trackedLocation) != TimeZoneInfo.Local.BaseUtcOffset.TotalHours) {
					olkStartDate = TimeZoneConversion.ConvertNativeTimeZoneToClientTimeZone(Convert.ToString(olkAppt.Start), trackedLocation).ToDateTime();
					olkEndDate = TimeZoneConversion.ConvertNativeTimeZoneToClientTimeZone(Convert.ToString(olkAppt.End), trackedLocation).ToDateTime();
				} else {
					olkStartDate = olkAppt.Start;
					olkEndDate = olkAppt.End;
				}
				
				var dbStartTime = dbAppt.StartTimestamp.ToDateTime();
				var dbEndTime = dbAppt.EndTimestamp.ToDateTime();

				// The comparison is exact, so any difference in start or end triggers the
				// write-back and a server call.
				if (olkStartDate != dbStartTime || olkEndDate != dbEndTime) {
					olkAppt.Start = olkStartDate;
					olkAppt.End = olkEndDate;
					// The tracking row is changed in memory first, so the DTO sent to the server
					// carries the new times.
					dbAppt.StartTimestamp = olkStartDate.ToApiDateTimeString();
					dbAppt.EndTimestamp = olkEndDate.ToApiDateTimeString();
					var serverResult = Api.Services.Reserves.Update(dbAppt.ToAppointmentRecurrentDto());
					if (serverResult.ResponseObject != null) {
						_context.Appointments.AddUpdateAppointmetToDb(serverResult.ResponseObject, olkAppt, TrackAppointmentTypes.Reserve);
						_unSyncContext.Reserves.RemoveIfExist(olkAppt.EntryID, ActionTypes.UpdateReserve);
					} else {
						// A failed server update is queued through AddItemToRemove with the
						// UpdateReserve action.
						_unSyncContext.UnSyncAppointments.AddItemToRemove(dbAppt, ActionTypes.UpdateReserve, TrackAppointmentTypes.Reserve, serverResult.ResponseMessage);
					} 
					
				}
			} catch (Exception e) {
				ErrorLog.LogTheError(e);
			}
		}

		/// <summary>
		/// Updates one occurrence of a recurring reserve. The master entry id stays blocked from
		/// the start until the finally clause.
		/// </summary>
		public ResponseHandlerDto<AppointmentRecurrentDto> Update(AppointmentRecurrentDto updatedReserveDetail, DbModel.RaptDetail localRrsrvDetail) {
			var blockedEntryId = localRrsrvDetail.RaptMasterEntryId;
			try {
				blockedEntryId.Block();
				// Recurring appointments are read within the occurrence's stored range. The master
				// is then picked by entry id, and a missing collection or master gives the same
				// error.
				var apptItems =
					Services.Appointments.GetRecurringAppointmentsInRange(localRrsrvDetail.Start.ToDateTime(), localRrsrvDetail.End.ToDateTime());
				if (apptItems == null) {
					return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentRecurrentDto>(FailMessages.Outlook.CouldNotGetRecurrenceCollection,
						AppCodes.FailCodes.Outlook.CouldNotGetRecurrenceCollection);
				}
				var appt = apptItems.FirstOrDefault(x => x.EntryID == localRrsrvDetail.RaptMasterEntryId);
				if (appt == null) {
					return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentRecurrentDto>(FailMessages.Outlook.CouldNotGetRecurrenceCollection,
						AppCodes.FailCodes.Outlook.CouldNotGetRecurrenceCollection);
				}
				var result = Api.Services.Reserves.Update(updatedReserveDetail);
				if (result.ResponseObject != null) {
					// The Outlook occurrence is changed only after the server accepts the update.
					// A server failure returns its message and status with nothing local changed.
					var result2 = Services.RecurringReserves.UpdateOccurrence(appt, updatedReserveDetail);
					if (!result2) return ResponseHandlerHelpers.ReturnErrorForOutlookResponseNotReceived<AppointmentRecurrentDto>();
					localRrsrvDetail.Start = updatedReserveDetail.StartTimestamp;
					localRrsrvDetail.End = updatedReserveDetail.EndTimestamp;
					localRrsrvDetail.Subject = updatedReserveDetail.Description;
					// The local detail row is marked as an exception, so it no longer follows the
					// series pattern.
					localRrsrvDetail.Exception = true;
					var dbResult = Db.Tables.RaptDetail.Update(localRrsrvDetail);
					if (!dbResult) {
						return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentRecurrentDto>(FailMessages.RecurringReserves.CouldNotUpdateOccurrenceOnLocalDb,
							AppCodes.FailCodes.RecurringReserves.CouldNotUpdateOccurrenceOnLocalDb);
					}
					return result;
				}
				return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentRecurrentDto>(result.ResponseMessage, result.ResponseStatusId);
			} catch (Exception e) {
				ErrorLog.LogTheError(e);
				return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentRecurrentDto>(FailMessages.RecurringReserves.CouldNotUpdateOccurrence,
					AppCodes.FailCodes.RecurringReserves.CouldNotUpdateOccurrence);
			} finally {
				blockedEntryId.UnBlock();
			}
		}

		/// <summary>
		/// The location methods pass straight through to the tracked locations table.
		/// </summary>
		public IEnumerable<LocationsDto> GetAssignedLocations() {
			return TrackedLocations.GetAssignedLocations();
		}

		public IEnumerable<LocationsDto> GetGetAllLocationsWithTimeZones() {
			return TrackedLocations.GetAllLocationsWithTimeZones();
		}

	    /// <summary>
	    /// Any lookup failure is logged and reported as false, the same answer as "not a reserve".
	    /// </summary>
	    public bool IsReserve(string outlookId) {
	        var isReserve = false;
	        try {
	            isReserve = TrackedAppointments.IsReserve(outlookId);
	        } catch (Exception e) {
	            ErrorLog.LogTheError(e);
	        }
	        return isReserve;
	    }

        public void RollbackReserveToPreviousSlot(AppointmentItem olkAppt) {
            var apptData = new TrackedAppointment();
            // The tracking row is found by the Outlook entry id. The Outlook rollback uses that
            // row's stored data to restore the item.
            apptData = TrackedAppointments.GetItem(olkAppt.EntryID);
            Services.Reserves.RollbackReserveToPrevoiusSlot(apptData,olkAppt);
        }
    }
}
