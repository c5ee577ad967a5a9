/*
 * Keeps Outlook calendar entries and the API's native appointment records in step, using local
 * tracked tables that link each Outlook entry id (with its start and end) to an API id, plus a
 * separate master table for recurring series. Sync either pushes every qualifying Outlook item on
 * the first run or, on later runs, writes changed API records back to Outlook and the tracked rows
 * before pushing Outlook items not yet tracked. Update, Add, AddRecurring and Remove handle
 * single-item changes. Outlook items qualify when they fall between today and a configured number
 * of days ahead and their busy status is in the configured comma-separated list. Private entries
 * reach the API with a placeholder description while the tracked row keeps the real subject, and
 * the status fields and filtered list are instance state written and read within one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.DbRepositories;
using BelraVio.OutlookConnectUp.Session;
using Microsoft.Office.Interop.Outlook;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.AppLogs;
using BelraVio.OutlookConnectUp.Common.Enums;
using Exception = System.Exception;
using Api = BelraVio.OutlookConnectUp.ApiRepositories.Api;
using Db = BelraVio.OutlookConnectUp.DbRepositories.Db;
using DbNapts = BelraVio.OutlookConnectUp.DbRepositories.DbNapts;

namespace BelraVio.OutlookConnectUp.Controllers
{
    /// <summary>
    /// Each instance holds its own configuration snapshot and scratch fields, while the
    /// repositories it uses are reached through shared static holders.
    /// </summary>
    public class NativeAppointmentsController
    {
        /// <summary>
        /// These are expression-bodied properties, so every use reads the current instance from the
        /// static holder rather than one captured when the controller was built.
        /// </summary>
        private static OutlookRespositories.OlkAppointmentsRepository Appointments => OutlookRespositories.Outlook.Services.Appointments;
        private static TrackedNaptsRepository TrackedNapts => DbNapts.Tables.TrackedNapts;
        private static RecurringTrackedNaptRepository RecurringTrackedNapts => DbNapts.Tables.RecurringTrackedNapts;
        private static TrackedLocationsRepository TrackedLocations => Db.Tables.TrackedLocations;
        /// <summary>
        /// Supplies the busy-status list, the day limit and the client and employee ids stamped on
        /// every record pushed to the API; Sync also writes IsFirstSync back through it.
        /// </summary>
        private readonly AppConfigDto _appConfig;
        /// <summary>
        /// Holds the pieces of an occurrence subject split at ':' in UpdateOccurrenceNapt; only the
        /// first piece is compared.
        /// </summary>
        private string[] CanceledSub;
        /// <summary>
        /// Built and returned by GetAppointments; FilterNewNapts later removes entries from this
        /// same list object through the caller's reference.
        /// </summary>
        private List<MockAppointmentItem> NaptTempResult;
        private List<MockAppointmentItem> NaptResult;
        /// <summary>
        /// Display label for the busy status of the item being pushed, set by AddNewNapts and Add
        /// and then looked for in the configured status list.
        /// </summary>
        private string olkMockItemStatus;
        /// <summary>
        /// One slot per position in the configured status list, up to five, set by GetAppointments
        /// to Outlook status names and read by the filter lambdas it builds in the same call.
        /// </summary>
        private string string1, string2, string3, string4, string5;

        /// <summary>
        /// The configuration is read once here; every later method uses this snapshot.
        /// </summary>
        public NativeAppointmentsController()
        {
            _appConfig = ConfigContext.ReadConfiguration();
        }

        /// <summary>
        /// Entry point for a scheduled pass; firstSync chooses between a plain push of all
        /// qualifying items and the reconcile pass.
        /// </summary>
        public void Sync(bool firstSync)
        {
            if (firstSync)
            {
                RunFirstSynchronization();
                // The flag is cleared and saved once the first pass returns, even when single
                // items failed, because AddNewNapts catches and logs its own errors.
                _appConfig.IsFirstSync = false;
                ConfigContext.SaveConfiguration(_appConfig);
            }
            else
            {
                // Later passes apply API-side changes to tracked items first and then push Outlook
                // items that no tracked store knows yet.
                RunSynchronization();
            }
        }

        /// <summary>
        /// Pushes every filtered Outlook item in the window; duplicates are stopped by the
        /// existence checks inside AddNewNapts, not here.
        /// </summary>
        private void RunFirstSynchronization()
        {
            var olkNapts = GetAppointments();
            // A null list means GetAppointments logged an error; an empty one means nothing
            // qualified. Either way nothing is pushed.
            if (olkNapts == null || !olkNapts.Any()) return;
            foreach (var olkNapt in olkNapts)
            {
                AddNewNapts(olkNapt);
            }

        }

        /// <summary>
        /// Pushes one Outlook item to the API and records it locally, provided its busy status is
        /// enabled in the configuration and no tracked row already covers it.
        /// </summary>
        private void AddNewNapts(MockAppointmentItem n)
        {
            try
            {
                // Maps the Outlook status name to the display label used in the configuration
                // string.
                if (n.BusyStatus == "olFree")
                {
                    olkMockItemStatus = "Free";
                }
                else if (n.BusyStatus == "olTentative")
                {
                    olkMockItemStatus = "Tentative";
                }
                else if (n.BusyStatus == "olOutOfOffice")
                {
                    olkMockItemStatus = "Out of Office";
                }
                else if (n.BusyStatus == "olWorkingElsewhere")
                {
                    olkMockItemStatus = "Working Elsewhere";
                }
                else if (n.BusyStatus == "olBusy")
                {
                    olkMockItemStatus = "Busy";
                }

                // This local string1 is separate from the field this.string1 that GetAppointments
                // fills.
                string string1 = _appConfig.appsyncstatus.ToString().Trim();
                string[] separateStatus = string1.Trim().Split(',');
                // Matching uses Contains, so spaces left by the split do not matter. Example:
                // config "Busy, Tentative" splits into "Busy" and " Tentative"; an olTentative
                // item gets label "Tentative", " Tentative" contains it, and the item is pushed.
                var result = separateStatus.FirstOrDefault(x => x.Contains(olkMockItemStatus));

                if (result != null)
                {
                    // The item is skipped when its entry id is already tracked as an appointment,
                    // or when a tracked row has the same entry id with the same start and end
                    // rendered by DateTime.ToString().
                    if (!Db.Tables.TrackedAppointments.Exist(n.EntryId) && 
                        !DbNapts.Tables.TrackedNapts.Exist(n.EntryId, n.Start.ToString(), n.End.ToString()))
                    {
                        // The description carries the Outlook reference appended by
                        // AppendOutlookReference; GetApiNapts later keeps only API records whose
                        // description contains the reference text.
                        var nativeAppointment = new NativeAppointmentsDto
                        {
                            ClientMasterId = _appConfig.ClientMasterId,
                            EmployeeId = _appConfig.EmployeeId,
                            Description = n.Subject.AppendOutlookReference(),
                            StartTimestamp = n.Start.ToApiDateTimeString(),
                            EndTimestamp = n.End.ToApiDateTimeString(),
                            CalendarName = n.Name,
                            SyncStatus = n.BusyStatus,
                            IsPrivate = n.Sensitivity == OlSensitivity.olPrivate
                        };
                        // Masking of a private entry happens only inside this branch, which needs
                        // the range query over the item's own start and end to return a list.
                        var mockAppointments = Appointments.GetMockAppointmentsInRange(n.Start, n.End);

                        if (mockAppointments != null)
                        {
                            if (nativeAppointment != null)
                            {
                                // The entry's own sensitivity decides whether the subject is
                                // masked.
                                if (nativeAppointment.IsPrivate)
                                {
                                    nativeAppointment.Description = "Outlook: Reserved";

                                }
                            }
                        }

                        // Item1 is the created record and Item2 the error message when Item1 is
                        // null.
                        var response = Api.Services.NativeAppointments.Add(nativeAppointment,
                            AppointmentsInternalTypeIds.RegularReserve);

                        if (response.Item1 != null)
                        {
                            var napt = response.Item1;


                            // Times, calendar name and status are taken from the record the API
                            // returned, and the stored subject is its description with the Outlook
                            // reference removed.
                            var dbNapt = new TrackedNapt
                            {
                                ApiId = napt.Id,
                                OutlookId = n.EntryId,
                                StartTimeStamp = napt.StartTimestamp.ToDateTime(),
                                EndTimeStamp = napt.EndTimestamp.ToDateTime(),
                                CalendarName = napt.CalendarName,
                                SyncAppStatus = napt.SyncStatus,
                                SubjectReason = napt.Description.RemoveOutlookReference(),
                                Synced = true
                            };

                            // The API holds only the placeholder for a private entry, so the real
                            // Outlook subject is kept in the tracked row instead.
                            if (nativeAppointment.IsPrivate)
                            {
                                dbNapt.SubjectReason = n.Subject;
                            }

                            // A failed insert ends the method here, so no master row is written
                            // without its tracked row.
                            var added = TrackedNapts.Add(dbNapt);
                            if (!added) return;
                            if (!n.IsRecurring) return;
                            // For a recurring item the same row also seeds the master table once
                            // per entry id; later occurrences of that series find the master and
                            // skip this.
                            var exists = RecurringTrackedNapts.Exist(n.EntryId);
                            if (!exists) RecurringTrackedNapts.Add(dbNapt);
                        }
                        else
                        {
                            // A failed API add leaves nothing in the local tables, so the item
                            // counts as new again on the next pass.
                            EventLogger.Error(response.Item2, new Exception("Could not sync OCI with AP") );
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed so one bad item does not stop the loop that
                // called this.
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Returns Outlook items from today's midnight to the last second of the day limit ahead,
        /// keeping only those whose busy status appears in the configuration; null on error.
        /// </summary>
        private IList<MockAppointmentItem> GetAppointments()
        {
            try
            {
                // The configured limit is converted by ToLimitDayNumber and used as a number of
                // days to add to the end of today.
                var limitNumberOfDays = _appConfig.LimitNumberOfDays.ToLimitDayNumber();
                var now = DateTime.Now;
                var start = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
                // Example: a limit of 7 gives a window from 00:00:00 today to 23:59:59 seven days
                // later, so today counts in addition to the seven.
                var end = new DateTime(now.Year, now.Month, now.Day, 23, 59, 59).AddDays(limitNumberOfDays);
                var olkMockAppointments = Appointments.GetMockAppointmentsInRange(start, end);
                if (olkMockAppointments != null)
                {

                    // The comma-separated labels ("Busy", "Free", "Tentative", "Out of Office",
                    // "Working Elsewhere") are split here; their count selects one of the branches
                    // below.
                    string string1 = _appConfig.appsyncstatus.ToString().Trim();
                    string[] separateStatus = string1.Trim().Split(',');

                    // Each branch maps the trimmed labels, in position order, to Outlook status
                    // names and keeps items whose BusyStatus equals one of them. Lists of one to
                    // five labels are handled.
                    if (separateStatus.Length == 1)
                    {
                        if (separateStatus[0].ToString().Trim() == "Busy")
                        {
                            this.string1 = "olBusy";
                        }
                        else if (separateStatus[0].ToString().Trim() == "Free")
                        {
                            this.string1 = "olFree";
                        }
                        else if (separateStatus[0].ToString().Trim() == "Tentative")
                        {
                            this.string1 = "olTentative";
                        }
                        else if (separateStatus[0].ToString().Trim() == "Out of Office")
                        {
                            this.string1 = "olOutOfOffice";
                        }
                        else if (separateStatus[0].ToString().Trim() == "Working Elsewhere")
                        {
                            this.string1 = "olWorkingElsewhere";
                        }

                        // Example: config "Free" sets string1 to "olFree", so only free items are
                        // kept.
                        NaptTempResult = olkMockAppointments.Where(x => x.BusyStatus == this.string1.ToString()).ToList();
                    }

                    if (separateStatus.Length == 2)
                    {
                        if (separateStatus[0].ToString().Trim() == "Busy")
                        {
                            this.string1 = "olBusy";
                        }
                        else if (separateStatus[0].ToString().Trim() == "Free")
                        {
                            this.string1 = "olFree";
                        }
                        else if (separateStatus[0].ToString().Trim() == "Tentative")
                        {
                            this.string1 = "olTentative";
                        }
                        else if (separateStatus[0].ToString().Trim() == "Out of Office")
                        {
                            this.string1 = "olOutOfOffice";
                        }
                        else if (separateStatus[0].ToString().Trim() == "Working Elsewhere")
                        {
                            this.string1 = "olWorkingElsewhere";
                        }

                        if (separateStatus[1].ToString().Trim() == "Busy")
                        {
                            this.string2 = "olBusy";
                        }
                        else if (separateStatus[1].ToString().Trim() == "Free")
                        {
                            this.string2 = "olFree";
                        }
                        else if (separateStatus[1].ToString().Trim() == "Tentative")
                        {
                            this.string2 = "olTentative";
                        }
                        else if (separateStatus[1].ToString().Trim() == "Out of Office")
                        {
                            this.string2 = "olOutOfOffice";
                        }
                        else if (separateStatus[1].ToString().Trim() == "Working Elsewhere")
                        {
                            this.string2 = "olWorkingElsewhere";
                        }

                        // Example: "Busy, Tentative" trims to "Busy" and "Tentative", mapping to
                        // olBusy and olTentative, so items with either status are kept.
                        NaptTempResult = olkMockAppointments.Where(x => x.BusyStatus == this.string1.ToString() || x.BusyStatus == this.string2.ToString()).ToList();
                    }

                    if (separateStatus.Length == 3)
                    {
                        if (separateStatus[0].ToString().Trim() == "Busy")
                        {
                            this.string1 = "olBusy";
                        }
                        else if (separateStatus[0].ToString().Trim() == "Free")
                        {
                            this.string1 = "olFree";
                        }
                        else if (separateStatus[0].ToString().Trim() == "Tentative")
                        {
                            this.string1 = "olTentative";
                        }
                        else if (separateStatus[0].ToString().Trim() == "Out of Office")
                        {
                            this.string1 = "olOutOfOffice";
                        }
                        else if (separateStatus[0].ToString().Trim() == "Working Elsewhere")
                        {
                            this.string1 = "olWorkingElsewhere";
                        }

                        if (separateStatus[1].ToString().Trim() == "Busy")
                        {
                            this.string2 = "olBusy";
                        }
                        else if (separateStatus[1].ToString().Trim() == "Free")
                        {
                            this.string2 = "olFree";
                        }
                        else if (separateStatus[1].ToString().Trim() == "Tentative")
                        {
                            this.string2 = "olTentative";
                        }
                        else if (separateStatus[1].ToString().Trim() == "Out of Office")
                        {
                            this.string2 = "olOutOfOffice";
                        }
                        else if (separateStatus[1].ToString().Trim() == "Working Elsewhere")
                        {
                            this.string2 = "olWorkingElsewhere";
                        }

                        if (separateStatus[2].ToString().Trim() == "Busy")
                        {
                            this.string3 = "olBusy";
                        }
                        else if (separateStatus[2].ToString().Trim() == "Free")
                        {
                            this.string3 = "olFree";
                        }
                        else if (separateStatus[2].ToString().Trim() == "Tentative")
                        {
                            this.string3 = "olTentative";
                        }
                        else if (separateStatus[2].ToString().Trim() == "Out of Office")
                        {
                            this.string3 = "olOutOfOffice";
                        }
                        else if (separateStatus[2].ToString().Trim() == "Working Elsewhere")
                        {
                            this.string3 = "olWorkingElsewhere";
                        }

                        // Same mapping for three labels; an item is kept when it matches any of
                        // the three slots.
                        NaptTempResult = olkMockAppointments.Where(x => x.BusyStatus == this.string1.ToString()
                                                                   || x.BusyStatus == this.string2.ToString()
                                                                   || x.BusyStatus == this.string3.ToString()).ToList();
                    }

                    if (separateStatus.Length == 4)
                    {
                        if (separateStatus[0].ToString().Trim() == "Busy")
                        {
                            this.string1 = "olBusy";
                        }
                        else if (separateStatus[0].ToString().Trim() == "Free")
                        {
                            this.string1 = "olFree";
                        }
                        else if (separateStatus[0].ToString().Trim() == "Tentative")
                        {
                            this.string1 = "olTentative";
                        }
                        else if (separateStatus[0].ToString().Trim() == "Out of Office")
                        {
                            this.string1 = "olOutOfOffice";
                        }
                        else if (separateStatus[0].ToString().Trim() == "Working Elsewhere")
                        {
                            this.string1 = "olWorkingElsewhere";
                        }

                        if (separateStatus[1].ToString().Trim() == "Busy")
                        {
                            this.string2 = "olBusy";
                        }
                        else if (separateStatus[1].ToString().Trim() == "Free")
                        {
                            this.string2 = "olFree";
                        }
                        else if (separateStatus[1].ToString().Trim() == "Tentative")
                        {
                            this.string2 = "olTentative";
                        }
                        else if (separateStatus[1].ToString().Trim() == "Out of Office")
                        {
                            this.string2 = "olOutOfOffice";
                        }
                        else if (separateStatus[1].ToString().Trim() == "Working Elsewhere")
                        {
                            this.string2 = "olWorkingElsewhere";
                        }

                        if (separateStatus[2].ToString().Trim() == "Busy")
                        {
                            this.string3 = "olBusy";
                        }
                        else if (separateStatus[2].ToString().Trim() == "Free")
                        {
                            this.string3 = "olFree";
                        }
                        else if (separateStatus[2].ToString().Trim() == "Tentative")
                        {
                            this.string3 = "olTentative";
                        }
                        else if (separateStatus[2].ToString().Trim() == "Out of Office")
                        {
                            this.string3 = "olOutOfOffice";
                        }
                        else if (separateStatus[2].ToString().Trim() == "Working Elsewhere")
                        {
                            this.string3 = "olWorkingElsewhere";
                        }

                        if (separateStatus[3].ToString().Trim() == "Busy")
                        {
                            this.string4 = "olBusy";
                        }
                        else if (separateStatus[3].ToString().Trim() == "Free")
                        {
                            this.string4 = "olFree";
                        }
                        else if (separateStatus[3].ToString().Trim() == "Tentative")
                        {
                            this.string4 = "olTentative";
                        }
                        else if (separateStatus[3].ToString().Trim() == "Out of Office")
                        {
                            this.string4 = "olOutOfOffice";
                        }
                        else if (separateStatus[3].ToString().Trim() == "Working Elsewhere")
                        {
                            this.string4 = "olWorkingElsewhere";
                        }

                        // Same mapping for four labels, matched against slots one to four.
                        NaptTempResult = olkMockAppointments.Where(x => x.BusyStatus == this.string1.ToString()
                                                                   || x.BusyStatus == this.string2.ToString()
                                                                   || x.BusyStatus == this.string3.ToString()
                                                                   || x.BusyStatus == this.string4.ToString()).ToList();
                    }

                    if (separateStatus.Length == 5)
                    {
                        if (separateStatus[0].ToString().Trim() == "Busy")
                        {
                            this.string1 = "olBusy";
                        }
                        else if (separateStatus[0].ToString().Trim() == "Free")
                        {
                            this.string1 = "olFree";
                        }
                        else if (separateStatus[0].ToString().Trim() == "Tentative")
                        {
                            this.string1 = "olTentative";
                        }
                        else if (separateStatus[0].ToString().Trim() == "Out of Office")
                        {
                            this.string1 = "olOutOfOffice";
                        }
                        else if (separateStatus[0].ToString().Trim() == "Working Elsewhere")
                        {
                            this.string1 = "olWorkingElsewhere";
                        }

                        if (separateStatus[1].ToString().Trim() == "Busy")
                        {
                            this.string2 = "olBusy";
                        }
                        else if (separateStatus[1].ToString().Trim() == "Free")
                        {
                            this.string2 = "olFree";
                        }
                        else if (separateStatus[1].ToString().Trim() == "Tentative")
                        {
                            this.string2 = "olTentative";
                        }
                        else if (separateStatus[1].ToString().Trim() == "Out of Office")
                        {
                            this.string2 = "olOutOfOffice";
                        }
                        else if (separateStatus[1].ToString().Trim() == "Working Elsewhere")
                        {
                            this.string2 = "olWorkingElsewhere";
                        }

                        if (separateStatus[2].ToString().Trim() == "Busy")
                        {
                            this.string3 = "olBusy";
                        }
                        else if (separateStatus[2].ToString().Trim() == "Free")
                        {
                            this.string3 = "olFree";
                        }
                        else if (separateStatus[2].ToString().Trim() == "Tentative")
                        {
                            this.string3 = "olTentative";
                        }
                        else if (separateStatus[2].ToString().Trim() == "Out of Office")
                        {
                            this.string3 = "olOutOfOffice";
                        }
                        else if (separateStatus[2].ToString().Trim() == "Working Elsewhere")
                        {
                            this.string3 = "olWorkingElsewhere";
                        }

                        if (separateStatus[3].ToString().Trim() == "Busy")
                        {
                            this.string4 = "olBusy";
                        }
                        else if (separateStatus[3].ToString().Trim() == "Free")
                        {
                            this.string4 = "olFree";
                        }
                        else if (separateStatus[3].ToString().Trim() == "Tentative")
                        {
                            this.string4 = "olTentative";
                        }
                        else if (separateStatus[3].ToString().Trim() == "Out of Office")
                        {
                            this.string4 = "olOutOfOffice";
                        }
                        else if (separateStatus[3].ToString().Trim() == "Working Elsewhere")
                        {
                            this.string4 = "olWorkingElsewhere";
                        }

                        if (separateStatus[4].ToString().Trim() == "Busy")
                        {
                            this.string5 = "olBusy";
                        }
                        else if (separateStatus[4].ToString().Trim() == "Free")
                        {
                            this.string5 = "olFree";
                        }
                        else if (separateStatus[4].ToString().Trim() == "Tentative")
                        {
                            this.string5 = "olTentative";
                        }
                        else if (separateStatus[4].ToString().Trim() == "Out of Office")
                        {
                            this.string5 = "olOutOfOffice";
                        }
                        else if (separateStatus[4].ToString().Trim() == "Working Elsewhere")
                        {
                            this.string5 = "olWorkingElsewhere";
                        }

                        // All five labels configured, so the filter checks every slot.
                        NaptTempResult = olkMockAppointments.Where(x => x.BusyStatus == this.string1.ToString()
                                                                   || x.BusyStatus == this.string2.ToString()
                                                                   || x.BusyStatus == this.string3.ToString()
                                                                   || x.BusyStatus == this.string4.ToString()
                                                                   || x.BusyStatus == this.string5.ToString()).ToList();
                    }

                    // The filtered list is also held in NaptTempResult, so later removals by
                    // callers change that field's list.
                    return NaptTempResult;
                }
                // Reached only when the range query returned null, so null goes back.
                return olkMockAppointments;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                // Callers treat null as "nothing to sync" and return early.
                return null;
            }
        }

        /// <summary>
        /// Reconcile pass: reads Outlook, API and tracked rows once, then updates and adds.
        /// </summary>
        private void RunSynchronization()
        {
            try
            {
                var olkNapts = GetAppointments();
                // Without qualifying Outlook items the pass ends before the API is queried, so
                // API-side changes wait for a run that finds Outlook items.
                if (olkNapts == null || !olkNapts.Any()) return;
                //Get Reserves from Api
                var apiNapts = GetApiNapts();
                
                // Tracked native appointment rows decide whether there is anything to compare
                // against the API.
                var dbNapts = TrackedNapts.GetAll().ToList();

                if (dbNapts.Any())
                {
                    // This removes the new items from olkNapts as a side effect; olkNapts is not
                    // used again in this pass.
                    var newOlkNapts = GetNewOutlookNapts(olkNapts, dbNapts);
                    // API changes are applied before new Outlook items are pushed, so rows added
                    // in this pass are not compared against the API until the next one.
                    ApplyChanges(dbNapts, apiNapts);
                    if (newOlkNapts == null || !newOlkNapts.Any()) return;
                    AddNewNapts(newOlkNapts);
                }
                else
                {
                    // With no tracked rows, ids held by the other tracked-appointment stores still
                    // exclude Outlook items.
                    var newOlkNapts = GetNewOutlookNapts(olkNapts);
                    // Logs how many Outlook items are about to be pushed.
                    EventLogger.Info("new Outlook Napts: " + newOlkNapts.Count);
                    AddNewNapts(newOlkNapts);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Pushes each item in turn; each push logs its own failure and the loop continues.
        /// </summary>
        private void AddNewNapts(IList<MockAppointmentItem> newOlkNapts)
        {
            foreach (var olkNapt in newOlkNapts)
            {
                AddNewNapts(olkNapt);
            }
        }

        /// <summary>
        /// For each tracked row whose API record has changed, writes the API values to Outlook and
        /// then to the tracked row.
        /// </summary>
        private void ApplyChanges(List<TrackedNapt> dbNapts, IList<NativeAppointmentsDto> apiNapts)
        {
            try
            {
                foreach (var napt in dbNapts)
                {
                    // Rows whose API id is not in the filtered API list are skipped; they are
                    // neither changed nor removed here.
                    var apiNapt = apiNapts.FirstOrDefault(x => x.Id == napt.ApiId);
                    if (apiNapt == null)
                        continue;
                    
                    // HasChanged compares the tracked row with the API record.
                    var hasChanged = napt.HasChanged(apiNapt);
                    if (hasChanged)
                    {
                        // Both updates catch and log their own errors, so the tracked row is
                        // updated even when writing to Outlook failed.
                        UpdateOutlookNapt(napt, apiNapt);
                        UpdateDbNapt(napt, apiNapt);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Writes API changes to the Outlook item linked to the tracked row, choosing the
        /// occurrence or the regular path.
        /// </summary>
        private void UpdateOutlookNapt(TrackedNapt napt, NativeAppointmentsDto apiNapt)
        {
            // No Outlook item under the stored id means nothing to update.
            var outlookItem = Appointments.GetItem(napt.OutlookId);
            if (outlookItem == null) return;
            string entryID = outlookItem.EntryID;
            try
            {
                // Block is called on the entry id before writing and UnBlock in finally, so the
                // pair runs even when the update throws.
                entryID.Block();
                // For a recurring item only the occurrence at the tracked start is changed; for a
                // regular item the nested method fetches and saves the item again.
                if (outlookItem.IsRecurring)
                {
                    UpdateOccurrenceNapt(napt, apiNapt, outlookItem);
                }
                else
                {
                    UdpateRegularNapt(napt, apiNapt);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
            finally
            {
                // UnBlock also runs in UdpateRegularNapt's own finally, so the regular path calls
                // it twice.
                entryID.UnBlock();
                // Releases the Outlook object fetched at the top of this method.
                outlookItem.ShutDownAllInstances();
            }
        }

        /// <summary>
        /// Moves one occurrence of a recurring Outlook series to the API's times and subject.
        /// </summary>
        private void UpdateOccurrenceNapt(TrackedNapt napt, NativeAppointmentsDto apiNapt, AppointmentItem outlookItem)
        {
            // The pattern is fetched before the try so finally can release it on every path, early
            // returns included.
            var pattern = outlookItem.GetRecurrencePattern();
            try
            {            
                // The offset is looked up by the API record's ClientId; with no offset the
                // occurrence is left unchanged.
                var timeZoneOffSet = TrackedLocations.GetTimeZoneOffSetForTheLocation(apiNapt.ClientId);
                if (string.IsNullOrEmpty(timeZoneOffSet))
                    return;

                // The occurrence is located by the tracked start time, so that stored value must
                // equal the occurrence's start as Outlook holds it.
                var occurrenceItem = pattern.GetOccurrence(napt.StartTimeStamp);
                // A non-private occurrence takes the API description without the reference; a
                // private one keeps the real subject stored locally, since the API holds only the
                // placeholder.
                if (!napt.IsPrivate)
                {
                    occurrenceItem.Subject = apiNapt.Description.RemoveOutlookReference();
                }
                else
                {
                    occurrenceItem.Subject = napt.SubjectReason;
                }

                // API timestamps are in the client's time zone and are converted with the location
                // offset before being set on Outlook.
                occurrenceItem.Start = TimeZoneConversion.
                    ConvertClientTimeZoneNativeTimeZone(apiNapt.StartTimestamp, timeZoneOffSet).ToDateTime();
                occurrenceItem.End = TimeZoneConversion.
                    ConvertClientTimeZoneNativeTimeZone(apiNapt.EndTimestamp, timeZoneOffSet).ToDateTime();
                // Saved before its object is released.
                occurrenceItem.Save();
                occurrenceItem.ShutDownAllInstances();    
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
            finally
            {
                pattern.ShutDownAllInstances();
            }

        }

        /// <summary>
        /// Moves a non-recurring Outlook item to the API's times and, unless the API shows the
        /// placeholder, its subject.
        /// </summary>
        private void UdpateRegularNapt(TrackedNapt napt, NativeAppointmentsDto apiNapt)
        {
            // The item is fetched again by the tracked Outlook id, separate from the object the
            // caller holds.
            var outlookItem = Appointments.GetItem(napt.OutlookId);
            if (outlookItem == null) return;
            string entryID = outlookItem.EntryID;
            try
            {
                string timeZoneOffSet =
                    TrackedLocations.GetTimeZoneOffSetForTheLocation(apiNapt.ClientId);
                // With no offset for the client location, the item is left unchanged but still
                // unblocked and released in finally.
                if (string.IsNullOrEmpty(timeZoneOffSet)) return;

                outlookItem.Start = TimeZoneConversion.
                    ConvertClientTimeZoneNativeTimeZone(apiNapt.StartTimestamp, timeZoneOffSet).ToDateTime();
                outlookItem.End = TimeZoneConversion.
                    ConvertClientTimeZoneNativeTimeZone(apiNapt.EndTimestamp, timeZoneOffSet).ToDateTime();
                
                TrackedNapt napt1 = DbNapts.Tables.TrackedNapts.GetItem(entryID);
                // A description that reads "reserved" in any case after removing the reference
                // leaves the Outlook subject as it is, so a masked private entry does not
                // overwrite the real subject.
                if (apiNapt.Description.RemoveOutlookReference().ToLower() != "reserved")
                {
                    outlookItem.Subject = apiNapt.Description.RemoveOutlookReference();
                }
                // One Save writes both the times and the subject.
                outlookItem.Save();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
            finally
            {
                entryID.UnBlock();
                outlookItem.ShutDownAllInstances();
            }
        }

        /// <summary>
        /// Mirrors the Outlook update onto the tracked row so the next HasChanged comparison starts
        /// from the new values.
        /// </summary>
        private void UpdateDbNapt(TrackedNapt napt, NativeAppointmentsDto apiNapt)
        {
            try
            {
                string timeZoneOffSet =
                    TrackedLocations.GetTimeZoneOffSetForTheLocation(apiNapt.ClientId);
                // Without an offset the row keeps its old values, and the same API change will
                // show as changed again next pass.
                if (string.IsNullOrEmpty(timeZoneOffSet)) return;

                // Times are stored after conversion to the local zone, matching what was written
                // to Outlook.
                napt.StartTimeStamp = TimeZoneConversion.
                    ConvertClientTimeZoneNativeTimeZone(apiNapt.StartTimestamp, timeZoneOffSet).ToDateTime();
                napt.EndTimeStamp = TimeZoneConversion.
                    ConvertClientTimeZoneNativeTimeZone(apiNapt.EndTimestamp, timeZoneOffSet).ToDateTime();
                TrackedNapt napt1 = DbNapts.Tables.TrackedNapts.GetItem(napt.OutlookId);
                // The same "reserved" test as for Outlook keeps the real subject of a masked
                // private entry.
                if (apiNapt.Description.RemoveOutlookReference().ToLower() != "reserved")
                {
                    napt.SubjectReason = apiNapt.Description.RemoveOutlookReference();
                }
                // The row object changed above is written back as a whole.
                TrackedNapts.Update(napt);
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }

        }


        /// <summary>
        /// Collects API records page by page, drops those tracked as appointments, and keeps only
        /// records whose description carries the Outlook reference text.
        /// </summary>
        private IList<NativeAppointmentsDto> GetApiNapts()
        {
            var allReserves = new List<NativeAppointmentsDto>();
            var currentPage = 0; // Api First Page starts with '0' index for some reason
            int pageCount = 0;
            try
            {
                do
                {
                    // A null page throws to the catch, which ends the loop; pages already
                    // collected are still filtered and returned.
                    var response = Api.Services.NativeAppointments.GetAll(true, currentPage);
                    if (response.Item1 == null) throw new Exception(response.Item2);
                    var actualPageReserves = FilterApiNapts(response.Item1);
                    allReserves.AddRange(actualPageReserves);
                    // The raw page size, before filtering, decides whether another page is
                    // fetched. Example: 230 records arrive as pages of 100, 100 and 30, so three
                    // requests are made; 200 records need a third request that returns 0.
                    pageCount = response.Item1.Count();
                    currentPage = currentPage + 1;
                   
                } while (pageCount >= 100);
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }

            // Only records created from Outlook carry the reference text, so records made
            // elsewhere in the API are left out.
            var result = allReserves.Where(x => x.Description.Contains(AppEnviroment.OutlookReferenceText)).ToList();
            return result;
        }

        /// <summary>
        /// Drops records whose API id is already present in the tracked appointments table.
        /// </summary>
        private IList<NativeAppointmentsDto> FilterApiNapts(IEnumerable<NativeAppointmentsDto> reserves)
        {
            return reserves.Select(r => new
            {
                r,
                exist = Db.Tables.TrackedAppointments.Exist(r.Id)
            }).Where(a=>!a.exist).Select(a=>a.r).ToList();
        }


        /// <summary>
        /// Finds Outlook items not tracked in any store, the native appointment rows passed in
        /// included.
        /// </summary>
        private IList<MockAppointmentItem> GetNewOutlookNapts(IList<MockAppointmentItem> olkNapts, IEnumerable<TrackedNapt> dbNapts)
        {
            var response = new List<MockAppointmentItem>();
            FilterNewNapts(olkNapts, dbNapts, response);
            return response;
        }

        /// <summary>
        /// Same as the overload above, without native appointment rows to match against.
        /// </summary>
        private IList<MockAppointmentItem> GetNewOutlookNapts(IList<MockAppointmentItem> olkNapts)
        {
            var response = new List<MockAppointmentItem>();
            FilterNewNapts(olkNapts, null, response);
            return response;
        }

        /// <summary>
        /// Fills response with Outlook items whose entry id no tracked store holds, then removes
        /// them from olkNapts; errors are logged, leaving response partly filled.
        /// </summary>
        private static void FilterNewNapts(IList<MockAppointmentItem> olkNapts, IEnumerable<TrackedNapt> dbNapts, List<MockAppointmentItem> response)
        {
            try
            {
                var allNaptsIds = new List<string>();

                // Ids of tracked appointments and tracked reserves are gathered together, so an
                // item already synced as either is not pushed again as a native appointment.
                IEnumerable<TrackedAppointment> dbAppts = Db.Tables.TrackedAppointments.GetAll(TrackAppointmentTypes.Appointment);
                var dbReserves = Db.Tables.TrackedAppointments.GetAll(TrackAppointmentTypes.Reserve).ToArray();
                if (dbAppts.Any())
                    allNaptsIds.AddRange(dbAppts.Select(x => x.OutlookId).ToList());
                if (dbReserves.Any())
                    allNaptsIds.AddRange(dbReserves.Select(x => x.OutlookId).ToList());
                if (dbNapts != null)
                    allNaptsIds.AddRange(dbNapts.Select(x => x.OutlookId).ToList());


                // When no store has any ids, every Outlook item is new.
                string[] dbApptsId = allNaptsIds.Select(x => x).ToArray();
                // Matching uses the entry id only, so once any occurrence of a recurring series is
                // tracked, every occurrence sharing that id counts as known.
                response.AddRange(olkNapts.Where(x => !dbApptsId.Contains(x.EntryId)));

                // olkNapts is the caller's list and shrinks here; response is a separate list, so
                // removing while iterating it is allowed.
                foreach (var item in response)
                {
                    olkNapts.Remove(item);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }
        /// <summary>
        /// Handles a change to one Outlook item: a recurring one goes to the series or
        /// single-occurrence path, a regular one updates its tracked row and API record.
        /// </summary>
        public void Update(AppointmentItem olkAppt, string outlookId)
        {
            var mockItem = olkAppt.ToMockAppointmentItem();
            // The mock copy carries the values compared and pushed below.
            if (mockItem.IsRecurring)
            {
                // Replaces the mock's start and end with the series range before comparing with
                // the master row.
                SetRecurrenceDatesToMockItem(olkAppt, mockItem);
                // Without a master row this returns false, so the single-occurrence path is taken.
                var hasChanged = SeriesHasChanged(mockItem);
                if (hasChanged)
                {
                    // A changed series updates the master row and all tracked occurrences.
                    UpdateSeries(mockItem);
                    
                }
                else
                {
                    // An unchanged series means at most one occurrence moved or was edited.
                    UpdateOccurrenceNapt(mockItem);
                }
            }
            else
            {
                try
                {
                    // Errors from the regular update are logged here as well as inside it.
                    UpdateRegularNapt(olkAppt, outlookId);
                }
                catch (Exception ex)
                {
                    ErrorLog.LogTheError(ex);
                }
            }
        }

        /// <summary>
        /// Updates the master row and then reconciles the tracked occurrences of one series.
        /// </summary>
        private void UpdateSeries(MockAppointmentItem olkMockAppointment)
        {
            var id = olkMockAppointment.EntryId;
            // Tracked occurrences are looked up by the series entry id, which all occurrences
            // share.
            var dbOccurrencesList = TrackedNapts.GetAll(id);
            var dbMasterRecurring = RecurringTrackedNapts.GetItem(id);
            // The master row is updated first; its failure is logged and the occurrences are still
            // processed.
            UpdateDbMasterRecurringNapt(dbMasterRecurring, olkMockAppointment);
            UpdateOccurrencesRecurringNapt(olkMockAppointment, dbOccurrencesList);
        }

        /// <summary>
        /// Brings tracked occurrences of a series in line with the Outlook occurrences in the sync
        /// window, pairing them by position, removing extras and adding new ones.
        /// </summary>
        private void UpdateOccurrencesRecurringNapt(MockAppointmentItem olkMockAppointment, IList<TrackedNapt> dbOccurrencesList)
        {
            // Occurrences outside the window or with a busy status not configured are not seen
            // here.
            var allAppts = GetAppointments();
            if (allAppts == null || !allAppts.Any()) return;
            var occurrences = allAppts.Where(x => x.EntryId == olkMockAppointment.EntryId);
            IList<MockAppointmentItem> olkOccurrencesList = occurrences as IList<MockAppointmentItem> ?? occurrences.ToList();
            if (!olkOccurrencesList.Any()) return;
            var numberOfOlkOccurrences = olkOccurrencesList.Count;
            var numberOfDbOccurrences = dbOccurrencesList.Count;
            var newAppointments = new List<MockAppointmentItem>();
            try
            {
                // Rows past the last Outlook position are treated as removed. Example: 3 Outlook
                // occurrences and 5 rows gives 2 removed rows, those at positions 3 and 4.
                if (numberOfOlkOccurrences < numberOfDbOccurrences)
                {
                    var numberOrRemoved = numberOfDbOccurrences - numberOfOlkOccurrences;
                    var removedOccurrences =
                        dbOccurrencesList.Skip(numberOfOlkOccurrences).Take(numberOrRemoved).ToList();
                    foreach (var item in removedOccurrences)
                    {
                        var response = Api.Services.NativeAppointments.Remove(item.ApiId);
                        // A failed API removal keeps the row in both the table and
                        // dbOccurrencesList; the lists then differ in length and the pairing step
                        // below is skipped.
                        if (!response.Item1)
                        {
                            EventLogger.Error(response.Item2, new Exception("Error removing ApiItem"));
                            continue;
                        };
                        TrackedNapts.Remove(item);
                        dbOccurrencesList.Remove(item);

                    }
                }
                else if(numberOfOlkOccurrences > numberOfDbOccurrences)
                {
                    // Outlook occurrences past the last tracked position are new. Example: 6
                    // occurrences and 4 rows gives 2 new ones, those at positions 4 and 5.
                    var numberOfNews = numberOfOlkOccurrences - numberOfDbOccurrences;
                    IEnumerable<MockAppointmentItem> outLookNews = olkOccurrencesList.Skip(numberOfDbOccurrences).Take(numberOfNews);
                    IList<MockAppointmentItem> news = outLookNews as IList<MockAppointmentItem> ?? outLookNews.ToList();
                    foreach (var item in news)
                    {
                        // New occurrences leave the paired list so it lines up with the tracked
                        // rows.
                        olkOccurrencesList.Remove(item);
                    }
                    if(news.Any())
                    {
                        newAppointments.AddRange(news);
                    }     
                }

                // Pairing runs only when both lists have the same length, which holds when every
                // removal above succeeded.
                var newlist = olkOccurrencesList.Take(dbOccurrencesList.Count).ToList();
                if (dbOccurrencesList.Count == newlist.Count)
                {
                    for (int i = 0; i < newlist.Count; i++)
                    {
                        var dbItem = dbOccurrencesList[i];
                        var olkItem = newlist[i];
                        // Times and subject come from the Outlook occurrence at the same position,
                        // and privacy from the series item.
                        dbItem.StartTimeStamp = olkItem.Start;
                        dbItem.EndTimeStamp = olkItem.End;
                        dbItem.IsPrivate = olkMockAppointment.Sensitivity == OlSensitivity.olPrivate;
                        dbItem.SubjectReason = olkItem.Subject;
                        // The row is saved with the real subject before SubjectReason is switched
                        // to "Reserved", so only the API update gets the placeholder.
                        TrackedNapts.Update(dbItem);

                        if (dbItem.IsPrivate)
                        {
                            dbItem.SubjectReason = "Reserved";
                        }
                        
                        // A failed API update is logged but the tracked row keeps the new values.
                        var result =
                            Api.Services.NativeAppointments.Update(dbItem.ToNativeAppointmentDto());
                        if (!result.Item1)
                        {
                            EventLogger.Error("Error updating Native appointment", new Exception("Error updating Napts"));
                        }
                    }
                }

                // After pairing, only new occurrences remain to be pushed.
                if (!newAppointments.Any()) return;
                foreach (var item in newAppointments)
                {
                    var apptDto = new NativeAppointmentsDto
                    {
                        OutlookId = item.EntryId,
                        ClientMasterId = _appConfig.ClientMasterId,
                        Description = item.Subject.AppendOutlookReference(),
                        EmployeeId = _appConfig.EmployeeId,
                        StartTimestamp = item.Start.ToApiDateTimeString(),
                        EndTimestamp = item.End.ToApiDateTimeString(),
                        IsPrivate = item.Sensitivity == OlSensitivity.olPrivate
                    };
                    // An occurrence already tracked with the same entry id and API-formatted start
                    // and end is skipped.
                    if (!DbNapts.Tables.TrackedNapts.Exist(apptDto.OutlookId, apptDto.StartTimestamp, apptDto.EndTimestamp))
                    {
                        if (apptDto.IsPrivate)
                        {
                            // Private occurrences reach the API with the placeholder description.
                            apptDto.Description = "Outlook: Reserved";
                        }
                        var response = Api.Services.NativeAppointments.Add(apptDto, AppointmentsInternalTypeIds.RegularReserve);
                        // A failed add is logged and the next occurrence is tried; nothing is
                        // stored for this one.
                        if (response.Item1 == null)
                        {
                            EventLogger.Error("Error updating Native appointment", new Exception("Error updating Napts"));
                            continue;
                        };
                        var appDto = response.Item1;
                        // The tracked row is built from the DTO and linked to the created record
                        // by its API id.
                        var dbAppt = apptDto.ToTrackedNativeAppointment();
                        dbAppt.ApiId = appDto.Id;

                        if (apptDto.IsPrivate)
                        {
                            // For private ones the stored subject becomes the Outlook subject with
                            // the reference appended.
                            dbAppt.SubjectReason = item.Subject.AppendOutlookReference();
                        }
                        TrackedNapts.Add(dbAppt);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }

        }

        /// <summary>
        /// Copies the series start, end and subject onto the master row; a failure is logged.
        /// </summary>
        private void UpdateDbMasterRecurringNapt(TrackedNapt dbMasterRecurring, MockAppointmentItem olkMockAppointment)
        {
            try
            {
                dbMasterRecurring.StartTimeStamp = olkMockAppointment.Start;
                dbMasterRecurring.EndTimeStamp = olkMockAppointment.End;
                dbMasterRecurring.SubjectReason = olkMockAppointment.Subject;
                RecurringTrackedNapts.Update(dbMasterRecurring);
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Finds the first occurrence that changed and equals the given item, pushes it to the
        /// tracked row and the API, and stops.
        /// </summary>
        private void UpdateOccurrenceNapt(MockAppointmentItem olkMockAppointment)
        {
            try
            {
                // Rows and Outlook occurrences are fetched separately and paired by index below.
                var dbOccurrences = TrackedNapts.GetAll(olkMockAppointment.EntryId);
                var allAppts = GetAppointments();
                // GetAppointments returns null on error; Where on it throws and the error is
                // logged by the catch below.
                var allOccurrences = allAppts.Where(x => x.EntryId == olkMockAppointment.EntryId);
                IList<MockAppointmentItem> olkOccurrences = allOccurrences as IList<MockAppointmentItem> ?? allOccurrences.ToList();
                if (!olkOccurrences.Any()) return;
                for (int i = 0; i < olkOccurrences.Count && i < dbOccurrences.Count; i++)
                {
                    // Occurrences are paired by position with the tracked rows, so both lists must
                    // be in the same order. Only positions present in both lists are paired.
                    var dbItem = dbOccurrences[i];
                    var olkItem = olkOccurrences[i];
                    // Unchanged pairs are skipped.
                    var hasChanged = dbItem.HasChanged(olkItem);
                    if (!hasChanged)
                        continue;

                    // Only the occurrence matching the item that raised the update is handled.
                    var equalOutlookAndMock = olkItem.IsEquals(olkMockAppointment);
                    if (equalOutlookAndMock)
                    {


                        // The row is changed in memory here; it is saved only by the Exist check
                        // below.
                        dbItem.StartTimeStamp = olkItem.Start;
                        dbItem.EndTimeStamp = olkItem.End;
                        dbItem.SubjectReason = Convert.ToString(olkItem.Subject);

                        //******* check the subject for any cancel function of recurring event
                        var results = OutlookRespositories.Outlook.Services.Appointments.GetMockOccurrences(dbItem.StartTimeStamp, dbItem.EndTimeStamp);
                        // Subjects of the form "Canceled: …" split at ':' into "Canceled" and the
                        // rest; a first piece equal to "Canceled" removes the occurrence from the
                        // API and the tracked table.
                        if (results[0].Subject.Contains(":"))
                        {
                            CanceledSub = results[0].Subject.Split(new string[] { ":" }, StringSplitOptions.None);
                            var mine = CanceledSub[0].ToString();

                            if (CanceledSub[0] == "Canceled")
                            {
                                // The row is fetched by API id so its local Id can be used for
                                // removal.
                                var t = DbNapts.Tables.TrackedNapts.select(dbItem.ApiId);
                                var response = Api.Services.NativeAppointments.Remove(dbItem.ApiId);
                                DbNapts.Tables.TrackedNapts.RemoveAt(t.Id);
                            }
                        }
                        //******* end of cancel recurring event

                        //Validate if the occurrence is already recorded before updating it
                        if (!DbNapts.Tables.TrackedNapts.Exist(olkItem.EntryId, olkItem.Start.ToString(), olkItem.End.ToString()))
                        {
                            // Saves the new times and subject locally before the API update.
                            TrackedNapts.Update(dbItem);

                            NativeAppointmentsDto nDto = dbItem.ToNativeAppointmentDto();
                            // The placeholder replaces the description only in the DTO, so the row
                            // keeps the real subject.
                            if(dbItem.IsPrivate)
                            {
                                nDto.Description = "Outlook: Reserved";
                            }
                            var result = Api.Services.NativeAppointments.Update(nDto);
                            if (!result.Item1)
                            {
                                EventLogger.Error(result.Item2, new Exception("Error trying to update  napt occurrence"));
                            }
                        }
                        // Stops after the first matching pair, so one call updates at most one
                        // occurrence.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Compares the item with the series master row; true only when a master row exists and
        /// differs.
        /// </summary>
        private bool SeriesHasChanged(MockAppointmentItem mockItem)
        {
            var dbMasterRecurring = RecurringTrackedNapts.GetItem(mockItem.EntryId);
            if (dbMasterRecurring == null) return false;
            var hasChanged = mockItem.HasChanged(dbMasterRecurring);
            return hasChanged;
        }

        /// <summary>
        /// Rebuilds the mock's start and end from the series range. Example: a pattern starting on
        /// day D at 09:30 and ending on day E at 10:00 gives Start = D 09:30:00 and End = E
        /// 10:00:00.
        /// </summary>
        private static void SetRecurrenceDatesToMockItem(AppointmentItem olkAppt, MockAppointmentItem mockItem)
        {
            RecurrencePattern recurrencePattern = olkAppt.GetRecurrencePattern();
            var rStartDate = recurrencePattern.PatternStartDate;
            var rEndDate = recurrencePattern.PatternEndDate;
            var rStartTime = recurrencePattern.StartTime;
            var rEndTime = recurrencePattern.EndTime;
            // Date comes from the pattern start date, hour and minute from its start time, with
            // seconds zeroed; End is built the same way.
            mockItem.Start = new DateTime(rStartDate.Year, rStartDate.Month, rStartDate.Day,
                rStartTime.Hour, rStartTime.Minute, 0);
            mockItem.End = new DateTime(rEndDate.Year, rEndDate.Month, rEndDate.Day,
                rEndTime.Hour, rEndTime.Minute, 0);
            // Releases the Outlook pattern object after its values are copied.
            recurrencePattern.ShutDownAllInstances();
        }

        /// <summary>
        /// Writes a changed non-recurring Outlook item to its tracked row and API record; an API
        /// failure leaves the tracked row unchanged.
        /// </summary>
        private static void UpdateRegularNapt(AppointmentItem olkAppt, string outlookId)
        {
            try
            {
                // The tracked row is found by the Outlook id the caller passes in.
                var dbNapt = TrackedNapts.GetItem(outlookId);

                dbNapt.StartTimeStamp = olkAppt.Start;
                dbNapt.EndTimeStamp = olkAppt.End;
                dbNapt.IsPrivate = olkAppt.Sensitivity == OlSensitivity.olPrivate;
                dbNapt.SubjectReason = olkAppt.Subject;
                
                // Private items send "Reserved" to the API; others send the Outlook subject.
                if (dbNapt.IsPrivate)
                {
                    dbNapt.SubjectReason = "Reserved";
                }
                else
                {
                    dbNapt.SubjectReason = olkAppt.Subject;
                }

                var result = Api.Services.NativeAppointments.Update(dbNapt.ToNativeAppointmentDto());
                
                if (!result.Item1)
                {
                    // Throwing skips the local update; the catch logs the message.
                    throw new Exception(result.Item2);
                }

                // Re-reading the stored row gives the subject saved before this change.
                var dbUpdate = TrackedNapts.GetItem(outlookId);
                
                if(dbNapt.IsPrivate)
                {
                    // For a private item the placeholder is replaced by the previously stored
                    // subject, so the row does not keep "Reserved".
                    dbNapt.SubjectReason = dbUpdate.SubjectReason;
                }

                TrackedNapts.Update(dbNapt);
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Pushes a single new Outlook item when its busy status is enabled and no tracked row
        /// matches its id, start and end.
        /// </summary>
        public void Add(MockAppointmentItem olkMockItem)
        {
            try
            {
                if (olkMockItem.BusyStatus == "olFree")
                {
                    olkMockItemStatus = "Free";
                }
                else if (olkMockItem.BusyStatus == "olTentative")
                {
                    olkMockItemStatus = "Tentative";
                }
                else if (olkMockItem.BusyStatus == "olOutOfOffice")
                {
                    olkMockItemStatus = "Out of Office";
                }
                else if (olkMockItem.BusyStatus == "olWorkingElsewhere")
                {
                    olkMockItemStatus = "Working Elsewhere";
                }
                else if (olkMockItem.BusyStatus == "olBusy")
                {
                    olkMockItemStatus = "Busy";
                }
                // Same status test as AddNewNapts: the label is matched by Contains against each
                // comma-separated entry.
                string string1 = Convert.ToString(_appConfig.appsyncstatus).Trim();
                string[] separateStatus = string1.Trim().Split(',');
                var result = separateStatus.FirstOrDefault(x => x.Contains(olkMockItemStatus));

                if (result != null)
                {
                    var nativeAppointment = new NativeAppointmentsDto
                    {
                        ClientMasterId = _appConfig.ClientMasterId,
                        EmployeeId = _appConfig.EmployeeId,
                        Description = olkMockItem.Subject.AppendOutlookReference(),
                        StartTimestamp = olkMockItem.Start.ToApiDateTimeString(),
                        EndTimestamp = olkMockItem.End.ToApiDateTimeString(),
                        IsPrivate = olkMockItem.Sensitivity == OlSensitivity.olPrivate,
                        OutlookId = olkMockItem.EntryId
                    };


                    // The placeholder is set before the API call; the real subject is restored on
                    // the tracked row below.
                    if (nativeAppointment.IsPrivate)
                    {
                        nativeAppointment.Description = "Outlook: Reserved";
                    }

                    // The push goes ahead only when this range query returns a list.
                    var mockAppointments = Appointments.GetMockAppointmentsInRange(olkMockItem.Start, olkMockItem.End);

                    if (mockAppointments != null)
                    {
                        // The existence check uses the entry id with the API-formatted start and
                        // end.
                        if (!TrackedNapts.Exist(nativeAppointment.OutlookId, nativeAppointment.StartTimestamp, nativeAppointment.EndTimestamp))
                        {
                            var apiAddResult = Api.Services.NativeAppointments.Add(
                            nativeAppointment, AppointmentsInternalTypeIds.RegularReserve);
                            if (apiAddResult.Item1 != null)
                            {
                                // The API id is copied onto the DTO so the tracked row built from
                                // it links to the created record.
                                nativeAppointment.Id = apiAddResult.Item1.Id;
                                var dblAppointment = nativeAppointment.ToTrackedNativeAppointment();
                                dblAppointment.Synced = true;

                                // A private entry keeps its real Outlook subject locally.
                                if (nativeAppointment.IsPrivate)
                                {
                                    dblAppointment.SubjectReason = olkMockItem.Subject;
                                }

                                TrackedNapts.Add(dblAppointment);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }


        /// <summary>
        /// Pushes every occurrence of a new recurring item that falls in the session's sync range,
        /// then records the series master row.
        /// </summary>
        public void AddRecurring(MockAppointmentItem olkMockItem)
        {
            try
            {
                // Item1 and Item2 are the start and end of the range, as strings converted with
                // ToDateTime.
                Tuple<string, string, int> timeRangeToLook = SessionState.GetDateTimeRangeToSync();
                var allAppts = Appointments.GetMockAppointmentsInRange(timeRangeToLook.Item1.ToDateTime(), timeRangeToLook.Item2.ToDateTime());
                // Occurrences share the series entry id, so matching on it collects the whole
                // series within the range.
                IEnumerable<MockAppointmentItem> occurrences =
                    allAppts.Where(x => x.EntryId == olkMockItem.EntryId);
                if (occurrences.Any())
                {
                    var employeeId = _appConfig.EmployeeId;
                    var masterClient = _appConfig.ClientMasterId;
                    var clientId = _appConfig.ClientId;
                    // Privacy is taken from the series item, so all occurrences share it; the
                    // sequence is enumerated once by the loop below.
                    var nativeAppointments =
                           occurrences.Select(x => new NativeAppointmentsDto
                           {
                               ClientId = clientId,
                               ClientMasterId = masterClient,
                               EmployeeId = employeeId,
                               Description = x.Subject.AppendOutlookReference(),
                               OutlookId = x.EntryId,
                               StartTimestamp = x.Start.ToApiDateTimeString(),
                               EndTimestamp = x.End.ToApiDateTimeString(),
                               IsPrivate = olkMockItem.Sensitivity == OlSensitivity.olPrivate
                           });

                    // Occurrences already tracked with the same id, start and end are skipped, so
                    // calling this again adds only missing ones.
                    foreach (var appDto in nativeAppointments)
                    {
                        if (!TrackedNapts.Exist(appDto.OutlookId, appDto.StartTimestamp, appDto.EndTimestamp))
                        {
                            // For private occurrences the placeholder is sent and the real
                            // description is restored afterwards, so the tracked row keeps the
                            // subject with its reference.
                            if (appDto.IsPrivate)
                            {          
                                var subject = appDto.Description;
                                appDto.Description = "Outlook: Reserved";
                                var apiAddResult = Api.Services.NativeAppointments.Add(appDto, AppointmentsInternalTypeIds.RegularReserve);
                                if (apiAddResult.Item1 == null)
                                {
                                    // An occurrence the API rejects is not stored locally and is
                                    // skipped silently.
                                    continue;
                                }
                                appDto.Id = apiAddResult.Item1.Id;
                                appDto.Description = subject; 
                            }
                            else
                            {
                                var result = Db.Tables.RaptMaster.Exist(appDto.OutlookId);
                                var apiAddResult = Api.Services.NativeAppointments.Add(appDto, AppointmentsInternalTypeIds.RegularReserve);
                                if (apiAddResult.Item1 == null)
                                {
                                    continue;
                                }
                                appDto.Id = apiAddResult.Item1.Id;
                            }

                            // Occurrence rows are marked as synced once the API has accepted them.
                            var dblAppointment = appDto.ToTrackedNativeAppointment();
                            dblAppointment.Synced = true;
                            TrackedNapts.Add(dblAppointment);
                        }
                    }
                }
                // The master row carries no API id; it holds the series values compared by
                // SeriesHasChanged.
                var recMaster = new TrackedNapt
                {
                    OutlookId = olkMockItem.EntryId,
                    StartTimeStamp = olkMockItem.Start,
                    EndTimeStamp = olkMockItem.End,
                    SubjectReason = olkMockItem.Subject
                };
                // The master row is added even when no occurrence fell in the range.
                RecurringTrackedNapts.Add(recMaster);
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        public void Remove(TrackedNapt dbAppt)
        {
            try
            {
                //remove from local db first, so if the remove fails, it will be added on next iteration
                TrackedNapts.Remove(dbAppt);
                var response = Api.Services.NativeAppointments.Remove(dbAppt.ApiId);
                // An API failure is logged; the local row is already gone at this point.
                if (!response.Item1)
                {
                    EventLogger.Error(response.Item2, new Exception("Error removing api napt"));
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Removes each tracked row's API record through the reserves service; responses are
        /// ignored and the local rows are left in place.
        /// </summary>
        public void RemoveAllNativeApptsFromAPSiteAdmin()
        {
            var dbNapts = TrackedNapts.GetAll().ToList();
            foreach (var napt in dbNapts)
            {
                var response = Api.Services.Reserves.Remove(napt.ApiId);
            }
        }

        /// <summary>
        /// True when either the native appointment table or the tracked appointments table has a
        /// row with this Outlook id.
        /// </summary>
        public bool CheckNaptOutlookIdExist(string outlookId)
        {
            bool isNaptExist = false;
            var existTrackedNapt = DbNapts.Tables.TrackedNapts.GetItem(outlookId);
            var existTrackedAppt = Db.Tables.TrackedAppointments.GetItem(outlookId);

            if (existTrackedNapt == null && existTrackedAppt == null)
                isNaptExist = false;

            else
                isNaptExist = true;

            return isNaptExist;
        }

        /// <summary>
        /// Moves an existing tracked row to a new Outlook id when no row has that id yet, locating
        /// it by subject, start and end.
        /// </summary>
        public void UpdateNaptOutlookIdExistPostAcceptance(string outlookId, string subject, string startTime, string endTime)
        {
            bool bollNapt = false;
            var existTrackedNapt = DbNapts.Tables.TrackedNapts.GetItem(outlookId);

            if (existTrackedNapt != null)
                bollNapt = true;

            else
                bollNapt = false;

            //event is accepted and newoutlook id is created, so cannot find the existing napt record by newoutlook id
            //so find the existing napt record by subject, startime an endtime, 
            //then replace that old outlookid record with the newoutlook id
            if (!bollNapt)
            {
                // A null subject is searched as an empty string; when no row matches, nothing
                // changes.
                TrackedNapt existSubject = DbNapts.Tables.TrackedNapts.GetRecurringNapts(subject ?? string.Empty, startTime, endTime);
                if (existSubject != null)
                    DbNapts.Tables.TrackedNapts.Update(existSubject.OutlookId, outlookId);
            }
        }
    }
}
