/*
 * Turns an API error reply into one string, with each listed error followed by a newline. A reply
 * that cannot be parsed is logged and yields the fixed not-received message, and so does a reply
 * that lacks Details or Errors.
 */
using System;
using System.Linq;
using System.Text;
using BelraVio.OutlookConnectUp.AppLogs;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Session;
using Newtonsoft.Json;


namespace BelraVio.OutlookConnectUp.Extensions
{
    public static class RequestExtensions
    {
        public static string GetErrors(this string data)
        {
            ResponseError responseObject;
            try
            {
                responseObject=JsonConvert.DeserializeObject<ResponseError>(data, AppEnviroment.JsonIgnoreMissingMembers);
            }

            catch (Exception ex)
            {
                // The logged message and the returned message are the same text, so callers see no
                // parse detail.
                var responsemessage = AppEnviroment.ResponseFromAPNotReceived;
                EventLogger.Error(responsemessage,ex);
                return responsemessage;
            }
            if (responseObject == null || responseObject.Details == null || responseObject.Details.Errors == null) return AppEnviroment.ResponseFromAPNotReceived;

            var errorMessage = new StringBuilder();
            // Details and Errors are present at this point; a reply missing either gets the
            // fixed "not received" message above.
            foreach (var e in responseObject.Details.Errors)
            {
                // Errors "a" and "b" give "a\nb\n"; an empty list gives an empty string.
                errorMessage.Append((e + "\n"));
            }
            return errorMessage.ToString();

        }
    }
}
