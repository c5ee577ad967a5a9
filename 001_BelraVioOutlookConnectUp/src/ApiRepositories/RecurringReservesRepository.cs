/*
 * Sends requests to the recurringreserves resource of the remote API and, for single occurrences,
 * to the reserves resource. It can create, update and delete a series, list series masters in the
 * session's sync window and list the occurrences of one series. Add and UpdateSeries serialize an
 * anonymous object to JSON, send it whole through DataFullObjectParameter and let ResponseHandler
 * turn the reply into a ResponseHandlerDto. The list calls and the delete return a Tuple whose
 * second item is an error string, empty on success, with a first item of null or false on failure.
 * No method here catches exceptions, so network or parsing errors reach the caller.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Dtos;

using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Session;
using RestSharp;
using RestSharp.Deserializers;

namespace BelraVio.OutlookConnectUp.ApiRepositories
{
    public class RecurringReservesRepository : BaseRepository
    {
        private const string Resource = "recurringreserves";

        /// <summary>
        /// Creates a series from data and returns the created series as the API echoes it back,
        /// wrapped with the handler's message and status id.
        /// </summary>
        public ResponseHandlerDto<RecurringAppointmentDto> Add(RecurringAppointmentDto data)
        {
            // The property names of the anonymous type become the JSON keys, and @override yields
            // the key "override" because override is a C# keyword.
            var parameters = new
            {
                clientId = data.ClientId,
                cost = data.Cost,
                customerId = data.CustomerId,
                employeeId = data.EmployeeId,
                endTimestamp = data.EndTimestamp,
                startTimestamp = data.StartTimestamp,
                recurEnd = data.RecurEnd,
                recurAt = data.RecurAt,
                recurOn = data.RecurOn,
                services = data.ServicesA,
                @override = data.Override,
                status = data.Status,
                defaultStatusId = data.DefaultStatusId,
                numberInGroup = data.NumberInGroup,
                reason = data.Reason.EncodeToJson(),
                invokeCallbacks = true
            };

            var jsonString = JsonConvert.SerializeObject(parameters, AppEnviroment.JsonIgnoreMissingMembers);

            var requestData = new RequestBuilder(AppEnviroment.CreateItem)
                .Resource(Resource)
                .DataFullObjectParameter(jsonString)
                .EndRequest();

            var response = RestClient.Execute<ResponseDataDto>(requestData.Request);
            var responseHandler = new ResponseHandler<RecurringAppointmentDto>();
            // ReturnSingle pulls one RecurringAppointmentDto out of the envelope, and when that
            // yields null the caller gets SendNullResponse instead of a wrapped object.
            var busy = responseHandler.CreateResponse<ResponseDto<RecurringAppointmentDto>>(response).ExtractResponseObject(ResponseHandlerResponseOptions.ReturnSingle);
            return busy == null ? responseHandler.SendNullResponse<RecurringAppointmentDto>() : responseHandler.SendResponse(busy, responseHandler.ResponseMessage, responseHandler.ResponseStatusId);
        }

        /// <summary>
        /// Fetches one page of up to 100 reserves that belong to series apId for
        /// AppConfig.EmployeeMasterId, and the id is sent as a string parameter.
        /// </summary>
        public Tuple<IEnumerable<AppointmentRecurrentDto>,string> GetOccurrencesByRecurringId(int apId, int page = 0)
        {
            var wr = new RequestBuilder(AppEnviroment.GetItemsByFilter)
                .Resource("reserves")
                .DataIntegerParameter(ApiRequest.DataItemsPerPage, 100)
                .DataIntegerParameter(ApiRequest.DataPageOffset, page)
                .DataBooleanParameter(ApiRequest.DataReturnRecursive, true)
                .DataStringParameter(ApiRequest.DataEmployeeMasterId, AppConfig.EmployeeMasterId)
                .DataStringParameter(ApiRequest.DataRecurringId, apId.ToString())
                .EndRequest();


            var rsp = RestClient.Execute<ResponseDataDto>(wr.Request);
            // Failure covers both a Data that RestSharp left null and a non-zero status from the
            // API.
            if (rsp.Data == null || rsp.Data.status != 0)
            {
                // The error text first uses the API's statusMessage, then whatever GetErrors
                // extracts from the raw content, then a fixed fallback when there is no content at
                // all.
                var errorFromApi = rsp.Data != null ? rsp.Data.statusMessage : rsp.Content != null ? rsp.Content.GetErrors() : "Error communicating with AP";
                return new Tuple<IEnumerable<AppointmentRecurrentDto>, string>(null, errorFromApi);
            }

            var busy = JsonConvert.DeserializeObject<ResponseDto<BaseDto<AppointmentRecurrentDto>>>(rsp.Content, AppEnviroment.JsonIgnoreMissingMembers);
            // On success the items are paired with an empty string, and callers can test that
            // string to detect errors.
            return Tuple.Create<IEnumerable<AppointmentRecurrentDto>, string>(busy.Details.Items, "");
        }

        /// <summary>
        /// Lists series masters for AppConfig.EmployeeId and the client master within the sync
        /// range from SessionState. Item1 is sent as the start timestamp and Item2 as the inclusive
        /// start timestamp, and no paging parameters are sent.
        /// </summary>
        public Tuple<IEnumerable<RecurringAppointmentDto>,string> GetRrsrvMasters()
        {
            var pullReservationsRange = SessionState.GetDateTimeRangeToSync();

            var wr = new RequestBuilder(AppEnviroment.GetItemsByFilter)
                .Resource(Resource)
                .DataStringParameter(ApiRequest.DataStartTimeStamp, pullReservationsRange.Item1)
                .DataStringParameter(ApiRequest.DataInclusiveStartTimeStamp, pullReservationsRange.Item2)
                .DataIntegerParameter(ApiRequest.DataEmployeeId, AppConfig.EmployeeId)
                .DataIntegerParameter(ApiRequest.DataClientMasterId, AppConfig.ClientMasterId)
                .DataBooleanParameter(ApiRequest.DataReturnRecursive, true)
                .DataStringParameter(ApiRequest.DataCustomProperties, "id,clientId,customerId,employeeId,roomId,serviceId,startTimestamp,endTimestamp,recurAt,recurOn,endDate,status,defaultStatusId,override,numberInGroup,cost,failedStartDates,recurringObjects,description")
                .EndRequest();


            var rsp = RestClient.Execute<ResponseDataDto>(wr.Request);
            if (rsp.Data == null || rsp.Data.status != 0)
            {
                var errorFromApi = rsp.Data != null ? rsp.Data.statusMessage : rsp.Content != null ? rsp.Content.GetErrors() : "Error communicating with AP";
                return new Tuple<IEnumerable<RecurringAppointmentDto>, string>(null, errorFromApi);
            }


            var busy = JsonConvert.DeserializeObject<ResponseDto<BaseDto<RecurringAppointmentDto>>>(rsp.Content, AppEnviroment.JsonIgnoreMissingMembers);
            return Tuple.Create<IEnumerable<RecurringAppointmentDto>, string>(busy.Details.Items, "");
        }

        /// <summary>
        /// Unlike Add, the update payload carries id and leaves out customerId and services.
        /// </summary>
        public ResponseHandlerDto<RecurringAppointmentDto> UpdateSeries(RecurringAppointmentDto data)
        {


            var parameters = new
            {
                id = data.Id,
                clientId = data.ClientId,
                cost = data.Cost,
                employeeId = data.EmployeeId,
                endTimestamp = data.EndTimestamp,
                startTimestamp = data.StartTimestamp,
                recurEnd = data.RecurEnd,
                recurAt = data.RecurAt,
                recurOn = data.RecurOn,
                @override = data.Override,
                status = data.Status,
                defaultStatusId = data.DefaultStatusId,
                numberInGroup = data.NumberInGroup,
                reason = data.Reason.EncodeToJson(),
                invokeCallbacks = true
            };

            var jsonString = JsonConvert.SerializeObject(parameters, AppEnviroment.JsonIgnoreMissingMembers);

            var requestData = new RequestBuilder(AppEnviroment.UpdateItem)
                .Resource(Resource)
                .DataFullObjectParameter(jsonString)
                .DataBooleanParameter("forceNewSet", true)
                .EndRequest();

            var response = RestClient.Execute<ResponseDataDto>(requestData.Request);
            var responseHandler = new ResponseHandler<RecurringAppointmentDto>();

            // SendResponse with ReturnSingle builds the result directly, without the null check
            // that Add makes.
            var returnAppointment = responseHandler.CreateResponse<ResponseDto<RecurringAppointmentDto>>(response).SendResponse(ResponseHandlerResponseOptions.ReturnSingle);

            return returnAppointment;
        }

        /// <summary>
        /// Deletes series recurringId and returns (true, "") on success, or (false, message) from
        /// the same error fallback chain the list calls use.
        /// </summary>
        public Tuple<bool,string> RemoveSeries(int recurringId)
        {
            var requestData = new RequestBuilder(AppEnviroment.DeleteItem)
                .Resource(Resource)
                .DataIntegerParameter(ApiRequest.DataClientMasterId, AppConfig.ClientMasterId)
                .DataIntegerParameter(ApiRequest.DataId, recurringId)
                .EndRequest();

            var rsp = RestClient.Execute<ResponseDataDto>(requestData.Request);
            if (rsp.Data == null || rsp.Data.status != 0)
            {
                var errorFromApi = rsp.Data != null ? rsp.Data.statusMessage : rsp.Content != null ? rsp.Content.GetErrors() : "Error communicating with AP";
                return new Tuple<bool, string>(false, errorFromApi);
            }

            return Tuple.Create<bool, string>(true, "");
        }
    }
}
