/*
 * Keeps a local database of customers and their reference lists (fields, statuses, types, payment
 * types, lead types, employees) in step with a remote service, and links customers to the mail
 * client's contacts. Reference lists are each reconciled the same way: fetch from the service,
 * insert missing rows, update rows that differ, then delete local rows whose ids the service no
 * longer returns. Customer writes go to the service first and then to the local table. When a
 * service update fails, the row is kept with Synced false and an UnSyncedAction is queued in the
 * shared _unSyncContext. SearchCustomers and UpdateCustomersFromAPI pull customers into the local
 * table, and every path ends by rebuilding the session's customer list through
 * RefreshCustomersList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.ApiRepositories;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.DbRepositories;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using AppMessages = BelraVio.OutlookConnectUp.Infraestructure.AppMessages;
using AppCodes = BelraVio.OutlookConnectUp.Infraestructure.AppCodes;
using BelraVio.OutlookConnectUp.OutlookRespositories;
using BelraVio.OutlookConnectUp.Session;
using BelraVio.OutlookConnectUp.Common.Enums;
using CONTACTS = BelraVio.OutlookConnectUp.DbModel.TrackedCustomer;

namespace BelraVio.OutlookConnectUp.Controllers
{
    public class CustomersController
    {    
        /// <summary>
        /// Created once per controller instance. Both Update overloads append an UnSyncedAction
        /// here whenever the service rejects a customer update, recording the row's RowTrack and
        /// the service message.
        /// </summary>
        private readonly UnSyncContext _unSyncContext;
        

        public CustomersController()
        {
            _unSyncContext = new UnSyncContext();
        }

        #region New Sync Functions

        #region Sync Customers And Additional Data

        /// <summary>
        /// Order matters: the session list is rebuilt from the local table first, so it is filled
        /// even when the service is unreachable. The state is set Online before any service call,
        /// and only the customer-field list is refreshed here. SyncCustomerFields catches its own
        /// errors, so this method does not throw from that step.
        /// </summary>
        public void Sync()
        {
            RefreshCustomersList();
            SessionState.SetCustomerState(SyncResourcesStates.Online);
            SyncCustomerFields();
        }

        /// <summary>
        /// A new RowTrack GUID is stamped on every call, including updates. An existing row is
        /// overwritten only while its Synced flag is true, so a row holding a local edit the
        /// service has not accepted (Synced false) keeps its values. GetCustomer yields a sequence
        /// and only its first match is considered.
        /// </summary>
        private void AddCustomerToLocalDb(CustomersyncDto custdto)
        {
            custdto.RowTrack = Guid.NewGuid().ToString();
            var customer = Db.Tables.TrackedCustomers.GetCustomer(custdto.Id).FirstOrDefault();
            if (customer != null)
            {

                if (customer.Synced == true)
                {
                    Db.Tables.TrackedCustomers.custUpdate(custdto, false);
                }
            }
            else
            {
                try
                {
                    // Only the insert is guarded; a failed insert is logged and the caller carries
                    // on with the next customer.
                    Db.Tables.TrackedCustomers.CustAdd(custdto);
                }
                catch (Exception ex)
                {
                    ErrorLog.LogTheError(ex);
                }
            }
        }

        /// <summary>
        /// Lets a caller refresh the status list on its own; any error is logged rather than passed
        /// back to the caller.
        /// </summary>
        public void CustomerStatusSync()
        {
            try
            {
                SyncCustomerStatus();
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
        }

        /// <summary>
        /// Same wrapper pattern for the customer type list.
        /// </summary>
        public void CustomerTypesSync()
        {
            try
            {
                SyncCustomerTypes();
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
        }

        /// <summary>
        /// Same wrapper pattern for the payment type list.
        /// </summary>
        public void CustomerPaymentsTypesSync()
        {
            try
            {
                SyncClientPaymentTypes();
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
        }
        
        /// <summary>
        /// Same wrapper pattern for the lead type list.
        /// </summary>
        public void CustomerLeadTypesSync()
        {
            try
            {
                SyncCustomerLeadTypes();
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
        }

        /// <summary>
        /// Same wrapper pattern for the employee list.
        /// </summary>
        public void EmployeesSync()
        {
            try
            {
                SyncEmployees();
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
        }

        /// <summary>
        /// Runs all six reference-list syncs in a fixed order. Each one catches and logs its own
        /// errors, so a failure in one list does not stop the lists after it.
        /// </summary>
        private void SyncAdditionalFeatures()
        {
            SyncCustomerFields();
            SyncCustomerStatus();
            SyncCustomerTypes();
            SyncClientPaymentTypes();
            SyncCustomerLeadTypes();
            SyncEmployees();
        }

        /// <summary>
        /// Employees are the only reference list fetched in pages. Paging starts at page 0 and goes
        /// on while a page returns at least 100 items. For example, 250 employees give pages of
        /// 100, 100 and 50, and the loop stops after page 2. Exactly 200 employees cost one extra
        /// request that returns 0 items.
        /// </summary>
        private void SyncEmployees()
        {
            try
            {
                var configuration = ConfigContext.ReadConfiguration();
                var apiEmployees = new List<EmployeesDto>();
                var page = 0;
                int itemCount;

                do
                {
                    var apiEmployeesPage = Api.Services.Employees.GetAll(page);
                    // A null page aborts the whole run before any local write, so the local table
                    // is left as it was. The exception is caught and logged below.
                    if (apiEmployeesPage == null)
                        throw new Exception("Error Getting Employees");

                    apiEmployees.AddRange(apiEmployeesPage);
                    page++;

                    itemCount = apiEmployeesPage.Count();
                } while (itemCount >= 100);

                // An empty result returns before the removal step, so a service reply with no
                // employees never empties the local table.
                if (apiEmployees == null || apiEmployees.Count == 0) return;

                foreach (var employee in apiEmployees)
                {
                    // Rows missing locally are inserted and the loop moves on. Existing rows are
                    // written only when AreEquals reports a difference, which avoids rewriting
                    // unchanged rows.
                    var localItem = Db.Tables.TrackedEmployees.GetItem(employee.Id);
                    if (localItem == null)
                    {
                        Db.Tables.TrackedEmployees.Add(employee);
                        continue;
                    };

                    var areEquals = CustomerExtensions.AreEquals(employee, localItem);

                    if (!areEquals)
                    {
                        Db.Tables.TrackedEmployees.Update(employee);
                    }
                }

                // Deletes local rows whose ids were not in this fetch. For example, local ids
                // {1,2,3} and service ids {1,3} remove id 2. This runs after the add/update loop,
                // so rows inserted above are never removed.
                var localIds = Db.Tables.TrackedEmployees.GetAll().Select(x => x.Id).ToArray();
                var recentApiIds = apiEmployees.Select(x => x.Id).ToArray();
                var idsToRemove = localIds.Where(x => !recentApiIds.Contains(x)).ToList();
                if (idsToRemove.Any())
                {
                    Db.Tables.TrackedEmployees.RemoveRange(idsToRemove);
                }
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
        }

        /// <summary>
        /// Same reconcile as for employees, but the list comes from a single unpaged request.
        /// </summary>
        private void SyncCustomerLeadTypes()
        {
            try
            {
                var apiCustomerLeadType = Api.Services.Customers.GetCustomerLeadTypes();

                // A null or empty reply leaves the local lead types untouched instead of deleting
                // them all.
                if (apiCustomerLeadType == null || !apiCustomerLeadType.Any()) return;

                foreach (var manage in apiCustomerLeadType)
                {
                    var localItem = Db.Tables.TrackedCustomerLeadTypes.GetItem(manage.Id);
                    if (localItem == null)
                    {
                        Db.Tables.TrackedCustomerLeadTypes.Add(manage);
                        continue;
                    };

                    var areEquals = CustomerExtensions.AreEquals(manage, localItem);

                    if (!areEquals)
                    {
                        Db.Tables.TrackedCustomerLeadTypes.Update(manage);
                    }
                }

                // Local ids absent from the latest reply are removed, so the local table mirrors
                // the service list exactly.
                var localIds = Db.Tables.TrackedCustomerLeadTypes.GetAll().Select(x => x.Id).ToArray();
                var recentApiIds = apiCustomerLeadType.Select(x => x.Id).ToArray();
                var idsToRemove = localIds.Where(x => !recentApiIds.Contains(x)).ToList();
                if (idsToRemove.Any())
                {
                    Db.Tables.TrackedCustomerLeadTypes.RemoveRange(idsToRemove);
                }
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
        }
        
        /// <summary>
        /// Same single-request reconcile for client payment types: insert missing, update changed,
        /// remove stale.
        /// </summary>
        private void SyncClientPaymentTypes()
        {
            try
            {
                var apiClientPaymentTypes = Api.Services.Customers.GetClientPaymentTypes();

                // A null or empty reply returns early, so the removal step never clears the table.
                if (apiClientPaymentTypes == null || !apiClientPaymentTypes.Any()) return;

                foreach (var manage in apiClientPaymentTypes)
                {
                    var localItem = Db.Tables.TrackedClientPaymentTypes.GetItem(manage.Id);
                    if (localItem == null)
                    {
                        Db.Tables.TrackedClientPaymentTypes.Add(manage);
                        continue;
                    };

                    var areEquals = CustomerExtensions.AreEquals(manage, localItem);

                    if (!areEquals)
                    {
                        Db.Tables.TrackedClientPaymentTypes.Update(manage);
                    }
                }

                // Any local payment type id not in the latest reply is deleted.
                var localIds = Db.Tables.TrackedClientPaymentTypes.GetAll().Select(x => x.Id).ToArray();
                var recentApiIds = apiClientPaymentTypes.Select(x => x.Id).ToArray();
                var idsToRemove = localIds.Where(x => !recentApiIds.Contains(x)).ToList();
                if (idsToRemove.Any())
                {
                    Db.Tables.TrackedClientPaymentTypes.RemoveRange(idsToRemove);
                }
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
        }

        /// <summary>
        /// Same single-request reconcile for customer types.
        /// </summary>
        private void SyncCustomerTypes()
        {
            try
            {
                var apiCustomerTypes = Api.Services.Customers.GetCustomerTypes();

                // Early return on a null or empty reply keeps the local types in place.
                if (apiCustomerTypes == null || !apiCustomerTypes.Any()) return;

                foreach (var manage in apiCustomerTypes)
                {
                    var localItem = Db.Tables.TrackedCustomerTypes.GetItem(manage.Id);
                    if (localItem == null)
                    {
                        Db.Tables.TrackedCustomerTypes.Add(manage);
                        continue;
                    };

                    var areEquals = CustomerExtensions.AreEquals(manage, localItem);

                    if (!areEquals)
                    {
                        Db.Tables.TrackedCustomerTypes.Update(manage);
                    }
                }

                // Removes local customer types that the service no longer returns.
                var localIds = Db.Tables.TrackedCustomerTypes.GetAll().Select(x => x.Id).ToArray();
                var recentApiIds = apiCustomerTypes.Select(x => x.Id).ToArray();
                var idsToRemove = localIds.Where(x => !recentApiIds.Contains(x)).ToList();
                if (idsToRemove.Any())
                {
                    Db.Tables.TrackedCustomerTypes.RemoveRange(idsToRemove);
                }
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
        }

        /// <summary>
        /// Same single-request reconcile for customer statuses.
        /// </summary>
        private void SyncCustomerStatus()
        {
            try
            {
                var apiCustomerStatus = Api.Services.Customers.GetCustomerStatus();

                // Early return on a null or empty reply protects the local status list from being
                // emptied.
                if (apiCustomerStatus == null || !apiCustomerStatus.Any()) return;

                foreach (var manage in apiCustomerStatus)
                {
                    var localItem = Db.Tables.TrackedCustomerStatus.GetItem(manage.Id);
                    if (localItem == null)
                    {
                        Db.Tables.TrackedCustomerStatus.Add(manage);
                        continue;
                    };

                    var areEquals = CustomerExtensions.AreEquals(manage, localItem);

                    if (!areEquals)
                    {
                        Db.Tables.TrackedCustomerStatus.Update(manage);
                    }
                }

                // Removes local statuses whose ids are absent from the latest reply.
                var localIds = Db.Tables.TrackedCustomerStatus.GetAll().Select(x => x.Id).ToArray();
                var recentApiIds = apiCustomerStatus.Select(x => x.Id).ToArray();
                var idsToRemove = localIds.Where(x => !recentApiIds.Contains(x)).ToList();
                if (idsToRemove.Any())
                {
                    Db.Tables.TrackedCustomerStatus.RemoveRange(idsToRemove);
                }
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
        }

        /// <summary>
        /// Static because it touches no instance state; Sync and SyncAdditionalFeatures both call
        /// it. It uses the same insert, update and remove reconcile as the other lists.
        /// </summary>
        private static void SyncCustomerFields()
        {
            try
            {
                var customerFieldsDtos = Api.Services.Customers.GetCustomerFields();

                // A null or empty reply leaves the stored field definitions in place.
                if (customerFieldsDtos == null || !customerFieldsDtos.Any()) return;

                foreach (var manage in customerFieldsDtos)
                {
                    var localItem = Db.Tables.TrackedCustomerFields.GetItem(manage.Id);
                    if (localItem == null)
                    {
                        Db.Tables.TrackedCustomerFields.Add(manage);
                        continue;
                    };

                    var areEquals = CustomerExtensions.AreEquals(manage, localItem);

                    if (!areEquals)
                    {
                        Db.Tables.TrackedCustomerFields.Update(manage);
                    }
                }

                // Local field ids not returned by the service are deleted after the add/update
                // pass.
                var localIds = Db.Tables.TrackedCustomerFields.GetAll().Select(x => x.Id).ToArray();
                var recentApiIds = customerFieldsDtos.Select(x => x.Id).ToArray();
                var idsToRemove = localIds.Where(x => !recentApiIds.Contains(x)).ToList();
                if (idsToRemove.Any())
                {
                    Db.Tables.TrackedCustomerFields.RemoveRange(idsToRemove);
                }
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }

        }

        /// <summary>
        /// GetAll Customers From LocalDb and adds them to SessionState
        /// </summary>
        public void RefreshCustomersList()
        {
            // Besides reloading the session list, this also records the newest stored customer
            // timestamp in the configuration as CustomerLastSync.
            try
            {
                // The session list is cleared before the read. If the local read throws, the list
                // stays empty and the error is only logged.
                SessionState.ClearCustomers();
                var localCustomers = Db.Tables.TrackedCustomers.GetAll().Select(x => x.ToCustomerDto());
                if (localCustomers.Any())
                {
                    SessionState.AddCustomers(localCustomers);
                }

                // GetMaxLastUpdateTimestamp yields the row or rows carrying the newest timestamp.
                // The first one's LastUpdateTimeStamp string is converted and saved.
                var lastCustomerUpdated = Db.Tables.TrackedCustomers.GetMaxLastUpdateTimestamp().Select(x => x.ToCustomerDto()).ToList();

                if (lastCustomerUpdated.Any())
                {
                    var configuration = ConfigContext.ReadConfiguration();
                    configuration.CustomerLastSync = lastCustomerUpdated.First().CustomerDetails.LastUpdateTimeStamp.ToDateTime();
                    ConfigContext.SaveConfiguration(configuration);
                }
                else
                {
                    // With no stored customers, CustomerLastSync falls back to the fixed early
                    // date built below, so the saved value is never left from an earlier run.
                    var configuration = ConfigContext.ReadConfiguration();
                    configuration.CustomerLastSync = new DateTime(1900, 1, 1);
                    ConfigContext.SaveConfiguration(configuration);
                }



            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }
        #endregion

        #region Individually Customer Sync
        private void UnTrackCustomers(IEnumerable<TrackedCustomer> apiCustomerDetails)
        {
            try
            {
                var customers = Db.Tables.TrackedCustomers.GetAll().Where(x => x.Synced);

                var apiCustomerIds = apiCustomerDetails.Select(x => x.Id).ToArray();

                var customerToRemove = customers.Where(x => !apiCustomerIds.Contains(x.Id));
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        private void RemoveCustomerRapts(IEnumerable<RaptMaster> rapts)
        {
            foreach (var rapt in rapts)
            {
                try
                {
                    Db.Tables.RaptMaster.Remove(rapt.EntryId);
                    Db.Tables.TrackedAppointments.RemoveEntryId(rapt.EntryId);
                    Outlook.Services.Appointments.Remove(rapt.EntryId);
                }
                catch (Exception ex)
                {
                    ErrorLog.LogTheError(ex);
                }
            }
        }

        private void RemoveCustomerAppointments(IEnumerable<TrackedAppointment> appointments)
        {
            foreach (var appointment in appointments)
            {
                try
                {
                    if (appointment.IsPrivate == true)
                    {
                        Db.Tables.PrivateAppointments.Remove(appointment.OutlookId);
                        Api.Services.Reserves.Remove(appointment.ApiId);
                    }

                    Db.Tables.TrackedAppointments.Remove(appointment.OutlookId);
                    Outlook.Services.Appointments.Remove(appointment.OutlookId);
                }
                catch (Exception ex)
                {
                    ErrorLog.LogTheError(ex);
                }
            }
        }

        private void AddToLocalDb(IEnumerable<TrackedCustomer> apCustomers)
        {
            foreach (var apCustomer in apCustomers)
            {
                // Every incoming customer gets a new RowTrack and is marked Synced before it is
                // compared or stored.
                apCustomer.RowTrack = Guid.NewGuid().ToString();
                apCustomer.Synced = true;

                var localCustomer = Db.Tables.TrackedCustomers.GetCustomer(apCustomer.Id).FirstOrDefault();

                if (localCustomer != null)
                {
                    // Unchanged customers are skipped entirely. A changed customer is written only
                    // while its local row is still Synced, so pending local edits are not
                    // overwritten by service data.
                    if (CustomerExtensions.HasNotChanged(apCustomer, localCustomer))
                    {
                        continue;
                    }

                    // Each customer has its own try block, so one failing update or insert is
                    // logged and the remaining customers are still processed.
                    try
                    {
                        if (localCustomer.Synced == true)
                        {
                            Db.Tables.TrackedCustomers.UpdateCustomer(apCustomer, false);
                        }

                    }
                    catch (Exception ex)
                    {
                        ErrorLog.LogTheError(ex);
                    }
                }
                else
                {
                    try
                    {
                        Db.Tables.TrackedCustomers.Add(apCustomer);
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.LogTheError(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the customer on the service first; local storage and the contact link follow
        /// only when the service returns an object. Returns the service response on success, a
        /// CouldNotSaveCustomerToDb error when the local insert fails, and a CouldNotSaveCustomer
        /// error on any exception.
        /// </summary>
        public ResponseHandlerDto<CustomerDto> Add(CustomerDetailsDto customer, Microsoft.Office.Interop.Outlook.ContactItem olkContact)
        {
            try
            {
                customer.RowTrack = Guid.NewGuid().ToString();

                // When no contact item is given, one is made below once the service has created
                // the customer, so the tracked row always has its mail-client link.
                var olkContactId = "";
                if (olkContact != null)
                {
                    olkContactId = olkContact.EntryID;
                }

                // The service-assigned id is copied back onto the request. The tracked row is then
                // built from the service's own copy of the details, so it holds whatever the
                // service stored.
                var responseApi = Api.Services.Customers.Add(customer);
                if (responseApi.ResponseObject != null)
                {
                    customer.Id = responseApi.ResponseObject.Id;
                    var tCustomer = responseApi.ResponseObject.CustomerDetails.ToTrackedCustomer(responseApi.ResponseObject.Id);
                    if (olkContact == null) olkContactId = Outlook.Services.Contacts.Add(tCustomer).EntryID;
                    FillTrackedCustomerRequiredFields(customer, tCustomer, olkContactId, synced: true);
                    // If the local insert fails, the new service record is removed so the two
                    // stores do not diverge. The rollback result is not inspected, and the caller
                    // gets the DB error.
                    var saveResponse = SaveCustomerToLocalDb(tCustomer);
                    if (!saveResponse)
                    {
                        RollBackApiCustomer(responseApi.ResponseObject);
                        return ResponseHandlerHelpers.ReturnErrorResponse<CustomerDto>(AppMessages.FailMessages.Customers.CouldNotSaveCustomerToDb, AppCodes.FailCodes.Customers.CouldNotSaveCustomerToDb);
                    }

                    return responseApi;
                }

                // The service returned no object. The reply is still a truthy empty response, but
                // it carries the service message and Id 0, which marks that nothing was created.
                var rep = ResponseHandlerHelpers.ReturnTruthyEmptyResponse<CustomerDto, CustomerDto>();
                rep.ResponseMessage = responseApi.ResponseMessage;
                rep.ResponseObject.Id = 0;

                return rep;
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
                return ResponseHandlerHelpers.ReturnErrorResponse<CustomerDto>(AppMessages.FailMessages.Customers.CouldNotSaveCustomer, AppCodes.FailCodes.Customers.CouldNotSaveCustomer);
            }
        }

        /// <summary>
        /// Completes a tracked row before insertion. It sets the sync flag and the contact entry
        /// id, reuses the request's RowTrack so both share one tracking key, and stamps the current
        /// local time in the service's date string format.
        /// </summary>
        private static void FillTrackedCustomerRequiredFields(CustomerDetailsDto customer, TrackedCustomer tCustomer, string olkContactId, bool synced = false)
        {
            tCustomer.Synced = synced;
            tCustomer.EntryId = olkContactId;
            tCustomer.RowTrack = customer.RowTrack;
            tCustomer.LastUpdateTimeStamp = DateTime.Now.ToApiDateTimeString();
        }

        /// <summary>
        /// Asks the service to delete the customer it just created. If that call throws, the error
        /// is logged and a false-valued response with the remove-failure code is returned instead.
        /// </summary>
        private ResponseHandlerStructDto<bool> RollBackApiCustomer(CustomerDto responseObject)
        {
            try
            {
                return Api.Services.Customers.Remove(responseObject.Id);
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
                return ResponseHandlerHelpers.ReturnBooleanRespose(AppMessages.FailMessages.Customers.CouldNotRemoveCustomerFromAp, AppCodes.FailCodes.Customers.CouldNotRemoveCustomerFromAp, false);
            }
        }

        /// <summary>
        /// Turns an exception from the insert into false, so Add handles a thrown insert the same
        /// way as a refused one.
        /// </summary>
        private static bool SaveCustomerToLocalDb(TrackedCustomer tCustomer)
        {
            try
            {
                return Db.Tables.TrackedCustomers.Add(tCustomer);
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
                return false;
            }
        }

        /// <summary>
        /// The getters below read local tables only and make no service calls, so they reflect the
        /// last successful sync.
        /// </summary>
        public IEnumerable<CustomerFieldsDto> GetCustomerFields()
        {
            return Db.Tables.TrackedCustomerFields.GetAll();
        }

        public IEnumerable<CustomerLeadTypesDto> GetCustomerLeadTypes()
        {
            return Db.Tables.TrackedCustomerLeadTypes.GetAll();
        }
        
        public IEnumerable<ClientPaymentTypesDto> GetClientPaymentTypes()
        {
            return Db.Tables.TrackedClientPaymentTypes.GetAll();
        }

        public IEnumerable<CustomerTypesDto> GetCustomerTypes()
        {
            return Db.Tables.TrackedCustomerTypes.GetAll();
        }

        public IEnumerable<CustomerStatusDto> GetCustomerStatus()
        {
            return Db.Tables.TrackedCustomerStatus.GetAll();
        }
        /// <summary>
        /// Looks a customer up by the mail-client entry id stored in EntryId. The result is a
        /// sequence that may be empty.
        /// </summary>
        public IEnumerable<TrackedCustomer> GetCustomerFromLocalDb(string entryId)
        {
            var contact = Db.Tables.TrackedCustomers.GetCustomerByOutlookId(entryId);

            return contact;
        }

        /// <summary>
        /// Copies the contact's fields onto the passed tracked customer, changing that object in
        /// place. It then pushes the result to the service and records the outcome in Synced.
        /// </summary>
        public void Update(Microsoft.Office.Interop.Outlook.ContactItem contact, TrackedCustomer customer)
        {
            customer.FirstName = contact.FirstName;
            customer.LastName = contact.LastName;
            customer.MiddleName = contact.MiddleName;
            customer.Employer = contact.CompanyName;
            customer.Occupation = contact.JobTitle;
            customer.Email = contact.Email1Address;
            customer.DaytimePhone = contact.BusinessTelephoneNumber;
            customer.MobilePhone = contact.MobileTelephoneNumber;
            // The business address parts are preferred. A home part is used only when the business
            // part is null, not when it is an empty string.
            customer.Address1 = contact.BusinessAddress ?? contact.HomeAddress;
            customer.City = contact.BusinessAddressCity ?? contact.HomeAddressCity;
            customer.State = contact.BusinessAddressState ?? contact.HomeAddressState;
            customer.PostalCode = contact.BusinessAddressPostalCode ?? contact.HomeAddressPostalCode;

            var customerToUpdate = customer.ToCustomerDetailsDto();
            var updateResponse = Api.Services.Customers.Update(customerToUpdate, customer.Id);
            // Synced mirrors the service's boolean result, so a rejected update leaves the row
            // marked unsynced when it is saved below.
            customer.Synced = updateResponse.ResponseObject;

            try
            {
                // The local row is saved whatever the service result was. A follow-up
                // UnSyncedAction is queued only when the service rejected the update.
                Db.Tables.TrackedCustomers.UpdateCustomer(customer, false);

                if (updateResponse.ResponseObject) return;

                var unSynced = new UnSyncedAction
                {
                    RowTrack = customer.RowTrack,
                    ObjectType = ObjectTypes.Customer,
                    Description = $"{customer.FirstName} {customer.LastName}",
                    ErrorDescription = updateResponse.ResponseMessage,
                    ActionType = ActionTypes.UpdateCustomer,
                    DateCreated = DateTime.Now
                };

                _unSyncContext.UnSyncActions.Add(unSynced);
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
        }

        /// <summary>
        /// Pushes edited details to the service, then mirrors them into the local row. On success
        /// the linked contact is updated as well. On a service rejection the row is stored unsynced
        /// and the action is queued.
        /// </summary>
        public ResponseHandlerDto<CustomerDetailsDto> Update(CustomerDetailsDto customer, TrackedCustomer trackedCustomer)
        {
            try
            {
                var updateResponse = Api.Services.Customers.Update(customer, trackedCustomer.Id);
                if (updateResponse.ResponseObject)
                {
                    customer.Synced = updateResponse.ResponseObject;
                    // The tracked row is rebuilt from the edited details with the existing id. A
                    // failed local save returns an error before the contact is touched.
                    var saveResult = Db.Tables.TrackedCustomers.UpdateCustomer(customer.ToTrackedCustomer(trackedCustomer.Id), false);
                    if (!saveResult)
                    {
                        return ResponseHandlerHelpers.ReturnErrorResponse<CustomerDetailsDto>(AppMessages.FailMessages.Customers.CouldNotSaveCustomerToDb, AppCodes.FailCodes.Customers.CouldNotSaveCustomerToDb);
                    }

                    // Only customers with a linked contact entry id get their contact updated.
                    if (!string.IsNullOrEmpty(trackedCustomer.EntryId))
                    {
                        Outlook.Services.Contacts.Update(customer.ToTrackedCustomer(trackedCustomer.Id), trackedCustomer.EntryId);
                    }
                }
                else
                {
                    var unSynced = new UnSyncedAction
                    {
                        RowTrack = trackedCustomer.RowTrack,
                        ObjectType = ObjectTypes.Customer,
                        Description = $"{customer.FirstName} {customer.LastName}",
                        ErrorDescription = updateResponse.ResponseMessage,
                        ActionType = ActionTypes.UpdateCustomer,
                        DateCreated = DateTime.Now
                    };

                    // On rejection the edit is still kept locally, with Synced false. The
                    // UnSyncedAction is queued only if that save works, so the queue never refers
                    // to an edit that was not stored.
                    customer.Synced = false;
                    var saveResult = Db.Tables.TrackedCustomers.UpdateCustomer(customer.ToTrackedCustomer(trackedCustomer.Id), false);
                    if (saveResult)
                    {
                        _unSyncContext.UnSyncActions.Add(unSynced);
                        // The caller gets a truthy reply carrying the service's message even
                        // though the service did not accept the update; the edit waits in the
                        // local row and the queue.
                        var confirmation = ResponseHandlerHelpers.ReturnTruthyEmptyResponse<CustomerDetailsDto, CustomerDetailsDto>();
                        confirmation.ResponseMessage = updateResponse.ResponseMessage;
                        return confirmation;
                    }

                    return ResponseHandlerHelpers.ReturnErrorResponse<CustomerDetailsDto>(AppMessages.FailMessages.Customers.CouldNotSaveCustomerToDb, AppCodes.FailCodes.Customers.CouldNotSaveCustomerToDb);
                }
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
                return ResponseHandlerHelpers.ReturnErrorResponse<CustomerDetailsDto>(AppMessages.FailMessages.Customers.CouldNotSaveCustomer, AppCodes.FailCodes.Customers.CouldNotSaveCustomer);
            }

            // Reached after a successful update. The reply is a truthy empty
            // one.
            return ResponseHandlerHelpers.ReturnTruthyEmptyResponse<CustomerDetailsDto, CustomerDetailsDto>();
        }

        public IEnumerable<TrackedCustomer> GetAllCustomers()
        {
            var customers = Db.Tables.TrackedCustomers.GetAll();

            return customers;
        }

        /// <summary>
        /// Queries the service page by page, then narrows each page client-side. Each of the named
        /// fields is matched with a case-insensitive substring test on the chosen field. For
        /// example, field "LastName" with criteria "smi" keeps both Smith and Goldsmith. Unknown
        /// field names leave the page unfiltered. Results are stored locally, and the session list
        /// and every reference list are then refreshed.
        /// </summary>
        public IEnumerable<CustomerDetailsDto> SearchCustomers(string searchField, string searchCriteria, string searchField2, string searchCriteria2)
        {
            try
            {
                var custDetailsDtoList = new List<CustomerDetailsDto>();

                var appConfiguration = ConfigContext.ReadConfiguration();
                // The state is set Online before the first request. It is switched to Offline
                // below if nothing is found or if anything throws.
                SessionState.SetCustomerState(SyncResourcesStates.Online);

                var customerList = new List<CustomerDto>();
                var page = 0;
                int itemcount;

                do
                {
                    var custsearch = Api.Services.Customers.SearchCustomers(searchField, searchCriteria, searchField2, searchCriteria2, page);
                    // The item count is taken before filtering, so paging follows the raw page
                    // size. A page of 100 raw rows filtered down to 30 still leads to a request
                    // for the next page.
                    itemcount = custsearch.Count();

                    // results culling from search by firstname should cull results that do not have the search criteria in the selected field with wildcard a%
                    switch (searchField.ToLower())
                    {
                        case "firstname":
                            custsearch = custsearch.Where(x => Convert.ToString(x.CustomerDetails.FirstName ?? "").ToLower().Contains(searchCriteria.ToLower())).ToList();
                            break;
                        case "lastname":
                            custsearch = custsearch.Where(x => Convert.ToString(x.CustomerDetails.LastName ?? "").ToLower().Contains(searchCriteria.ToLower())).ToList();
                            break;
                        case "middlename":
                            custsearch = custsearch.Where(x => Convert.ToString(x.CustomerDetails.MiddleName ?? "").ToLower().Contains(searchCriteria.ToLower())).ToList();
                            break;
                        case "email":
                            custsearch = custsearch.Where(x => Convert.ToString(x.CustomerDetails.Email ?? "").ToLower().Contains(searchCriteria.ToLower())).ToList();
                            break;
                        case "postalcode":
                            custsearch = custsearch.Where(x => Convert.ToString(x.CustomerDetails.PostalCode ?? "").ToLower().Contains(searchCriteria.ToLower())).ToList();
                            break;
                        case "state":
                            custsearch = custsearch.Where(x => Convert.ToString(x.CustomerDetails.State ?? "").ToLower().Contains(searchCriteria.ToLower())).ToList();
                            break;
                        case "address1":
                            custsearch = custsearch.Where(x => Convert.ToString(x.CustomerDetails.Address1 ?? "").ToLower().Contains(searchCriteria.ToLower())).ToList();
                            break;
                        case "daytimephone":
                            custsearch = custsearch.Where(x => Convert.ToString(x.CustomerDetails.DaytimePhone ?? "").ToLower().Contains(searchCriteria.ToLower())).ToList();
                            break;
                        case "mobilephone":
                            custsearch = custsearch.Where(x => Convert.ToString(x.CustomerDetails.MobilePhone ?? "").ToLower().Contains(searchCriteria.ToLower())).ToList();
                            break;
                        case "nighttimephone":
                            custsearch = custsearch.Where(x => Convert.ToString(x.CustomerDetails.NighttimePhone ?? "").ToLower().Contains(searchCriteria.ToLower())).ToList();
                            break;
                    }

                    // The second criterion applies only when it is non-empty, and it narrows the
                    // rows kept by the first one.
                    if (searchCriteria2.Length > 0)
                    {
                        switch (searchField2.ToLower())
                        {
                            case "firstname":
                                custsearch = custsearch.Where(x => Convert.ToString(x.CustomerDetails.FirstName ?? "").ToLower().Contains(searchCriteria2.ToLower())).ToList();
                                break;
                            case "lastname":
                                custsearch = custsearch.Where(x => Convert.ToString(x.CustomerDetails.LastName ?? "").ToLower().Contains(searchCriteria2.ToLower())).ToList();
                                break;
                            case "middlename":
                                custsearch = custsearch.Where(x => Convert.ToString(x.CustomerDetails.MiddleName ?? "").ToLower().Contains(searchCriteria2.ToLower())).ToList();
                                break;
                            case "email":
                                custsearch = custsearch.Where(x => Convert.ToString(x.CustomerDetails.Email ?? "").ToLower().Contains(searchCriteria2.ToLower())).ToList();
                                break;
                            case "postalcode":
                                custsearch = custsearch.Where(x => Convert.ToString(x.CustomerDetails.PostalCode ?? "").ToLower().Contains(searchCriteria2.ToLower())).ToList();
                                break;
                            case "state":
                                custsearch = custsearch.Where(x => Convert.ToString(x.CustomerDetails.State ?? "").ToLower().Contains(searchCriteria2.ToLower())).ToList();
                                break;
                            case "address1":
                                custsearch = custsearch.Where(x => Convert.ToString(x.CustomerDetails.Address1 ?? "").ToLower().Contains(searchCriteria2.ToLower())).ToList();
                                break;
                            case "daytimephone":
                                custsearch = custsearch.Where(x => Convert.ToString(x.CustomerDetails.DaytimePhone ?? "").ToLower().Contains(searchCriteria2.ToLower())).ToList();
                                break;
                            case "mobilephone":
                                custsearch = custsearch.Where(x => Convert.ToString(x.CustomerDetails.MobilePhone ?? "").ToLower().Contains(searchCriteria2.ToLower())).ToList();
                                break;
                            case "nighttimephone":
                                custsearch = custsearch.Where(x => Convert.ToString(x.CustomerDetails.NighttimePhone ?? "").ToLower().Contains(searchCriteria2.ToLower())).ToList();
                                break;
                        }
                    }

                    if (custsearch == null)
                        throw new Exception("Error Getting Customers");

                    // Filtered rows from every page are gathered in one list before anything is
                    // stored.
                    customerList.AddRange(custsearch);
                    page++;
                } while (itemcount >= 100);


                if (customerList.Any())
                {

                    for (int i = 0; i < customerList.Count; i++)
                    {
                        // Copies each outer Id into its details object, so the details returned to
                        // the caller carry the customer id.
                        customerList[i].CustomerDetails.Id = customerList[i].Id;
                    }
                    var trackedCustomers = customerList.Select(x => x.CustomerDetails.ToTrackedCustomer(x.Id)).ToList();
                    custDetailsDtoList = customerList.Select(x => x.CustomerDetails).ToList();
                    // The matched customers are inserted into or updated in the local table
                    // through AddToLocalDb, which keeps local edits that are still unsynced.
                    AddToLocalDb(trackedCustomers);

                    UnTrackCustomers(trackedCustomers);

                }
                else
                {
                    // A search with no matches sets the state to Offline.
                    SessionState.SetCustomerState(SyncResourcesStates.Offline);
                }

                // Runs on both outcomes: the session list is rebuilt from the local table, and
                // then all six reference lists are re-synced.
                RefreshCustomersList();

                SyncAdditionalFeatures();

                return custDetailsDtoList;
            }
            catch (Exception e)
            {
                // On any exception the session list is still rebuilt from the local table and the
                // state is set Offline. Null is returned instead of an empty list.
                RefreshCustomersList();
                SessionState.SetCustomerState(SyncResourcesStates.Offline);
                ErrorLog.LogTheError(e);
                return null;
            }
        }

     

        #endregion

        #region Auto-Sync FUNCTIONS
        /// <summary>
        /// Refreshes the given customers from the service. An empty id array does nothing at all,
        /// not even the final session refresh.
        /// </summary>
        public void UpdateCustomersFromAPI(int[] customerIds)
        {
            if (customerIds.Count() > 0)
            {
                IEnumerable<CustomerDto> customers = Api.Services.Customers.GetCustomersByIds(customerIds);
                foreach (CustomerDto c in customers)
                {
                    bool updatecustomer = true;
                    // check if the customer exists and has a newer timestamp than the pulled master down
                    var custcheck = Db.Tables.TrackedCustomers.GetCustomer(c.Id).ToList();
                    // Only the timestamps' equality is checked: any difference, older or newer,
                    // triggers the rewrite. Zero or several local rows for the id also cause a
                    // rewrite.
                    if (custcheck.Count() == 1) // check master for timestamp being older than that pulled. if it the same, update if not, move on.
                    {
                        DateTime timestampdt = Convert.ToDateTime(custcheck[0].LastUpdateTimeStamp);
                        if (timestampdt == Convert.ToDateTime(c.CustomerDetails.LastUpdateTimeStamp))
                        {
                            updatecustomer = false;
                        }
                        else
                        {
                            updatecustomer = true;
                        }
                    }
                    else
                    {
                        updatecustomer = true;
                    }

                    if (updatecustomer == true)
                    {
                        // Nullable id fields default to 0 and the OkayTo flags default to true
                        // when the service sends null. The row is marked Synced with no contact
                        // entry id.
                        var custdto = new CustomersyncDto()
                        {
                            FirstName = c.CustomerDetails.FirstName,
                            MiddleName = c.CustomerDetails.MiddleName,
                            LastName = c.CustomerDetails.LastName,
                            EmployeeId = Convert.ToInt32(c.CustomerDetails.EmployeeId),
                            ClientId = Convert.ToInt32(c.CustomerDetails.ClientId),
                            CustomerTypeId = (c.CustomerDetails.CustomerTypeId == null) ? 0 : Convert.ToInt32(c.CustomerDetails.CustomerTypeId),
                            Email = c.CustomerDetails.Email,
                            Id = c.Id,
                            CustomerStatusId = (c.CustomerDetails.CustomerStatusId == null) ? 0 : Convert.ToInt32(c.CustomerDetails.CustomerStatusId),
                            OkayToContact = (c.CustomerDetails.OkayToContact == null) ? true : Convert.ToBoolean(c.CustomerDetails.OkayToContact),
                            PostalCode = c.CustomerDetails.PostalCode,
                            AssignedToEmployeeId = (c.CustomerDetails.AssignedToEmployeeId == null) ? 0 : Convert.ToInt32(c.CustomerDetails.AssignedToEmployeeId),
                            BirthDate = c.CustomerDetails.BirthDate,
                            City = c.CustomerDetails.City,
                            DaytimePhone = c.CustomerDetails.DaytimePhone,
                            Employer = c.CustomerDetails.Employer,
                            Gender = c.CustomerDetails.Gender,
                            LeadTypeId = (c.CustomerDetails.LeadTypeId == null) ? 0 : Convert.ToInt32(c.CustomerDetails.LeadTypeId),
                            Login = c.CustomerDetails.Login,
                            Password = c.CustomerDetails.Password,
                            MobilePhone = c.CustomerDetails.MobilePhone,
                            OkayToCall = (c.CustomerDetails.OkayToCall == null) ? true : Convert.ToBoolean(c.CustomerDetails.OkayToCall),
                            OkayToEmail = (c.CustomerDetails.OkayToEmail == null) ? true : Convert.ToBoolean(c.CustomerDetails.OkayToEmail),
                            OkayToMail = (c.CustomerDetails.OkayToMail == null) ? true : Convert.ToBoolean(c.CustomerDetails.OkayToMail),
                            PaymentTypeId = (c.CustomerDetails.PaymentTypeId == null) ? 0 : Convert.ToInt32(c.CustomerDetails.PaymentTypeId),
                            SpecialNeeds = c.CustomerDetails.SpecialNeeds,
                            State = c.CustomerDetails.State,
                            Address1 = c.CustomerDetails.Address1,
                            AllowLogin = c.CustomerDetails.AllowLogin,
                            DetailType = c.CustomerDetails.DetailType,
                            LastUpdateTimeStamp = c.CustomerDetails.LastUpdateTimeStamp,
                            Occupation = c.CustomerDetails.Occupation,
                            AccountNumber = c.CustomerDetails.AccountNumber,
                            Address2 = c.CustomerDetails.Address2,
                            InternalAlertMessage = c.CustomerDetails.InternalAlertMessage,
                            NameOnCard = c.CustomerDetails.NameOnCard,
                            NighttimePhone = c.CustomerDetails.NighttimePhone,
                            ReferredBy = c.CustomerDetails.ReferredBy,
                            Synced = true,
                            EntryId = null,
                        };

                        // AddCustomerToLocalDb inserts the customer or overwrites it, but
                        // overwrites only a row that is still Synced.
                        AddCustomerToLocalDb(custdto);
                    }
                }
                // The session list and the stored CustomerLastSync are rebuilt once, after all ids
                // have been processed.
                RefreshCustomersList();
            }
        }
        #endregion
        #endregion
    }
}
