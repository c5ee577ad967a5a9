/*
 * Defines the result envelopes that repository calls hand back to callers, and static helpers that
 * fill them. Each envelope has a payload, a message and a numeric status. The helpers build error,
 * truthy, empty, Outlook-not-received and boolean results, so callers can check ResponseObject for
 * null and read the status id.
 */
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Infraestructure.AppCodes;
using BelraVio.OutlookConnectUp.Infraestructure.AppMessages;
using Newtonsoft.Json;
using RestSharp;

namespace BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse
{

    /// <summary>
    /// Has no class constraint, so T can be a value type such as bool. ReturnBooleanRespose uses it
    /// for that reason, because ResponseHandlerDto cannot hold a bool.
    /// </summary>
    public class ResponseHandlerStructDto<T>
    {
        public T ResponseObject { get; set; }
        public string ResponseMessage { get; set; }
        public int ResponseStatusId { get; set; }
    }

    /// <summary>
    /// The class constraint lets the helpers set ResponseObject to null and use `as T` casts.
    /// </summary>
    public class ResponseHandlerDto<T> where T : class
    {
        public T ResponseObject { get; set; }
        public string ResponseMessage { get; set; }
        public int ResponseStatusId { get; set; }
    }

    public static class ResponseHandlerHelpers
    {
        public static ResponseHandlerDto<T> ReturnErrorResponse<T>(string message, int statusId) where T : class
        {
            return new ResponseHandlerDto<T>
            {
                ResponseObject = null,
                ResponseMessage = message,
                ResponseStatusId = statusId
            };
        }

        /// <summary>
        /// `new object() as T` yields the new object only when T is object itself. For any other T
        /// the cast gives null, so ResponseObject is null.
        /// </summary>
        public static ResponseHandlerDto<T> ReturnTruthyResponse<T>(string message, int statusId) where T : class
        {
            var response = new ResponseHandlerDto<T>
            {
                ResponseObject = new object() as T,
                ResponseMessage = message,
                ResponseStatusId = statusId
            };
            return response;
        }

        /// <summary>
        /// Builds a TR through its parameterless constructor and casts it to T. The payload is null
        /// when TR is not reference-convertible to T. The message is empty and the status is 0.
        /// </summary>
        public static ResponseHandlerDto<T> ReturnTruthyEmptyResponse<T, TR>() where T : class
                                                                               where TR : new()
        {
            var response = new ResponseHandlerDto<T>
            {
                ResponseObject = new TR() as T,
                ResponseMessage = "",
                ResponseStatusId = 0
            };
            return response;
        }

        
        /// <summary>
        /// Both the message and the code come from the Outlook entries of FailMessages and
        /// FailCodes, so they always stay paired.
        /// </summary>
        public static ResponseHandlerDto<T> ReturnErrorForOutlookResponseNotReceived <T>() where T : class
        {
            return new ResponseHandlerDto<T>
            {
                ResponseObject = null,
                ResponseMessage = FailMessages.Outlook.ResponseFromOutlookNotReceived,
                ResponseStatusId = FailCodes.Outlook.ResponseFromOutlookNotReceived
            };
        }

        /// <summary>
        /// When no state is passed, the payload defaults to false.
        /// </summary>
        public static ResponseHandlerStructDto<bool> ReturnBooleanRespose(string message, int status, bool state = false)
        {
            return new ResponseHandlerStructDto<bool>
            {
                ResponseObject = state,
                ResponseMessage = message,
                ResponseStatusId = status
            };
        }
    }

}
