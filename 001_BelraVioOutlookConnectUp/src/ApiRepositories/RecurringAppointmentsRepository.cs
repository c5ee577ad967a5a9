/*
 * Wraps the remote API's recurring-appointment calls: creating, updating and deleting a series,
 * reading series masters, and listing or counting one series' occurrences. Each method builds a
 * request with RequestBuilder, runs it through the inherited RestClient, and turns the reply into
 * a tuple, an int or a ResponseHandlerDto. Series-level calls target the Resource constant, while
 * occurrence queries target the "appointments" resource filtered by recurring id. Date windows
 * come from SessionState, and client, employee and employee-master ids come from AppConfig, so
 * both must be set before any call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Session;
using RestSharp;
using Newtonsoft.Json;
using CustomerDto = BelraVio.OutlookConnectUp.Dtos.CustomerDto;
using LocationDto = BelraVio.OutlookConnectUp.Dtos.LocationsDto;


namespace BelraVio.OutlookConnectUp.ApiRepositories
{
    public class RecurringAppointmentsRepository : BaseRepository
    {
        /// <summary>
        /// Resource name for every series-level call (add, update, delete, masters); the occurrence
        /// queries use "appointments" instead.
        /// </summary>
        private const string Resource = "Recurringappointments";

        #region Public

        /// <summary>
        /// Creates a recurring series and returns the server's reply as a Repo.RootObject; callers
        /// must handle a plain null return as well as a null-response DTO.
        /// </summary>
        public ResponseHandlerDto<Repo.RootObject> Add(RecurringAppointmentDto data)
        {

            // The anonymous object's member names become the JSON keys the server reads, so
            // renaming a property here changes the wire format; Body is encoded separately before
            // serialization.
            string dataObject = JsonConvert.SerializeObject(new
            {
                data.ClientId,
                data.Cost,
                data.EmployeeId,
                data.RecurrenceRule,
                data.StartTimestamp,
                data.EndTimestamp,
                data.EndDate,
                data.ServiceIds,
                data.CustomerId,
                data.RoomId,
                data.Override,
                data.Status,
                data.Services,
                data.appointments,
                data.NumberInGroup,
                data.poNumber,
                data.vehicleOther,
                data.vin,
                data.odometer,
                data.dealerName,
                data.dealerAddress,
                data.salvageReason,
                data.certNumber,
                Body = data.Body.EncodeToJson()
            }, AppEnviroment.JsonIgnoreMissingMembers);

            // The create action is chosen by AppEnviroment.CreateItem, not by the HTTP verb; the
            // whole payload travels as one data parameter and the reply is requested recursively.
            RequestBuilder request = new RequestBuilder(AppEnviroment.CreateItem, Method.GET)
                .Resource(Resource)
                .DataFullObjectParameter(dataObject)
                .DataBooleanParameter(ApiRequest.DataReturnRecursive, true)
                .EndRequest();

            IRestResponse<Repo> response = RestClient.Execute<Repo>(request.Request);

            // A failed creation is detected by this text in the raw reply, before any parsing, and
            // reported as null rather than as an error DTO.
            if (response.Content.ToString().Contains("No appointments could be created."))
            {
                return null;
            }
            else
            {
                ResponseHandler<Repo> responseHandler = new ResponseHandler<Repo>();
                // CreateRecResponse fills ResponseObject, ResponseMessage and ResponseStatusId on
                // the handler, which SendResponse then reads back; a null result yields the
                // handler's null-response DTO instead.
                var responseObject = responseHandler.CreateRecResponse<Repo.RootObject>(response);

                return responseObject != null
                    ? responseHandler.SendResponse(responseHandler.ResponseObject, responseHandler.ResponseMessage,
                        responseHandler.ResponseStatusId)
                    : responseHandler.SendNullResponse<Repo.RootObject>();

            }

           
        }

        /// <summary>
        /// Fetches one page of up to 100 occurrences of a series, limited to the session's
        /// recurring date window; on failure the items are null and the string holds the message,
        /// on success the string is empty.
        /// </summary>
        public Tuple<IEnumerable<AppointmentRecurrentDto>, string> GetOccurrencesByRecurringId(int apId, int page = 0)
        {

            // Item1 is the window start and Item2 the end, both converted with
            // ToApiDateTimeString.
            var dateRange = SessionState.RecurringDateRange;

            RequestBuilder request = new RequestBuilder(AppEnviroment.GetItemsByFilter, Method.GET)
                .Resource("appointments")
                .DataIntegerParameter(ApiRequest.DataItemsPerPage, 100)
                .DataIntegerParameter(ApiRequest.DataPageOffset, page)
                .DataBooleanParameter(ApiRequest.DataReturnRecursive, true)
                .DataStringParameter(ApiRequest.DataEmployeeMasterId, AppConfig.EmployeeMasterId.ToString())
                .DataStringParameter(ApiRequest.DataRecurringId, apId.ToString())
                .DataStringParameter(ApiRequest.StartDate, dateRange.Item1.ToApiDateTimeString())
                .DataStringParameter(ApiRequest.EndDate, dateRange.Item2.ToApiDateTimeString())

                .EndRequest();

            IRestResponse<ResponseDataDto> response = RestClient.Execute<ResponseDataDto>(request.Request);

            // A reply counts as failed when it cannot be read as ResponseDataDto or when its
            // status is anything other than 0.
            if (response.Data == null || response.Data.status != 0)
            {
                // The message is chosen in order: the server's statusMessage, then errors parsed
                // from the raw content, then a fixed text when there is no content at all.
                var message = response.Data != null ? response.Data.statusMessage :
                    (response.Content != null ? response.Content.GetErrors() : "Error communicating with AP");

                return new Tuple<IEnumerable<AppointmentRecurrentDto>, string>(null, message);

            }

            // The same content is deserialized a second time into the typed wrapper, because the
            // first parse only checks the status fields.
            var respData =
                JsonConvert.DeserializeObject<ResponseDto<BaseDto<AppointmentRecurrentDto>>>(response.Content,
                    AppEnviroment.JsonIgnoreMissingMembers);

            return Tuple.Create(respData.Details.Items, "");
        }

        /// <summary>
        /// Counts a series' occurrences in the session's recurring date window using the same
        /// filter as GetOccurrencesByRecurringId, but with non-recursive data; returns 0 on any
        /// failure, so a failure looks the same as an empty series.
        /// </summary>
        public int GetOccurrencesCountByRecurringId(int apId, int page = 0)
        {

            var dateRange = SessionState.RecurringDateRange;

            RequestBuilder request = new RequestBuilder(AppEnviroment.GetItemsByFilter, Method.GET)
                .Resource("appointments")
                .DataIntegerParameter(ApiRequest.DataItemsPerPage, 100)
                .DataIntegerParameter(ApiRequest.DataPageOffset, page)
                .DataBooleanParameter(ApiRequest.DataReturnRecursive, false)
                .DataStringParameter(ApiRequest.DataEmployeeMasterId, AppConfig.EmployeeMasterId.ToString())
                .DataStringParameter(ApiRequest.DataRecurringId, apId.ToString())
                .DataStringParameter(ApiRequest.StartDate, dateRange.Item1.ToApiDateTimeString())
                .DataStringParameter(ApiRequest.EndDate, dateRange.Item2.ToApiDateTimeString())

                .EndRequest();

            IRestResponse<ResponseDataDto> response = RestClient.Execute<ResponseDataDto>(request.Request);

            if (response.Data == null || response.Data.status != 0)
            {
                var message = response.Data != null ? response.Data.statusMessage :
                    (response.Content != null ? response.Content.GetErrors() : "Error communicating with AP");

                return 0;

            }

            // Items are read as plain objects because only their number is needed.
            var respData =
                JsonConvert.DeserializeObject<ResponseDto<BaseDto<object>>>(response.Content,
                    AppEnviroment.JsonIgnoreMissingMembers);

            // Only the items returned for this one requested page are counted; no further pages
            // are fetched.
            var countItems = respData.Details.Items.Count();
            return countItems;
        }

        /// <summary>
        /// Updates a whole series, asking the server for a new set via forceNewSet, and returns a
        /// single RecurringAppointmentDto.
        /// </summary>
        public ResponseHandlerDto<RecurringAppointmentDto> UpdateSeries(RecurringAppointmentDto rapt)
        {

            List<int> serviceIds = new List<int>();

            // ServicesA must not be null or this loop throws, while AddonServicesA is optional and
            // skipped when null.
            foreach(var serv in rapt.ServicesA)
            {
                serviceIds.Add(serv.id);
            }

            if (rapt.AddonServicesA != null)
            {
                foreach (var serv in rapt.AddonServicesA)
                {
                    serviceIds.Add(serv.id);
                }
            }

            // This payload carries the recurrence fields RecurEnd, RecurAt and RecurOn, which Add
            // does not send, and sends certificateNumber where UpdateRecSeries sends certNumber.
            var dataObject = JsonConvert.SerializeObject(new
            {
                rapt.Id,
                rapt.ClientId,
                rapt.Cost,
                rapt.CustomerId,
                rapt.EmployeeId,
                rapt.EndTimestamp,
                rapt.StartTimestamp,
                rapt.RecurEnd,
                rapt.RecurAt,
                rapt.RecurOn,
                rapt.RoomId,
                rapt.EndDate,
                rapt.ServiceIds,
                rapt.Override,
                rapt.RecurrenceRule,
                rapt.poNumber,
                rapt.vehicleOther,
                rapt.odometer,
                rapt.vin,
                rapt.dealerName,
                rapt.dealerAddress,
                rapt.salvageReason,
                rapt.certificateNumber,
                rapt.Status,
                rapt.NumberInGroup,
                Body = rapt.Body.EncodeToJson()
            }, AppEnviroment.JsonIgnoreMissingMembers);

            // "forceNewSet" is passed as a literal name rather than an ApiRequest constant.
            RequestBuilder request = new RequestBuilder(AppEnviroment.UpdateItem, Method.GET)
                .Resource(Resource)
                .DataFullObjectParameter(dataObject)
                .DataBooleanParameter(ApiRequest.DataReturnRecursive, true)
                .DataBooleanParameter("forceNewSet", true)
                .EndRequest();

            IRestResponse<ResponseDataDto> response = RestClient.Execute<ResponseDataDto>(request.Request);

            ResponseHandler<RecurringAppointmentDto> responseHandler = new ResponseHandler<RecurringAppointmentDto>();
            // The reply is parsed as a ResponseDto of RecurringAppointmentDto and reduced to one
            // item by ReturnSingle, unlike UpdateRecSeries, which parses a Repo.
            return responseHandler.CreateResponse<ResponseDto<RecurringAppointmentDto>>(response)
                .SendResponse(ResponseHandlerResponseOptions.ReturnSingle);
        }


        /// <summary>
        /// Sends the same update request as UpdateSeries but reads the reply the way Add does,
        /// returning a Repo.RootObject or the null-response DTO.
        /// </summary>
        public ResponseHandlerDto<Repo.RootObject> UpdateRecSeries(RecurringAppointmentDto rapt)
        {

            List<int> serviceIds = new List<int>();

            foreach (var serv in rapt.ServicesA)
            {
                serviceIds.Add(serv.id);
            }

            if (rapt.AddonServicesA != null)
            {
                foreach (var serv in rapt.AddonServicesA)
                {
                    serviceIds.Add(serv.id);
                }
            }

            var dataObject = JsonConvert.SerializeObject(new
            {
                rapt.Id,
                rapt.ClientId,
                rapt.Cost,
                rapt.CustomerId,
                rapt.EmployeeId,
                rapt.EndTimestamp,
                rapt.StartTimestamp,
                rapt.RecurEnd,
                rapt.RecurAt,
                rapt.RecurOn,
                rapt.RoomId,
                rapt.EndDate,
                rapt.ServiceIds,
                rapt.Override,
                rapt.RecurrenceRule,
                rapt.poNumber,
                rapt.vehicleOther,
                rapt.odometer,
                rapt.vin,
                rapt.dealerName,
                rapt.dealerAddress,
                rapt.salvageReason,
                rapt.certNumber,
                rapt.Status,
                rapt.NumberInGroup,
                Body = rapt.Body.EncodeToJson()
            }, AppEnviroment.JsonIgnoreMissingMembers);

            RequestBuilder request = new RequestBuilder(AppEnviroment.UpdateItem, Method.GET)
                .Resource(Resource)
                .DataFullObjectParameter(dataObject)
                .DataBooleanParameter(ApiRequest.DataReturnRecursive, true)
                .DataBooleanParameter("forceNewSet", true)
                .EndRequest();

            IRestResponse<Repo> response = RestClient.Execute<Repo>(request.Request);

            ResponseHandler<Repo> responseHandler = new ResponseHandler<Repo>();
            var responseObject = responseHandler.CreateRecResponse<Repo.RootObject>(response);

            return responseObject != null
                ? responseHandler.SendResponse(responseHandler.ResponseObject, responseHandler.ResponseMessage,
                    responseHandler.ResponseStatusId)
                : responseHandler.SendNullResponse<Repo.RootObject>();
        }


        /// <summary>
        /// Lists recurring series masters for the configured client master and employee within the
        /// sync window, returning either the handler's filled response or its null-response DTO.
        /// </summary>
        public ResponseHandlerDto<RecurringMasterDto.RootObject> GetRaptMasters()
        {
            // The sync range is passed as-is to the inclusive start and end timestamp filters, so
            // both ends of the window are included.
            var dateRange = SessionState.GetDateTimeRangeToSync();


            RequestBuilder request = new RequestBuilder(AppEnviroment.GetItemsByFilter, Method.GET)
                .Resource(Resource)
                .DataStringParameter(ApiRequest.DataInclusiveStartTimeStamp, dateRange.Item1)
                .DataStringParameter(ApiRequest.DataInclusiveEndTimeStamp, dateRange.Item2)
                .DataIntegerParameter(ApiRequest.DataClientMasterId, AppConfig.ClientMasterId)
                .DataIntegerParameter(ApiRequest.DataEmployeeId, AppConfig.EmployeeId)
                .DataBooleanParameter(ApiRequest.DataReturnRecursive, true)
                .EndRequest();

            IRestResponse<RecurringMasterDto> response = RestClient.Execute<RecurringMasterDto>(request.Request);

            ResponseHandler<RecurringMasterDto.RootObject> responseHandler = new ResponseHandler<RecurringMasterDto.RootObject>();
            // CreateRecMasterResponse stores its result on the handler; SendResponse then reads
            // the stored object, message and status id back.
            var responseObject = responseHandler.CreateRecMasterResponse<RecurringMasterDto.RootObject>(response);

            if (responseObject != null)
            {
                return responseHandler.SendResponse(responseHandler.ResponseObject, responseHandler.ResponseMessage,
                    responseHandler.ResponseStatusId);
            }

            return responseHandler.SendNullResponse<RecurringMasterDto.RootObject>();
        }


        /// <summary>
        /// Deletes a series by its recurring id, scoped to the configured client master; returns
        /// true with an empty message on status 0, otherwise false with the same fallback message
        /// chain as the occurrence queries.
        /// </summary>
        public Tuple<bool, string> RemoveSeries(int recurringId)
        {

            // The delete action is chosen by AppEnviroment.DeleteItem while the verb stays GET.
            RequestBuilder request = new RequestBuilder(AppEnviroment.DeleteItem, Method.GET)
                .Resource(Resource)
                .DataIntegerParameter(ApiRequest.DataClientMasterId, AppConfig.ClientMasterId)
                .DataIntegerParameter(ApiRequest.DataId, recurringId)
                .EndRequest();

            IRestResponse<ResponseDataDto> response = RestClient.Execute<ResponseDataDto>(request.Request);

            if (response.Data == null || response.Data.status != 0)
            {
                var message = response.Data != null ? response.Data.statusMessage :
                    (response.Content != null ? response.Content.GetErrors() : "Error communicating with AP");

                return new Tuple<bool, string>(false, message);

            }

            return Tuple.Create(true, "");
        }


        /// <summary>
        /// Fetches one page of up to 100 occurrences of a series like GetOccurrencesByRecurringId,
        /// but sends no start or end date, so the result is not limited to a date window.
        /// </summary>
        public Tuple<IEnumerable<AppointmentRecurrentDto>, string> GetDataByRecurringId(int apId, int page = 0)
        {

            var uniqueId = apId;

            var dateRange = SessionState.RecurringDateRange;

            RequestBuilder request = new RequestBuilder(AppEnviroment.GetItemsByFilter, Method.GET)
                .Resource("appointments")
                .DataIntegerParameter(ApiRequest.DataItemsPerPage, 100)
                .DataIntegerParameter(ApiRequest.DataPageOffset, page)
                .DataBooleanParameter(ApiRequest.DataReturnRecursive, true)
                .DataStringParameter(ApiRequest.DataEmployeeMasterId, AppConfig.EmployeeMasterId)
                .DataStringParameter(ApiRequest.DataRecurringId, uniqueId.ToString())

                .EndRequest();

            IRestResponse<ResponseDataDto> response = RestClient.Execute<ResponseDataDto>(request.Request);

            // Same failure rule as the other queries: no parsed data or a non-zero status returns
            // null items with a message.
            if (response.Data == null || response.Data.status != 0)
            {
                var message = response.Data != null ? response.Data.statusMessage :
                    (response.Content != null ? response.Content.GetErrors() : "Error communicating with AP");

                return new Tuple<IEnumerable<AppointmentRecurrentDto>, string>(null, message);

            }

            // Success returns the typed items and an empty string, so callers can tell success
            // from failure by the null items or a non-empty message.
            var respData =
                JsonConvert.DeserializeObject<ResponseDto<BaseDto<AppointmentRecurrentDto>>>(response.Content,
                    AppEnviroment.JsonIgnoreMissingMembers);

            return Tuple.Create(respData.Details.Items, "");
        }


        #endregion
    }
}
