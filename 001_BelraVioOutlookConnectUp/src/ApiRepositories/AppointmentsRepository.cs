/*
 * Wraps the remote appointments API in create, read, update and cancel calls, and also rebuilds
 * the session's customer list from the local tracked-customers table. Each API method builds a
 * request with RequestBuilder (an AppEnviroment action, a resource, then data parameters), closes
 * it with EndRequest and runs it through RestClient as a ResponseDataDto. Most of them pass the
 * raw response to a ResponseHandler, which turns it into a wrapper DTO; GetAppointmentFieldSet
 * parses the JSON itself instead. Every API method catches any exception, logs it through ErrorLog
 * and returns null, so callers must check for null as well as for the status inside the wrapper.
 * The room-sharing setting in SessionState decides whether a room id goes into create and
 * full-update requests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Session;
using Newtonsoft.Json;
using RestSharp;
using Appointment = Microsoft.Office.Interop.Outlook.AppointmentItem;

namespace BelraVio.OutlookConnectUp.ApiRepositories
{
    public class AppointmentsRepository : BaseRepository
    {
        /// <summary>
        /// Resource name used by every appointment request here; GetAppointmentFieldSet passes its
        /// own literal resource instead.
        /// </summary>
        private const string ResourceName = "appointments";
        /// <summary>
        /// Expression-bodied property, so each use reads DbRepositories.Db.Tables.TrackedCustomers
        /// again rather than keeping a copy.
        /// </summary>
        private static DbRepositories.TrackedCustomersRepository TrackedCustomers => DbRepositories.Db.Tables.TrackedCustomers;

        /// <summary>
        /// Fetches one page of appointments for the configured employee. The date window comes from
        /// SessionState rather than from the appointmentsLastSync argument, and page is sent as the
        /// page offset alongside AppEnviroment.ItemsPerPage. ReturnDetails makes the handler return
        /// the list of items from the paged wrapper.
        /// </summary>
        public ResponseHandlerDto<IEnumerable<AppointmentRecurrentDto>> GetAllAppointments(DateTime appointmentsLastSync, int page = 0)
        {
            try
            {
                // The tuple is read once, so both bounds come from the same call: Item1 is sent as
                // the start timestamp and Item2 as the end timestamp.
                var x = SessionState.GetDateTimeRangeToSync();
 
                var restRequest = new RequestBuilder(AppEnviroment.GetItemsByFilter, Method.GET, 1000000)
                    .Resource(ResourceName)
                    .DataStringParameter(ApiRequest.DataStartTimeStamp, x.Item1)
                    .DataStringParameter(ApiRequest.DataEndTimeStamp, x.Item2 )
                    .DataIntegerParameter(ApiRequest.DataItemsPerPage, AppEnviroment.ItemsPerPage)
                    .DataIntegerParameter(ApiRequest.DataPageOffset, page)
                    .DataBooleanParameter(ApiRequest.checkLastUpdatedSubObjects, true)
                    .DataBooleanParameter(ApiRequest.DataReturnRecursive, true)
                    .DataStringParameter(ApiRequest.DataEmployeeMasterId, AppConfig.EmployeeMasterId)
                   .EndRequest();
                var response = RestClient.Execute<ResponseDataDto>(restRequest.Request);
                // The response is deserialized as ResponseDto<BaseDto<AppointmentRecurrentDto>>,
                // the same paged shape that GetAppointmentFieldSet reads through Details.Items.
                var appointments = new ResponseHandler<IEnumerable<AppointmentRecurrentDto>>().CreateResponse<ResponseDto<BaseDto<AppointmentRecurrentDto>>>(response).SendResponse(ResponseHandlerResponseOptions.ReturnDetails);
                return appointments;
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
                return null;
            }
        }

        /// <summary>
        /// Inserts a customer into the local tracked table, or updates it if it is already there.
        /// An existing row is only updated when its Synced flag is true; otherwise it is left as it
        /// is. Only the insert is wrapped in try/catch, so a failure in the lookup or the update
        /// reaches the caller.
        /// </summary>
        void AddcustToLocalDb(CustomersyncDto custdto)
        {
            
                // A fresh GUID is stamped before the branch, so both the update and the insert
                // write a new RowTrack value.
                custdto.RowTrack = System.Guid.NewGuid().ToString();
                // GetCustomer returns a sequence; FirstOrDefault takes the first match, or null
                // when the id is not in the table.
                TrackedCustomer customerdeleteflag = TrackedCustomers.GetCustomer(custdto.Id).FirstOrDefault();
                if (customerdeleteflag != null)
                {
                    if (customerdeleteflag.Synced) {
                        TrackedCustomers.custUpdate(custdto,false);
                    }
                }
                else
                {
                    /**If the Customer is new (does not exist in the DB) we add it to the DB**/
                    try {
                        TrackedCustomers.CustAdd(custdto);
                    }
                    catch (Exception e) {
                        ErrorLog.LogTheError(e);
                    }
                }
        }

        /// <summary>
        /// Clears the session's customers, reloads them from every tracked row, and then stores a
        /// customer sync date in the saved configuration. The order matters: clearing first keeps
        /// rows from being added twice. No exception is caught here, so a database or config
        /// failure reaches the caller.
        /// </summary>
        public void RefreshCustomersList()
        {
            SessionState.ClearCustomers();
            // Select is deferred, so Any converts at most the first row, and AddCustomers
            // enumerates the sequence again.
            var customersLimited100 =
        TrackedCustomers.GetAll().Select(x => x.ToCustomerDto());

            // When the table is empty, the session stays cleared and nothing is added.
            if (customersLimited100.Any())
            {
                SessionState.AddCustomers(customersLimited100);
            }
            var customerLastSync =
                TrackedCustomers.GetMaxLastUpdateTimestamp().Select(x => x.ToCustomerDto()).ToList();

            if (customerLastSync.Any())
            {
                var accountSettings = ConfigContext.ReadConfiguration();
                // The Any check above ensures First has an element. The first row's
                // LastUpdateTimeStamp is converted with ToDateTime and saved as CustomerLastSync.
                accountSettings.CustomerLastSync = customerLastSync.First().CustomerDetails.LastUpdateTimeStamp.ToDateTime();
                ConfigContext.SaveConfiguration(accountSettings);
            }
            else
            {
                var accountSettings = ConfigContext.ReadConfiguration();
                // Fallback used when GetMaxLastUpdateTimestamp yields no row, so CustomerLastSync
                // is still written.
                accountSettings.CustomerLastSync = new DateTime(1900, 01, 01);
                ConfigContext.SaveConfiguration(accountSettings);
            }
        }

        /// <summary>
        /// Creates an appointment by sending the whole appointment as one serialized JSON object.
        /// The reply is parsed as a single appointment and converted to AppointmentRecurrentDto. A
        /// null extracted object gives a typed null response rather than a C# null.
        /// </summary>
        public ResponseHandlerDto<AppointmentRecurrentDto> Add(AppointmentRecurrentDto osAppt)
        {

            try
            {
                var restRequest = new RequestBuilder(AppEnviroment.CreateItem, Method.GET, 1000000)
                    .Resource(ResourceName);
                // Service ids sent to the API: the id of only the first main service, then every
                // addon id. For example, Services [{id 5}] with AddonServices [{id 8},{id 9}]
                // gives [5, 8, 9]. An empty Services list makes First throw, and the catch returns
                // null.
                var ignored = new List<int>();
                ignored.Add(osAppt.Services.Select(s => s.id).First());
                if (osAppt.AddonServices != null)
                {
                    foreach (var addon in osAppt.AddonServices)
                        ignored.Add(addon.id);
                }
                // Exact, case-sensitive comparison: any value other than "no", including "No" or
                // null, takes the branch that sends RoomId.
                if (SessionState.RoomSharing == "no")
                {
                    // The anonymous object's property names become the JSON keys, serialized with
                    // the JsonDoNotIgnoreMissingMembers settings. This branch is the same as the
                    // else branch except that RoomId is omitted.
                    restRequest.DataFullObjectParameter(JsonConvert.SerializeObject(new
                    {
                        ClientId = osAppt.ClientId,
                        ClientMasterId = osAppt.ClientMasterId,
                        EmployeeId = osAppt.EmployeeId,
                        CustomerId = osAppt.CustomerId,
                        NumberInGroup = osAppt.NumberInGroup,
                        StartTimestamp = osAppt.StartTimestamp,
                        EndTimestamp = osAppt.EndTimestamp,
                        PONumber = osAppt.PONumber,
                        VehicleOther = osAppt.VehicleOther,
                        DealerName = osAppt.DealerName,
                        DealerAddress = osAppt.DealerAddress,
                        VIN = osAppt.VIN,
                        SalvageReason = osAppt.SalvageReason,
                        Odometer = osAppt.Odometer,
                        CertNumber = osAppt.CertNumber,
                        ServiceIds = ignored.ToArray(),
                        CustomerNotes = osAppt.CustomerNotes.EncodeToJson()
                    }, AppEnviroment.JsonDoNotIgnoreMissingMembers)).EndRequest();
                }
                else
                {
                    restRequest.DataFullObjectParameter(JsonConvert.SerializeObject(new
                    {
                        ClientId = osAppt.ClientId,
                        ClientMasterId = osAppt.ClientMasterId,
                        EmployeeId = osAppt.EmployeeId,
                        CustomerId = osAppt.CustomerId,
                        RoomId = osAppt.RoomId,
                        NumberInGroup = osAppt.NumberInGroup,
                        StartTimestamp = osAppt.StartTimestamp,
                        EndTimestamp = osAppt.EndTimestamp,
                        PONumber = osAppt.PONumber,
                        VehicleOther = osAppt.VehicleOther,
                        DealerName = osAppt.DealerName,
                        DealerAddress = osAppt.DealerAddress,
                        VIN = osAppt.VIN,
                        SalvageReason = osAppt.SalvageReason,
                        Odometer = osAppt.Odometer,
                        CertNumber = osAppt.CertNumber,
                        ServiceIds = ignored.ToArray(),
                        CustomerNotes = osAppt.CustomerNotes.EncodeToJson()
                    }, AppEnviroment.JsonDoNotIgnoreMissingMembers)).EndRequest();
                }
                var response = RestClient.Execute<ResponseDataDto>(restRequest.Request);
                var handler = new ResponseHandler<AppointmentSingleDto>();
                // ExtractResponseObject either returns the single appointment or null. The handler
                // keeps the message and status id from CreateResponse, and these are passed back
                // with the converted object.
                var appointment = handler.CreateResponse<ResponseDto<AppointmentSingleDto>>(response).ExtractResponseObject(ResponseHandlerResponseOptions.ReturnSingle);
                return appointment == null ? handler.SendNullResponse<AppointmentRecurrentDto>() :
                    handler.SendResponse(appointment.ToAppointmentRecurrentDto(), handler.ResponseMessage, handler.ResponseStatusId);
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
                return null;
            }
        }

        /// <summary>
        /// Updates an appointment using the Outlook item's Start and End, formatted with
        /// ToApiDateTimeString, instead of osAppt's timestamp strings. Every other field comes from
        /// osAppt. Unlike the one-argument overload, this one sends no client id, room, recurring
        /// id or vehicle and dealer fields, and it returns the result converted to
        /// AppointmentRecurrentDto.
        /// </summary>
        public ResponseHandlerDto<AppointmentRecurrentDto> Update(Appointment olkAppt, AppointmentSingleDto osAppt)
        {
            try
            {
                var services = new List<int>();
                // Main service first, then the addons. Services here are plain ints, and an empty
                // Services list throws inside the try, so the method returns null.
                services.Add(osAppt.Services.First());
                if (osAppt.AddonServices != null)
                {
                    foreach (var addon in osAppt.AddonServices)
                        services.Add(addon);
                }
                var restRequest = new RequestBuilder(AppEnviroment.UpdateItem, Method.GET, 1000000)
                    .Resource(ResourceName)

                    .DataIntegerParameter(ApiRequest.DataNumberInGroup, osAppt.NumberInGroup)
                    .DataIntegerParameter(ApiRequest.DataCustomerId, osAppt.CustomerId)
                    .DataIntegerArrayParameter(ApiRequest.DataServices, services.ToArray())
                    .DataStringParameter(ApiRequest.DataStartTimeStamp, olkAppt.Start.ToApiDateTimeString())
                    .DataStringParameter(ApiRequest.DataEndTimeStamp, olkAppt.End.ToApiDateTimeString())
                    .DataStringParameter(ApiRequest.DataId, osAppt.Id.ToString(CultureInfo.InvariantCulture))
                    .DataIntegerParameter(ApiRequest.DataStatusId, osAppt.StatusId)
                    .DataStringParameter(ApiRequest.DataEmployeeMasterId, AppConfig.EmployeeMasterId)
                    .EndRequest();
                var response = RestClient.Execute<ResponseDataDto>(restRequest.Request);
                var handler = new ResponseHandler<AppointmentSingleDto>();
                var appointment = handler.CreateResponse<ResponseDto<AppointmentSingleDto>>(response).ExtractResponseObject(ResponseHandlerResponseOptions.ReturnSingle);
                return appointment == null ? handler.SendNullResponse<AppointmentRecurrentDto>() :
                    handler.SendResponse(appointment.ToAppointmentRecurrentDto(), handler.ResponseMessage, handler.ResponseStatusId);
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
                return null;
            }
        }
        /// <summary>
        /// Full update taken only from osAppt, including its stored timestamp strings and the
        /// vehicle, dealer and notes fields. RoomId is added when room sharing is on, and
        /// RecurringId is added when it is nonzero. The result stays an AppointmentSingleDto, with
        /// no conversion.
        /// </summary>
        public ResponseHandlerDto<AppointmentSingleDto> Update(AppointmentSingleDto osAppt)
        {
            try
            {
                // The builder is created without a resource; each branch below sets ResourceName
                // before adding parameters.
                var restRequest = new RequestBuilder(AppEnviroment.UpdateItem, Method.GET, 1000000);
                var services = new List<int>();
                services.Add(osAppt.Services.First());
                if (osAppt.AddonServices != null)
                {
                    foreach (var addon in osAppt.AddonServices)
                        services.Add(addon);
                }
                if (SessionState.RoomSharing == "no")
                {
                    // Room sharing is off, so RoomId is not sent; otherwise this chain matches the
                    // else branch.
                    restRequest.Resource(ResourceName)
                        .DataIntegerParameter(ApiRequest.DataClientId, osAppt.ClientId)
                        .DataIntegerParameter(ApiRequest.DataNumberInGroup, osAppt.NumberInGroup)
                        .DataIntegerParameter(ApiRequest.DataCustomerId, osAppt.CustomerId)
                        .DataIntegerArrayParameter(ApiRequest.DataServices, services.ToArray())
                        .DataStringParameter(ApiRequest.DataStartTimeStamp, osAppt.StartTimestamp)
                        .DataStringParameter(ApiRequest.DataEndTimeStamp, osAppt.EndTimestamp)
                        .DataStringParameter(ApiRequest.DataId, osAppt.Id.ToString(CultureInfo.InvariantCulture))
                        .DataStringParameter(ApiRequest.DataEmployeeMasterId, AppConfig.EmployeeMasterId)
                        .DataIntegerParameter(ApiRequest.DataStatusId, osAppt.StatusId)
                        .DataStringParameter(ApiRequest.PoNumber, osAppt.PONumber)
                        .DataStringParameter(ApiRequest.VehicleOther, osAppt.VehicleOther)
                        .DataStringParameter(ApiRequest.DealerName, osAppt.DealerName)
                        .DataStringParameter(ApiRequest.DealerAddress, osAppt.DealerAddress)
                        .DataStringParameter(ApiRequest.Vin, osAppt.VIN)
                        .DataStringParameter(ApiRequest.SalvageReason, osAppt.SalvageReason)
                        .DataStringParameter(ApiRequest.CertNumber, osAppt.CertNumber)
                        .DataStringParameter(ApiRequest.DataCustomerNotes, osAppt.CustomerNotes.EncodeToJson());
                }
                else
                {
                    restRequest.Resource(ResourceName)
                        .DataIntegerParameter(ApiRequest.DataClientId, osAppt.ClientId)
                        .DataIntegerParameter(ApiRequest.DataNumberInGroup, osAppt.NumberInGroup)
                        .DataIntegerParameter(ApiRequest.DataCustomerId, osAppt.CustomerId)
                        .DataIntegerArrayParameter(ApiRequest.DataServices, services.ToArray())
                        .DataIntegerParameter(ApiRequest.RoomId, osAppt.RoomId)
                        .DataStringParameter(ApiRequest.DataStartTimeStamp, osAppt.StartTimestamp)
                        .DataStringParameter(ApiRequest.DataEndTimeStamp, osAppt.EndTimestamp)
                        .DataStringParameter(ApiRequest.DataId, osAppt.Id.ToString(CultureInfo.InvariantCulture))
                        .DataStringParameter(ApiRequest.DataEmployeeMasterId, AppConfig.EmployeeMasterId)
                        .DataIntegerParameter(ApiRequest.DataStatusId, osAppt.StatusId)
                        .DataStringParameter(ApiRequest.PoNumber, osAppt.PONumber)
                        .DataStringParameter(ApiRequest.VehicleOther, osAppt.VehicleOther)
                        .DataStringParameter(ApiRequest.DealerName, osAppt.DealerName)
                        .DataStringParameter(ApiRequest.DealerAddress, osAppt.DealerAddress)
                        .DataStringParameter(ApiRequest.Vin, osAppt.VIN)
                        .DataStringParameter(ApiRequest.SalvageReason, osAppt.SalvageReason)
                        .DataStringParameter(ApiRequest.CertNumber, osAppt.CertNumber)
                        .DataStringParameter(ApiRequest.DataCustomerNotes, osAppt.CustomerNotes.EncodeToJson());
                }
                // A RecurringId of 0 means no recurring parameter is sent; for example, 42 is
                // added before the request is closed. EndRequest is called last on both paths, so
                // it comes after any optional parameter.
                if (osAppt.RecurringId != 0)
                {
                    restRequest.DataIntegerParameter(ApiRequest.DataRecurringId, osAppt.RecurringId).EndRequest();
                }
                else
                {
                    restRequest.EndRequest();
                }
                var response = RestClient.Execute<ResponseDataDto>(restRequest.Request);
                var handler = new ResponseHandler<AppointmentSingleDto>();
                return handler.CreateResponse<ResponseDto<AppointmentSingleDto>>(response).SendResponse(ResponseHandlerResponseOptions.ReturnSingle);
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
                return null;
            }
        }
        /// <summary>
        /// Cancels an appointment by calling the delete action with the AppointmentStatus set to
        /// "cancel". The handler turns the response into a boolean wrapper, and the method returns
        /// null if an exception was caught.
        /// </summary>
        public ResponseHandlerStructDto<bool> Remove(int apiApptId)
        {
            try
            {
                var restRequest = new RequestBuilder(AppEnviroment.DeleteItem, Method.GET, 1000000)
                    .Resource(ResourceName)
                    .DataStringParameter(ApiRequest.DataId, apiApptId.ToString(CultureInfo.InvariantCulture))
                    .DataStringParameter(ApiRequest.AppointmentStatus, "cancel")
                    .DataStringParameter(ApiRequest.DataEmployeeMasterId, AppConfig.EmployeeMasterId)
                    .EndRequest();
                var response = RestClient.Execute<ResponseDataDto>(restRequest.Request);
                var handler = new ResponseHandler<object>();
                return handler.CreateBooleanResponse(response);
            }
            catch (Exception ae)
            {
                ErrorLog.LogTheError(ae);
                return null;
            }
        }

        /// <summary>
        /// Fetches a single appointment by its API id for the configured employee and returns it
        /// through ReturnSingle, with no conversion.
        /// </summary>
        public ResponseHandlerDto<AppointmentSingleDto> GetApiAppt(int apiApptId)
        {
            try
            {
                var restRequest = new RequestBuilder(AppEnviroment.GetItem, Method.GET, 1000000)
                    .Resource(ResourceName)
                    .DataStringParameter(ApiRequest.DataEmployeeMasterId, AppConfig.EmployeeMasterId)
                    .DataIntegerParameter("id", apiApptId)
                    .EndRequest();
                var response = RestClient.Execute<ResponseDataDto>(restRequest.Request);
                var appointment = new ResponseHandler<AppointmentSingleDto>();
                return appointment.CreateResponse<ResponseDto<AppointmentSingleDto>>(response).SendResponse(ResponseHandlerResponseOptions.ReturnSingle);
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
                return null;
            }
        }
        /// <summary>
        /// Fetches the appointment field set for the configured client master id. It checks the
        /// status from the typed response and then deserializes the raw Content into the paged
        /// wrapper. Null means the call failed or returned a nonzero status, which callers must
        /// tell apart from an empty list.
        /// </summary>
        public IEnumerable<CustomerFieldsDto> GetAppointmentFieldSet()
        {
            try
            {
                var restRequest = new RequestBuilder(AppEnviroment.GetItemsByFilter, Method.GET, 1000000)
                    .Resource("appointmentfieldset")
                    .DataIntegerParameter(ApiRequest.DataClientMasterId, AppConfig.ClientMasterId).EndRequest();
                var response = RestClient.Execute<ResponseDataDto>(restRequest.Request);
                // Only status 0 counts as success; a missing Data object or any other status
                // returns null before the content is parsed.
                if (response.Data == null || response.Data.status != 0) return null;
                // The same body is parsed again with the JsonIgnoreMissingMembers settings,
                // because only this pass yields the Details.Items list returned below.
                var result = JsonConvert.DeserializeObject<ResponseDto<BaseDto<CustomerFieldsDto>>>(response.Content, AppEnviroment.JsonIgnoreMissingMembers);
                return result.Details.Items;
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
                return null;
            }
        }
    }
}
