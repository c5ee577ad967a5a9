/*
 * Turns RestSharp replies into uniform results that carry an object, a message and a numeric
 * status id. The Create methods read a reply and store the parsed object, the message and the
 * status in the handler's three properties. They then return either a typed result or the handler
 * itself. The Send and Extract methods copy that stored state into ResponseHandlerDto or
 * ResponseHandlerStructDto results, so a Create call, or direct setting of the properties, must
 * come first on the same instance.
 */
using RestSharp;

using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Dtos;

using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Session;

namespace BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse
{
    /// <summary>
    /// T is the type the stored dynamic object is cast to with "as", so a mismatched shape yields
    /// null rather than an error.
    /// </summary>
    public class ResponseHandler<T> where T : class
    {

        /// <summary>
        /// Held as dynamic, so members such as Details and Details.Items are bound at run time, and
        /// a missing member throws only then.
        /// </summary>
        public dynamic ResponseObject { get; set; }
        public string ResponseMessage { get; set; }
        /// <summary>
        /// Zero means success in every Create method; any other value is an HTTP status code, the
        /// API's own status or the not-received id.
        /// </summary>
        public int ResponseStatusId { get; set; }

        /// <summary>
        /// With the default ReturnNothing the result is null whenever an object is stored, and only
        /// a null stored object yields a DTO. For example, after a failed CreateResponse,
        /// SendResponse() returns a DTO with a null object and the API error text.
        /// </summary>
        public ResponseHandlerDto<T> SendResponse(ResponseHandlerResponseOptions options = ResponseHandlerResponseOptions.ReturnNothing)
        {
            return ResponseObject == null ? SendNullResponse<T>() : ReturnObject(options);
        }

        /// <summary>
        /// When responseObject is null, the passed message and status are ignored and the handler's
        /// stored ResponseMessage and ResponseStatusId are used instead.
        /// </summary>
        public ResponseHandlerDto<T> SendResponse(T responseObject, string responseMessage, int responseStatusId)
        {
            return responseObject != null ? new ResponseHandlerDto<T>
            {
                ResponseObject = responseObject,
                ResponseMessage = responseMessage,
                ResponseStatusId = responseStatusId
            } : SendNullResponse<T>();

        }

        public ResponseHandlerDto<TR> SendResponse<TR>(TR responseObject, string responseMessage, int responseStatusId) where TR : class
        {
            return responseObject != null ? new ResponseHandlerDto<TR>
            {
                ResponseObject = responseObject,
                ResponseMessage = responseMessage,
                ResponseStatusId = responseStatusId
            } : SendNullResponse<TR>();

        }

        /// <summary>
        /// ReturnDetails reads two levels down at Details.Items and ReturnSingle reads one level
        /// down at Details. ReturnNothing gives no DTO at all, while ReturnNull gives a DTO with a
        /// null object that still holds the stored message and status.
        /// </summary>
        private ResponseHandlerDto<T> ReturnObject(ResponseHandlerResponseOptions options)
        {
            ResponseHandlerDto<T> reponseDto;

            switch (options)
            {
                case ResponseHandlerResponseOptions.ReturnDetails:
                    reponseDto = new ResponseHandlerDto<T>()
                    {
                        ResponseObject = ResponseObject.Details.Items as T,
                        ResponseMessage = ResponseMessage,
                        ResponseStatusId = ResponseStatusId
                    };
                    return reponseDto;

                case ResponseHandlerResponseOptions.ReturnNothing:
                    return null;

                case ResponseHandlerResponseOptions.ReturnSingle:
                    reponseDto = new ResponseHandlerDto<T>()
                    {
                        ResponseObject = ResponseObject.Details as T,
                        ResponseMessage = ResponseMessage,
                        ResponseStatusId = ResponseStatusId
                    };
                    return reponseDto;

                case ResponseHandlerResponseOptions.ReturnNull:
                    return SendNullResponse<T>();

                default: return null;
            }
        
        }

        /// <summary>
        /// Falls back from Data, to the raw Content turned into error text, to the fixed
        /// not-received text; the two other error-text helpers use the same order.
        /// </summary>
        private static string GetrecErrorText(IRestResponse<Dtos.Repo> response)
        {
            if (response.Data != null) {return response.ErrorMessage;}
            if (response.Content != null) {return response.Content.GetErrors();}
            return AppEnviroment.ResponseFromAPNotReceived;
        }
        private static string GetErrorText(IRestResponse<ResponseDataDto> response)
        {
            if (response.Data != null) { return response.Data.statusMessage; }
            if (response.Content != null) { return response.Content.GetErrors(); }
            return AppEnviroment.ResponseFromAPNotReceived;
        }


        /// <summary>
        /// The parsed T1 object comes back through the dynamic ResponseObject, so it is converted
        /// to Dtos.Repo.RootObject at run time and T1 has to fit that type. Success is judged by
        /// the HTTP status description, not by a status field in the body.
        /// </summary>
        public Dtos.Repo.RootObject CreateRecResponse<T1>(IRestResponse<Dtos.Repo> apiResponse)
        where T1 : class
        {
            var apiResponseIsEmpty = apiResponse.Data == null;

            if (apiResponseIsEmpty)
            {
                ResponseStatusId = AppEnviroment.ResponseFromApNotReceivedStatusId;
                string apiErrorText = GetrecErrorText(apiResponse);
                ResponseObject = null;
                ResponseMessage = apiErrorText;
                return null;
            }

            ResponseObject = apiResponse.Content.GetObjectFromJson<T1>();
            ResponseMessage = "";

            // The comparison is exact and case-sensitive, so a 200 reply whose description is not
            // exactly "OK" stores 200 and returns null.
            if (apiResponse.StatusDescription == "OK")
            {
                ResponseStatusId = 0;  //  success
            }
            else
            {
                ResponseStatusId = (int)apiResponse.StatusCode;
            }

            // Any other description sets the HTTP status code, so no object is returned.
            if (ResponseStatusId != 0) return null;

            return ResponseObject;
        }


        public Dtos.ResponceRecOccurencesDto.RootObject CreateRecOccResponse<T1>(IRestResponse<Dtos.ResponceRecOccurencesDto> apiResponse)
        where T1 : class
        {
            var apiResponseIsEmpty = apiResponse.Data == null;

            if (apiResponseIsEmpty) 
            {
                ResponseStatusId = AppEnviroment.ResponseFromApNotReceivedStatusId;
                string apiErrorText = GetrecOccErrorText(apiResponse);
                ResponseObject = null;
                ResponseMessage = apiErrorText;
                return null;
            }

            ResponseObject = apiResponse.Content.GetObjectFromJson<T1>();
            ResponseMessage = "";

            if (apiResponse.StatusDescription == "OK")
            {
                ResponseStatusId = 0;  //  success
            }
            else
            {
                ResponseStatusId = (int)apiResponse.StatusCode;
            }

            if (ResponseStatusId != 0) return null;

            return ResponseObject;
        }

        private static string GetrecOccErrorText(IRestResponse<Dtos.ResponceRecOccurencesDto> apiResponse)
        {
            if (apiResponse.Data != null) { return apiResponse.ErrorMessage; }
            if (apiResponse.Content != null) { return apiResponse.Content.GetErrors(); }
            return AppEnviroment.ResponseFromAPNotReceived;
        }

        /// <summary>
        /// Judges success by the status field in the body rather than by HTTP. For example, a
        /// Data.status of 2 stores 2, clears the object, puts Data.statusMessage in the message and
        /// returns the handler, while an empty body stores the not-received id. Since the handler
        /// is returned on failure too, callers read the outcome from its properties or from a Send
        /// method.
        /// </summary>
        public ResponseHandler<T> CreateResponse<T1>(IRestResponse<ResponseDataDto> apiResponse)
            where T1 : class
        {
            var apiResponseIsEmpty = apiResponse.Data == null;

            if (apiResponseIsEmpty || (apiResponse.Data.status != (int)ResponseCodes.Successfull))
            {
                ResponseStatusId = apiResponseIsEmpty
                    ? AppEnviroment.ResponseFromApNotReceivedStatusId
                    : apiResponse.Data.status;

                string apiErrorText = GetErrorText(apiResponse);

                ResponseObject = null;
                ResponseMessage = apiErrorText;

                return this;
            }

            ResponseObject = apiResponse.Content.GetObjectFromJson<T1>();
            ResponseMessage = "";
            ResponseStatusId = (int)ResponseCodes.Successfull;

            return ResponseStatusId != (int)ResponseCodes.Successfull ? null : this;
        }

        /// <summary>
        /// Stores true or false in ResponseObject and returns a struct DTO built from the stored
        /// state; failures follow the same status and message rules as CreateResponse.
        /// </summary>
        public ResponseHandlerStructDto<bool> CreateBooleanResponse(IRestResponse<ResponseDataDto> apiResponse)
        {
            var apiResponseIsEmpty = apiResponse.Data == null;

            if (apiResponseIsEmpty || (apiResponse.Data.status != (int)ResponseCodes.Successfull))
            {
                ResponseStatusId = apiResponseIsEmpty
                    ? AppEnviroment.ResponseFromApNotReceivedStatusId
                    : apiResponse.Data.status;

                string apiErrorText = GetErrorText(apiResponse);

                ResponseObject = false;
                ResponseMessage = apiErrorText;

                return SendBooleanResponse();
            }

            ResponseObject = true;
            ResponseMessage = "";
            ResponseStatusId = apiResponse.Data.status;

            if (ResponseStatusId == (int)ResponseCodes.Successfull)
            {
                return SendBooleanResponse();
            }

            string apiResponseErrorText = GetErrorText(apiResponse);

            ResponseObject = false;
            ResponseMessage = apiResponseErrorText;

            return SendBooleanResponse();
        }

        /// <summary>
        /// Unlike ReturnObject, ReturnDetails here casts the stored object itself and ReturnSingle
        /// casts its Details member. ReturnNothing, ReturnNull and any unmatched option all give
        /// null.
        /// </summary>
        public T ExtractResponseObject(ResponseHandlerResponseOptions options)
        {
            if (ResponseObject == null) return null;

            switch (options)
            {
                case ResponseHandlerResponseOptions.ReturnDetails:
                    return ResponseObject as T;
                
                case ResponseHandlerResponseOptions.ReturnNothing:
                    return null;

                case ResponseHandlerResponseOptions.ReturnSingle:
                    return ResponseObject.Details as T;

                case ResponseHandlerResponseOptions.ReturnNull:
                    return null;
            }
            return null;
        }

        /// <summary>
        /// Carries no object but keeps the stored message and status, so a caller can still read
        /// why nothing came back.
        /// </summary>
        public ResponseHandlerDto<T1> SendNullResponse<T1>() where T1 : class
        {
            return new ResponseHandlerDto<T1>
            {
                ResponseObject = null,
                ResponseMessage = ResponseMessage,
                ResponseStatusId = ResponseStatusId
            };
        }

        /// <summary>
        /// Keeps the stored message and status and only forces the value to false.
        /// </summary>
        public ResponseHandlerStructDto<bool> SendFalseResponse()
        {
            return BuildBooleanResponse(false);
        }

        /// <summary>
        /// Because ResponseObject is dynamic, its conversion to bool happens at run time, so a bool
        /// must have been stored before this is called.
        /// </summary>
        public ResponseHandlerStructDto<bool> SendBooleanResponse()
        {
            return new ResponseHandlerStructDto<bool>
            {
                ResponseObject = ResponseObject,
                ResponseMessage = ResponseMessage,
                ResponseStatusId = ResponseStatusId
            };

        }

        ResponseHandlerStructDto<bool> BuildBooleanResponse(bool value)
        {
            return new ResponseHandlerStructDto<bool>
            {
                ResponseObject = value,
                ResponseMessage = ResponseMessage,
                ResponseStatusId = ResponseStatusId
            };
        }

        /// <summary>
        /// Follows the same steps as CreateRecResponse, but on an empty reply the message is taken
        /// straight from ErrorMessage with no fallback to the body or to the fixed text.
        /// </summary>
        public Dtos.RecurringMasterDto.RootObject CreateRecMasterResponse<T1>(IRestResponse<Dtos.RecurringMasterDto> apiResponse)
        where T1 : class
        {
            var apiResponseIsEmpty = apiResponse.Data is null;

            if (apiResponseIsEmpty)
            {
                ResponseStatusId = AppEnviroment.ResponseFromApNotReceivedStatusId;
                string apiErrorText = apiResponse.ErrorMessage;
                ResponseObject = null;
                ResponseMessage = apiErrorText;
                return null;
            }

            ResponseObject = apiResponse.Content.GetObjectFromJson<T1>();

            ResponseMessage = "";

            if (apiResponse.StatusDescription == "OK")
            {
                ResponseStatusId = 0;  //  success
            }
            else
            {
                ResponseStatusId = (int)apiResponse.StatusCode;
            }

            if (ResponseStatusId != 0) return null;

            return ResponseObject;
        }
    }
}
