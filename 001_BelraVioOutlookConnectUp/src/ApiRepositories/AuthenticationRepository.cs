/*
 * Signs the user in against a REST server and keeps the returned token usable. GetToken sends the
 * stored credentials, decrypted, or those from a test object, as JSON in a GET request and returns
 * the deserialized response. GetAthenticationToken maps the response status to a session response
 * code. On success it copies the returned ids and token into AppConfig, stamps the time and loads
 * appointment and room settings. EnsureAuth reuses a token younger than an hour and otherwise logs
 * in again, while KeepTokenAlive renews the saved token through KeepAlive. AppConfig,
 * ConfigContext and SessionState hold the state these methods share.
 */
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Session;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Net;
using System.Security.Authentication;

namespace BelraVio.OutlookConnectUp.ApiRepositories
{
    /// <summary>
    /// Authentication and Authorization related functionalities
    /// </summary>
    public class AuthenticationRepository : BaseRepository
    {
        /// <summary>
        /// Gets the athentication token.
        /// </summary>
        public Boolean GetAthenticationToken(Boolean isTest, dynamic testObject = null)
        {
            // The server call is made before the credential check below, so GetToken runs even
            // when both credentials are empty.
            var auth = this.GetToken(AppConfig.UserName, AppConfig.Password, isTest, testObject);
            try
            {
                // The branch runs when at least one of user name or password is set; only when
                // both are empty does the method report ErrorOccured and return false.
                if (!string.IsNullOrEmpty(AppConfig.UserName) || !string.IsNullOrEmpty(AppConfig.Password))
                {
                    if (Equals(auth, null))
                    {
                        SessionState.SetResponseCode(ResponseCodes.ErrorOccured);
                        return false;
                    }
                    // Status 0 falls through as success; 2 maps to AuthenticationFailed, 3 to
                    // AccessNotAllowed, and 1 or any unknown value to ErrorOccured, each returning
                    // false.
                    switch (auth.status)
                    {
                        case 1:
                            SessionState.SetResponseCode(ResponseCodes.ErrorOccured);
                            return false;
                        case 2:
                            SessionState.SetResponseCode(ResponseCodes.AuthenticationFailed);
                            return false;
                        case 3:
                            {
                                SessionState.SetResponseCode(ResponseCodes.AccessNotAllowed);
                                return false;
                            }
                        case 0:
                            break;
                        default:
                            SessionState.SetResponseCode(ResponseCodes.ErrorOccured);
                            return false;
                    }
                    SessionState.SetResponseCode(ResponseCodes.Successfull);
                }
                else
                {
                    SessionState.SetResponseCode(ResponseCodes.ErrorOccured);
                    return false;
                }
                // Reached only after status 0, where auth.details is expected to carry the ids and
                // token.
                AppConfig.ClientMasterId = auth.details.clientMasterId;
                AppConfig.ClientId = auth.details.clientId;
                AppConfig.EmployeeMasterId = auth.details.employeeMasterId;
                AppConfig.CurrentToken = auth.details.token;
                AppConfig.EmployeeId = auth.details.employeeId;
                // EnsureAuth later parses this local-time string with ToDateTime to measure the
                // token's age.
                AppConfig.TokenCreatedTimeStamp = DateTime.Now.ToApiDateTimeString();
                // The new token is persisted before the service calls that follow.
                ConfigContext.SaveConfiguration(AppConfig);
                AppConfig.AppointmentMethod = Api.Services.AppointmentsGrid.GetAppointmentMethodType(-1);
                AppConfig.RoomSharing = Api.Services.AppointmentsGrid.GetRoomsSharingStatus();
                // A result of 5 replaces the Successfull code set above with ViewOnlyUser.
                if (Equals(Api.Services.Employees.GetEmployeeDetails(), 5))//view only
                    SessionState.SetResponseCode(ResponseCodes.ViewOnlyUser);
                ConfigContext.SaveConfiguration(AppConfig);
                // Any method other than 2 leaves the stored SyncNativeAppointments choice
                // unchanged.
                if (AppConfig.AppointmentMethod == 2)
                {
                    AppConfig.SyncNativeAppointments = false;//one way sync - bookings => outlook, so the other options are disabled
                }
                else
                {
                    AppConfig.SyncNativeAppointments = AppConfig.SyncNativeAppointments;
                }
                ConfigContext.SaveConfiguration(AppConfig);
                // Mirrors the saved settings into SessionState for the current session.
                SessionState.AppointmentMethod = AppConfig.AppointmentMethod;
                SessionState.RoomSharing = AppConfig.RoomSharing;
                SessionState.CalendarName = AppConfig.CalendarName;
            }
            catch (Exception exception)
            {
                // Errors after the status check are only logged, so a status 0 response still
                // makes the method return true.
                ErrorLog.LogTheError(exception);
            }
            // True only when the server reported status 0.
            return Equals(auth.status, 0);
        }


        /// <summary>
        /// Ensures the authentication.
        /// </summary>
        public Boolean EnsureAuth()
        {
            Boolean isAuthenticated;
            if (!String.IsNullOrEmpty(AppConfig.CurrentToken) && !String.IsNullOrEmpty(AppConfig.TokenCreatedTimeStamp))
            {
                var tokenCreatedTimeStamp = AppConfig.TokenCreatedTimeStamp.ToDateTime();
                var currentTimeStamp = DateTime.Now;
                // Elapsed seconds since the stored timestamp; for example, a token stamped
                // 10:00:00 and checked at 10:59:59 gives 3599.
                var ss = (currentTimeStamp - tokenCreatedTimeStamp).TotalSeconds;
                // Under 3600 seconds the token is reused and, because of the short-circuit, no
                // login request is sent; at 3600 or more a full login runs.
                isAuthenticated = ss < 3600 || GetAthenticationToken(false);
            }
            else
            {
                // A missing token or timestamp always forces a full login.
                isAuthenticated = GetAthenticationToken(false);
            }

            return isAuthenticated;
        }

        /// <summary>
        /// Get Authentication token
        /// </summary>
        /// <param name="usr">User Name</param>
        /// <param name="pwd">Password</param>
        /// <returns>Authentication Token</returns>
        public dynamic GetToken(String usr, String pwd, bool isTest, dynamic testObject = null)
        {
            try
            {
                // ServicePointManager settings are process-wide, so TLS 1.2 then applies to later
                // connections too.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                IRestResponse<ResponseDataDto> response;
                var client = new RestClient(AppEnviroment.Server);
                var request = new RestRequest(AppEnviroment.GetAuthenticationToken, Method.GET);

                LoginDataDto loginData = new LoginDataDto();
                // In test mode the values come from testObject unchanged; otherwise the encrypted
                // AppConfig values are decrypted with fixed parameters.
                loginData.username = isTest ? testObject.userName : CryptCredentials.Decrypt(AppConfig.UserName,
                "PASSPHRASE_PLACEHOLDER",
                "SALT_PLACEHOLDER",
                "SHA1", 3, "IV_PLACEHOLDER16", 256);
                loginData.password = isTest ? testObject.password : CryptCredentials.Decrypt(AppConfig.Password,
                "PASSPHRASE_PLACEHOLDER",
                "SALT_PLACEHOLDER",
                "SHA1", 3, "IV_PLACEHOLDER16", 256);

                var test = loginData;
                request.AddParameter("authenticationEntity", AppEnviroment.AuthenticationEntity);
                request.AddParameter("interface", isTest ? testObject.interfaceId : AppEnviroment.InterfaceId);
                request.AddParameter("callType", "json");
                // For a GET request RestSharp puts these parameters in the query string, so the
                // credentials travel as a JSON string in "data".
                request.AddParameter("data", JsonConvert.SerializeObject(test));
                response = client.Execute<ResponseDataDto>(request);
                // Any exception is logged and null returned, which GetAthenticationToken reports
                // as ErrorOccured.
                return response.Data;
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }
        
        /// <summary>
        /// Renews the given token at the server.
        /// </summary>
        public ResponseDataDto KeepAlive(string token)
        {
            // Exceptions are not caught here; they reach the caller, which for KeepTokenAlive
            // means they are logged.
            var client = new RestClient(AppEnviroment.Server);
            var request = new RestRequest(AppEnviroment.KeepAlive, Method.GET);
            request.AddParameter("callType", "json");
            request.AddParameter("token", token);
            IRestResponse<ResponseDataDto> response = client.Execute<ResponseDataDto>(request);
            return response.Data;
        }

        /// <summary>
        /// this will keep the token alive, unless there is a major issue, where the user login just can not be reused
        /// </summary>
        public void KeepTokenAlive()
        {
            try
            {
                // Reads the stored configuration rather than AppConfig, so the renewed token is
                // written straight back to storage.
                var config = ConfigContext.ReadConfiguration();
                var response = KeepAlive(config.CurrentToken);
                // A non-zero status leaves the stored token and timestamp unchanged.
                if (response.status != 0)
                {
                    return;
                }

                config.CurrentToken = response.details.token;
                // The server's expireTimestamp is stored in the field that EnsureAuth treats as
                // the creation time for its one-hour check.
                config.TokenCreatedTimeStamp = response.details.expireTimestamp;
                ConfigContext.SaveConfiguration(config);
            }
            catch (Exception exception)
            {
                // Failures are only logged; the caller gets no result or signal.
                ErrorLog.LogTheError(exception);
            }
        }
    }
}
