/*
 * Wraps a reply that holds recurrence data in a handler storing an object, a message and a status
 * id, and copies that state into ResponseRecHandlerDto results.
 */
using BelraVio.OutlookConnectUp.Extensions;
using RestSharp;

namespace BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse
{
    public class ResponseRecHandler<T> where T : class
    {
        public object ResponseRecObject { get; set; }
        public string ResponseRecMessage { get; set; }
        public int ResponseRecStatusId { get; set; }

        /// <summary>
        /// The body is parsed as the class's T rather than the method's T1, and the handler is
        /// returned on every path, so callers read the outcome from its properties.
        /// </summary>
        public ResponseRecHandler<T> CreateRecResponse<T1>(IRestResponse<Dtos.Repo> apiResponse)
        {
            var apiResponseIsEmpty = apiResponse.Data == null;

            if (apiResponseIsEmpty )
            {
                ResponseRecStatusId = 1;
                ResponseRecObject = null;
                ResponseRecMessage = "  ";

                return this;
            }

            ResponseRecObject = apiResponse.Content.GetObjectFromJson<T>();
            ResponseRecMessage = "";
            // The status is forced to 1, and a parsed reply returns the handler just as an
            // empty reply does.
            ResponseRecStatusId = 1;

            return this;
        }

        /// <summary>
        /// Despite its name, this copies the stored ResponseRecObject, which is null only if
        /// nothing was stored or the last reply was empty.
        /// </summary>
        public ResponseRecHandlerDto<T1> SendNullRecResponse<T1>() where T1 : class
        {
            return new ResponseRecHandlerDto<T1>
            {
                ResponseRecObject = ResponseRecObject,
                ResponseRecMessage = ResponseRecMessage,
                ResponseRecStatusId = ResponseRecStatusId
            };
        }

        /// <summary>
        /// A null object causes the passed message and status to be ignored in favour of the
        /// handler's stored values.
        /// </summary>
        public ResponseRecHandlerDto<T> SendRecResponse(object responseRecObject, string responseRecMessage, int responseRecStatusId)
        {
            return responseRecObject != null ? new ResponseRecHandlerDto<T>
            {
                ResponseRecObject = responseRecObject,
                ResponseRecMessage = responseRecMessage,
                ResponseRecStatusId = responseRecStatusId
            } : SendNullRecResponse<T>();

        }
    }

    public class ResponseRecHandlerDto<T> where T : class
    {
        public object ResponseRecObject { get; set; }
        public string ResponseRecMessage { get; set; }
        public int ResponseRecStatusId { get; set; }
    }

}
