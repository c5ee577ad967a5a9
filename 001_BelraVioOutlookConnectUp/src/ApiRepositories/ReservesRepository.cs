/*
 * Reads and writes "reserves" records on the remote API for the configured employee. Every method
 * builds a request with RequestBuilder, runs it through the inherited RestClient, and turns the
 * JSON reply into DTOs or into ResponseHandlerDto and ResponseHandlerStructDto envelopes. Every
 * method catches exceptions, logs them through ErrorLog and returns null. Callers must therefore
 * treat null as a failure separate from an error envelope. Employee ids and the sync date window
 * come from AppConfig and SessionState.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Session;
using Newtonsoft.Json;
using RestSharp;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Infraestructure.AppCodes;
using BelraVio.OutlookConnectUp.Infraestructure.AppMessages;

namespace BelraVio.OutlookConnectUp.ApiRepositories
{
    public class ReservesRepository : BaseRepository
    {
        /// <summary>
        /// Resource name that every request in this class passes to builder.Resource.
        /// </summary>
        private const string ResourceName = "reserves";


        /// <summary>
        /// Fetches one page of up to 100 reserves inside the session's sync window. On success the
        /// tuple holds the items and an empty message. On an API failure it holds null items and an
        /// error message. If an exception is thrown, the method returns null instead of a tuple.
        /// </summary>
        public Tuple<IEnumerable<AppointmentRecurrentDto>, string> GetAll(bool returnRecursive = true, int page = 0)
        {
            try
            {
                var builder = new RequestBuilder(AppEnviroment.GetItemsByFilter, Method.GET);
                // Item1 and Item2 are the start and end timestamps. Item3 is not used here.
                Tuple<string,string,int> syncDates = SessionState.GetDateTimeRangeToSync();
                builder.Resource(ResourceName)
                .DataBooleanParameter(ApiRequest.DataReturnRecursive, returnRecursive)
                .DataStringParameter(ApiRequest.DataStartTimeStamp, syncDates.Item1)
                .DataStringParameter(ApiRequest.DataEndTimeStamp, syncDates.Item2)
                .DataIntegerParameter(ApiRequest.DataItemsPerPage, 100)
                .DataIntegerParameter(ApiRequest.DataPageOffset, page)
                .DataIntegerParameter(ApiRequest.DataEmployeeId, AppConfig.EmployeeId)
                .DataStringParameter(ApiRequest.DataEmployeeMasterId, AppConfig.EmployeeMasterId)
                .EndRequest();

                var response = RestClient.Execute<ResponseDataDto>(builder.Request);
                // A missing Data object or any non-zero status counts as a failure.
                if (response.Data == null || response.Data.status != 0)
                {
                    // The message comes from the first source available: the API's statusMessage,
                    // then errors parsed from the raw content, then a fixed text.
                    var message = response.Data != null
                        ? response.Data.statusMessage
                        : response.Content != null
                            ? response.Content.GetErrors()
                            : "Error communicating with AP";
                    return new Tuple<IEnumerable<AppointmentRecurrentDto>, string>(null, message);
                }
                // Deserializes the raw content a second time into the typed wrapper, ignoring
                // members the DTO does not declare.
                var items =
                    JsonConvert.DeserializeObject<ResponseDto<BaseDto<AppointmentRecurrentDto>>>(response.Content,
                        AppEnviroment.JsonIgnoreMissingMembers);
                return Tuple.Create(items.Details.Items, "");
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }


        /// <summary>
        /// Sends the reserve to the CreateItem endpoint with RecurringId included. It differs from
        /// Add only by that field. typeId is sent as its integer value.
        /// </summary>
        public ResponseHandlerDto<AppointmentRecurrentDto> Update(AppointmentRecurrentDto osAppt, AppointmentsInternalTypeIds typeId = AppointmentsInternalTypeIds.RegularReserve)
        {
            try
            {
                var builder = new RequestBuilder(AppEnviroment.CreateItem, Method.GET);
                builder.Resource(ResourceName).DataFullObjectParameter(JsonConvert.SerializeObject(new
                {
                    ClientId = osAppt.ClientId,
                    EmployeeId = osAppt.EmployeeId,
                    StartTimestamp = osAppt.StartTimestamp,
                    EndTimestamp = osAppt.EndTimestamp,
                    Description = osAppt.Description,
                    RecurringId = osAppt.RecurringId,
                    TypeId = typeId.ToInt32()

                }, AppEnviroment.JsonDoNotIgnoreMissingMembers)
                ).EndRequest();

                var response = RestClient.Execute<ResponseDataDto>(builder.Request);

                // ResponseHandler reads the raw response and pulls out a single
                // AppointmentSingleDto. A null result becomes the handler's null response.
                // Otherwise the DTO is converted to AppointmentRecurrentDto and returned with the
                // handler's message and status.
                var rh = new ResponseHandler<AppointmentSingleDto>();
                var ws = rh.CreateResponse<ResponseDto<AppointmentSingleDto>>(response);
                var appt = ws.ExtractResponseObject(ResponseHandlerResponseOptions.ReturnSingle);
                return appt == null
                    ? rh.SendNullResponse<AppointmentRecurrentDto>()
                    : rh.SendResponse(appt.ToAppointmentRecurrentDto(), rh.ResponseMessage, rh.ResponseStatusId);
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        /// <summary>
        /// Creates a reserve from the DTO's client, employee, times and description. No RecurringId
        /// is sent.
        /// </summary>
        public ResponseHandlerDto<AppointmentRecurrentDto> Add(AppointmentRecurrentDto osAppt, AppointmentsInternalTypeIds typeId = AppointmentsInternalTypeIds.RegularReserve)
        {
            try
            {
                var builder = new RequestBuilder(AppEnviroment.CreateItem, Method.GET);
                builder.Resource(ResourceName).DataFullObjectParameter(JsonConvert.SerializeObject(new
                {
                    ClientId = osAppt.ClientId,
                    EmployeeId = osAppt.EmployeeId,
                    StartTimestamp = osAppt.StartTimestamp,
                    EndTimestamp = osAppt.EndTimestamp,
                    Description = osAppt.Description,
                    TypeId = typeId.ToInt32()

                }, AppEnviroment.JsonDoNotIgnoreMissingMembers)
                ).EndRequest();

                var response = RestClient.Execute<ResponseDataDto>(builder.Request);
               
                var rh = new ResponseHandler<AppointmentSingleDto>();
                var ws = rh.CreateResponse<ResponseDto<AppointmentSingleDto>>(response);
                var appt = ws.ExtractResponseObject(ResponseHandlerResponseOptions.ReturnSingle);
                return appt == null
                    ? rh.SendNullResponse<AppointmentRecurrentDto>()
                    : rh.SendResponse(appt.ToAppointmentRecurrentDto(), rh.ResponseMessage, rh.ResponseStatusId);
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        /// <summary>
        /// A failed call throws inside the try block, so the caller only ever sees null, and the
        /// reason goes to the error log.
        /// </summary>
        public AppointmentSingleDto GetItemById(int apId)
        {
            try
            {
                var builder = new RequestBuilder(AppEnviroment.GetItem, Method.GET);
                builder.Resource(ResourceName)
                .DataStringParameter(ApiRequest.DataEmployeeMasterId, AppConfig.EmployeeMasterId)
                .DataIntegerParameter("id", apId).EndRequest();

                var response = RestClient.Execute<ResponseDataDto>(builder.Request);
                if (response.Data == null || response.Data.status != 0)
                    throw new Exception("Error getting reserve from AP.");
                var item = JsonConvert.DeserializeObject<ResponseDto<AppointmentSingleDto>>(response.Content, AppEnviroment.JsonIgnoreMissingMembers);
                return item.Details;
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        /// <summary>
        /// Uses the UpdateItem endpoint. The employee id comes from AppConfig rather than from the
        /// DTO, and the description is sent JSON-encoded as the reserve reason.
        /// </summary>
        public ResponseHandlerDto<AppointmentRecurrentDto> Update(AppointmentRecurrentDto osAppt)
        {
            try
            {
                var builder = new RequestBuilder(AppEnviroment.UpdateItem, Method.GET);
                builder.Resource(ResourceName)
                .DataStringParameter(ApiRequest.DataStartTimeStamp, osAppt.StartTimestamp)
                .DataStringParameter(ApiRequest.DataEndTimeStamp, osAppt.EndTimestamp)
                .DataStringParameter(ApiRequest.DataId, osAppt.Id.ToString())
                .DataStringParameter(ApiRequest.DataEmployeeId, AppConfig.EmployeeId.ToString())
                .DataStringParameter(ApiRequest.DataReserveReason, osAppt.Description.EncodeToJson());
                
                // A RecurringId of 0 means the reserve is not part of a series, so the parameter
                // is left out.
                if (osAppt.RecurringId != 0)
                {
                 builder.DataIntegerParameter(ApiRequest.DataRecurringId, osAppt.RecurringId);   
                }

                // EndRequest runs last so that the optional recurring parameter is included in the
                // request.
                builder.EndRequest();

                var response = RestClient.Execute<ResponseDataDto>(builder.Request);

                var rh = new ResponseHandler<AppointmentSingleDto>();
                var ws = rh.CreateResponse<ResponseDto<AppointmentSingleDto>>(response);
                var appt = ws.ExtractResponseObject(ResponseHandlerResponseOptions.ReturnSingle);
                return appt == null
                    ? rh.SendNullResponse<AppointmentRecurrentDto>()
                    : rh.SendResponse(appt.ToAppointmentRecurrentDto(), rh.ResponseMessage, rh.ResponseStatusId);

            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }
       

        /// <summary>
        /// Deletes by id. CreateBooleanResponse turns the API reply into a bool envelope, and the
        /// handler's object type argument is never used as a payload.
        /// </summary>
        public ResponseHandlerStructDto<bool> Remove(int apItemId)
        {
            try
            {
                var builder = new RequestBuilder(AppEnviroment.DeleteItem, Method.GET);
                builder.Resource(ResourceName)
                .DataStringParameter(ApiRequest.DataId, apItemId.ToString())
                .DataStringParameter(ApiRequest.DataEmployeeMasterId, AppConfig.EmployeeMasterId)
                .EndRequest();

                var response = RestClient.Execute<ResponseDataDto>(builder.Request);
                var rh = new ResponseHandler<object>();
               
                return rh.CreateBooleanResponse(response);
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }

        }


        /// <summary>
        /// Updates a reserve straight from an Outlook appointment. The Start and End times are
        /// converted with ToApiDateTimeString. With isPrivate set, an empty reason is sent, so the
        /// Outlook subject never reaches the API.
        /// </summary>
        public ResponseHandlerStructDto<bool> Update(Microsoft.Office.Interop.Outlook.AppointmentItem olItem, int apId, bool isPrivate = false)
        {
            try
            {
                var builder = new RequestBuilder(AppEnviroment.UpdateItem, Method.GET);
                builder.Resource(ResourceName)
               .DataStringParameter(ApiRequest.DataStartTimeStamp, olItem.Start.ToApiDateTimeString())//This format is the one we need pass to the API to be able to save the record in AP.
               .DataStringParameter(ApiRequest.DataEndTimeStamp, olItem.End.ToApiDateTimeString())
               .DataStringParameter(ApiRequest.DataId, apId.ToString(CultureInfo.InvariantCulture))
               .DataStringParameter(ApiRequest.DataEmployeeId, AppConfig.EmployeeId.ToString(CultureInfo.InvariantCulture))
               .DataStringParameter(ApiRequest.DataReserveReason, isPrivate ? string.Empty : olItem.Subject.EncodeToJson())
               .EndRequest();

                var response = RestClient.Execute<ResponseDataDto>(builder.Request);
                
                var rh = new ResponseHandler<object>();                
                return rh.CreateBooleanResponse(response);
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }
    }
}
