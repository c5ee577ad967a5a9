/*
 * Wraps create, update, list and delete calls for the "reserves" resource, plus one listing of
 * "appointments", against a remote API. Each request is built with RequestBuilder and sent
 * synchronously through RestClient. Add and Update read the client id from the first tracked
 * location in the local database. They shift the start and end timestamps into that location's
 * time zone when its offset differs from this machine's standard offset. Every call treats a zero
 * status in the typed ResponseDataDto as success, turns any failure into an error string, and on
 * success parses the raw response content again with Json.NET into the specific result shape.
 */
using System;
using System.Collections.Generic;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.DbRepositories;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Session;
using Newtonsoft.Json;
using RestSharp;
using BelraVio.OutlookConnectUp;

namespace BelraVio.OutlookConnectUp.ApiRepositories
{
    /// <summary>
    /// Methods return a tuple whose second item is an error text, empty on success; the first item
    /// is the result, or null or false on failure.
    /// </summary>
    public class NativeAppointmentsRepository : BaseRepository
    {
        /// <summary>
        /// Name of the resource to be added to the URL
        /// </summary>
        private const string ResourceName = "reserves";

        /// <summary>
        /// Adds the specified os appt.
        /// </summary>
        /// <param name="osAppt">The os appt.</param>
        /// <returns></returns>
        public Tuple<NativeAppointmentsDto, string> Add(NativeAppointmentsDto osAppt, AppointmentsInternalTypeIds typeId = AppointmentsInternalTypeIds.RegularReserve)
        {
            try
            {
                var request = new RequestBuilder(AppEnviroment.CreateItem, Method.GET, 1000000);
                // The client id and time zone both come from the record GetFirstItem returns; a
                // null record makes the clientID read throw, which the catch below reports as an
                // error.
                var clientDetails = Db.Tables.TrackedLocations.GetFirstItem();
                int clientId = clientDetails.clientID;
                string timeZoneOffset = Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(clientId);

                string startTimeString = string.Empty;
                string endTimeString = string.Empty;
                // The stored offset is parsed with the current culture. For example, "-5" on a
                // machine whose base offset is +1 hour differs and triggers conversion, while "1"
                // on that machine leaves the timestamps as given. BaseUtcOffset ignores daylight
                // saving, so the comparison uses standard time. A value that does not parse throws
                // and ends in the catch.
                if (Convert.ToDouble(timeZoneOffset) != TimeZoneInfo.Local.BaseUtcOffset.TotalHours)
                {
                    startTimeString = TimeZoneConversion.ConvertNativeTimeZoneToClientTimeZone(osAppt.StartTimestamp, timeZoneOffset);
                    endTimeString = TimeZoneConversion.ConvertNativeTimeZoneToClientTimeZone(osAppt.EndTimestamp, timeZoneOffset);
                }
                else
                {
                    startTimeString = osAppt.StartTimestamp;
                    endTimeString = osAppt.EndTimestamp;
                }
                // Sends the adjusted timestamps, the caller's employee id and description, and the
                // numeric value of typeId; overrideGridRules is set true on every create.
                request.Resource(ResourceName)
                    .DataIntegerParameter(ApiRequest.DataClientId, clientId)
                    .DataIntegerParameter(ApiRequest.DataEmployeeId, osAppt.EmployeeId)
                    .DataStringParameter(ApiRequest.DataStartTimeStamp, startTimeString)
                    .DataStringParameter(ApiRequest.DataEndTimeStamp, endTimeString)
                    .DataStringParameter(ApiRequest.DataReserveReason, osAppt.Description)
                    .DataIntegerParameter("TypeId", typeId.ToInt32())
                    .DataBooleanParameter("overrideGridRules", true)
                    .EndRequest();
                // Execute fills response.Data from the body typed as ResponseDataDto; only its
                // status and statusMessage are used here, and the full body is parsed again below.
                var response = RestClient.Execute<ResponseDataDto>(request.Request);

                // A missing Data, meaning the body could not be read into ResponseDataDto, or any
                // nonzero status counts as failure.
                if (response.Data == null || response.Data.status != 0)
                {
                    // The error text is chosen in order: the server's statusMessage, then errors
                    // extracted from the raw content, then a fixed message when there is no
                    // content.
                    var error = response.Data != null ? response.Data.statusMessage :
                        response.Content != null ? response.Content.GetErrors() : "Error communicating with AP";
                    return new Tuple<NativeAppointmentsDto, string>(null, error);
                }

                // Only Id and ClientId are read from the parsed details and written onto the
                // caller's osAppt, which is then returned, so the passed object is changed in
                // place; missing details throw and end in the catch.
                var result = JsonConvert.DeserializeObject<ResponseDto<NativeAppointmentsDto>>(response.Content, AppEnviroment.JsonIgnoreMissingMembers);
                osAppt.Id = result.Details.Id;
                osAppt.ClientId = result.Details.ClientId;
                return Tuple.Create<NativeAppointmentsDto, string>(osAppt, "");
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
                // On an exception the caller gets back no block and the exception message as the
                // error, the same shape as a server failure.
                return new Tuple<NativeAppointmentsDto, string>(null, e.Message);
            }
        }

        /// <summary>
        /// Updates the specified napt.
        /// </summary>
        /// <param name="napt">The napt.</param>
        /// <returns></returns>
        public Tuple<bool, string> Update(NativeAppointmentsDto napt)
        {
            try
            {
                var clientDetails = Db.Tables.TrackedLocations.GetFirstItem();
                int clientId = clientDetails.clientID;
                // Same client and time zone lookup as Add, done here before the request is built.
                string timeZoneOffset = Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(clientId);

                string startTimeString = string.Empty;
                string endTimeString = string.Empty;
                // Same conversion rule as Add: timestamps are shifted only when the location's
                // offset differs from the local standard offset.
                if (Convert.ToDouble(timeZoneOffset) != TimeZoneInfo.Local.BaseUtcOffset.TotalHours)
                {
                    startTimeString = TimeZoneConversion.ConvertNativeTimeZoneToClientTimeZone(napt.StartTimestamp, timeZoneOffset);
                    endTimeString = TimeZoneConversion.ConvertNativeTimeZoneToClientTimeZone(napt.EndTimestamp, timeZoneOffset);
                }
                else
                {
                    startTimeString = napt.StartTimestamp;
                    endTimeString = napt.EndTimestamp;
                }

                var request = new RequestBuilder(AppEnviroment.UpdateItem, Method.GET, 1000000);
                // Unlike Add, the id and employee id are sent as strings and the description is
                // passed through EncodeToJson; no client id or type id is sent.
                request.Resource(ResourceName)
                    .DataStringParameter(ApiRequest.DataStartTimeStamp, startTimeString)
                    .DataStringParameter(ApiRequest.DataEndTimeStamp, endTimeString)
                    .DataStringParameter(ApiRequest.DataId, napt.Id.ToString())
                    .DataStringParameter(ApiRequest.DataEmployeeId, napt.EmployeeId.ToString())
                    .DataStringParameter(ApiRequest.DataReserveReason, napt.Description.EncodeToJson())
                    .DataBooleanParameter("overrideGridRules", true)
                    .EndRequest();
                var response = RestClient.Execute<ResponseDataDto>(request.Request);
                // Success needs Data present with status 0; anything else falls through to the
                // same ordered error choice as Add.
                if (response.Data != null && response.Data.status == 0)
                    return Tuple.Create<bool, string>(true, "");
                var error = response.Data != null ? response.Data.statusMessage : response.Content != null ? response.Content.GetErrors(): "Error communicating with AP";
                return new Tuple<bool, string>(false, error);
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
                // An exception here yields false with an empty error string, so the caller sees a
                // failure with no message and the details exist only in the log.
                return new Tuple<bool, string>(false, string.Empty);
            }
        }

        /// <summary>
        /// Gets all.
        /// </summary>
        /// <param name="returnRecursive">if set to <c>true</c> [return recursive].</param>
        /// <param name="page">The page.</param>
        /// <returns></returns>
        public Tuple<IEnumerable<NativeAppointmentsDto>, string> GetAll(bool returnRecursive = true, int page = 0)
        {
            try
            {
                var request = new RequestBuilder(AppEnviroment.GetItemsByFilter, Method.GET, 1000000);
                // The start and end strings come from the session's sync range and are sent
                // unchanged, without the time zone conversion used by Add and Update.
                var dateRange = SessionState.GetDateTimeRangeToSync();
                // Requests one page of 100 items at the caller's page offset, filtered to the
                // configured employee id and employee master id; stepping through further pages is
                // left to the caller.
                request.Resource(ResourceName)
                    .DataBooleanParameter(ApiRequest.DataReturnRecursive, returnRecursive)
                    .DataStringParameter(ApiRequest.DataStartTimeStamp, dateRange.Item1)
                    .DataStringParameter(ApiRequest.DataEndTimeStamp, dateRange.Item2)
                    .DataIntegerParameter(ApiRequest.DataItemsPerPage, 100)
                    .DataIntegerParameter(ApiRequest.DataPageOffset, page)
                    .DataIntegerParameter(ApiRequest.DataEmployeeId, AppConfig.EmployeeId)
                    .DataStringParameter(ApiRequest.DataEmployeeMasterId, AppConfig.EmployeeMasterId)
                    .EndRequest();
                var response = RestClient.Execute<ResponseDataDto>(request.Request);
                if (response.Data == null || response.Data.status != 0)
                {
                    var error = response.Data != null ? response.Data.statusMessage :
                        response.Content != null ? response.Content.GetErrors() : "Error communicating with AP";
                    return new Tuple<IEnumerable<NativeAppointmentsDto>, string>(null, error);
                }

                var result =
                    JsonConvert.DeserializeObject<ResponseDto<BaseDto<NativeAppointmentsDto>>>(response.Content, AppEnviroment.JsonIgnoreMissingMembers);
                // Returns the items of the parsed page with an empty error text.
                return Tuple.Create<IEnumerable<NativeAppointmentsDto>, string>(result.Details.Items, "");
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
                // On an exception the method returns null rather than a tuple, so callers must
                // check the result itself for null before reading Item1 or Item2.
                return null;
            }

        }

        /// <summary>
        /// Gets all.
        /// </summary>
        /// <param name="returnRecursive">if set to <c>true</c> [return recursive].</param>
        /// <param name="page">The page.</param>
        /// <returns></returns>
        public Tuple<IEnumerable<NativeAppointmentsDto>, string> GetAllAppointments(bool returnRecursive = true, int page = 0)
        {
            try
            {
                var request = new RequestBuilder(AppEnviroment.GetItemsByFilter, Method.GET, 1000000);
                var dateRange = SessionState.GetDateTimeRangeToSync();
                // Same query as GetAll, except it targets the "appointments" resource and also
                // sends overrideGridRules set true.
                request.Resource("appointments")
                    .DataBooleanParameter(ApiRequest.DataReturnRecursive, returnRecursive)
                    .DataStringParameter(ApiRequest.DataStartTimeStamp, dateRange.Item1)
                    .DataStringParameter(ApiRequest.DataEndTimeStamp, dateRange.Item2)
                    .DataIntegerParameter(ApiRequest.DataItemsPerPage, 100)
                    .DataIntegerParameter(ApiRequest.DataPageOffset, page)
                    .DataIntegerParameter(ApiRequest.DataEmployeeId, AppConfig.EmployeeId)
                    .DataStringParameter(ApiRequest.DataEmployeeMasterId, AppConfig.EmployeeMasterId)
                    .DataBooleanParameter("overrideGridRules", true)
                    .EndRequest();
                var response = RestClient.Execute<ResponseDataDto>(request.Request);
                if (response.Data == null || response.Data.status != 0)
                {
                    var error = response.Data != null ? response.Data.statusMessage :
                        response.Content != null ? response.Content.GetErrors() : "Error communicating with AP";
                    return new Tuple<IEnumerable<NativeAppointmentsDto>, string>(null, error);
                }

                var result =
                    JsonConvert.DeserializeObject<ResponseDto<BaseDto<NativeAppointmentsDto>>>(response.Content, AppEnviroment.JsonIgnoreMissingMembers);
                return Tuple.Create<IEnumerable<NativeAppointmentsDto>, string>(result.Details.Items, "");
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
                // As in GetAll, an exception yields a null result, not a tuple.
                return null;
            }

        }

        /// <summary>
        /// Removes the specified ap item id.
        /// </summary>
        /// <param name="apItemId">The ap item id.</param>
        public Tuple<bool, string> Remove(int apItemId)
        {
            try
            {
                var request = new RequestBuilder(AppEnviroment.DeleteItem, Method.GET, 1000000);
                // Deletion identifies the item only by its id plus the configured employee master
                // id; no client id is sent.
                request.Resource(ResourceName)
                    .DataStringParameter(ApiRequest.DataId, apItemId.ToString())
                    .DataStringParameter(ApiRequest.DataEmployeeMasterId, AppConfig.EmployeeMasterId)
                    .EndRequest();

                var response = RestClient.Execute<ResponseDataDto>(request.Request);
                // Data present with status 0 means the item was removed; otherwise the error text
                // follows the same order as in the other methods.
                if (response.Data != null && response.Data.status == 0)
                    return Tuple.Create<bool, string>(true, "");
                var error = response.Data != null ? response.Data.statusMessage :
                    response.Content != null ? response.Content.GetErrors() : "Error communicating with AP";
                return new Tuple<bool, string>(false, error);
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
                // As in Update, an exception yields false with an empty error string.
                return new Tuple<bool, string>(false, string.Empty);
            }

        }
    }
}
