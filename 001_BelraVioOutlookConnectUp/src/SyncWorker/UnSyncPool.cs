/*
 * Replays locally queued changes, both appointments and customer actions, against the API and
 * Outlook, and prunes old queue entries. Sync builds fresh contexts, then for appointments and
 * then for actions loads the queue, processes each entry by its action type and deletes entries
 * older than seven days. An entry is removed from the queue when its operation reports success,
 * and for some update types also when its start time has already passed; failed entries stay
 * queued for the next run. The static properties give direct access to the Outlook and local
 * database repositories for lookups and for the age-based cleanup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Extensions;
using AppContext = BelraVio.OutlookConnectUp.Contexts.AppContext;

namespace BelraVio.OutlookConnectUp.SyncWorker
{
    /// <summary>
    /// Recopila toda la data no sincronizada desde la DB y la sincroniza con BelraVio API y Outlook
    /// </summary>
    public class UnSyncPool
    {
        /// <summary>
        /// These accessors resolve the shared repository on every read and hold no state of their
        /// own.
        /// </summary>
        private static OutlookRespositories.OlkAppointmentsRepository Appointments => OutlookRespositories.Outlook.Services.Appointments;
        private static DbRepositories.TrackedAppointmentRepositoryDb TrackedAppointments => DbRepositories.Db.Tables.TrackedAppointments;
        private static DbRepositories.UnSyncItemsRepositoryDb UnSyncItems => DbRepositories.Db.Tables.UnSyncItems;
        private static DbRepositories.UnSyncActionsRepository UnSyncActions => DbRepositories.Db.Tables.UnSyncActions;
        #region Properties and Private variables

        /// <summary>
        /// Snapshots loaded at the start of each pass and iterated by the matching Sync method.
        /// </summary>
        private IEnumerable<UnSyncAppts>? _unSyncedAppts;
        private IEnumerable<UnSyncedAction>? _unSyncedActions;
        /// <summary>
        /// Sync sets both contexts on every call; the methods below rely on Sync having run first.
        /// </summary>
        private AppContext? _context;
        private UnSyncContext? _unSyncContext;

        #endregion

        #region Public methods

        /// <summary>
        /// Gets all the items that have not been synchronized from different entities
        /// and stores them on private properties.
        /// </summary>
        private void GetUnSyncAppointments() {
            _unSyncedAppts = null;
            // The previous snapshot is cleared before reloading, so a failed GetAll leaves the
            // field null rather than stale.
            _unSyncedAppts = _unSyncContext!.UnSyncAppointments.GetAll();
        }

        private void GetUnSyncActions() {
            _unSyncedActions = null;
            _unSyncedActions = _unSyncContext!.UnSyncActions.GetAll();
        }

        /// <summary>
        /// Triggers the sync proccess for the unsynced items (don't confuse with offline mode)
        /// </summary>
        public void Sync() {
            // Fresh contexts are created on each call, unlike SyncApp, which reuses its contexts
            // across runs.
            _context       = new AppContext();
            _unSyncContext = new UnSyncContext();
            // Each pass loads, replays, then prunes by age; the cleanup still runs after a failed
            // replay, because the replay methods catch and log their own errors.
            GetUnSyncAppointments();
            SyncUnSyncedAppts();
            CleanUnSyncedAppts();
            
            GetUnSyncActions();
            SyncUnSyncedActions();
            CleanUnSyncedActions();
        }

        #endregion

        #region Private items

        /// <summary>
        /// Removes unSyncedAppointments from the table "UnSyncedAppts" that are older than 7 days 
        /// </summary>
        private void CleanUnSyncedAppts() {
            try {
                var unSyncApptsList = UnSyncItems.GetAll();
                
                if (!unSyncApptsList.Any()) return;

                var moment = DateTime.Now;
                // Age is measured against one captured moment: an entry created 8 days earlier
                // gives TotalDays ≈ 8 > 7 and is removed, while one exactly 7 days old gives 7 >
                // 7, which is false, so it is kept.
                var cleanUnSyncApptsItemsList = unSyncApptsList.Where(x => (moment - x.DateCreated).TotalDays > 7);
                if (!cleanUnSyncApptsItemsList.Any()) return;

                foreach (var item in cleanUnSyncApptsItemsList) {
                    UnSyncItems.Remove(item);
                }
            } catch (Exception ex) {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Removes unSyncedActions from the table "UnSyncedAction" that are older than 7 days 
        /// </summary>
        private void CleanUnSyncedActions() {
            try {
                var unSyncActionsList = UnSyncActions.GetAll();

                if (!unSyncActionsList.Any()) return;

                var moment = DateTime.Now;
                // Same seven-day rule as the appointment cleanup, applied to queued actions.
                var cleanUnSyncApptsItemsList = unSyncActionsList.Where(x => (moment - x.DateCreated).TotalDays > 7);
                if (!cleanUnSyncApptsItemsList.Any()) return;

                foreach (var item in cleanUnSyncApptsItemsList) {
                    UnSyncActions.Remove(item);
                }
            } catch (Exception ex) {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Syncrhronize the Unsync Actions
        /// </summary>
        private void SyncUnSyncedActions() {
            try {
                foreach (var unSync in _unSyncedActions!) {
                    // Only NewCustomer and UpdateCustomer actions are handled; entries of other
                    // types stay queued until the age cleanup removes them.
                    switch (unSync.ActionType) {
                    case Common.Enums.ActionTypes.NewCustomer:
                        var hasAddedCustomer = _unSyncContext!.Customers.Add(unSync);
                        // On success the queue entry is deleted and the cached customer list is
                        // reloaded; on failure the entry stays for the next run.
                        if (hasAddedCustomer) {
                            RemoveItem(unSync);
                            _context!.Customers.RefreshCustomersList();
                        }

                        break;
                    case Common.Enums.ActionTypes.UpdateCustomer:
                        var hasUpdatedCustomer = _unSyncContext!.Customers.Update(unSync);
                        if (hasUpdatedCustomer) {
                            RemoveItem(unSync);
                            _context!.Customers.RefreshCustomersList();
                        }

                        break;
                    }
                }
            } catch (Exception ex) {
                // One exception aborts the remaining actions in this pass; they are retried on the
                // next run.
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Gets the list of unsynced appointments again from Db and updates private variable
        /// </summary>
        private void RestartIterations() {
            // Reloads the queue from storage and replays it, so entries already removed are not
            // visited again.
            GetUnSyncAppointments();
            SyncUnSyncedAppts();
        }

        /// <summary>
        /// Disseminates the Unsynched Appointments and performs the sync
        /// with BelraVio and Outlook
        /// </summary>
        private void SyncUnSyncedAppts() {
            var hasBeenDeleted = false;
            try {
                foreach (var unSync in _unSyncedAppts!) {
                    // A single catch wraps the whole loop, so a failure on one entry stops the
                    // remaining entries in this pass.
                    switch (unSync.Type) {
                    case Common.Enums.ActionTypes.NewAppointment:
                        // This method never removes NewAppointment entries itself and ignores the
                        // result of Add.
                        _unSyncContext!.Appointments.Add(unSync.ToAppointmentRecurrentDto(), unSync.OutlookId);
                        break;
                    case Common.Enums.ActionTypes.UpdateAppointment:
                        var outlookAppointment = Appointments.GetItem(unSync.OutlookId);
                        if (outlookAppointment == null) break; // The appointment has been removed from the origin calendar
                        // Tracked rows for the Outlook id decide between update and add: with
                        // none, the item is sent as a new appointment instead.
                        var outlookApptIdDetails = TrackedAppointments.GetAppts(unSync.OutlookId);

                        if (outlookApptIdDetails.Any()) {
                            var updateResult = _unSyncContext!.Appointments.Update(unSync, outlookAppointment);
                            // The entry is deleted when the update returns a first tuple item, and
                            // also when its start has already passed. For example, a failed update
                            // for an appointment that started yesterday is dropped anyway.
                            if (updateResult.Item1 != null) RemoveItem(unSync);
                            if (unSync.StartTimestamp.ToDateTime() < DateTime.Now)
                                RemoveItem(unSync); // Appointment in the past and could not be synced to the api, remove
                        } else {
                            _unSyncContext!.Appointments.Add(unSync.ToAppointmentRecurrentDto(), unSync.OutlookId);
                        }

                        break;
                    case Common.Enums.ActionTypes.DeleteAppointment:
                        var appointmentDto = _context!.Appointments.GetLocalAppt(unSync.OutlookId);
                        // If the appointment no longer exists locally, only the queued series is
                        // cleared and no API call is made.
                        if (appointmentDto == null) { // The require appointment cannot be found
                            _unSyncContext!.Appointments.RemoveUnSyncSeries(unSync.OutlookId);
                            break;
                        }

                        var hasValueApiDeleted = _unSyncContext!.Appointments.RemoveApiAppt(appointmentDto);
                        // Tracked and queued rows are removed only after the API confirms the
                        // delete; otherwise everything stays for a later retry.
                        if (hasValueApiDeleted) {
                            _unSyncContext.Appointments.RemoveTrackedAppointment(appointmentDto.Id);
                            _unSyncContext.Appointments.RemoveUnSyncSeries(unSync.OutlookId);
                        }

                        break;
                    case Common.Enums.ActionTypes.NewReserve:
                        // The reserve cases follow the appointment ones, but they read success
                        // from ResponseObject, and the untracked-update branch deletes the entry
                        // after a successful add.
                        _unSyncContext!.Reserves.Add(unSync.ToAppointmentRecurrentDto(), unSync.OutlookId);
                        break;
                    case Common.Enums.ActionTypes.UpdateReserve:
                        var outlookReserve = Appointments.GetItem(unSync.OutlookId);
                        if (outlookReserve == null) break;
                        var outlookResIdDetails = TrackedAppointments.GetAppts(unSync.OutlookId);

                        if (outlookResIdDetails.Any()) {
                            var grr = _unSyncContext!.Reserves.Update(unSync, outlookReserve);
                            if (grr.ResponseObject != null) RemoveItem(unSync);
                            if (unSync.StartTimestamp.ToDateTime() < DateTime.Now)
                                RemoveItem(unSync); // Appointment in the past and could not be synced to the api, remove
                        } else {
                            var addResponse = _unSyncContext!.Reserves.Add(unSync.ToAppointmentRecurrentDto(), unSync.OutlookId);
                            if (addResponse.ResponseObject) RemoveItem(unSync);
                        }

                        break;
                    case Common.Enums.ActionTypes.DeleteReserve:
                        var reserve = _context!.Appointments.GetLocalAppt(unSync.OutlookId);
                        if (reserve == null) { // The require appointment cannot be found
                            // The missing-local branch clears the series through the Appointments
                            // context, while the confirmed-delete branch uses the Reserves
                            // context.
                            _unSyncContext!.Appointments.RemoveUnSyncSeries(unSync.OutlookId);
                            break;
                        }

                        var hasResValueApiDeleted = _unSyncContext!.Reserves.RemoveApiAppt(reserve);
                        if (hasResValueApiDeleted) {
                            _unSyncContext.Reserves.RemoveTrackedAppointment(reserve.Id);
                            _unSyncContext.Reserves.RemoveUnSyncSeries(unSync.OutlookId);
                        }

                        break;
                    case Common.Enums.ActionTypes.NewPrivateAppointment:
                        var responseAdd = _unSyncContext!.PrivateAppointments.Add(unSync.ToAppointmentRecurrentDto(), unSync.OutlookId);
                        // A private appointment add counts as a success when the response is
                        // non-null.
                        if (responseAdd != null) RemoveItem(unSync);
                        break;
                    case Common.Enums.ActionTypes.UpdatePrivateAppoinment:
                        var responseUpdate = _unSyncContext!.PrivateAppointments.Update(unSync);
                        if (responseUpdate) RemoveItem(unSync);
                        // As with the other update types, a private appointment whose start has
                        // passed is dropped even if the update failed.
                        if (unSync.StartTimestamp.ToDateTime() < DateTime.Now)
                            RemoveItem(unSync); // Appointment in the past and could not be synced to the api, remove
                        break;
                    case Common.Enums.ActionTypes.SetToPrivateAppointment:
                        var toPrivateResponse = _unSyncContext!.PrivateAppointments.SetToPrivateAppointment(unSync);
                        // Conversions between private and regular, and deletions, remove the entry
                        // only on a true result.
                        if (toPrivateResponse) RemoveItem(unSync);
                        break;
                    case Common.Enums.ActionTypes.SetToRegularAppointment:
                        var toRegularResponse = _unSyncContext!.PrivateAppointments.SetToRegularAppointment(unSync);
                        if (toRegularResponse) RemoveItem(unSync);
                        break;
                    case Common.Enums.ActionTypes.DeletePrivateAppointment:
                        var responseDelete = _unSyncContext!.PrivateAppointments.Remove(unSync);
                        if (responseDelete) RemoveItem(unSync);
                        break;
                    }

                    // Avoid iterate over a modified collection
                    if (!hasBeenDeleted) continue;
                    RestartIterations();
                    break;
                }
            } catch (Exception ex) {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Removes an item from the UnSyncedItems database table
        /// </summary>
        /// <param name="item">DB Object to delete</param>
        private void RemoveItem(UnSyncAppts item) {
            // Deletes the queued appointment row through the unsync context.
            _unSyncContext!.UnSyncAppointments.Remove(item);
        }

        private void RemoveItem(UnSyncedAction item) {
            // Action rows are removed through RemoveUnSyncAction on the actions repository.
            _unSyncContext!.UnSyncActions.RemoveUnSyncAction(item);
        }

        #endregion
    }
}
