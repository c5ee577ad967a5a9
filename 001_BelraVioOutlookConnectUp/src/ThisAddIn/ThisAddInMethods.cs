using System;
using System.Collections.Generic;
using System.Linq;
using OlkApi = Microsoft.Office.Interop.Outlook;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.ApiRepositories;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using BelraVio.OutlookConnectUp.AppLogs;
using BelraVio.OutlookConnectUp.AppModel;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.DbRepositories;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Session;
using TrackedAppointment = BelraVio.OutlookConnectUp.DbModel.TrackedAppointment;
using AppContext = BelraVio.OutlookConnectUp.Contexts.AppContext;




namespace  BelraVio.OutlookConnectUp.ThisAddIn
{
    /// <summary>
    /// One instance owns an AppContext and an UnSyncContext for its whole lifetime and routes every
    /// Outlook event through them; the public methods (Item_Change, Item_Add, BeforeDelete,
    /// ContactChange, GetServiceId) are the only entry points, and everything else is a private
    /// step of one of those flows.
    /// </summary>
    public class ThisAddInMethods
    {
        /// <summary>
        /// Gateway to the per-entity contexts (Appointments, Reserves, NativeAppointments,
        /// PrivateAppointments, RecurringAppointments, RecurringReserves, Customers,
        /// Authentication) that perform the actual local and API writes for this class.
        /// </summary>
        private readonly AppContext _context;
        /// <summary>
        /// Static, so all instances share one configuration: the constructor, Item_Change and
        /// Item_Add each overwrite it with a fresh read, and every other method, including the
        /// static UpdateOccurrences, sees whatever was loaded last.
        /// </summary>
        private static AppConfigDto _appConfig;
        /// <summary>
        /// Used only by the privacy transitions to queue an UnSyncAppointments entry when the API
        /// call for a private/unprivate switch returns no object.
        /// </summary>
        private UnSyncContext _unSyncContext;

        /// <summary>
        /// Written only through GetServiceId, which overwrites element 0; the local lists named
        /// servicesId inside the update methods shadow this field and never touch it.
        /// </summary>
        public int[] servicesId;
        public ThisAddInMethods()
        {
            _context = new AppContext();
            _unSyncContext = new UnSyncContext();
            _appConfig = ConfigContext.ReadConfiguration();
        }

        /// <summary>
        /// In the shown code only Occurrencecheck writes and reads this; each modified occurrence
        /// overwrites it before it is handed to UpdateDbOccurrences, so no value carries over
        /// between occurrences.
        /// </summary>
        private TrackedAppointment _raptDetails;
        /// <summary>
        /// Handler for an Outlook item change; non-appointment items and blocked untracked items
        /// return early, and every other appointment ends with the two cancellation cleanup passes
        /// after its block has been released.
        /// </summary>
        public void Item_Change(object item)
        {
            // The account type is fetched before the PreventPropagation check, so that lookup
            // happens on every change event, including suppressed ones.
            var staffMemberAccount = CheckStaffMemberAccountType();
            if (SessionState.PreventPropagation) return;

            // Re-reading here means a change to SyncNativeAppointments takes effect on the next
            // item change without recreating this object.
            _appConfig = ConfigContext.ReadConfiguration();

            var olkAppt = item as OlkApi.AppointmentItem;
            // Private items get their COM Subject replaced before any block or tracking check, so
            // even a change that is later ignored still renames a private appointment.
            if (olkAppt != null && olkAppt.Sensitivity == OlkApi.OlSensitivity.olPrivate)
            {
                olkAppt.Subject = "Reserved";
            }
            // Contacts, mail and other item types fail the cast above and stop here, before any
            // block is taken.
            if (olkAppt == null) return;
            string outlookId = olkAppt.EntryID;
            // A non-null row here marks the item as one of the TrackedNapts, and that decides both
            // how a stale block is treated and which update path runs.
            var isNapt = DbRepositories.DbNapts.Tables.TrackedNapts.GetItem(outlookId);
            // For untracked items a block means another handler is already working on this EntryID
            // (or the event came from the add-in's own write), so the change is dropped.
            if (isNapt == null)
            {
                if (AppointmentExtensions.IsBlocked(outlookId))
                    return;
            }
            else
            {
                // For TrackedNapts items an existing block is cleared rather than honoured, so
                // their changes are never dropped by it.
                if (AppointmentExtensions.IsBlocked(outlookId))
                    AppointmentExtensions.UnBlock(outlookId);
            }



            try
            {
                // Taken before any write so the follow-up change events raised by those writes see
                // IsBlocked and return at the check above.
                AppointmentExtensions.Block(outlookId);
                // With SyncNativeAppointments on, TrackedNapts items go to UpdateNapts; with it
                // off the isNapt result is ignored and every item takes the
                // UpdateAplusAppointment/reserve path.
                if (_appConfig.SyncNativeAppointments)
                {
                    if (isNapt != null)
                    {
                        UpdateNapts(olkAppt, outlookId);
                    }
                    else
                    {
                        // While a sync is in progress (SyncState compared by its enum name
                        // "Syncing") edits to non-Napt items are not pushed at all.
                        if (SessionState.SyncState.ToString() != "Syncing")
                        {
                            // Account type 1 always pushes the edit; any other type first asks
                            // IsReserveOrNot, and for reserves the edit is rolled back in Outlook
                            // instead of sent.
                            if (staffMemberAccount == 1)
                            {
                                UpdateAplusAppointment(olkAppt);
                            }
                            else
                            {
                                if (IsReserveOrNot(outlookId))
                                {
                                    RollbackDragAndDropForReserve(olkAppt);
                                }
                                else
                                {
                                    UpdateAplusAppointment(olkAppt);
                                }
                            }

                        }
                    }
                }
                else
                {
                    if (SessionState.SyncState.ToString() != "Syncing")
                    {
                        if (staffMemberAccount == 1)
                        {
                            UpdateAplusAppointment(olkAppt);
                        }
                        else
                        {
                            if (IsReserveOrNot(outlookId))
                            {
                                RollbackDragAndDropForReserve(olkAppt);
                            }
                            else
                            {
                                UpdateAplusAppointment(olkAppt);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
            finally
            {
                // Runs even after an exception, so the EntryID is always unblocked and the COM
                // item released; olkAppt must not be used after this point.
                AppointmentExtensions.UnBlock(outlookId);
                MarshalExtensions.ShutDownAllInstances(olkAppt);
            }
            // Both passes work from fresh Outlook and database reads, not from olkAppt, and each
            // catches its own errors, so they run after every change that got past the early
            // returns.
            GetAllAppointments();
            GetAllNaptSeriesApp();
        }

        /// <summary>
        /// Thin forwarder; the NativeAppointments context decides what changes between the Outlook
        /// item and the tracked row identified by outlookId.
        /// </summary>
        private void UpdateNapts(OlkApi.AppointmentItem olkAppt, string outlookId)
        {
            _context.NativeAppointments.Update(olkAppt, outlookId);
        }

        /// <summary>
        /// Pushes an edit of a tracked item to the API: single appointments go to
        /// HandleModifiedAppointment, recurring ones are compared as a series; any exception inside
        /// is logged here and goes no further.
        /// </summary>
        private void UpdateAplusAppointment(OlkApi.AppointmentItem olkAppt)
        {
            try
            {
                
                // Edits are ignored while DoNotListen is set once a sync has finished with status
                // Done.
                if (SessionState.DoNotListen && SessionState.SyncState == Common.Enums.SyncStatus.Done)
                    return;
                    
                if (!olkAppt.IsRecurring)
                {
                    var isPrivate = olkAppt.Sensitivity == OlkApi.OlSensitivity.olPrivate;
                    var outlookId = olkAppt.EntryID;

                    // Looks in TrackedAppointments first and falls back to a queued UnSyncItems
                    // entry converted to the same shape, so an item created while offline can
                    // still be edited.
                    var ap = DbRepositories.Db.Tables.TrackedAppointments.GetAppts(outlookId).FirstOrDefault() ??
                             DbRepositories.Db.Tables.UnSyncItems.GetItem(outlookId).FirstOrDefault()?.ToTrackedAppointment();

                    // Items found in neither table were not created through this add-in and are
                    // left alone.
                    if (ap == null)
                        return;
                    var selectedServices = new List<ServiceWrapperDto>();
                    var servicesId = new List<int>();
                    var selectedServicesResult =   selectedServices.ToArray();

                    // The loop indexes the result as a List<TrackedAddonService>, so
                    // GetAddonServices must return that concrete type; each addon id is appended
                    // to ap.TrackedAddonServices, which HandleModifiedAppointment later writes
                    // back to the table.
                    var addonServices = DbRepositories.Db.Tables.TrackedAddonServices.GetAddonServices(ap.ApiId);
                    for (var itr = 0; itr < addonServices.Count(); itr++)
                    {
                        var item = (addonServices as List<TrackedAddonService>)[itr];
                        var serviceId = item.ServiceId;
                        ap.TrackedAddonServices.Add(new TrackedAddonService { ServiceId = serviceId });
                        selectedServices.Add(new ServiceWrapperDto { id = serviceId });
                        servicesId.Add(serviceId);
                    }
                    servicesId.ToArray();

                    // Receives the Outlook privacy flag alongside ap, whose own IsPrivate is the
                    // stored value; the pair decides which of four branches runs.
                    HandleModifiedAppointment(ap, isPrivate, olkAppt);


                }

                else
                {
                    // Recurring branch: the item is read as a series master, and its pattern
                    // supplies the dates the API expects.
                    var mockItem = olkAppt.ToMockAppointmentItem();
                    var recurr = olkAppt.GetRecurrencePattern();
                    var olkDetails = OutlookRespositories.Outlook.Services.Appointments.GetItem(mockItem.EntryId);


                    // The pattern dates carry no time of day, so the time is added on: a pattern
                    // start day at 00:00 plus a StartTime of 09:30 gives that day at 09:30; End
                    // likewise lands on the last day of the pattern, so it spans the series rather
                    // than one occurrence.
                    mockItem.Start = recurr.PatternStartDate.AddHours(recurr.StartTime.Hour);
                    mockItem.Start = mockItem.Start.AddMinutes(recurr.StartTime.Minute);

                    mockItem.End = recurr.PatternEndDate.AddHours(recurr.EndTime.Hour);
                    mockItem.End = mockItem.End.AddMinutes(recurr.EndTime.Minute);


                    // The day-of-week mask is the combined Outlook flag value, e.g. Monday (2)
                    // plus Wednesday (8) gives 10, and GetOlkRecurOn looks it up as a whole.
                    var maskValue = recurr.DayOfWeekMask.ToInt32();
                    var interval = recurr.Interval;
                    var instance = recurr.Instance;
                    var recurrenceType = recurr.RecurrenceType;
                    var recurAt = GetOlkRecurAt(interval, instance, recurrenceType);
                    var recurOn = GetOlkRecurOn(maskValue, recurrenceType);
                    // Both COM objects are released before the API work; only the plain values
                    // copied out of them are used afterwards.
                    MarshalExtensions.ShutDownAllInstances(recurr);
                    MarshalExtensions.ShutDownAllInstances(olkDetails);
                    // Only when both mapped strings are non-null is anything pushed; otherwise an
                    // UnSyncedAction records the failure and an error is logged.
                    if (recurAt != null && recurOn != null)
                    {
                        var selectedServices = new List<ServiceWrapperDto>();
                        var selectedAddons = new List<ServiceWrapperDto>();
                        var servicesId = new List<int>();
                        var selectedServicesResult = selectedServices.ToArray();
                        // The series master row keyed by EntryID supplies the API ids and stored
                        // times; without it neither the services nor the update below run, and
                        // nothing is recorded.
                        var localRapt = DbRepositories.Db.Tables.RaptMaster.GetItem(mockItem.EntryId);
                        if (localRapt != null)
                        {
                            // Each stored addon id is resolved against
                            // SessionState.ServicesAddons; an id with no match there makes
                            // items[0] throw, and the outer catch logs it and abandons the whole
                            // update.
                            servicesId.Add(localRapt.Services);
                            var dbAddOns = DbRepositories.Db.Tables.RaptMasterAddonServices.GetAddonServices(localRapt.RecurringId).ToList();
                            foreach (var addon in dbAddOns)
                            {
                                var items = SessionState.ServicesAddons.Where(x => x.id == addon.ServiceId).ToArray();
                                selectedAddons.Add(new ServiceWrapperDto() { id = items[0].id, serviceDetails = items[0].serviceDetails, title = items[0].title });
                                int serviceId = items[0].id;
                                selectedServices.Add(new ServiceWrapperDto { id = serviceId });
                            }
                        }
                        if (localRapt != null)
                        {
                            Common.Enums.RecurringObjectTypes rapttype = localRapt.ObjectType;
                            // True sends the whole series to the API; false falls through to the
                            // per-occurrence comparison below. The call also rewrites
                            // mockItem.Start/End in place.
                            var hasChanged = SeriesHasChanged(mockItem, localRapt);

                            if (hasChanged)
                            {

                                string startTimestamp = string.Empty;
                                string endTimestamp = string.Empty;
                                string recurrenceEend = string.Empty;
                                // SeriesHasChanged has already converted the times to the
                                // location's time zone where its standard offset differs from the
                                // machine's (the daylight-saving shift is ignored).
                                startTimestamp = mockItem.Start.ToApiDateTimeString();
                                endTimestamp = mockItem.End.ToApiDateTimeString();
                                recurrenceEend = mockItem.End.ToApiDateString();



                                // EndDate keeps the stored RecurEnd while RecurEnd is rebuilt from
                                // the Outlook pattern end, so the DTO carries both the old and the
                                // new end.
                                var apdto = new RecurringAppointmentDto
                                {
                                    Id = localRapt.RecurringId,
                                    AddonServicesA = selectedAddons.ToArray(),
                                    AddonServices = selectedServices.ToArray(),
                                    ClientId = localRapt.ClientId,
                                    EndDate = localRapt.RecurEnd,
                                    Cost = localRapt.Cost,
                                    DefaultStatusId = localRapt.DefaultStatusId,
                                    EmployeeId = localRapt.EmployeeId,
                                    NumberInGroup = localRapt.NumberInGroup,
                                    Override = localRapt.Override,
                                    StartTimestamp = startTimestamp,
                                    EndTimestamp = endTimestamp,
                                    RecurEnd = recurrenceEend,
                                    Status = localRapt.Status,
                                    RecurAt = recurAt,
                                    RecurOn = recurOn,
                                };
                                // Appointments carry the body, their main service looked up in
                                // SessionState.Services (First throws if it is missing) and the
                                // session employee id instead of the stored one; reserves carry
                                // the Outlook subject as Reason.
                                if (rapttype == Common.Enums.RecurringObjectTypes.Appointment)
                                {
                                    apdto.Body = mockItem.Body;
                                    var services = new List<ServiceWrapperDto>();
                                    services.Add(SessionState.Services.Where(x => x.id == localRapt.Services).First());
                                    apdto.ServicesA = services.ToArray();
                                    apdto.EmployeeId = SessionState.AppConfig.EmployeeId;
                                    apdto.CustomerId = localRapt.CustomerId;
                                    _context.RecurringAppointments.UpdateRaptSeriesFromOutlook(apdto, localRapt, false, mockItem);
                                }
                                else
                                {
                                    apdto.Reason = mockItem.Subject;
                                    _context.RecurringReserves.UpdateRrsrvSeriesFromOutlook(apdto, localRapt, false, mockItem);
                                }


                            }
                            else
                            {
                                // Series unchanged: each Outlook occurrence of this master is
                                // compared with the stored occurrences of the same RecurringId and
                                // moved occurrences are updated one by one.
                                var dateRange = SessionState.RecurringDateRange;
                                var localItemsList =
                                    DbRepositories.Db.Tables.TrackedAppointments.GetAll(localRapt.RecurringId);
                                // GetAll is reused as-is when it already is an IList; otherwise it
                                // is materialised once, since the later code indexes it by
                                // position.
                                IList<TrackedAppointment> localItems = localItemsList as IList<TrackedAppointment> ??
                                    localItemsList.ToList();
                                var outlookId = mockItem.EntryId;

                                var occMaster = OutlookRespositories.Outlook.Services.RecurringAppointments.GetAppointments();
                                var occMasterDetails = occMaster.Where(x => x.EntryId == outlookId);
                                UpdateOccurrencesFromOutlookToApi(occMasterDetails, localItems);
                            }
                        }
                    }
                    else
                    {
                        // Recorded so the failed series update is visible in the unsynced-actions
                        // table, with ObjectType Recurrence.
                        DbRepositories.Db.Tables.UnSyncActions.Add(new UnSyncedAction
                        {
                            ActionType = Common.Enums.ActionTypes.UpdateRecurringRecurringItem,
                            ErrorDescription = "Error Updating Recurring Reserve/Appointment",
                            Description = "Recurring Period or Recuring Numbers are null",
                            ObjectType = Common.Enums.ObjectTypes.Recurrence,
                            DateCreated = DateTime.Now,
                            ActionTypeStringValue = "Updating Recurring Item"
                        });
                        EventLogger.Error("Error Updating Recurring Appointment / Reserve", new Exception("RecurAt or RecurOn are null"));
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Updating the occurrences
        /// </summary>
        private void UpdateOccurrencesFromOutlookToApi(IEnumerable<MockAppointmentItem> occMaster, IList<TrackedAppointment> localItemsList)
        {
            localItemsList =
               localItemsList.OrderBy(x => x.StartTimestamp).ToList();

            var config = ConfigContext.ReadConfiguration();
            var filteredOccMaster = occMaster.ToList().OrderBy(x => x.Start).ToList();


            var result = Occurrencecheck(filteredOccMaster, localItemsList);
        }

        /// <summary>
        /// Pairs the i-th Outlook occurrence with the i-th stored row and pushes only the pairs
        /// whose times differ; the stored list must hold at least as many rows as there are Outlook
        /// occurrences, or the indexer throws into UpdateAplusAppointment's catch.
        /// </summary>
        private bool Occurrencecheck(List<MockAppointmentItem> occMasterDetails, IList<TrackedAppointment> localItemsList)
        {
            for (var i = 0; i < occMasterDetails.Count; i++)
            {
                var localAppt = localItemsList[i];
                var olkDetail = occMasterDetails[i];
                // Despite its name the value is the location's UTC offset as a string; it is
                // parsed as hours and compared with the machine's standard offset, e.g. "-6"
                // against a machine at -5 triggers conversion, while "-5" leaves the Outlook times
                // as they are.
                var locationId = DbRepositories.Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(localAppt.ClientId);

                // Round-trips through the API string format so the later comparison uses exactly
                // the text form the stored timestamps were written in.
                DateTime start = Convert.ToString(olkDetail.Start.ToApiDateTimeString()).ToDateTime();
                DateTime end = Convert.ToString(olkDetail.End.ToApiDateTimeString()).ToDateTime();
                if (Convert.ToDouble(locationId) != TimeZoneInfo.Local.BaseUtcOffset.TotalHours)
                {
                    start = TimeZoneConversion.ConvertNativeTimeZoneToClientTimeZone(Convert.ToString(olkDetail.Start.ToApiDateTimeString()), locationId).ToDateTime();
                    end = TimeZoneConversion.ConvertNativeTimeZoneToClientTimeZone(Convert.ToString(olkDetail.End.ToApiDateTimeString()), locationId).ToDateTime();
                }
                // Compared as strings with the stored values, so any difference in the formatted
                // start or end marks the occurrence as moved.
                bool isModified = start.ToApiDateTimeString() != localAppt.StartTimestamp ||
                                       end.ToApiDateTimeString() != localAppt.EndTimestamp;

                if (isModified)
                {
                    // The current API record is fetched first because UpdateDbOccurrences sends
                    // that record back with only the times replaced.
                    var apiResponse = ApiRepositories.Api.Services.Appointments.GetApiAppt(localAppt.ApiId);
                    // The local copy keeps every stored field but takes the new times and the
                    // Outlook subject, and is always typed as an Appointment.
                    _raptDetails = new TrackedAppointment
                    {
                        Id = localAppt.Id,
                        RecurringApId = localAppt.RecurringApId,
                        OutlookId = localAppt.OutlookId,
                        ClientId = localAppt.ClientId,
                        CustomerId = localAppt.CustomerId,
                        EmployeeId = localAppt.EmployeeId,
                        ClientMasterId = localAppt.ClientMasterId,
                        Services = localAppt.Services,
                        StartTimestamp = start.ToApiDateTimeString(),
                        EndTimestamp = end.ToApiDateTimeString(),
                        RoomId = localAppt.RoomId,
                        Subject = olkDetail.Subject,
                        StatusId = localAppt.StatusId,
                        ObjectType = Common.Enums.RecurringObjectTypes.Appointment,
                        NumberInGroup = localAppt.NumberInGroup,
                        ApiId = localAppt.ApiId,
                        RecurrenceRule = localAppt.RecurrenceRule,
                        CalendarName = SessionState.CalendarName,
                        CustomerNotes = localAppt.CustomerNotes,
                        PONumber = localAppt.PONumber,
                        VehicleMakeId = localAppt.VehicleMakeId,
                        ModelYear = localAppt.ModelYear,
                        VehicleOther = localAppt.VehicleOther,
                        VIN = localAppt.VIN,
                        Odometer = localAppt.Odometer,
                        DealerName = localAppt.DealerName,
                        DealerAddress = localAppt.DealerAddress,
                        SalvageReason = localAppt.SalvageReason,
                        CertNumber = localAppt.CertNumber
                    };

                    UpdateDbOccurrences(_raptDetails, olkDetail.Subject, apiResponse.ResponseObject);

                }

            }
            return true;
        }

        /// <summary>
        /// Sends the fetched API record back with only StartTimestamp and EndTimestamp replaced, so
        /// every other server-side field goes back unchanged; the local row is written only when
        /// the API returns an object, and takes its WhenUpdated value.
        /// </summary>
        private void UpdateDbOccurrences(TrackedAppointment raptDetails, string subject, AppointmentSingleDto apiResponse)
        {
            try
            {
                // A null record (the earlier fetch failed) skips both the API call and the local
                // write, and nothing is queued.
                if (apiResponse != null)
                {
                    apiResponse.StartTimestamp = raptDetails.StartTimestamp;
                    apiResponse.EndTimestamp = raptDetails.EndTimestamp;
                    var apiUpdateResponse = ApiRepositories.Api.Services.Appointments.Update(apiResponse);
                    if (apiUpdateResponse.ResponseObject != null)
                    {
                        raptDetails.LastUpdatedTimestamp = apiUpdateResponse.ResponseObject.WhenUpdated;
                        DbRepositories.Db.Tables.TrackedAppointments.Update(raptDetails);
                    }

                }
            }
            catch (Exception exception)
            {
                EventLogger.Error("Error trying to update occurrence in localdb", exception);
            }
        }

        /// <summary>
        /// Reconciles a series' stored occurrences with the Outlook occurrences in a date range:
        /// exact matches are kept, unmatched Outlook occurrences overwrite the stored row at the
        /// same sorted position, and stored rows left unclaimed are removed from the API and the
        /// table.
        /// </summary>
        private static void UpdateOccurrences
            (Tuple<DateTime, DateTime> dateRange, MockAppointmentItem mockItem,
            IEnumerable<TrackedAppointment> localItemsList, RecurringObjectTypes itemType)
        {
            try
            {
                localItemsList =
                    localItemsList.OrderBy(x => x.StartTimestamp);

                AppConfigDto config = ConfigContext.ReadConfiguration();
                // The window's end is pushed out by the configured day limit, e.g. a range ending
                // on day X with a limit of 30 reads Outlook occurrences up to X plus 30 days.
                var maxEndDate = dateRange.Item2.AddDays(config.LimitNumberOfDays.ToLimitDayNumber());
                var outlookMaster =
                    OutlookRespositories.Outlook.Services.Appointments.GetRecurringAppointmentsInRange(dateRange.Item1, maxEndDate);

                var outlookDetails = outlookMaster.Where(x => x.EntryID == mockItem.EntryId);

                // Ordered by Start unless the filtered sequence is already an IList, in which case
                // its existing order is kept.
                IList<Microsoft.Office.Interop.Outlook.AppointmentItem> olkDetailsList = outlookDetails as IList<Microsoft.Office.Interop.Outlook.AppointmentItem> ?? outlookDetails.OrderBy(x => x.Start).ToList();

                var count = olkDetailsList.Count;
                var inIds = new List<int>();

                for (var i = 0; i < count; i++)
                {
                    var olkDetail = olkDetailsList[i];
                    // A stored row counts as unchanged only if start, end and subject all match
                    // exactly in API string form.
                    var tupleRes = localItemsList.FirstOrDefault(x =>
                        x.StartTimestamp == olkDetail.Start.ToApiDateTimeString() &&
                        x.EndTimestamp == olkDetail.End.ToApiDateTimeString() &&
                        x.Subject == olkDetail.Subject);
                    if (tupleRes == null)
                    {
                        // No exact match: the stored row at the same index is reused, which
                        // assumes the sorted stored list lines up one-to-one with the Outlook
                        // occurrences.
                        var item = localItemsList.ToList()[i];
                        var apiId = localItemsList.ToList()[i].ApiId;
                        var id = localItemsList.ToList()[i].Id;

                        // Reserves go through the Reserves API as an exception occurrence;
                        // appointments go through the Appointments API with their addon services
                        // reloaded.
                        if (itemType == RecurringObjectTypes.Reserve)
                        {
                            var raptDetails = new RaptDetail
                            {
                                APId = apiId,
                                Id = id,
                                ClientMasterId = item.ClientMasterId,
                                CustomerId = item.CustomerId,
                                Services = item.Services,
                                Start = olkDetail.Start.ToApiDateTimeString(),
                                End = olkDetail.End.ToApiDateTimeString(),
                                Subject = olkDetail.Subject,
                                ObjectType = RecurringObjectTypes.Reserve,
                                Exception = true,
                                ClientId = item.ClientId,
                                NumberInGroup = item.NumberInGroup,
                                EmployeeId = item.EmployeeId,
                                RaptMasterEntryId = item.OutlookId,
                                RecurringId = item.RecurringApId,
                                StatusId = item.StatusId,
                            };

                            var apiResponse =
                                ApiRepositories.Api.Services.Reserves.Update(raptDetails.ToOccurrenceReserve());
                            if (apiResponse.ResponseObject != null)
                            {
                                // The id returned by the API replaces the stored one before the
                                // row is written back.
                                raptDetails.APId = apiResponse.ResponseObject.Id;
                                DbRepositories.Db.Tables.RaptDetail.Update(raptDetails);
                                inIds.Add(raptDetails.APId);
                            }
                            else
                            {

                                DbRepositories.Db.Tables.UnSyncActions.Add(new UnSyncedAction
                                {
                                    ActionType = Common.Enums.ActionTypes.UpdateRecurringRecurringItem,
                                    ErrorDescription = "Error Updating Recurring Reserve/Appointment",
                                    Description = apiResponse.ResponseMessage,
                                    ObjectType = Common.Enums.ObjectTypes.Recurrence,
                                    DateCreated = DateTime.Now,
                                    ActionTypeStringValue = "Updating Recurring Item"
                                });
                                EventLogger.Error("Error Updating Recurring Appointment / Reserve", new Exception(apiResponse.ResponseMessage));
                                // On failure the old row is written back unchanged and its id
                                // still goes into inIds, so the deletion pass below will not
                                // remove it.
                                DbRepositories.Db.Tables.TrackedAppointments.Update(item);
                                inIds.Add(raptDetails.APId);
                            }
                        }
                        else
                        {
                            var selectedServices = new List<ServiceWrapperDto>();
                            var servicesId = new List<int>();
                            var selectedServicesResult = selectedServices.ToArray();

                            var addonServices = DbRepositories.Db.Tables.TrackedAddonServices.GetAddonServices(apiId);
                            for (var itr = 0; itr < addonServices.Count(); itr++)
                            {
                                var addonItem = (addonServices as List<TrackedAddonService>)[itr];

                                var serviceId = addonItem.ServiceId;
                                selectedServices.Add(new ServiceWrapperDto { id = serviceId });
                                servicesId.Add(serviceId);
                            }
                            servicesId.ToArray();


                            // EmployeeId comes from the shared static _appConfig, not from the
                            // stored row, and the Outlook subject is sent as CustomerNotes.
                            var raptDetails = new AppointmentSingleDto
                            {
                                Id = apiId,
                                ClientId = item.ClientId,
                                CustomerId = item.CustomerId,
                                Services = new[] { item.Services },
                                RoomId = item.RoomId,
                                StartTimestamp = olkDetail.Start.ToApiDateTimeString(),
                                EndTimestamp = olkDetail.End.ToApiDateTimeString(),
                                NumberInGroup = item.NumberInGroup,
                                EmployeeId = _appConfig.EmployeeId,
                                StatusId = item.StatusId,
                                PONumber = item.PONumber ?? "",
                                VehicleOther = item.VehicleOther ?? "",
                                DealerName = item.DealerName ?? "",
                                VIN = item.VIN ?? "",
                                SalvageReason = item.SalvageReason ?? "",
                                CertNumber = item.CertNumber ?? "",
                                CustomerNotes = olkDetail.Subject,
                            };
                            var data = new TrackedAppointment
                            {
                                ApiId = apiId,
                                Id = id,
                                IsRecurring = item.IsRecurring,
                                RoomId = item.RoomId,
                                IsPrivate = item.IsPrivate,
                                ClientId = item.ClientId,
                                ClientMasterId = item.ClientMasterId,
                                CustomerId = item.CustomerId,
                                EmployeeId = item.EmployeeId,
                                OutlookId = item.OutlookId,
                                RecurringApId = item.RecurringApId,
                                StartTimestamp = olkDetail.Start.ToApiDateTimeString(),
                                EndTimestamp = olkDetail.End.ToApiDateTimeString(),
                                Subject = olkDetail.Subject,
                                NumberInGroup = item.NumberInGroup,
                                TrackAppointmentType = item.TrackAppointmentType,
                                Services = item.Services,
                                StatusId = item.StatusId,
                                CustomerNotes = olkDetail.Subject,
                                VehicleMakeId = Convert.ToInt32(item.VehicleMakeId),
                                VehicleModelId = Convert.ToInt32(item.VehicleModelId),
                                ModelYear = item.ModelYear ?? "",
                                VehicleOther = item.VehicleOther ?? "",
                                VIN = item.VIN ?? "",
                                Odometer = item.Odometer ?? "",
                                DealerName = item.DealerName ?? "",
                                DealerAddress = item.DealerAddress ?? "",
                                SalvageReason = item.SalvageReason ?? "",
                                CertNumber = item.CertNumber ?? "",
                            };
                            // Same pattern as the reserve branch: success stores the returned id,
                            // failure queues an UnSyncedAction and keeps the old row's id in
                            // inIds.
                            var apiResponse = ApiRepositories.Api.Services.Appointments.Update(raptDetails);
                            if (apiResponse.ResponseObject != null)
                            {
                                data.ApiId = apiResponse.ResponseObject.Id;
                                DbRepositories.Db.Tables.TrackedAppointments.Update(data);
                                inIds.Add(data.ApiId);
                            }
                            else
                            {
                                DbRepositories.Db.Tables.UnSyncActions.Add(new UnSyncedAction
                                {
                                    ActionType = Common.Enums.ActionTypes.UpdateRecurringRecurringItem,
                                    ErrorDescription = "Error Updating Recurring Reserve/Appointment",
                                    Description = apiResponse.ResponseMessage,
                                    ObjectType = Common.Enums.ObjectTypes.Recurrence,
                                    DateCreated = DateTime.Now,
                                    ActionTypeStringValue = "Updating Recurring Item"
                                });
                                EventLogger.Error("Error Updating Recurring Appointment / Reserve", new Exception(apiResponse.ResponseMessage));
                                DbRepositories.Db.Tables.TrackedAppointments.Update(item);
                                inIds.Add(data.ApiId);
                            }
                        }
                    }
                    else
                    {
                        // Matched rows are recorded as kept so they survive the deletion pass.
                        inIds.Add(tupleRes.ApiId);
                    }
                }

                // With no ids collected (no Outlook occurrences in range) nothing is deleted; this
                // also guarantees localItemsList is non-empty before First() is called.
                if (inIds.Any())
                {
                    var recurringId = localItemsList.First().RecurringApId;
                    var localOcc = DbRepositories.Db.Tables.TrackedAppointments.GetAll(recurringId);
                    var localIds = localOcc.Select(x => x.ApiId).ToArray();
                    // Any stored occurrence of the series whose ApiId was neither kept nor
                    // rewritten is removed, e.g. stored ids {11,12,13} with inIds {11,13} removes
                    // 12.
                    var toRemove = localIds.Where(x => !inIds.Contains(x));
                    if (toRemove.Any())
                    {
                        var inIds2 = toRemove.Select(x => x);
                        foreach (var data in inIds2)
                        {
                            // The API result is not checked; the local row is removed whatever the
                            // API returns.
                            if (itemType == RecurringObjectTypes.Reserve)
                            {
                                var deleteResponse = ApiRepositories.Api.Services.Reserves.Remove(data);
                                DbRepositories.Db.Tables.TrackedAppointments.Remove(data);
                            }
                            else
                            {
                                var deleteResponse =ApiRepositories.Api.Services.Appointments.Remove(data);
                                DbRepositories.Db.Tables.TrackedAppointments.Remove(data);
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
        /// Overwrites element 0 of the shared field and returns that same array object, so every
        /// caller holds the same array; the field must already hold at least one element.
        /// </summary>
        public int[] GetServiceId(int services)
        {
            servicesId[0] = Convert.ToInt32(services);
            return servicesId;
        }

        /// <summary>
        /// Daily patterns always map to "day" whatever the mask; otherwise the whole mask must
        /// equal one SessionState.RecurrencePeriods entry, so Monday+Wednesday (10) needs its own
        /// entry, and a missing entry yields an empty string.
        /// </summary>
        private string GetOlkRecurOn(int mask, OlkApi.OlRecurrenceType recurrenceType)
        {

            if (recurrenceType == OlkApi.OlRecurrenceType.olRecursDaily)
            {
                return "day";
            }
            var item = SessionState.RecurrencePeriods.FirstOrDefault(x => x.OlkDayOfWeekMask == mask);

            return item == null ? "" : item.Value;

        }

        /// <summary>
        /// Maps the Outlook interval to a RecurrenceNumbers value: with instance 0, daily gives
        /// "every" and weekly looks up the Every entry for the interval (every 2 weeks picks the
        /// Every entry numbered 2); with a non-zero instance only MonthNth is mapped, via the
        /// Number entry. Other combinations return "", and a missing entry makes First throw.
        /// </summary>
        private string GetOlkRecurAt(int interval, int instance, OlkApi.OlRecurrenceType recurrenceType)
        {
            var value = "";
            if (instance == 0)
            {
                switch (recurrenceType)
                {
                    case OlkApi.OlRecurrenceType.olRecursDaily:
                        value = "every";
                        break;
                    case OlkApi.OlRecurrenceType.olRecursWeekly:
                        value = SessionState.RecurrenceNumbers.First(x => x.Number == interval && x.RecurAtType == RecurAtTypes.Every).Value;
                        break;
                }
            }
            else
            {
                switch (recurrenceType)
                {
                    case OlkApi.OlRecurrenceType.olRecursMonthNth:
                        value = SessionState.RecurrenceNumbers.First(x => x.Number == interval && x.RecurAtType == RecurAtTypes.Number).Value;
                        break;
                }
            }

            return value;
        }

        /// <summary>
        /// Loads all recurring masters from the API and picks the one with this RecurringId; at
        /// least one must exist, since apiFMaster[0] is indexed directly. Returns true only when
        /// Outlook and the API both differ from the stored times.
        /// </summary>
        private bool SeriesHasChanged(MockAppointmentItem mockItem, RaptMaster localRapt)
        {
            string locationId = DbRepositories.Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(localRapt.ClientId);
            var apiResponse = ApiRepositories.Api.Services.RecurringAppointments.GetRaptMasters();
            var apiFMaster = apiResponse.ResponseObject.details.items.Where(x => Convert.ToInt32(x.masterAppointment.recurringAppointmentId) == localRapt.RecurringId).ToList();          
            TimeSpan startTime = (apiFMaster[0].masterAppointment.appointmentService[0].startTimestamp).TimeOfDay;
            TimeSpan endTime = (apiFMaster[0].masterAppointment.appointmentService[0].endTimestamp).TimeOfDay;
            // The API schedule keeps dates and times apart: the schedule start date plus the time
            // of day of the first service's start timestamp gives apiStart, and likewise for
            // apiEnd.
            DateTime apiStart = (Convert.ToDateTime(apiFMaster[0].recurringAppointmentSchedule.startDate) + startTime);
            DateTime apiEnd = (Convert.ToDateTime(apiFMaster[0].recurringAppointmentSchedule.endDate) + endTime);


            if (Convert.ToDouble(locationId) != TimeZoneInfo.Local.BaseUtcOffset.TotalHours)            
                {
                // Converts via current-culture strings and parses back, so mockItem leaves this
                // method in the location's time and any sub-second part is lost.
                mockItem.Start = Convert.ToDateTime(TimeZoneConversion.ConvertNativeTimeZoneToClientTimeZone(Convert.ToString(mockItem.Start), locationId));
                mockItem.End = Convert.ToDateTime(TimeZoneConversion.ConvertNativeTimeZoneToClientTimeZone(Convert.ToString(mockItem.End), locationId));
            }
            else
            {
                mockItem.Start = mockItem.Start;
                mockItem.End = mockItem.End;
            }
            
            // Worked case: Outlook moved to 10:00 while both the stored and the API times are
            // still 09:00, so identical is false, the API matches the stored start, and the result
            // is false, leading to the per-occurrence path.
            var identical = mockItem.Start == localRapt.Start && mockItem.End == localRapt.End;

            if (identical == false)
            {
                if (apiStart == localRapt.Start && apiEnd == localRapt.End)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else {
                return false;
            }


        }

        /// <summary>
        /// Chooses by the pair (Outlook private, stored private): newly private, no longer private,
        /// still private, or neither, the last being an ordinary appointment or reserve update.
        /// </summary>
        private void HandleModifiedAppointment(TrackedAppointment ap, bool olIsPrivate, OlkApi.AppointmentItem olItem)
        {

            var isPrivate = ap.IsPrivate;

            if (olIsPrivate && !isPrivate)//set appointment to private
            {
                HandlingSetToPrivateAppointment(ap, olItem);
            }
            else if (isPrivate && !olIsPrivate)
            {
                HandlingSetAppointmentToNotPrivate(olItem);
            }
            else if (isPrivate && olIsPrivate) //we are dealing with private appointment, text of the private appointment
            {
                HandlingUpdatePrivateAppointment(olItem);

            }
            else
            {
                try
                {
                    if (ap.TrackAppointmentType == TrackAppointmentTypes.Appointment)
                    {
                        _context.Appointments.Update(olItem, ap);
                        // The addon table for ap.ApiId is cleared and rebuilt from
                        // ap.TrackedAddonServices in order; an empty list leaves the table empty
                        // for this appointment.
                        if (ap.TrackedAddonServices != null)
                        {
                            int[] selectedAddons = new int[0];
                            selectedAddons = ap.TrackedAddonServices.Select(x => x.ServiceId).ToList().ToArray();
                            DbRepositories.Db.Tables.TrackedAddonServices.RemoveAll(ap.ApiId);
                            for (int n = 0; n < selectedAddons.Length; n++)
                            {
                                DbRepositories.Db.Tables.TrackedAddonServices.Add(selectedAddons[n],ap.ApiId);
                            }
                        }
                    }

                    else
                        _context.Reserves.Update(ap, olItem);
                }
                catch (Exception ex)
                {
                    ErrorLog.LogTheError(ex);
                }

            }

        }

        /// <summary>
        /// Falls back to a queued NewPrivateAppointment entry, so a private item that never reached
        /// the API can still be edited; with neither found nothing happens.
        /// </summary>
        private void HandlingUpdatePrivateAppointment(OlkApi.AppointmentItem olItem)
        {
            var privateAppt = DbRepositories.Db.Tables.PrivateAppointments.GetItem(olItem.EntryID).FirstOrDefault() ??
                              DbRepositories.Db.Tables.UnSyncItems.GetItem(olItem.EntryID,
                                  ActionTypes.NewPrivateAppointment);

            if (privateAppt != null)
            {
                _context.PrivateAppointments.UpdatePrivateAppointent(privateAppt, olItem, false);
            }
        }

        /// <summary>
        /// First throws when no private row exists for the EntryID; the catch logs it and nothing
        /// else changes.
        /// </summary>
        private void HandlingSetAppointmentToNotPrivate(OlkApi.AppointmentItem olkAppt)
        {
            try
            {
                var appt = DbRepositories.Db.Tables.PrivateAppointments.GetItem(olkAppt.EntryID).First();
                if (appt != null)
                {
                    var apDto = appt.ToAppointmentRecurrentDto();

                    apDto.IsPrivate = false;
                    // Whether or not the API accepts the switch, the item is stored locally as an
                    // Appointment and its private row is removed; on failure an UnSyncAppointments
                    // entry is queued as well.
                    var apiResponse = _context.PrivateAppointments.SetToUnPrivateAppointment(appt);
                    if (apiResponse.ResponseObject == null)
                    {
                        _unSyncContext.UnSyncAppointments.Add(olkAppt, apDto,
                            ActionTypes.SetToRegularAppointment, TrackAppointmentTypes.Reserve, apiResponse, false);
                    }


                    _context.Appointments.AddUpdateAppointmetToDb(apDto, olkAppt, TrackAppointmentTypes.Appointment);

                    DbRepositories.Db.Tables.PrivateAppointments.Remove(olkAppt.EntryID);
                }

            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Private appointments are tracked as Reserves: the local record is rewritten with that
        /// type whether or not the API call succeeds, and a private row is always added afterwards
        /// unless something throws.
        /// </summary>
        private void HandlingSetToPrivateAppointment(TrackedAppointment dbAppt, OlkApi.AppointmentItem olkAppt)
        {
            try
            {
                var apDto = dbAppt.ToAppointmentRecurrentDto();

                apDto.IsPrivate = true;
                var coreResponse = _context.PrivateAppointments.SetToPrivateAppointment(apDto);
                // ResponseObject is a bool here; false adds an UnSyncAppointments entry built from
                // the converted response.
                if (coreResponse.ResponseObject)
                {
                    _context.Appointments.AddUpdateAppointmetToDb(apDto, olkAppt, TrackAppointmentTypes.Reserve);
                }
                else
                {
                    _context.Appointments.AddUpdateAppointmetToDb(apDto, olkAppt, TrackAppointmentTypes.Reserve);
                    var response = coreResponse.ToObjectResponseHandlerDto();
                    _unSyncContext.UnSyncAppointments.Add(olkAppt, apDto, ActionTypes.SetToPrivateAppointment,
                        TrackAppointmentTypes.Reserve, response, true);
                }

                var item = apDto.ToUnSyncAppointment();
                item.OutlookId = olkAppt.EntryID;
                item.TrackAppointmentType = TrackAppointmentTypes.Reserve;
                DbRepositories.Db.Tables.PrivateAppointments.Add(item);
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Handler for Outlook's before-delete event. cancel is never set, so the Outlook delete
        /// always goes ahead; this only removes the matching API and local records.
        /// </summary>
        public void BeforeDelete(object item, ref Boolean cancel)
        {
            try
            {
                var CheckStaff = 0;
                // During a sync the account lookup is skipped and type 1 assumed; only account
                // types 1 and 2 are handled at all.
                if (SessionState.SyncState.ToString() != "Syncing")
                {
                    CheckStaff = CheckStaffMemberAccountType();
                }
                else
                {
                    CheckStaff = 1;
                }

                if (CheckStaff == 1 || CheckStaff == 2)
                {
                    var olkAppt = item as OlkApi.AppointmentItem;
                    if (olkAppt == null)
                        return;

                    string outlookId = olkAppt.EntryID;
                    try
                    {
                        // The item is blocked during the delete. Only the native and recurring
                        // delete paths unblock it, so a non-recurring BelraVio delete leaves it
                        // blocked.
                        AppointmentExtensions.Block(outlookId);
                        // The rest of the delete path works on this mock item; the COM object
                        // itself is released in the finally below.
                        var olkMockItem = olkAppt.ToMockAppointmentItem();
                        // Mirrors Item_Change: with SyncNativeAppointments on, TrackedNapts items
                        // are deleted by DeleteNapts, and other items are deleted only when no
                        // sync is running.
                        if (_appConfig.SyncNativeAppointments)
                        {
                            var isValidNapt = DbRepositories.DbNapts.Tables.TrackedNapts.GetItem(outlookId);
                            if (isValidNapt != null)
                            {
                                DeleteNapts(olkMockItem, outlookId);
                            }
                            else
                            {
                                if (SessionState.SyncState.ToString() != "Syncing")
                                {
                                    DeleteBelraVioAppointment(olkMockItem);
                                }
                            }
                        }
                        else
                        {
                            if (SessionState.SyncState.ToString() != "Syncing")
                            {
                                DeleteBelraVioAppointment(olkMockItem);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        EventLogger.Error("Error deleting private appointment in Outlook.", ex);
                    }
                    finally
                    {
                        MarshalExtensions.ShutDownAllInstances(olkAppt);
                    }

                }

            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }


        /// <summary>
        /// Finds the first open form whose Name matches, restores it from minimised and brings it
        /// forward, returning true; false when no open form has that name.
        /// </summary>
        private static bool CheckWindowOpen(string windowName)
        {
            for (int i = 0; i < Application.OpenForms.Count; i++)
            {
                if (Application.OpenForms[i].Name.Equals(windowName))
                {
                    Application.OpenForms[i].WindowState = FormWindowState.Normal;
                    Application.OpenForms[i].BringToFront();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Single items are looked up again by their own EntryID and removed through the
        /// NativeAppointments context; recurring items go to DeleteNaptTask.
        /// </summary>
        private void DeleteNapts(MockAppointmentItem mockItem, string outlookId)
        {
            try
            {
                if (!mockItem.IsRecurring)
                {
                    var outlookIdApp = mockItem.EntryId;
                    TrackedNapt chkDbItem = DbRepositories.DbNapts.Tables.TrackedNapts.GetItem(outlookIdApp);
                    if (chkDbItem != null)
                    {
                        _context.NativeAppointments.Remove(chkDbItem);
                    }
                }
                else
                {
                    DeleteNaptTask(mockItem);
                }

            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// The ItemType is compared as lowercase text with "series"; deleting a series drops its
        /// series row and then every stored occurrence, each removed locally before its API record,
        /// with API results ignored.
        /// </summary>
        private void DeleteNaptTask(MockAppointmentItem mockItem)
        {
            try
            {
                if (mockItem.ItemType.ToString().ToLower() == "series")
                {
                    var occList = DbRepositories.DbNapts.Tables.TrackedNapts.GetAll(mockItem.EntryId);

                    DbRepositories.DbNapts.Tables.RecurringTrackedNapts.Remove(mockItem.EntryId);
                    foreach (var occ in occList)
                    {
                        DbRepositories.DbNapts.Tables.TrackedNapts.Remove(occ);
                        var response = ApiRepositories.Api.Services.NativeAppointments.Remove(occ.ApiId);
                    }
                }
                else
                {
                    // For a single occurrence the lookup is keyed by the mock item itself rather
                    // than by EntryID alone.
                    var getItem = DbRepositories.DbNapts.Tables.TrackedNapts.GetItem(mockItem);
                    if (getItem != null)
                    {
                        DbRepositories.DbNapts.Tables.TrackedNapts.Remove(getItem);
                        var response = ApiRepositories.Api.Services.NativeAppointments.Remove(getItem.ApiId);
                    }
                }

            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
            finally
            {
                // This unblock is the one the native delete path relies on, since BeforeDelete
                // blocks but does not unblock.
                AppointmentExtensions.UnBlock(mockItem.EntryId);
            }
        }

        /// <summary>
        /// Single items: the stored row (or queued entry) is removed by its type, Appointment or
        /// Reserve, and any other type is left alone. Recurring items: the series master decides
        /// whether a whole series or one occurrence is removed.
        /// </summary>
        private void DeleteBelraVioAppointment(MockAppointmentItem mockItem)
        {
            if (!mockItem.IsRecurring)
            {
                var id = mockItem.EntryId;
                var ap = DbRepositories.Db.Tables.TrackedAppointments.GetAppts(id).FirstOrDefault();
                
                if (ap == null)
                {
                    ap = DbRepositories.Db.Tables.UnSyncItems.GetItem(id).FirstOrDefault()?.ToTrackedAppointment();
                }

                if (ap == null)
                    return;
                switch (ap.TrackAppointmentType)
                {
                    case TrackAppointmentTypes.Appointment:
                        _context.Appointments.Remove(ap);
                        break;
                    case TrackAppointmentTypes.Reserve:
                        _context.Reserves.Remove(ap);
                        break;
                }
            }
            else
            {
                var outlookId = mockItem.EntryId;
                // Returns the master row or null; with null the recurring delete does nothing and
                // the EntryID stays blocked.
                var rapt = DbRepositories.Db.Tables.RaptMaster.Exist(outlookId);
                if (rapt != null)
                {
                    try
                    {
                        var type = rapt.ObjectType;
                        if (rapt != null)
                        {
                            // A whole-series delete removes the series in the API by object type,
                            // then clears the master, its addons, its occurrences and their addons
                            // locally.
                            if (mockItem.ItemType == OpenApponintmentTypes.Series)
                            {
                                //call api
                                if (type == RecurringObjectTypes.Reserve)
                                {
                                    var response = ApiRepositories.Api.Services.RecurringReserves.RemoveSeries(rapt.RecurringId);
                                }
                                else
                                {
                                    var response =  ApiRepositories.Api.Services.RecurringAppointments.RemoveSeries(rapt.RecurringId);
                                }

                                DbRepositories.Db.Tables.RaptMaster.Remove(rapt.RecurringId);
                                DbRepositories.Db.Tables.RaptMasterAddonServices.RemoveAll(rapt.RecurringId);
                                DbRepositories.Db.Tables.TrackedAppointments.RemoveSeriesOccurrences(rapt.RecurringId);
                                DbRepositories.Db.Tables.TrackedAddonServices.RemoveRecAll(rapt.RecurringId);

                            }
                            if (mockItem.ItemType == OpenApponintmentTypes.Occurrence)
                            {
                                // Unlike Occurrencecheck, times are converted to the location's
                                // zone unconditionally here, then the occurrence is found by
                                // series id, converted start and end, and subject.
                                string locationId = DbRepositories.Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(rapt.ClientId);
                                var startOcc =Convert.ToDateTime(TimeZoneConversion.ConvertNativeTimeZoneToClientTimeZone(Convert.ToString(mockItem.Start), locationId));
                                var endOcc = Convert.ToDateTime(TimeZoneConversion.ConvertNativeTimeZoneToClientTimeZone(Convert.ToString(mockItem.End), locationId));
                                var occ = DbRepositories.Db.Tables.TrackedAppointments.GetItem(rapt.RecurringId, startOcc, endOcc, mockItem.Subject);  

                               
                                if (occ != null)
                                {
                                    //call api
                                    if (type == RecurringObjectTypes.Reserve)
                                    {
                                        ApiRepositories.Api.Services.Reserves.Remove(occ.ApiId);
                                    }
                                    else
                                    {
                                        ApiRepositories.Api.Services.Appointments.Remove(occ.ApiId);
                                    }
                                    // Local removal runs after the API call whatever that call
                                    // returned.
                                    DbRepositories.Db.Tables.TrackedAppointments.Remove(occ.ApiId);
                                    DbRepositories.Db.Tables.TrackedAddonServices.RemoveAll(occ.ApiId);
                                }
                            }

                            // Same lookup and removal as the occurrence case, for an item Outlook
                            // reports as Regular while still linked to a series master.
                            if (mockItem.ItemType == OpenApponintmentTypes.Regular)
                            {
                                string locationId = DbRepositories.Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(rapt.ClientId);
                                var startRegular = Convert.ToDateTime(TimeZoneConversion.ConvertNativeTimeZoneToClientTimeZone(Convert.ToString(mockItem.Start), locationId));
                                var endRegular = Convert.ToDateTime(TimeZoneConversion.ConvertNativeTimeZoneToClientTimeZone(Convert.ToString(mockItem.End), locationId));
                                var regular = DbRepositories.Db.Tables.TrackedAppointments.GetItem(rapt.RecurringId, startRegular, endRegular, mockItem.Subject);
                                if (regular != null)
                                {
                                    //call api
                                    if (type == RecurringObjectTypes.Reserve)
                                    {
                                        ApiRepositories.Api.Services.Reserves.Remove(regular.ApiId);
                                    }
                                    else
                                    {
                                        ApiRepositories.Api.Services.Appointments.Remove(regular.ApiId);
                                    }
                                    DbRepositories.Db.Tables.TrackedAppointments.Remove(regular.ApiId);
                                    DbRepositories.Db.Tables.TrackedAddonServices.RemoveAll(regular.ApiId);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.LogTheError(ex);
                    }
                    finally
                    {
                        AppointmentExtensions.UnBlock(mockItem.EntryId);
                    }
                }
            }
        }


        /// <summary>
        /// Pushes edits to a contact that is already tracked as a customer; only the first matching
        /// local customer is updated.
        /// </summary>
        public void ContactChange(object item)
        {
            try
            {

                if (SessionState.PreventPropagation) return;

                // A non-contact item makes the cast null, and the EntryID read then throws; the
                // catch logs it.
                var contactItem = item as OlkApi.ContactItem;
                var dbItem = _context.Customers.GetCustomerFromLocalDb(contactItem.EntryID);

		        if (dbItem.Any())
                {
                    _context.Customers.Update(contactItem, dbItem.First());
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Handler for a new Outlook item; it does anything only when SyncNativeAppointments is on,
        /// and only for appointments.
        /// </summary>
        public void Item_Add(object item)
        {
            if (SessionState.PreventPropagation) return;

            _appConfig = ConfigContext.ReadConfiguration();

            var olkAppt = item as OlkApi.AppointmentItem;
            if (olkAppt == null)
                return;

            string outlookId = olkAppt.EntryID;

            // Adds made by the add-in itself are blocked and ignored. The block taken here is
            // released once the add has been handled.
            if (AppointmentExtensions.IsBlocked(outlookId)) return;

            // Released in the finally below, after the add has been handled or has failed.
            AppointmentExtensions.Block(outlookId);

            var olkMockItem = olkAppt.ToMockAppointmentItem();
            try
            {
                if (_appConfig.SyncNativeAppointments)
                {
                    // Called before the existence check so an item that already matches a tracked
                    // row (by subject and start/end strings) gets its EntryID recorded; only an
                    // item that is still unknown afterwards is created.
                    _context.NativeAppointments.UpdateNaptOutlookIdExistPostAcceptance(olkMockItem.EntryId, olkMockItem.Subject, Convert.ToString(olkMockItem.Start), Convert.ToString(olkMockItem.End));
                    if (!_context.NativeAppointments.CheckNaptOutlookIdExist(outlookId))
                    {
                        SyncWithBelraVio(olkMockItem, olkAppt);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
            finally
            {
                AppointmentExtensions.UnBlock(outlookId);
                MarshalExtensions.ShutDownAllInstances(olkAppt);
            }
        }



        /// <summary>
        /// Single items are created directly; for recurring items Start and End are rebuilt from
        /// the pattern before the series is created.
        /// </summary>
        private void SyncWithBelraVio(MockAppointmentItem olkMockItem, OlkApi.AppointmentItem olkAppt)
        {

            try
            {
                if (!olkMockItem.IsRecurring)
                {
                    CreateRegularAppointment(olkMockItem);
                }
                else
                {
                    var recurr = olkAppt.GetRecurrencePattern();

                    //since this retrieves occurrences
                    var sDate = recurr.PatternStartDate;
                    var eDate = recurr.PatternEndDate;
                    var sTime = recurr.StartTime;
                    var eTime = recurr.EndTime;

                    // Seconds are zeroed; e.g. a pattern whose StartTime is 14:15 and EndTime
                    // 15:00 gives Start on the first day at 14:15:00 and End on the last day at
                    // 15:00:00.
                    olkMockItem.Start = new DateTime(sDate.Year, sDate.Month, sDate.Day, sTime.Hour, sTime.Minute, 0);
                    olkMockItem.End = new DateTime(eDate.Year, eDate.Month, eDate.Day, eTime.Hour, eTime.Minute, 0);
                    MarshalExtensions.ShutDownAllInstances(recurr);

                    CreateRecurringAppointments(olkMockItem);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// GET PATTERN
        /// in a recurring pattern, the get start and get end already have the dates set, just times for the original item
        /// Best is to grab the start and end dates of the pattern and then the times are added
        /// This will still have issues when recurring pattern changes, therefore sync up is needed
        /// </summary>
        private void CreateRecurringAppointments(MockAppointmentItem olkMockItem)
        {

            // Blocks the EntryID while the series is added, so events raised by that write are
            // skipped by the handlers' IsBlocked checks.
            var outlookId = olkMockItem.EntryId;
            AppointmentExtensions.Block(outlookId);
            try
            {

                _context.NativeAppointments.AddRecurring(olkMockItem);

            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
            finally
            {
                AppointmentExtensions.UnBlock(outlookId);
            }
        }

        private void CreateRegularAppointment(MockAppointmentItem olkMockItem)
        {

            // Same block-around-write pattern as the recurring case, for a single item.
            var outlookId = olkMockItem.EntryId;
            AppointmentExtensions.Block(outlookId);
            try
            {

                _context.NativeAppointments.Add(olkMockItem);

            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
            finally
            {
                AppointmentExtensions.UnBlock(outlookId);
            }

        }

        /// <summary>
        /// Item_Change treats 1 as "push every edit" and BeforeDelete acts only on 1 or 2; any
        /// other value is passed through unchanged.
        /// </summary>
        private int CheckStaffMemberAccountType()
        {

            int accountType = 0;
            accountType = _context.Authentication.CheckStaffMemberAccountType();
            return accountType;
        }
        /// <summary>
        /// Falls back to "no" when the API returns null, so callers always get a string.
        /// </summary>
        private static string CheckStaffMemberRoomStatus()
        {
            string roomStatus = "no";
            roomStatus = ApiRepositories.Api.Services.AppointmentsGrid.GetRoomsSharingStatus();
            if (roomStatus == null)
            {
                roomStatus = "no";
            }
            return roomStatus;
        }

        /// <summary>
        /// Cancellation cleanup: in the window from today 00:00:00 to 23:59:59 on the day
        /// LimitNumberOfDays later (e.g. 7 gives a window of eight calendar days), each item whose
        /// subject starts with "Canceled:" and matches a TrackedNapts row by EntryID and start/end
        /// strings is removed from the API and from the table.
        /// </summary>
        private void GetAllAppointments()
        {

            try
            {
                var days = _appConfig.LimitNumberOfDays.ToLimitDayNumber();

                var now = DateTime.Now;
                var startDate = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
                var dateTime = new DateTime(now.Year, now.Month, now.Day, 23, 59, 59);
                var endDate = dateTime.AddDays(days);

                IList<MockAppointmentItem> olkItems =
                OutlookRespositories.Outlook.Services.Appointments.GetMockAppointmentsInRange(startDate, endDate);
                var olkDetailsList = olkItems.ToList();

                foreach (var olkDetail in olkDetailsList)
                {
                    // A null subject is replaced with "" so StartsWith can be called on every
                    // item.
                    olkDetail.Subject = olkDetail.Subject ?? "";
                    if (Convert.ToString(olkDetail.Subject).StartsWith("Canceled:"))
                    {
                        var dbItem = DbRepositories.DbNapts.Tables.TrackedNapts.GetItem(olkDetail.EntryId,
                            Convert.ToString(olkDetail.Start), Convert.ToString(olkDetail.End));
                        if (dbItem != null)
                        {
                            var resp = ApiRepositories.Api.Services.NativeAppointments.Remove(dbItem.ApiId);
                            var rmv = DbRepositories.DbNapts.Tables.TrackedNapts.Remove(dbItem);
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
        /// Series cleanup: each stored series whose SubjectReason starts with "Canceled:" is
        /// removed from the table, and only when that removal reports success is the Outlook item
        /// removed too.
        /// </summary>
        private void GetAllNaptSeriesApp()
        {
            try
            {
                var recurItemList = DbRepositories.DbNapts.Tables.RecurringTrackedNapts.GetAllItem();
                foreach (var recurItem in recurItemList)
                {
                    recurItem.SubjectReason = recurItem.SubjectReason ?? "";
                    if (Convert.ToString(recurItem.SubjectReason).StartsWith("Canceled:"))
                    {
                        var dbItemRecur = DbRepositories.DbNapts.Tables.RecurringTrackedNapts.Remove(recurItem.OutlookId);
                        if (dbItemRecur)
                        {
                            var item = OutlookRespositories.Outlook.Services.Appointments.GetItem(recurItem.OutlookId);
                            var resp = OutlookRespositories.Outlook.Services.Appointments.Remove(recurItem.OutlookId);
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
        /// Undoes a move of a reserve: the fresh Outlook times are compared with the stored
        /// timestamps, and a difference restores the previous slot and shows an error prompt; an
        /// edit that leaves the times alone does nothing.
        /// </summary>
        private void RollbackDragAndDropForReserve(OlkApi.AppointmentItem olkItem)
        {
            try
            {
                //check the local database for this appt.  if starttime or endtime is different.. then rollback
                var olkAppitem = OutlookRespositories.Outlook.Services.Appointments.GetItem(olkItem.EntryID);
                // A missing local record makes the comparison throw; the catch logs it and no
                // rollback happens.
                var localAppointment = _context.Appointments.GetLocalAppt(olkItem.EntryID);

                if(olkAppitem.Start!= localAppointment.StartTimestamp.ToDateTime() || olkAppitem.End != localAppointment.EndTimestamp.ToDateTime())//if time changed do the rollback
                {
                    _context.Reserves.RollbackReserveToPreviousSlot(olkItem);
                    Common.Prompt.errorForm("Drag and drop for reserve is not allowed for MAPTS account", "Okay", 800);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Decides in Item_Change whether an edit from a non-type-1 account is rolled back as a
        /// reserve or pushed as an appointment.
        /// </summary>
        private bool IsReserveOrNot(string outlookId)
        {
            bool isReserve = false;
            isReserve = _context.Reserves.IsReserve(outlookId);

            return isReserve;
        }
    }
}
