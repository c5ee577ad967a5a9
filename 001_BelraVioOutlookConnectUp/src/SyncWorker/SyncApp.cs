/*
 * Runs a fixed sequence of data synchronization steps on a background worker, started either by a
 * repeating timer or on demand, and reports progress through SessionState. Static fields hold the
 * contexts, the timer, the cached configuration and a run flag that all entry points share.
 * InitContexts must populate the contexts before a run, because the worker dereferences them with
 * the null-forgiving operator. A run goes from RunSyncProcess to the worker body (or a disabled
 * notice) and then to the completion handler, which clears the run flag and re-arms the timer
 * after a manual start. A separate 55-minute timer renews the API token on its own worker.
 */
using System;
using System.ComponentModel;
using System.Timers;
using BelraVio.OutlookConnectUp.AppLogs;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Migrations;
using BelraVio.OutlookConnectUp.Session;
using BelraVio.OutlookConnectUp.Views;
using AppContext = BelraVio.OutlookConnectUp.Contexts.AppContext;

namespace BelraVio.OutlookConnectUp.SyncWorker {
    /// <summary>
    /// Class for sync flow with API and Outlook events
    /// </summary>
    public static class SyncApp {
        /// <summary>
        /// Repeating timer that calls InitSyncProcess on each elapse; TimerSetUp replaces it with a
        /// new instance each time it runs.
        /// </summary>
        private static Timer?       _syncTimer;
        /// <summary>
        /// Context shared by every run; InitContexts creates it once and reuses it afterwards.
        /// </summary>
        private static AppContext?  _context;
        /// <summary>
        /// Shared context whose UnSyncPool replays queued offline changes during a run.
        /// </summary>
        private static UnSyncContext? _unSyncContext;
        /// <summary>
        /// Syncing while a worker is being launched or is running; Inactive after completion or
        /// after StopTimer.
        /// </summary>
        private static SyncTimerStatus _syncTimerStatus;
        /// <summary>
        /// Set by InitSyncProcessManually so the completion handler restarts the timer with a full
        /// period; the handler clears it once it has done so.
        /// </summary>
        private static bool          _isActivatedManually;
        /// <summary>
        /// Configuration cached for the worker, which reads SyncNativeAppointments and IsFirstSync
        /// from it; TimerSetUp and manual starts refresh it.
        /// </summary>
        private static AppConfigDto? _appConfig;
        /// <summary>
        /// 0 when idle and 1 while a run is in progress; it changes only through Interlocked, so a
        /// timer tick and a manual start cannot both launch a worker.
        /// </summary>
        private static int           _isRunning;

        /// <summary>
        /// Gets ya sea que el proceso de sincronización esté activo.
        /// </summary>
        public static SyncTimerStatus SyncTimerStatus => _syncTimerStatus;

        /// <summary>
        /// Inicia el proceso de sincronización manual.
        /// </summary>
        public static void InitSyncProcessManually() {
            try {
                // A manual start makes sure the contexts exist and migrations are applied, pauses
                // the periodic timer so it cannot fire during the run, then launches the run.
                SessionState.SetSyncProcessState(SyncResources.Starting);
                InitContexts();
                // Migration failures are logged inside CheckForMigrations and do not stop the
                // manual sync.
                CheckForMigrations();
                // Stopping also marks the status Inactive; RunSyncProcess sets it back to Syncing
                // right after.
                StopTimer();
                RunSyncProcess();

                // The completion handler checks this flag and calls ResetTimer, so the next
                // periodic run is counted from the end of this run.
                _isActivatedManually = true;
                _appConfig = ConfigContext.ReadConfiguration();
            } catch (Exception ex) {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Verifica si hay migraciones pendientes.
        /// </summary>
        private static void CheckForMigrations() {
            try {
                // Errors are logged and swallowed here, so a failed migration check never aborts
                // the caller.
                var migrationRunner = new MigrationRunner();
                migrationRunner.Init();
            } catch (Exception ex) {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Inicia el proceso sincronización en segundo plano.
        /// </summary>
        private static void InitSyncProcess(object? sender, ElapsedEventArgs e) => RunSyncProcess();

        /// <summary>
        /// Ejecuta el proceso de sincronización en segundo plano.
        /// </summary>
        private static void RunSyncProcess() {
            // CompareExchange writes 1 only when the flag is 0 and returns the old value; a
            // non-zero result means another run holds the flag, so this call does nothing. For
            // example, a timer tick during an active manual run reads 1 and returns.
            if (System.Threading.Interlocked.CompareExchange(ref _isRunning, 1, 0) != 0) return;
            try {
                var bgWorker = new BackgroundWorker();
                // The status is set before the worker starts, so observers see Syncing
                // immediately.
                _syncTimerStatus = SyncTimerStatus.Syncing;
                SessionState.SetSyncStatus(SyncStatus.Syncing);
                // When the session may not run, the worker only reports Disabled, but the
                // completion handler below still runs and releases the flag.
                if (SessionState.AllowedToRun)
                    bgWorker.DoWork += InitSyncProcessAsync;
                else
                    bgWorker.DoWork += ShowDisabled;

                // On a successful launch the completion handler is what clears _isRunning, so it
                // is attached before RunWorkerAsync.
                bgWorker.RunWorkerCompleted += InitSyncProcessCompleted;
                bgWorker.WorkerSupportsCancellation = true;
                bgWorker.RunWorkerAsync();
            } catch (Exception ex) {
                // The launch failed, so no completion handler will run; the flag is released here,
                // otherwise every later run would return early at the CompareExchange.
                System.Threading.Interlocked.Exchange(ref _isRunning, 0);
                SyncFailedOrCompleted();
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Reporta que la sincronización ha sido inhabilitada
        /// </summary>
        private static void ShowDisabled(object? sender, DoWorkEventArgs e) {
            SessionState.SetSyncStatus(SyncStatus.Disabled);
        }

        /// <summary>
        /// Finaliza el proceso de sincronización en segundo plano.
        /// </summary>
        private static void InitSyncProcessCompleted(object? sender, RunWorkerCompletedEventArgs e) {
            try {
                // Runs after either worker body, including when the body caught its own exception.
                _syncTimerStatus = SyncTimerStatus.Inactive;
                SessionState.SetSyncStatus(SyncStatus.Done);

                if (_isActivatedManually) {
                    // Restarts the periodic timer that InitSyncProcessManually stopped; a
                    // timer-started run leaves the existing timer running.
                    ResetTimer();
                    _isActivatedManually = false;
                }

                // The flag is released only after the status updates and the timer reset, so a run
                // triggered in the meantime is skipped.
                System.Threading.Interlocked.Exchange(ref _isRunning, 0);

                GC.Collect();
            } catch (Exception ex) {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Inicialización del proceso de sincronización
        /// Primero sincroniza todo lo que proviene de la DB del API
        /// luego lo que proviene de los calendarios y por último sincroniza lo local guardado en DB local
        /// </summary>
        private static void InitSyncProcessAsync(object? sender, DoWorkEventArgs e) {
            // Runs on the BackgroundWorker thread. Steps run in a fixed order, and before each one
            // the time elapsed since startTime is compared with waitTime. Once five minutes have
            // passed, the remaining steps are skipped, an error notice is shown and the session
            // state is reset.
            EventLogger.Info("++++++++++++++++++++++++++++++++++++++++++++ Initializing new Synchronization ++++++++++++++++++++++++++++++++++++++++++++++++++++");

            const string syncMessage = "The sync process begins.";
            const string successSyncMessage = "Sync completed successfully.";
            const string errorSyncMessage = "The sync process does not complete successfully";
            const string errorSyncMessage1 = "BelraVio sync was not completed. Please attempt a manual sync. If the issue persists, please contact our support team.";

            NotificationMessage end;
            try {
                // The start notice is created and closed at once.
                end = new NotificationMessage(syncMessage);
                end.Close();

                var myForm = new NotificationMessage();
                // startTime is taken once, so every check measures the whole run so far. If the
                // steps up to Locations take 5 min 10 s together, the check before native
                // appointments fails and the run ends there.
                var startTime = DateTime.Now;
                var waitTime = new TimeSpan(0, 5, 0);

                if (DateTime.Now.Subtract(startTime) < waitTime) {
                    SessionState.SetSyncProcessState(SyncResources.AppointmentStatuses);
                    _context!.AppointmentStatuses.Sync();
                } else {
                    // Each timeout branch resets session state through SyncFailedOrCompleted and
                    // returns, so no later step runs.
                    end = new NotificationMessage(errorSyncMessage);
                    SyncFailedOrCompleted();
                    end.Close();
                    return;
                }

                if (DateTime.Now.Subtract(startTime) < waitTime) {
                    SessionState.SetSyncProcessState(SyncResources.Services);
                    _context!.Services.Sync();
                } else {
                    end = new NotificationMessage(errorSyncMessage);
                    SyncFailedOrCompleted();
                    end.Close();
                    return;
                }

                // The next five steps all go through _context.Customers, and each sets its own
                // progress state first.
                if (DateTime.Now.Subtract(startTime) < waitTime) {
                    SessionState.SetSyncProcessState(SyncResources.CustomerFields);
                    _context!.Customers.Sync();
                } else {
                    end = new NotificationMessage(errorSyncMessage);
                    SyncFailedOrCompleted();
                    end.Close();
                    return;
                }

                if (DateTime.Now.Subtract(startTime) < waitTime) {
                    SessionState.SetSyncProcessState(SyncResources.CustomerStatus);
                    _context!.Customers.CustomerStatusSync();
                } else {
                    end = new NotificationMessage(errorSyncMessage);
                    SyncFailedOrCompleted();
                    end.Close();
                    return;
                }

                if (DateTime.Now.Subtract(startTime) < waitTime) {
                    SessionState.SetSyncProcessState(SyncResources.CustomerTypes);
                    _context!.Customers.CustomerTypesSync();
                } else {
                    end = new NotificationMessage(errorSyncMessage);
                    SyncFailedOrCompleted();
                    end.Close();
                    return;
                }

                if (DateTime.Now.Subtract(startTime) < waitTime) {
                    SessionState.SetSyncProcessState(SyncResources.CustomerPaymentTypes);
                    _context!.Customers.CustomerPaymentsTypesSync();
                } else {
                    end = new NotificationMessage(errorSyncMessage);
                    SyncFailedOrCompleted();
                    end.Close();
                    return;
                }

                if (DateTime.Now.Subtract(startTime) < waitTime) {
                    SessionState.SetSyncProcessState(SyncResources.CustomerLeadTypes);
                    _context!.Customers.CustomerLeadTypesSync();
                } else {
                    end = new NotificationMessage(errorSyncMessage);
                    SyncFailedOrCompleted();
                    end.Close();
                    return;
                }

                if (DateTime.Now.Subtract(startTime) < waitTime) {
                    SessionState.SetSyncProcessState(SyncResources.Employees);
                    _context!.Customers.EmployeesSync();
                } else {
                    end = new NotificationMessage(errorSyncMessage);
                    SyncFailedOrCompleted();
                    end.Close();
                    return;
                }

                if (DateTime.Now.Subtract(startTime) < waitTime) {
                    SessionState.SetSyncProcessState(SyncResources.Locations);
                    _context!.Locations.Sync();
                } else {
                    end = new NotificationMessage(errorSyncMessage);
                    SyncFailedOrCompleted();
                    end.Close();
                    return;
                }

                if (DateTime.Now.Subtract(startTime) < waitTime) {
                    // This step needs the configuration read by InitSyncProcessManually or by
                    // the timer set-up.
                    if (_appConfig!.SyncNativeAppointments) {
                        SessionState.SetSyncProcessState(SyncResources.NativeAppointments);
                        // The configuration's IsFirstSync value is passed straight to the native
                        // appointment sync.
                        var currentDemo = _appConfig.IsFirstSync;
                        _context!.NativeAppointments.Sync(currentDemo);
                    }
                } else {
                    end = new NotificationMessage(errorSyncMessage);
                    SyncFailedOrCompleted();
                    end.Close();
                    return;
                }

                // Rooms and room services share one time check, so room services still run if the
                // limit passes during the rooms step.
                if (DateTime.Now.Subtract(startTime) < waitTime) {
                    SessionState.SetSyncProcessState(SyncResources.Rooms);
                    _context!.Rooms.Sync();

                    SessionState.SetSyncProcessState(SyncResources.RoomServices);
                    _context.RoomServices.Sync();
                } else {
                    end = new NotificationMessage(errorSyncMessage);
                    SyncFailedOrCompleted();
                    end.Close();
                    return;
                }

                // Unsynchronized Items
                if (DateTime.Now.Subtract(startTime) < waitTime) {
                    // Queued offline changes are replayed after the reference data above and
                    // before reserves and appointments.
                    SessionState.SetSyncProcessState(SyncResources.UnSyncItems);
                    _unSyncContext!.UnSyncPool.Sync();
                } else {
                    end = new NotificationMessage(errorSyncMessage);
                    SyncFailedOrCompleted();
                    end.Close();
                    return;
                }

                if (DateTime.Now.Subtract(startTime) < waitTime) {
                    SessionState.SetSyncProcessState(SyncResources.Reserves);
                    _context!.Reserves.Sync();
                } else {
                    end = new NotificationMessage(errorSyncMessage);
                    SyncFailedOrCompleted();
                    end.Close();
                    return;
                }

                if (DateTime.Now.Subtract(startTime) < waitTime) {
                    SessionState.SetSyncProcessState(SyncResources.Appointments);
                    // The appointment field set is synced before the appointments, and every
                    // appointment's sync status is reset afterwards.
                    _context!.Appointments.SyncAppointmentFieldSet();
                    _context.Appointments.Sync();
                    _context.Appointments.ResetAllAptSyncStatus();
                } else {
                    end = new NotificationMessage(errorSyncMessage);
                    SyncFailedOrCompleted();
                    end.Close();
                    return;
                }

                // The last step has no timeout branch: if the limit has passed, recurring
                // appointments are skipped but the run still shows the success notice.
                if (DateTime.Now.Subtract(startTime) < waitTime) {
                    SessionState.SetSyncProcessState(SyncResources.RecurringAppointments);
                    _context!.RecurringAppointments.Sync();
                }

                // End the sync process
                end = new NotificationMessage(successSyncMessage);
                // The success path resets the same session state as the timeout path.
                SyncFailedOrCompleted();
                end.Close();
            }
            catch (Exception ex) {
                // Any exception from a step ends the run here; the notice stays open for 20
                // seconds, with the worker thread blocked, before it is closed.
                end = new NotificationMessage(errorSyncMessage1);
                SyncFailedOrCompleted();

                ErrorLog.LogTheError(ex);

                System.Threading.Thread.Sleep(20000);
                end.Close();
            }
        }

        /// <summary>
        /// Termina el proceso de sincronización y oculta el ícono de sincronización
        /// </summary>
        private static void EndSyncProcess() {
            // Hide sync icon after some milliseconds
            var endSyncTimer = new Timer(1500);
            // System.Timers raises Elapsed on a pool thread; the handler stops its own timer, so
            // the state changes to NotSyncing once, about 1.5 seconds after the call.
            endSyncTimer.Elapsed += (sender, args) => {
                SessionState.SetSyncProcessState(SyncResources.NotSyncing);
                endSyncTimer.Stop();
            };

            endSyncTimer.Start();
        }

        /// <summary>
        /// Inicia y configura el timer con el que se desencadena el proceso de sincronización
        /// </summary>
        public static void StartTimer() {
            // The contexts must exist before the first tick, because the worker uses them without
            // checks.
            InitContexts();
            TimerSetUp();
        }

        /// <summary>
        /// Inicializa los contextos globales de sincronización
        /// </summary>
        private static void InitContexts() {
            try {
                // Null-coalescing keeps existing contexts, so repeated starts reuse the same
                // instances; a constructor failure is logged and leaves the field null.
                _context      = _context ?? new AppContext();
                _unSyncContext = _unSyncContext ?? new UnSyncContext();
            } catch (Exception ex) {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Configura y lanza el timer de sincronización
        /// </summary>
        private static void TimerSetUp() {
            var syncConfig = ConfigContext.ReadConfiguration();
            _appConfig = syncConfig;
            // The frequency number is multiplied by 60 and 1000 to give the Timer interval in
            // milliseconds: a value of 15 gives 900,000 ms.
            var syncTime = syncConfig.SyncFrequency.ToSyncFrecuencyNumber() * 60 * 1000;

            _syncTimer = null;
            _syncTimer = new Timer(syncTime);
            _syncTimer.Start();

            // AutoReset defaults to true, so the timer keeps starting runs every period; a tick
            // that overlaps an active run is dropped by the flag in RunSyncProcess.
            _syncTimer.Elapsed += InitSyncProcess;
        }

        /// <summary>
        /// Termina el timer de sincronización y reporta estado inactivo
        /// </summary>
        public static void StopTimer() {
            // Also works when no timer was ever created; the status is set to Inactive either way.
            if (_syncTimer != null) _syncTimer.Stop();
            _syncTimerStatus = SyncTimerStatus.Inactive;
        }

        /// <summary>
        /// Resetea el timer de sincronización
        /// </summary>
        public static void ResetTimer() {
            // Stopping and then rebuilding rereads the configuration and starts the period over.
            StopTimer();
            TimerSetUp();
        }

        /// <summary>
        /// Inicia el timer que mantiene vivo el "JWT" de autenticación del usuario con el API
        /// </summary>
        public static void StartKeepTokenAlive() {
            // 55 × 60 × 1000 = 3,300,000 ms, so renewal repeats every 55 minutes.
            var authTokenTimer = new Timer(55 * 60 * 1000);
            authTokenTimer.Elapsed += InitKeepAlive;
            authTokenTimer.Start();
        }

        /// <summary>
        /// Lanza el proceso de renovación del "KeepTokenAlive" en un background worker
        /// </summary>
        private static void InitKeepAlive(object? sender, ElapsedEventArgs e) {
            try {
                // Each tick starts a new worker; no completion handler or overlap guard is
                // attached.
                var bgWorker = new BackgroundWorker();
                bgWorker.DoWork += KeepTokenAliveAsync;
                bgWorker.RunWorkerAsync();
            } catch (Exception ex) {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Ejecuta el Web Request de renovación del "KeepTokenAlive" una única vez
        /// </summary>
        private static void KeepTokenAliveAsync(object? sender, DoWorkEventArgs e) {
            try {
                // Renewal is attempted only for an authenticated session; otherwise the tick does
                // nothing.
                if (SessionState.AuthenticationState == AuthenticationStatus.Authenticated)
                    ApiRepositories.Api.Services.Authentication.KeepTokenAlive();
            }
            catch (Exception ex) {
                ErrorLog.LogTheError(ex);
                // After a failed renewal the exception is logged and EnsureAuth is tried next; an
                // exception from EnsureAuth itself is not caught here.
                ApiRepositories.Api.Services.Authentication.EnsureAuth();
            }
        }

        /// <summary>
        /// Chequea si una vista está abierta
        /// </summary>
        private static bool CheckWindowOpen(string windowName) {
            var forms = System.Windows.Forms.Application.OpenForms;
            // i advances only past forms whose name does not match. On the first case-sensitive
            // match, the form is restored to Normal, brought to the front and true is returned, so
            // later forms with the same name are left alone.
            for (var i = 0; i < forms.Count;) {
                if (!forms[i].Name.Equals(windowName)) {
                    i++;
                    continue;
                }

                forms[i].WindowState = System.Windows.Forms.FormWindowState.Normal;
                forms[i].BringToFront();
                return true;
            }

            return false;
        }

        /// <summary>
        /// En caso de falla las variables que controlan la sincronía y la sincronización en sí misma
        /// deben regresar a su estado inicial
        /// </summary>
        public static void SyncFailedOrCompleted() {
            // Shared by the success, timeout and exception paths. It does not touch _isRunning or
            // _syncTimerStatus; the completion handler resets those.
            SessionState.SetSyncProcessState(SyncResources.Completed);
            SessionState.AllowOutlookEventsPropagation();
            SessionState.SetSyncStatus(SyncStatus.Done);
            // The NotSyncing state is applied after a delay by EndSyncProcess, so Completed is
            // visible briefly first.
            EndSyncProcess();
        }
    }
}
