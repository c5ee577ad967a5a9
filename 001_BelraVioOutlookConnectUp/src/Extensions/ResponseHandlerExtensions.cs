/*
 * Helpers for API response wrappers: they read the item list from a dynamic Details property, turn
 * an int status code into a message, and convert between the typed response DTO and the boolean
 * struct DTO. The conversions copy the message and status id and change only how the payload is
 * carried.
 */
using System.Collections.Generic;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using BelraVio.OutlookConnectUp.Infraestructure.AppCodes;
using BelraVio.OutlookConnectUp.Infraestructure.AppMessages;
using BelraVio.OutlookConnectUp.Infraestructure.AppMessages.FailedMessages;
using BelraVio.OutlookConnectUp.Session;


namespace BelraVio.OutlookConnectUp.Extensions
{
    public static class ResponseHandlerExtensions
    {
        /// <summary>
        /// These message holders are built once and shared by every GetErrorMessage call.
        /// </summary>
        private static readonly OutlookFailMessages OutlookFail = new OutlookFailMessages();

        private static readonly RecurringAppintmentsFailMessages RecurringAppintmentsFail =
            new RecurringAppintmentsFailMessages();

        public static IEnumerable<T> GetDetails<T>(this object value) where T : class
        {
            // The member lookup is late-bound, so a value without Details.Items throws at run time
            // instead of failing to compile. A null input gives a null result.
            return value == null ? null : ((dynamic) value).Details.Items;
        }

        public static string GetErrorMessage(this int value)
        {
            // The checks run in order and the first match wins. Codes not listed give an empty
            // string, and only the Ok status gives "OK".
            if (value == Common.Enums.ResponseStatuses.NoResponseReceivedFromAp.ToInt32())
            {
                return AppEnviroment.ResponseFromAPNotReceived;
            }

            if (value == FailCodes.Outlook.ResponseFromOutlookNotReceived)
            {
                return OutlookFail.ResponseFromOutlookNotReceived;
            }

            if (value == Common.Enums.ResponseStatuses.CouldNotGetApiDetails.ToInt32())
            {
                return RecurringAppintmentsFail.CouldNotGetApiDetails;
            }

            return value == Common.Enums.ResponseStatuses.Ok.ToInt32() ? "OK" : "";
        }

        public static ResponseHandlerDto<object> ToObjectResponseHandlerDto<TR>(
            this ResponseHandlerStructDto<TR> value)
        {
            return new ResponseHandlerDto<object>
            {
                ResponseObject = new object(),
                ResponseMessage = value.ResponseMessage,
                ResponseStatusId = value.ResponseStatusId
            };
        }

        public static ResponseHandlerDto<TZ> ToObjectResponseHandlerDto<TX,TZ>(
                this ResponseHandlerStructDto<bool> value) where TX : new () where TZ : class
        {
            return new ResponseHandlerDto<TZ>
            {
                ResponseObject = value.ResponseObject ? new TX() as TZ : null,
                ResponseMessage = value.ResponseMessage,
                ResponseStatusId = value.ResponseStatusId
            };
        }

        /// <summary>
        /// ResponseObject is true when the source object is present, matching the mapping
        /// above.
        /// </summary>
        public static ResponseHandlerStructDto<bool> ToBooleanResponseHandlerDto<TR>(
                this ResponseHandlerDto<TR> value) where TR: class
        {
            return new ResponseHandlerStructDto<bool>
            {
                ResponseObject = value.ResponseObject != null,
                ResponseMessage = value.ResponseMessage,
                ResponseStatusId = value.ResponseStatusId
            };
        }
    }
}
