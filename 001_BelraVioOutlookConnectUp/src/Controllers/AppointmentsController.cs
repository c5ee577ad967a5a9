/*
 * Pulls appointments from the remote API, mirrors them into the Outlook calendar and keeps a local
 * database of tracked appointments, add-on services and customers in step with both. Sync is the
 * entry point for a pull: it pages through the API from the last stored timestamp, then AddRange
 * refreshes customers and creates or updates calendar items, and UnTrackAppointment deletes local
 * items the API no longer returns. The other public methods carry single edits (create, update,
 * update one occurrence, remove) that go to the API first and then write to Outlook and the
 * tracked-appointment table. The tracked row, keyed by API id and Outlook EntryID, is the state
 * every path reads and rewrites, and failed remote edits are queued through the unsync context
 * instead of being lost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.ApiRepositories;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using BelraVio.OutlookConnectUp.AppLogs;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.DbRepositories;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Infraestructure.AppCodes;
using BelraVio.OutlookConnectUp.Infraestructure.AppMessages;
using BelraVio.OutlookConnectUp.OutlookRespositories;
using BelraVio.OutlookConnectUp.Session;
using AppointmentItem = Microsoft.Office.Interop.Outlook.AppointmentItem;

namespace BelraVio.OutlookConnectUp.Controllers
{
    /// <summary>
    /// Holds no appointment data itself; every method reads and writes the shared Db, Api, Outlook
    /// and SessionState services, so calls from different instances see the same tracked rows.
    /// </summary>
    public class AppointmentsController
    {        
        /// <summary>
        /// Used only by Update(AppointmentItem, TrackedAppointment) to record the API's answer.
        /// </summary>
        private readonly Contexts.AppContext _context;
        /// <summary>
        /// Queue of edits that could not reach the API, and of pending series to clear once a
        /// remote delete succeeds.
        /// </summary>
        private readonly UnSyncContext _unSyncContext;

        /// <summary>
        /// Each controller builds its own contexts; nothing else is set up, so the controller can
        /// be used right after construction.
        /// </summary>
        public AppointmentsController()
        {
            _context = new Contexts.AppContext();
            _unSyncContext = new UnSyncContext();
        }

        /// <summary>
        /// Runs a full pull in a fixed order: read the last sync point, fetch every page, apply the
        /// pulled set, then untrack what is missing. Any exception in that chain switches the
        /// appointments state to Offline and stops the pull, so AddRange and UnTrackAppointment run
        /// only after every page was fetched.
        /// </summary>
        public void Sync()
        {
            try
            {
                // Marked Online up front so a successful pull leaves the state Online; only the
                // catch below sets it back.
                SessionState.SetAppointmentsState(SyncResourcesStates.Online);

                var appConfig = ConfigContext.ReadConfiguration();

                List<AppointmentRecurrentDto> osAppts = new List<AppointmentRecurrentDto>();

                // Zero-based page index sent with each request and advanced once per loop pass.
                int pageNumber = 0;
                int listCount;

                    // The newest LastUpdatedTimestamp among tracked appointments becomes the lower
                    // bound for the API query, so only changes after the last stored one are
                    // requested.
                    var appsinfo = Db.Tables.TrackedAppointments.GetMaxLastUpdateTimestamp().ToList();

                    if (appsinfo.Any())
                    {
                        appConfig.AppointmentLastSync = appsinfo.First().LastUpdatedTimestamp;
                        ConfigContext.SaveConfiguration(appConfig);
                    }
                    else
                    {
                        // With no tracked appointments the bound drops to DateTime's first day, so
                        // the API is asked for everything from the start.
                        appConfig.AppointmentLastSync = new DateTime(1, 1, 1);
                        ConfigContext.SaveConfiguration(appConfig);
                    }
                                
                // A page with 100 or more items triggers another request. For pages of 100, 100
                // and 37 items the loop makes three calls (pages 0, 1, 2), collects 237
                // appointments and stops on the short page.
                do
                {
                    var response = Api.Services.Appointments.GetAllAppointments(appConfig.AppointmentLastSync, pageNumber);

                    // A null response or a null payload both abort the whole pull through the
                    // outer catch, and pages already gathered are discarded.
                    if (response == null) throw new Exception("Could not get response from request");

                    if (response.ResponseObject == null) throw new Exception(response.ResponseMessage);

                    osAppts.AddRange(response.ResponseObject);

                    listCount = response.ResponseObject.Count();

                    SessionState.CustomerId = ""; //Retrieve Customer fresh from the api in next calls

                    pageNumber++;

                } while (listCount >= 100);

                // AddRange must run before UnTrackAppointment: it creates and tracks the pulled
                // items, and UnTrackAppointment then compares tracked ids against this same list.
                AddRange(osAppts);
                UnTrackAppointment(osAppts);


            }
            catch (Exception ex)
            {
                SessionState.SetAppointmentsState(SyncResourcesStates.Offline);
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Replaces the local appointment field set with the one from the API. A null reply leaves
        /// the table untouched, while an empty reply clears it and adds nothing.
        /// </summary>
        public void SyncAppointmentFieldSet()
        {
            try
            {
                var appointmentFieldSet = Api.Services.Appointments.GetAppointmentFieldSet();

                if (appointmentFieldSet == null) return;

                // The table is emptied before the loop, so the GetItem check below only guards
                // against duplicate ids within the same reply.
                Db.Tables.TrackedAppointmentFieldSet.removeAll();

                if (!appointmentFieldSet.Any())  return;

                foreach (var f in appointmentFieldSet)
                {
                    var dbFieldSetID = Db.Tables.TrackedAppointmentFieldSet.GetItem(f.Id);

                    if (dbFieldSetID == null)
                    {
                        Db.Tables.TrackedAppointmentFieldSet.Add(f);
                    }
                }

                var localIds = Db.Tables.TrackedAppointmentFieldSet.GetAll().Select(x => x.Id).ToArray();

                var remoteIds = appointmentFieldSet.Select(x => x.Id).ToArray();

                var idsToRemove = remoteIds.Where(x => !localIds.Contains(x)).ToList();

                if (idsToRemove.Any())
                {
                    Db.Tables.TrackedAppointmentFieldSet.RemoveRange(idsToRemove);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Refreshes the local copy of every customer referenced by the pulled appointments, then
        /// creates, updates or leaves alone each non-recurring appointment in Outlook. Recurring
        /// items in the list are not written to the calendar here.
        /// </summary>
        public void AddRange(IEnumerable<AppointmentRecurrentDto> osAppts)
        {
            // Despite its name, this sequence keeps only the appointments whose IsRecurring is
            // false; it is enumerated lazily in the loop further down.
            var recur = osAppts.Where(x => (!x.IsRecurring));

            // Customer ids come from all pulled appointments, recurring ones included, and
            // duplicates are collapsed so each customer is fetched once.
            var custIds = osAppts.Select(x => x.CustomerId).Distinct().ToArray();

            if (custIds.Count() >= 1)
            {
                var trackedCustomers = Api.Services.Customers.GetCustomersByIds(custIds);

                foreach (var cust in trackedCustomers)
                {

                    bool AllowCustomerSync = true;

                    // A customer counts as already known only when exactly one tracked row exists
                    // for its id; zero or several rows both lead to a fresh copy being written.
                    List<TrackedCustomer> trackedCustomer_List = Db.Tables.TrackedCustomers.GetCustomer(cust.Id).ToList();


                    if (trackedCustomer_List.Count() == 1)
                    {

                        DateTime TrackloadTimeStamp = Convert.ToDateTime(trackedCustomer_List[0].LastUpdateTimeStamp); // getting timetamp from local Database

                        DateTime custTimeStamp = Convert.ToDateTime(cust.CustomerDetails.LastUpdateTimeStamp); // getting timetamp from API 


                        // Both timestamps go through Convert.ToDateTime, so string forms that
                        // parse to the same instant compare equal and the customer is skipped.
                        if (TrackloadTimeStamp == custTimeStamp) // Timestamp Comparison
                        {

                            AllowCustomerSync = false; // no Difference in timestamp so Customer Sync will be false       

                        }
                        else
                        {                           

                            AllowCustomerSync = true; // Customer Sync is true, new customer info will be added to tracked customers          

                        }

                    }
                    else
                    {

                        AllowCustomerSync = true; // Customer Info will be loaded because no Customer ccan be found in tracked customers table for customerID

                    }



                    if (AllowCustomerSync == true)
                    {

                        // Builds the local customer record field by field from the API details.
                        // Nullable numeric ids fall back to 0 and nullable contact flags fall back
                        // to true, so a customer with no OkayToCall value is stored as callable.
                        var custsync = new CustomersyncDto();

                        custsync.FirstName = cust.CustomerDetails.FirstName;
                        custsync.MiddleName = cust.CustomerDetails.MiddleName;
                        custsync.LastName = cust.CustomerDetails.LastName;
                        custsync.EmployeeId = Convert.ToInt32(cust.CustomerDetails.EmployeeId);
                        custsync.ClientId = Convert.ToInt32(cust.CustomerDetails.ClientId);
                        custsync.CustomerTypeId = (cust.CustomerDetails.CustomerTypeId == null) ? 0 :  Convert.ToInt32(cust.CustomerDetails.CustomerTypeId);
                        custsync.Email = cust.CustomerDetails.Email;
                        custsync.Id = cust.Id;
                        custsync.CustomerStatusId = (cust.CustomerDetails.CustomerStatusId == null) ? 0 : Convert.ToInt32(cust.CustomerDetails.CustomerStatusId);
                        custsync.OkayToContact = (cust.CustomerDetails.OkayToContact == null) ? true : Convert.ToBoolean(cust.CustomerDetails.OkayToContact);
                        custsync.PostalCode = cust.CustomerDetails.PostalCode;
                        custsync.AssignedToEmployeeId = (cust.CustomerDetails.AssignedToEmployeeId == null) ? 0 : Convert.ToInt32(cust.CustomerDetails.AssignedToEmployeeId);
                        custsync.BirthDate = cust.CustomerDetails.BirthDate;
                        custsync.City = cust.CustomerDetails.City;
                        custsync.DaytimePhone = cust.CustomerDetails.DaytimePhone;
                        custsync.Employer = cust.CustomerDetails.Employer;
                        custsync.Gender = cust.CustomerDetails.Gender;
                        custsync.LeadTypeId = (cust.CustomerDetails.LeadTypeId == null) ? 0 : Convert.ToInt32(cust.CustomerDetails.LeadTypeId);
                        custsync.Login = cust.CustomerDetails.Login;
                        custsync.Password = cust.CustomerDetails.Password;
                        custsync.MiddleName = cust.CustomerDetails.MiddleName;
                        custsync.MobilePhone = cust.CustomerDetails.MobilePhone;
                        custsync.OkayToCall = (cust.CustomerDetails.OkayToCall == null) ? true : Convert.ToBoolean(cust.CustomerDetails.OkayToCall);
                        custsync.OkayToEmail = (cust.CustomerDetails.OkayToEmail == null) ? true : Convert.ToBoolean(cust.CustomerDetails.OkayToEmail);
                        custsync.OkayToMail = (cust.CustomerDetails.OkayToMail == null) ? true : Convert.ToBoolean(cust.CustomerDetails.OkayToMail);

                        custsync.PaymentTypeId =  (cust.CustomerDetails.PaymentTypeId == null) ? 0 : Convert.ToInt32(cust.CustomerDetails.PaymentTypeId);

                        custsync.SpecialNeeds = cust.CustomerDetails.SpecialNeeds;
                        custsync.State = cust.CustomerDetails.State;
                        custsync.Address1 = cust.CustomerDetails.Address1;
                        custsync.AllowLogin = cust.CustomerDetails.AllowLogin;
                        custsync.DetailType = cust.CustomerDetails.DetailType;
                        custsync.LastUpdateTimeStamp = cust.CustomerDetails.LastUpdateTimeStamp;
                        custsync.Occupation = cust.CustomerDetails.Occupation;
                        custsync.AccountNumber = cust.CustomerDetails.AccountNumber;
                        custsync.Address2 = cust.CustomerDetails.Address2;
                        custsync.InternalAlertMessage = cust.CustomerDetails.InternalAlertMessage;
                        custsync.NameOnCard = cust.CustomerDetails.NameOnCard;
                        custsync.NighttimePhone = cust.CustomerDetails.NighttimePhone;
                        custsync.ReferredBy = cust.CustomerDetails.ReferredBy;
                        // Marked as synced with no Outlook entry, which AddCustToLocalDb relies on
                        // to allow later overwrites of this row.
                        custsync.Synced = true;
                        custsync.EntryId = null;


                        AddCustToLocalDb(custsync);

                    }
                }

                // Runs once after all customers are written, so the session list and the stored
                // customer sync point reflect the whole batch.
                RefreshCustomersList();

            }

            foreach (var apptRecDto in recur)
            {
                // Services are split only when more than one is attached. Entries with typeId 1
                // stay as services, typeId 2 move to add-ons, and any other typeId is dropped. For
                // typeIds 1, 2, 2 the result is one service and two add-ons; a single service is
                // left as it is, whatever its type.
                if (apptRecDto.Services.Count() > 1)
                {
                    var newlist = new List<ServiceWrapperDto>();
                    var newlist2 = new List<ServiceWrapperDto>();

                    foreach (var item in apptRecDto.Services.ToList())
                    {
                        if (item.serviceDetails.typeId == 2)
                        {
                            newlist2.Add(item);
                        }

                        if (item.serviceDetails.typeId == 1)
                        {
                            newlist.Add(item);
                        }

                    }

                    apptRecDto.Services = newlist;
                    apptRecDto.AddonServices = newlist2;
                }

                // Each appointment has its own try, so one failing item is logged and the rest of
                // the batch still runs.
                try
                {
                    switch (Outlook.Services.Appointments.AppointmentExist(apptRecDto, false))
                    {
                        // A new Outlook item is created and then tracked under the EntryID it
                        // received.
                        case ApptLocalStatus.NotExist:
                            var olkAppt = Outlook.Services.Appointments.Add(apptRecDto, ApptLocalStatus.NotExist);
                            AddUpdateAppointmetToDb(apptRecDto, olkAppt, TrackAppointmentTypes.Appointment);
                            break;
                        // Known items still go through UpdateOutlookAppointment, which rewrites
                        // the tracked row only when the API's WhenUpdated differs from the stored
                        // timestamp.
                        case ApptLocalStatus.Exist:
                            UpdateOutlookAppointment(apptRecDto);
                            Outlook.Services.Appointments.UpdateOutlookApptsAsperSettings(apptRecDto);
                            EventLogger.Info("Appointment already tracked");
                            break;
                        case ApptLocalStatus.Modified:
                            UpdateOutlookAppointment(apptRecDto);
                            Outlook.Services.Appointments.UpdateOutlookApptsAsperSettings(apptRecDto);
                            break;
                    }

                }
                catch (Exception ex)
                {
                    ErrorLog.LogTheError(ex);
                }

            }




        }

        /// <summary>
        /// Uses the first tracked row for the API id to find the Outlook item. If no row exists,
        /// First throws and the caller's catch logs it. A missing Outlook item is recreated and
        /// tracked again.
        /// </summary>
        public void UpdateOutlookAppointment(AppointmentRecurrentDto osAppt)
        {
            var outlookId = Db.Tables.TrackedAppointments.GetAppts(osAppt.Id).Select(a => a.OutlookId).First();

            var olkAppt = Outlook.Services.Appointments.GetItem(outlookId);

            if (olkAppt != null)
            {
                var entryId = olkAppt.EntryID;

                try
                {
                    // Comparing against WhenUpdated avoids rewriting the tracked row when the API
                    // reports no change since the last pull.
                    var lastLocalUpdateTimestamp = Db.Tables.TrackedAppointments.GetAppts(osAppt.Id).Select(a => a.LastUpdatedTimestamp).First();
                    if (lastLocalUpdateTimestamp != osAppt.WhenUpdated)
                        AddUpdateAppointmetToDb(osAppt, olkAppt, TrackAppointmentTypes.Appointment);

                }
                catch (Exception ex)
                {
                    ErrorLog.LogTheError(ex);
                }
                finally
                {
                    // Runs whether or not the update threw, so the COM item is released on both
                    // paths.
                    olkAppt.ShutDownAllInstances();
                }


            }
            else
            {
                AppointmentItem appItem = Outlook.Services.Appointments.Add(osAppt, ApptLocalStatus.NotDefined);
                AddUpdateAppointmetToDb(osAppt, appItem, TrackAppointmentTypes.Appointment);
            }
        }


        /// <summary>
        /// Returns true only when a queued unsynced row with the same Outlook id matches every
        /// listed field, client, customer, employee, services, group size, status and both
        /// timestamps; any difference or no row gives false.
        /// </summary>
        public bool UnSyncAppointmentExist(UnSyncAppts osUnsyncAppt)
        {
            var unSyncAppointment = Db.Tables.UnSyncItems.GetItem(osUnsyncAppt.OutlookId).FirstOrDefault(u => u.OutlookId == osUnsyncAppt.OutlookId);

            if (unSyncAppointment != null)
            {
                return unSyncAppointment.ClientId == osUnsyncAppt.ClientId &&
                unSyncAppointment.ClientMasterId == osUnsyncAppt.ClientMasterId &&
                unSyncAppointment.CustomerId == osUnsyncAppt.CustomerId &&
                unSyncAppointment.EmployeeId == osUnsyncAppt.EmployeeId &&
                unSyncAppointment.Services == osUnsyncAppt.Services &&
                unSyncAppointment.NumberInGroup == osUnsyncAppt.NumberInGroup &&
                unSyncAppointment.StatusId == osUnsyncAppt.StatusId &&
                unSyncAppointment.StartTimestamp == osUnsyncAppt.StartTimestamp &&
                unSyncAppointment.EndTimestamp == osUnsyncAppt.EndTimestamp;
            }

            return false;
        }

        /// <summary>
        /// Tracks an appointment by a given Outlook id instead of a live item, choosing insert or
        /// update by whether a row matches both ids. The result carries a success flag and message,
        /// and is null when the lookup or conversion throws.
        /// </summary>
        public ResponseHandlerStructDto<bool> AddUpdateAppointmetToDb(AppointmentRecurrentDto apiAppointment, string outlookId, TrackAppointmentTypes dbApptType)
        {
            ResponseHandlerStructDto<bool> response;
            try
            {
                var dbAppt = Db.Tables.TrackedAppointments.GetAppts(apiAppointment.Id, outlookId).FirstOrDefault();   //Search by outlook id


                // Only the first service id is tracked: for services with ids 12 and 15 the row
                // stores 12, and an empty list stores 0 through FirstOrDefault.
                var services = 0;
                // Starts empty so a null AddonServices list still yields an array, and the add-on
                // rewrite below then clears the stored add-ons.
                var addonservices = new int[0];

                if (apiAppointment.Services != null)
                {
                    services = apiAppointment.Services.Select(x => x.id).FirstOrDefault();
                }

                if (apiAppointment.AddonServices != null)
                {
                    addonservices = apiAppointment.AddonServices.Select(x => x.id).ToList().ToArray();
                }


                if (dbAppt == null)
                {
                    response = AddNewAppointment(apiAppointment, outlookId, dbApptType, services, addonservices) ? ResponseHandlerHelpers.ReturnBooleanRespose(SucceedMessages.Appointments.CreateAppointment, 0, true) : ResponseHandlerHelpers.ReturnBooleanRespose(FailMessages.Appointments.CouldNotSaveAppointment, FailCodes.Appoitments.CouldNotSaveAppointment, false);
                }
                else
                {
                    response = UpdateAppointment(apiAppointment, outlookId, dbApptType, dbAppt, services, addonservices) ? ResponseHandlerHelpers.ReturnBooleanRespose(SucceedMessages.Appointments.CreateAppointment, 0, true) : ResponseHandlerHelpers.ReturnBooleanRespose(FailMessages.Appointments.CouldNotModifyAppointment, FailCodes.Appoitments.CouldNotModifyAppointment, false);
                }


            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                response = null;
            }


            return response; ;
        }

        /// <summary>
        /// Rewrites an existing tracked row. Start and end come from the Outlook item, converted to
        /// the API string form, rather than from the API record, so the row holds the calendar's
        /// current times. Returns false and logs on any failure.
        /// </summary>
        private static bool UpdateAppointment(AppointmentRecurrentDto apiAppointment, string outlookId, TrackAppointmentTypes dbApptType, TrackedAppointment dbAppt, int services, int[] addonservices)
        {
            try
            {
                var olkAppt = Outlook.Services.Appointments.GetItem(outlookId);
                // The item is turned into a detached copy before ShutDownAllInstances, which is
                // why the times are read from the copy afterwards.
                var osAppt = olkAppt.ToMockAppointmentItem();
                olkAppt.ShutDownAllInstances();

                dbAppt.OutlookId = outlookId;
                dbAppt.IsRecurring = apiAppointment.IsRecurring;
                dbAppt.ApiId = apiAppointment.Id;
                dbAppt.TrackAppointmentType = dbApptType;
                dbAppt.IsPrivate = apiAppointment.IsPrivate;


                dbAppt.CustomerId = apiAppointment.CustomerId;

                dbAppt.Services = services;
                dbAppt.StartTimestamp = osAppt.Start.ToApiDateTimeString();
                dbAppt.EndTimestamp = osAppt.End.ToApiDateTimeString();
                dbAppt.Reason = apiAppointment.Description;
                dbAppt.CustomerNotes = apiAppointment.CustomerNotes;


                AppointmentUtils.GetSubData(dbAppt.CustomerId, dbAppt.Services, apiAppointment.Services);

                // Stamped with the API's LastUpdatedTimestamp so the next pull's lower bound and
                // UpdateOutlookAppointment's comparison both see this version.
                dbAppt.LastUpdatedTimestamp = apiAppointment.LastUpdatedTimestamp;
                Db.Tables.TrackedAppointments.Update(dbAppt);
                
                if (addonservices != null)
                {

                    // Add-ons are replaced, not merged: all rows for the API id are cleared, then
                    // each id in the array is added back.
                    Db.Tables.TrackedAddonServices.RemoveAll(apiAppointment.Id);
                    for (int i = 0; i < addonservices.Count(); i++)
                    {
                        Db.Tables.TrackedAddonServices.Add(addonservices[i], apiAppointment.Id);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Inserts a new tracked row from the API record, with times taken from the API rather than
        /// from Outlook. Returns false and logs on any failure, so the caller can report a save
        /// error.
        /// </summary>
        private static bool AddNewAppointment(AppointmentRecurrentDto apiAppointment, string outlookId, TrackAppointmentTypes dbApptType, int services, int[] addonservices)
        {
            try
            {
                var dbAppt = new TrackedAppointment
                {
                    ApiId = apiAppointment.Id,
                    OutlookId = outlookId
                };

                // Non-recurring appointments store 0 as the recurring id.
                dbAppt.RecurringApId = apiAppointment.IsRecurring ? apiAppointment.RecurringId : 0;
                dbAppt.TrackAppointmentType = dbApptType;
                dbAppt.IsRecurring = apiAppointment.IsRecurring;
                dbAppt.IsPrivate = apiAppointment.IsPrivate;

                dbAppt.ClientId = apiAppointment.ClientId;
                dbAppt.ClientMasterId = apiAppointment.ClientMasterId;
                dbAppt.CustomerId = apiAppointment.CustomerId;
                dbAppt.EmployeeId = apiAppointment.EmployeeId;
                dbAppt.EndTimestamp = apiAppointment.EndTimestamp;
                dbAppt.NumberInGroup = apiAppointment.NumberInGroup;
                dbAppt.Services = services;
                dbAppt.StartTimestamp = apiAppointment.StartTimestamp;

                dbAppt.StatusId = apiAppointment.StatusId;
                dbAppt.CustomerNotes = apiAppointment.CustomerNotes;


                dbAppt.RoomId = apiAppointment.RoomId;

                // Convert.ToInt32 turns a null vehicle id into 0; the nullable text fields that
                // follow are stored as empty strings rather than null.
                dbAppt.VehicleMakeId = Convert.ToInt32(apiAppointment.VehicleMakeId);
                dbAppt.VehicleModelId = Convert.ToInt32(apiAppointment.VehicleModelId);
                dbAppt.ModelYear = apiAppointment.ModelYear == null ? "" : apiAppointment.ModelYear;
                dbAppt.VehicleOther = apiAppointment.VehicleOther == null ? "" : apiAppointment.VehicleOther;
                dbAppt.VIN = apiAppointment.VIN == null ? "" : apiAppointment.VIN;
                dbAppt.Odometer = apiAppointment.Odometer == null ? "" : apiAppointment.Odometer;
                dbAppt.DealerName = apiAppointment.DealerName == null ? "" : apiAppointment.DealerName;
                dbAppt.DealerAddress = apiAppointment.DealerAddress == null ? "" : apiAppointment.DealerAddress;
                dbAppt.SalvageReason = apiAppointment.SalvageReason == null ? "" : apiAppointment.SalvageReason; 
                dbAppt.CertNumber = apiAppointment.CertNumber == null ? "" : apiAppointment.CertNumber; 
                dbAppt.RecurrenceRule = apiAppointment.RecurrenceRule;

                // The calendar name comes from the session at save time, so the row records which
                // calendar it was written to.
                dbAppt.CalendarName = SessionState.CalendarName;
                dbAppt.LastUpdatedTimestamp = apiAppointment.LastUpdatedTimestamp;
                var newdbAppt = dbAppt;
                AppointmentUtils.GetSubData(newdbAppt.CustomerId, newdbAppt.Services, apiAppointment.Services);
                Db.Tables.TrackedAppointments.Add(newdbAppt);

                if (addonservices != null)
                {
                    for (int i = 0; i < addonservices.Count(); i++)
                    {
                        Db.Tables.TrackedAddonServices.Add(addonservices[i], apiAppointment.Id);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Main path that records an API appointment against a live Outlook item, looked up by API
        /// id and the item's EntryID. It inserts a row when none matches, otherwise overwrites the
        /// matched one. Failures are logged and not reported, so callers cannot tell whether the
        /// row was saved.
        /// </summary>
        public void AddUpdateAppointmetToDb(AppointmentRecurrentDto apiAppointment, AppointmentItem olkAppt, TrackAppointmentTypes dbApptType)
        {
            try
            {
                // Copies WhenUpdated into LastUpdatedTimestamp on the caller's own object, so the
                // stored timestamp and any later use of that object carry the API's update time.
                apiAppointment.LastUpdatedTimestamp = apiAppointment.WhenUpdated;

                var dbAppt = Db.Tables.TrackedAppointments.GetAppts(apiAppointment.Id, olkAppt.EntryID).FirstOrDefault();   //Search by outlook id

                var services = 0;

                var addonservices = new int[0];

                if (apiAppointment.Services != null)
                {
                    services = apiAppointment.Services.Select(x => x.id).FirstOrDefault();
                }

                if (apiAppointment.AddonServices != null)
                {
                    addonservices = apiAppointment.AddonServices.Select(x => x.id).ToList().ToArray();
                }


                if (dbAppt == null)
                {
                    var appt = new TrackedAppointment
                    {
                        ApiId = apiAppointment.Id,
                        OutlookId = olkAppt.EntryID
                    };

                    appt.RecurringApId = apiAppointment.IsRecurring ? apiAppointment.RecurringId : 0;
                    appt.TrackAppointmentType = dbApptType;
                    appt.IsRecurring = apiAppointment.IsRecurring;
                    appt.IsPrivate = apiAppointment.IsPrivate;

                    appt.ClientId = apiAppointment.ClientId;
                    appt.ClientMasterId = apiAppointment.ClientMasterId;
                    appt.CustomerId = apiAppointment.CustomerId;
                    appt.EmployeeId = apiAppointment.EmployeeId;
                    appt.EndTimestamp = apiAppointment.EndTimestamp;
                    appt.NumberInGroup = apiAppointment.NumberInGroup;
                    appt.Services = services;
                    appt.RoomId = apiAppointment.RoomId;
                    appt.StartTimestamp = apiAppointment.StartTimestamp;
                    appt.StatusId = apiAppointment.StatusId;

                    // New Fields V2

                    appt.PONumber = apiAppointment.PONumber;
                    appt.VehicleOther = apiAppointment.VehicleOther;
                    appt.DealerName = apiAppointment.DealerName;
                    appt.DealerAddress = apiAppointment.DealerAddress;
                    appt.VIN = apiAppointment.VIN;
                    appt.Odometer = apiAppointment.Odometer;
                    appt.SalvageReason = apiAppointment.SalvageReason;
                    appt.CertNumber = apiAppointment.CertNumber;


                    appt.CustomerNotes = apiAppointment.CustomerNotes;
                    appt.EmployeeNotes = apiAppointment.EmployeeNotes;
                    appt.LastUpdatedTimestamp = apiAppointment.LastUpdatedTimestamp;
                    appt.RecurrenceRule = apiAppointment.RecurrenceRule;
                    appt.CalendarName = SessionState.CalendarName;

                    var newdbAppt = appt;
                    // Subject and reason are taken from the Outlook item's subject, so the item
                    // must already hold its final subject when this runs.
                    SetSubjectReason(apiAppointment, olkAppt, dbApptType, newdbAppt);
                    Db.Tables.TrackedAppointments.Add(newdbAppt);

                    if (addonservices != null)
                    {
                        Db.Tables.TrackedAddonServices.RemoveAll(apiAppointment.Id);
                        {
                            for (int i = 0; i < addonservices.Count(); i++)
                            {
                                Db.Tables.TrackedAddonServices.Add(addonservices[i], apiAppointment.Id);
                            }
                        }
                    }
                }
                else
                {
                    // Rewriting OutlookId from the live item keeps the row pointing at the current
                    // EntryID.
                    dbAppt.OutlookId = olkAppt.EntryID;
                    dbAppt.ApiId = apiAppointment.Id;
                    dbAppt.IsRecurring = apiAppointment.IsRecurring;
                    dbAppt.TrackAppointmentType = dbApptType;

                    dbAppt.ClientId = apiAppointment.ClientId;

                    dbAppt.IsPrivate = apiAppointment.IsPrivate;

                    dbAppt.CustomerId = apiAppointment.CustomerId;

                    dbAppt.Services = services;
                    dbAppt.StartTimestamp = apiAppointment.StartTimestamp;
                    dbAppt.EndTimestamp = apiAppointment.EndTimestamp;
                    // Reason is set from the description here, but SetSubjectReason on the next
                    // line overwrites it from the Outlook subject.
                    dbAppt.Reason = apiAppointment.Description;
                    SetSubjectReason(apiAppointment, olkAppt, dbApptType, dbAppt);
                    dbAppt.CustomerNotes = apiAppointment.CustomerNotes;
                    dbAppt.EmployeeNotes = apiAppointment.EmployeeNotes;

                    // New Fields V2

                    dbAppt.PONumber = apiAppointment.PONumber;
                    dbAppt.VehicleOther = apiAppointment.VehicleOther;
                    dbAppt.DealerName = apiAppointment.DealerName;
                    dbAppt.DealerAddress = apiAppointment.DealerAddress;
                    dbAppt.VIN = apiAppointment.VIN;
                    dbAppt.Odometer = apiAppointment.Odometer;
                    dbAppt.SalvageReason = apiAppointment.SalvageReason;
                    dbAppt.CertNumber = apiAppointment.CertNumber;


                    dbAppt.RoomId = apiAppointment.RoomId;

                    dbAppt.LastUpdatedTimestamp = apiAppointment.LastUpdatedTimestamp;

                    Db.Tables.TrackedAppointments.Update(dbAppt);


                    if (addonservices != null)
                    {
                        Db.Tables.TrackedAddonServices.RemoveAll(apiAppointment.Id);
                        {
                            for (int i = 0; i < addonservices.Count(); i++)
                            {
                                Db.Tables.TrackedAddonServices.Add(addonservices[i], apiAppointment.Id);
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
        /// Decides where the Outlook subject is stored. Reserve items that are private keep it as
        /// Subject with an empty Reason, and non-private Reserve items store it as Reason with an
        /// empty Subject. Every other type stores it as Subject.
        /// </summary>
        private void SetSubjectReason(AppointmentRecurrentDto osAppt, AppointmentItem olkAppt, TrackAppointmentTypes dbApptType, TrackedAppointment dbApptItem)
        {
            var appointmentSubject = olkAppt.Subject;

            if (dbApptType == TrackAppointmentTypes.Reserve)
            {
                if (osAppt.IsPrivate)
                {
                    dbApptItem.Subject = appointmentSubject;
                    dbApptItem.Reason = "";
                }
                else
                {
                    dbApptItem.Subject = "";
                    dbApptItem.Reason = appointmentSubject;
                }
            }
            else
            {
                dbApptItem.Subject = appointmentSubject;
                dbApptItem.Reason = "";
            }
        }

        /// <summary>
        /// Creates a calendar item first, then asks the API to create the appointment. On API
        /// success the item is tracked under the new API id; on failure the item is removed again,
        /// so Outlook is not left with an untracked entry.
        /// </summary>
        public ResponseHandlerDto<AppointmentRecurrentDto> Add(AppointmentRecurrentDto newAppointment)
        {
            try
            {
                var appitem = Outlook.Services.Appointments.Add(newAppointment, ApptLocalStatus.NotDefined);

                if (appitem == null)
                {
                    // No Outlook item means nothing was sent to the API.
                    return ResponseHandlerHelpers.ReturnErrorForOutlookResponseNotReceived<AppointmentRecurrentDto>();
                }


                var entryId = appitem.EntryID;

                try
                {
                    // The EntryID stays blocked while the API call runs and is released in the
                    // finally below, on both success and failure.
                    AppointmentExtensions.Block(entryId);

                    var response = Api.Services.Appointments.Add(newAppointment);

                    if (response.ResponseObject != null)
                    {
                        // The API id must be set before tracking, since the tracked row is keyed
                        // by it.
                        newAppointment.Id = response.ResponseObject.Id;

                        AddUpdateAppointmetToDb(newAppointment, appitem, TrackAppointmentTypes.Appointment);

                    }
                    else
                    {
                        Outlook.Services.Appointments.Remove(appitem);
                    }

                    // The API response is returned as-is, including its failure message when the
                    // item was removed.
                    return response;
                }
                catch (Exception ex)
                {
                    ErrorLog.LogTheError(ex);
                    // An exception after the item was created also removes it from Outlook before
                    // the error is returned.
                    Outlook.Services.Appointments.Remove(appitem);
                    appitem.ShutDownAllInstances();
                    return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentRecurrentDto>(FailMessages.Appointments.GeneralErrorCreatingAppointment,
                        FailCodes.Appoitments.GeneralErrorCreatingAppointment);
                }
                finally
                {
                    AppointmentExtensions.UnBlock(entryId);
                    appitem.ShutDownAllInstances();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentRecurrentDto>(FailMessages.Appointments.GeneralErrorCreatingAppointment,
                    FailCodes.Appoitments.GeneralErrorCreatingAppointment);
            }
        }

        /// <summary>
        /// Deletes from Outlook and the local tables every tracked appointment the latest pull no
        /// longer returns, plus any pulled appointment whose status is the session's canceled
        /// status. Candidates are tracked Appointment-type rows that start no later than the end of
        /// the sync range, are not recurring and are not mid-sync.
        /// </summary>
        public void UnTrackAppointment(IEnumerable<AppointmentRecurrentDto> apiAppts)
        {
            try
            {
                // Get LocalDb.Tracked local apts that are valid and do not exist in osApts

                var dataToSync = SessionState.GetDateTimeRangeToSync();

                // Item2 of the sync range is the upper bound; rows starting after it are left
                // alone even if the API did not return them.
                var localAppts = Db.Tables.TrackedAppointments.GetAll(TrackAppointmentTypes.Appointment).Where(a => a.StartTimestamp.ToDateTime() <= dataToSync.Item2.ToDateTime() && !a.SyncIsInProgress && !a.IsRecurring).Select(a => a.ApiId).ToArray();
                var apiIds = apiAppts.Where(i => !i.IsRecurring).Select(i => i.Id).ToArray();


                if (localAppts.Any() && apiIds.Any())
                {
                    // For local ids 5, 7 and 9, pulled non-recurring ids 7 and 8, and 8 canceled,
                    // this removes 5, 9 and 8. The canceled ids come from the whole pulled list,
                    // recurring entries included.
                    var apIdsToRemove = localAppts.Where(a => !apiIds.Contains(a)).ToList();
                    var apIdsToRemoveCanceled = apiAppts.Where(x => x.StatusId == SessionState.GetCanceledStatus()).Select(x => x.Id).ToArray();
                    apIdsToRemove.AddRange(apIdsToRemoveCanceled);

                    if (!apIdsToRemove.Any()) return;

                    foreach (var ap in apIdsToRemove)
                    {
                        RemoveAppointmentFromCalendar(ap);
                    }





                }



                else
                {
                    // An empty pull removes every local candidate from the calendar.
                    if (!apiIds.Any())            
                    {
                        // Reached only when there are no pulled non-recurring ids; if local
                        // candidates are empty but the API returned items, nothing is removed.
                        foreach (var ap in localAppts)
                        {
                            RemoveAppointmentFromCalendar(ap);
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
        /// Deletes by API id from Outlook, then the tracked row, then its add-ons. An exception in
        /// any step logs it and skips the later steps for this id only.
        /// </summary>
        private static void RemoveAppointmentFromCalendar(int u)
        {
            try
            {
                Outlook.Services.Appointments.Delete(u);

                Db.Tables.TrackedAppointments.Remove(u);

                Db.Tables.TrackedAddonServices.RemoveAll(u);
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Deletes the appointment on the API first. When the API confirms, the pending unsynced
        /// series for the Outlook item is dropped and the local rows removed. Otherwise the delete
        /// is queued with the API message for a later retry. The Outlook id is unblocked in every
        /// case, and an exception returns false.
        /// </summary>
        public bool Remove(TrackedAppointment dbAppt)
        {
            try
            {
                var response = Api.Services.Appointments.Remove(dbAppt.ApiId);

                if (response.ResponseObject)
                {
                    _unSyncContext.Appointments.RemoveUnSyncSeries(dbAppt.OutlookId);
                    // Evaluation stops at the first false, so if the tracked row cannot be removed
                    // the add-on rows are not touched and false is returned.
                    return response.ResponseObject && Db.Tables.TrackedAppointments.Remove(dbAppt.OutlookId) && Db.Tables.TrackedAddonServices.RemoveAll(dbAppt.ApiId);
                }

                var addItemToRemoveLocalRemoteUnSynced = _unSyncContext.UnSyncAppointments.AddItemToRemove(dbAppt, ActionTypes.DeleteAppointment,
                    TrackAppointmentTypes.Appointment, response.ResponseMessage);

                return addItemToRemoveLocalRemoteUnSynced;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
            finally
            {
                AppointmentExtensions.UnBlock(dbAppt.OutlookId);
            }

            return false;
        }

        /// <summary>
        /// Sends an edited single appointment to the API, then applies it to Outlook and tracking.
        /// Status id 1 from the API is returned as a failure with the server message, while any
        /// other status ends with an empty success response.
        /// </summary>
        public ResponseHandlerDto<AppointmentSingleDto> Update(AppointmentSingleDto osAppt, AppointmentItem olkAppt)
        {
            try
            {                                                  
                var serverResponse = Api.Services.Appointments.Update(osAppt);

                if (serverResponse.ResponseObject != null)
                {
                    // The server's WhenUpdated is copied in before the Outlook and local writes,
                    // so the tracked row stores the server's update time.
                    osAppt.WhenUpdated = serverResponse.ResponseObject.WhenUpdated; 

                    var receivedAppoitntment = Outlook.Services.Appointments.Update(olkAppt, osAppt);
                    if (receivedAppoitntment == null)
                        return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentSingleDto>(FailMessages.Outlook.ResponseFromOutlookNotReceived, FailCodes.Outlook.ResponseFromOutlookNotReceived);

                    AddUpdateAppointmetToDb(osAppt.ToAppointmentRecurrentDto(), olkAppt, TrackAppointmentTypes.Appointment);
                    Outlook.Services.Appointments.UpdateApptSubject(olkAppt, osAppt);
                    // A successful push clears any queued pending update for this Outlook item.
                    _unSyncContext.Appointments.RemoveIfExist(olkAppt.EntryID, ActionTypes.UpdateAppointment);

                }

                if (serverResponse.ResponseStatusId == 1)
                {
                    return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentSingleDto>(serverResponse.ResponseMessage,
                        FailCodes.Appoitments.CouldNotModifyAppointment);
                }

                var osApptv2 = osAppt.ToAppointmentRecurrentDto();

                var entryId = olkAppt.EntryID;

                // Runs even after the success branch above, so a tracked appointment is written a
                // second time with the same data.
                bool apptTracked = Db.Tables.TrackedAppointments.Exist(osApptv2.Id);

                if (apptTracked)
                {
                    AddUpdateAppointmetToDb(osApptv2, olkAppt, TrackAppointmentTypes.Appointment);
                }

                return ResponseHandlerHelpers.ReturnTruthyEmptyResponse<AppointmentSingleDto, AppointmentSingleDto>();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentSingleDto>(FailMessages.Appointments.CouldNotModifyAppointment,
                    FailCodes.Appoitments.CouldNotModifyAppointment);
            }
        }

        /// <summary>
        /// Changes one occurrence of a recurring appointment. It finds the Outlook occurrence by
        /// its tracked EntryID within the stored time window, sends the change to the API, updates
        /// that occurrence in Outlook and then copies the new values into the tracked row. Each
        /// failed step returns its own error code and skips the later steps.
        /// </summary>
        public ResponseHandlerDto<AppointmentSingleDto> UpdateOccurrence(AppointmentSingleDto updatedRaptDetail, TrackedAppointment localTrackedAppDetail)
        {
            try
            {
                // Converting the time of Local Data to Client time zone to compare with Server data

                var locationTimeZoneOffSet = Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(localTrackedAppDetail.ClientId);

                var localTrackedAppStartTime = System.Convert.ToDateTime(localTrackedAppDetail.StartTimestamp);
                var localTrackedAppEndTime = System.Convert.ToDateTime(localTrackedAppDetail.EndTimestamp);

                // The conversion runs only when the location's offset differs from the machine's
                // base UTC offset. A location at -5 on a machine at -6 gets converted; equal
                // offsets use the stored times unchanged. Base offset ignores daylight saving
                // time.
                if (System.Convert.ToDouble(locationTimeZoneOffSet) != TimeZoneInfo.Local.BaseUtcOffset.TotalHours)
                {
                    localTrackedAppStartTime = System.Convert.ToDateTime(TimeZoneConversion.ConvertClientTimeZoneNativeTimeZone(localTrackedAppDetail.StartTimestamp, locationTimeZoneOffSet));
                    localTrackedAppEndTime = System.Convert.ToDateTime(TimeZoneConversion.ConvertClientTimeZoneNativeTimeZone(localTrackedAppDetail.EndTimestamp, locationTimeZoneOffSet));
                }

                // The occurrence search uses the stored window, so an occurrence whose times no
                // longer match that window cannot be found and the method returns the
                // occurrences-list error.
                var outlookAppointmentList = Outlook.Services.Appointments.GetRecurringAppointmentsInRange(localTrackedAppStartTime, localTrackedAppEndTime);
                if (outlookAppointmentList == null)
                    return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentSingleDto>(FailMessages.Outlook.ResponseFromOutlookNotReceived,
                       FailCodes.Outlook.ResponseFromOutlookNotReceived);

                var olkAppt = outlookAppointmentList.FirstOrDefault(x => x.EntryID == localTrackedAppDetail.OutlookId);
                if (olkAppt == null)
                    return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentSingleDto>(FailMessages.RecurringAppointments.CouldNotGetOccurrencesList,
                       FailCodes.RecurringAppointments.CouldNotGetOccurrencesList);

                // The API is updated only after the Outlook occurrence is found, so a missing
                // occurrence leaves the server unchanged.
                var serverResponse = Api.Services.Appointments.Update(updatedRaptDetail);
                if (serverResponse.ResponseObject == null)
                    return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentSingleDto>(serverResponse.ResponseMessage,
                        serverResponse.ResponseStatusId);


                var receivedAppoitntment = Outlook.Services.RecurringAppointments.UpdateOccurence(olkAppt, updatedRaptDetail);
                if (receivedAppoitntment == false)
                {
                    return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentSingleDto>(FailMessages.Outlook.ResponseFromOutlookNotReceived,
                        FailCodes.Outlook.ResponseFromOutlookNotReceived);
                }



                // Saving the Modifications on the recurring appointment to Local DB

                localTrackedAppDetail.StartTimestamp = updatedRaptDetail.StartTimestamp;
                localTrackedAppDetail.EndTimestamp = updatedRaptDetail.EndTimestamp;

                localTrackedAppDetail.IsRecurring = updatedRaptDetail.IsRecurring;

                localTrackedAppDetail.PONumber = updatedRaptDetail.PONumber;
                localTrackedAppDetail.VehicleOther = updatedRaptDetail.VehicleOther;
                localTrackedAppDetail.DealerName = updatedRaptDetail.DealerName;
                localTrackedAppDetail.DealerAddress = updatedRaptDetail.DealerAddress;
                localTrackedAppDetail.VIN = updatedRaptDetail.VIN;
                localTrackedAppDetail.Odometer = updatedRaptDetail.Odometer;
                localTrackedAppDetail.SalvageReason = updatedRaptDetail.SalvageReason;
                localTrackedAppDetail.CertNumber = updatedRaptDetail.CertNumber;

                // The customer notes are stored in the Reason column of the tracked row, and only
                // the first service id is kept.
                localTrackedAppDetail.Reason = updatedRaptDetail.CustomerNotes;
                localTrackedAppDetail.Services = updatedRaptDetail.Services[0];
                localTrackedAppDetail.RoomId = updatedRaptDetail.RoomId;
                // The server's WhenUpdated becomes the row's timestamp, matching what the next
                // pull compares against.
                localTrackedAppDetail.LastUpdatedTimestamp = serverResponse.ResponseObject.WhenUpdated;

                // Both branches clear the add-ons first; the second then adds back each id from
                // the edit.
                if (updatedRaptDetail.AddonServices.Length == 0)
                {
                    var aptId = updatedRaptDetail.Id;
                    Db.Tables.TrackedAddonServices.RemoveAll(aptId);
                }
                else
                {
                    Db.Tables.TrackedAddonServices.RemoveAll(updatedRaptDetail.Id);
                    for (int i = 0; i < updatedRaptDetail.AddonServices.Length; i++)
                    {
                        Db.Tables.TrackedAddonServices.Add(updatedRaptDetail.AddonServices[i], updatedRaptDetail.Id);
                    }
                }

                var localDbTrackingResponse = Db.Tables.TrackedAppointments.Update(localTrackedAppDetail);
                if (localDbTrackingResponse == null)
                    return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentSingleDto>(FailMessages.RecurringAppointments.CouldNotUpdateOccurrenceOnLocalDb,
                        FailCodes.RecurringAppointments.CouldNotUpdateOccurrenceOnLocalDb);

                return ResponseHandlerHelpers.ReturnTruthyEmptyResponse<AppointmentSingleDto, AppointmentSingleDto>();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return ResponseHandlerHelpers.ReturnErrorResponse<AppointmentSingleDto>(FailMessages.RecurringAppointments.CouldNotUpdateOccurrence,
                    FailCodes.RecurringAppointments.CouldNotUpdateOccurrence);
            }
        }

        /// <summary>
        /// Pushes a calendar-side time change to the API. Outlook's start and end are shifted into
        /// the location's offset when it differs from the machine's base offset, written back onto
        /// the Outlook item, and compared with the tracked times. Only a difference triggers an API
        /// call. A rejected call is queued with the API message for retry.
        /// </summary>
        public void Update(AppointmentItem olkAppt, TrackedAppointment dbAppt)
        {
            try
            {
                var locationTimeZoneOffSet = Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(dbAppt.ClientId);

                DateTime start = olkAppt.Start;
                DateTime end = olkAppt.End;
                if (System.Convert.ToDouble(locationTimeZoneOffSet) != TimeZoneInfo.Local.BaseUtcOffset.TotalHours)
                {
                    start = TimeZoneConversion.ConvertNativeTimeZoneToClientTimeZone(System.Convert.ToString(olkAppt.Start), locationTimeZoneOffSet).ToDateTime();
                    end = TimeZoneConversion.ConvertNativeTimeZoneToClientTimeZone(System.Convert.ToString(olkAppt.End), locationTimeZoneOffSet).ToDateTime();
                }
                else
                {
                    start = olkAppt.Start;
                    end = olkAppt.End;
                }

                // The converted times are assigned to the Outlook item itself, so the calendar
                // entry changes even when no API call follows.
                olkAppt.Start = start;
                olkAppt.End = end;

                var dbApptStart = dbAppt.StartTimestamp.ToDateTime();

                var dbApptEnd = dbAppt.EndTimestamp.ToDateTime();


                if (start != dbApptStart || end != dbApptEnd)
                {


                    var response = Api.Services.Appointments.Update(olkAppt, dbAppt.ToAppointmentSingleDto());
                    if (response.ResponseObject != null)
                    {
                        // Goes through the shared context rather than this instance, with the
                        // API's returned record as the source.
                        _context.Appointments.AddUpdateAppointmetToDb(response.ResponseObject, olkAppt, TrackAppointmentTypes.Appointment);
                        _unSyncContext.Appointments.RemoveIfExist(olkAppt.EntryID, ActionTypes.UpdateAppointment);
                    }
                    else
                    {
                        // The rejected times are stored in the row passed to the queue, so a retry
                        // carries the calendar's times.
                        dbAppt.StartTimestamp = olkAppt.Start.ToApiDateTimeString();
                        dbAppt.EndTimestamp = olkAppt.End.ToApiDateTimeString();
                        _unSyncContext.UnSyncAppointments.AddItemToRemove(dbAppt, ActionTypes.UpdateAppointment, TrackAppointmentTypes.Appointment, response.ResponseMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Fetches one appointment from the API. A reply without an object is logged as info and
        /// gives null, as does an exception.
        /// </summary>
        public AppointmentSingleDto GetAppt(int apiApptId)
        {
            try
            {
                var response = Api.Services.Appointments.GetApiAppt(apiApptId);

                if (response.ResponseObject != null)
                {
                    return response.ResponseObject;
                }

                EventLogger.Info(response.ResponseMessage);

                return null;
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
                return null;
            }
        }

        /// <summary>
        /// Builds a single-appointment view from the first tracked row for the API id, with its
        /// add-on services attached. Returns null when no row exists or on any exception.
        /// </summary>
        public AppointmentSingleDto GetLocalAppt(int apiApptId)
        {
            try
            {
                var response = Db.Tables.TrackedAppointments.GetAppts(apiApptId);

                TrackedAppointment localAppt;

                if (response.Any())
                {
                    localAppt = response.First();
                    // Add-ons live in their own table, so they are loaded onto the row before
                    // conversion.
                    localAppt.TrackedAddonServices = Db.Tables.TrackedAddonServices.GetAddonServices(apiApptId).ToList();
                }
                else
                {
                    localAppt = null;
                }



                return response.Any() ? AppointmentExtensions.ToAppointmentSingleDto(localAppt) : null;
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
                return null;
            }
        }

        /// <summary>
        /// Same as the API-id overload, but looks the row up by Outlook id and loads add-ons by the
        /// row's API id.
        /// </summary>
        public AppointmentSingleDto GetLocalAppt(string olkApptId)
        {
            try
            {
                var response = Db.Tables.TrackedAppointments.GetAppts(olkApptId);

                TrackedAppointment localAppt;

                if (response.Any())
                {
                    localAppt = response.First();
                    localAppt.TrackedAddonServices = Db.Tables.TrackedAddonServices.GetAddonServices(localAppt.ApiId).ToList();
                }
                else
                {
                    localAppt = null;
                }

                return response.Any() ? AppointmentExtensions.ToAppointmentSingleDto(localAppt) : null;
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
                return null;
            }
        }

        /// <summary>
        /// Returns whatever the tracked table marks for calendar removal; nothing is deleted here.
        /// </summary>
        public IEnumerable<TrackedAppointment> GetAllApts()
        {
            var items = Db.Tables.TrackedAppointments.GetAllAppointmentstoRemoveFromCalendar();

            return items;
        }

        /// <summary>
        /// Removes each given appointment by its API id. A failure on one is logged inside
        /// RemoveAppointmentFromCalendar, and the loop continues with the next.
        /// </summary>
        public void RemoveAllCalendarItems(IEnumerable<TrackedAppointment> lstTrackedApts)
        {
            foreach (var apt in lstTrackedApts)
            {
                RemoveAppointmentFromCalendar(apt.ApiId);
            }
        }

        /// <summary>
        /// Delegates to the tracked table to reset the sync flags used when UnTrackAppointment
        /// filters out rows that are mid-sync.
        /// </summary>
        public void ResetAllAptSyncStatus()
        {
            Db.Tables.TrackedAppointments.ResetAptSyncStatus();
        }

        public IEnumerable<LocationsDto> GetAssignedLocations()
        {
            return Db.Tables.TrackedLocations.GetAssignedLocations();
        }

        /// <summary>
        /// Writes a pulled customer locally. An existing row is overwritten only when it is marked
        /// synced, so a row not marked synced is left as it is. A missing row is inserted, and an
        /// insert failure is logged and not rethrown.
        /// </summary>
        private void AddCustToLocalDb(CustomersyncDto custdto)
        {
            // Every write gets a fresh row-tracking GUID, even when the existing row ends up
            // unchanged.
            custdto.RowTrack = Guid.NewGuid().ToString();
            TrackedCustomer dbCustomer = Db.Tables.TrackedCustomers.GetCustomer(custdto.Id).FirstOrDefault();

            if (dbCustomer != null)
            {
                if (dbCustomer.Synced == true)
                {
                    Db.Tables.TrackedCustomers.custUpdate(custdto, false);
                }
            }
            else
            {
                
                //Call Add Customer 
                try
                {
                    Db.Tables.TrackedCustomers.CustAdd(custdto);
                }
                catch (Exception ex)
                {
                    ErrorLog.LogTheError(ex);

                }
            }


        }

        /// <summary>
        /// Reloads the session's customer list from the tracked table, then stores the newest
        /// customer timestamp as the customer sync point. With no customers the point falls back to
        /// 1 January 1900, not to DateTime's first day as appointments do.
        /// </summary>
        public void RefreshCustomersList()
        {
            try
            {
                // Cleared first so a failure while loading leaves the session list empty rather
                // than stale.
                SessionState.ClearCustomers();

                var customersList = Db.Tables.TrackedCustomers.GetAll().Select(x => x.ToCustomerDto());

                if (customersList.Any())
                {
                    SessionState.AddCustomers(customersList);
                }

                var lastLocalUpdateTimestamp = Db.Tables.TrackedCustomers.GetMaxLastUpdateTimestamp().Select(x => x.ToCustomerDto()).ToList();

                if (lastLocalUpdateTimestamp.Any())
                {
                    var appConfig = ConfigContext.ReadConfiguration();
                    appConfig.CustomerLastSync = lastLocalUpdateTimestamp.First().CustomerDetails.LastUpdateTimeStamp.ToDateTime();
                    ConfigContext.SaveConfiguration(appConfig);
                }
                else
                {
                    var appConfig = ConfigContext.ReadConfiguration();
                    appConfig.CustomerLastSync = new DateTime(1900, 01, 01);
                    ConfigContext.SaveConfiguration(appConfig);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }

        }

    }
}
