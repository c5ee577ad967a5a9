/*
 * Reads appointment-grid data from a REST API: open time slots in a date range, a client's
 * appointment method, the spot count of a slot and the room-sharing preference. Each method builds
 * a GET request with RequestBuilder from AppConfig values, runs it through the inherited
 * RestClient and treats status 0 as success. Typed results come from deserializing the raw
 * response content, or from a ResponseHandler in one case. Failures are passed to ErrorLog and end
 * in a fallback value of null, 0 or an empty string rather than an exception. A client id of -1
 * means the configured master client.
 */
using System;
using System.Collections.Generic;
using BelraVio.OutlookConnectUp.Session;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using Newtonsoft.Json;
using RestSharp;

namespace BelraVio.OutlookConnectUp.ApiRepositories
{
    public class AppointmentGridRepository : BaseRepository
    {
        /// <summary>
        /// Resource name shared by both GetAvailableTimeSlots overloads; the other requests name
        /// their resources inline.
        /// </summary>
        private const string ResourceName = "appointmentgrid";
        /// <summary>
        /// Returns open slots filtered by the given service ids, or null when data is missing, the
        /// status is not 0 or an exception was logged, so callers must check for null.
        /// </summary>
        public IEnumerable<TimeSlotsDto> GetAvailableTimeSlots(int[] serviceId, DateTime starTime, DateTime endTime, int clientId)
        {
            try
            {
                var clientidOption = ApiRequest.DataClientId;
                // The value and the parameter key switch together: with -1 the configured master
                // id is sent under DataClientMasterId instead of DataClientId.
                if (clientId == -1)
                {
                    clientId = AppConfig.ClientMasterId.ToInt32();
                    clientidOption = ApiRequest.DataClientMasterId;
                }
                var request = new RequestBuilder(AppEnviroment.GetItemsByFilter, Method.GET)
                    .Resource(ResourceName)
                    .DataStringParameter(ApiRequest.StartDate, starTime.ToApiDateTimeString())
                    .DataStringParameter(ApiRequest.EndDate, endTime.ToApiDateTimeString())
                    .DataStringParameter(ApiRequest.DataCustomProperties, "clientId,employeeId,serviceId,roomId,services,startTimestamp,endTimestamp,duration,slots")
                    .DataIntegerParameter(clientidOption, clientId)
                    .DataIntegerParameter(ApiRequest.DataEmployeeMasterId, AppConfig.EmployeeMasterId.ToInt32())
                    .DataIntegerArrayParameter(ApiRequest.DataServices, serviceId)
                    .DataIntegerParameter(ApiRequest.DataEmployeeId, AppConfig.EmployeeId)
                    .DataBooleanParameter(ApiRequest.DataOpenSlots, true)
                    .EndRequest();

                var response = RestClient.Execute<ResponseDataDto>(request.Request);
                // Execute only reads the status wrapper, so the content is deserialized again into
                // the typed DTO, with missing members ignored.
                if (response.Data != null && response.Data.status == 0)
                {
                    var responseWithData = JsonConvert.DeserializeObject<ResponseDto<BaseDto<TimeSlotsDto>>>(response.Content, AppEnviroment.JsonIgnoreMissingMembers);
                    return responseWithData.Details.Items;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }

            return null;
        }

        /// <summary>
        /// Same flow as the overload above, but with no service filter and a property list that
        /// adds slot duration and spot counts.
        /// </summary>
        public IEnumerable<TimeSlotsDto> GetAvailableTimeSlots(DateTime starTime, DateTime endTime, int clientId)
        {
            try
            {
                var clientidOption = ApiRequest.DataClientId;
                if (clientId == -1)
                {
                    clientId = AppConfig.ClientMasterId.ToInt32();
                    clientidOption = ApiRequest.DataClientMasterId;
                }
                var request = new RequestBuilder(AppEnviroment.GetItemsByFilter, Method.GET)
                    .Resource(ResourceName)
                    .DataStringParameter(ApiRequest.StartDate, starTime.ToApiDateTimeString())
                    .DataStringParameter(ApiRequest.EndDate, endTime.ToApiDateTimeString())
                    .DataStringParameter(ApiRequest.DataCustomProperties, "clientId,employeeId,serviceId,roomId,serviceid,startTimestamp,endTimestamp,slots,slotDuration,numberOfSpots,numberOfSpotsTaken")
                    .DataIntegerParameter(clientidOption, clientId)
                    .DataIntegerParameter(ApiRequest.DataEmployeeMasterId, AppConfig.EmployeeMasterId.ToInt32())
                    .DataIntegerParameter(ApiRequest.DataEmployeeId, AppConfig.EmployeeId)
                    .DataBooleanParameter(ApiRequest.DataOpenSlots, true)
                    .EndRequest();

                var response = RestClient.Execute<ResponseDataDto>(request.Request);
                if (response.Data != null && response.Data.status == 0)
                {
                    var responseWithData = JsonConvert.DeserializeObject<ResponseDto<BaseDto<TimeSlotsDto>>>(response.Content, AppEnviroment.JsonIgnoreMissingMembers);
                    return responseWithData.Details.Items;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }

            return null;
        }
        /// <summary>
        /// Yields 2 if any returned client record has AppointmentMethod 2, 1 if there are records
        /// but none with 2, and 0 for no records, clientId 0, a failed status or an exception. For
        /// example, methods [1, 2, 1] stop at the second record and give 2, and [1, 3] gives 1.
        /// </summary>
        public int GetAppointmentMethodType(int clientId)
        {
            int appresult = 0;
            try
            {
                if (clientId == -1)
                {
                    clientId = AppConfig.ClientMasterId.ToInt32();
                }

                // A clientId of 0, including a master id that converts to 0, skips the call and
                // returns 0.
                if (clientId != 0)
                {
                    var request = new RequestBuilder(AppEnviroment.GetItemsByFilter, Method.GET)
                        .Resource("Clients")
                        .DataIntegerParameter(ApiRequest.DataClientMasterId, clientId)
                        .DataStringParameter(ApiRequest.DataCustomProperties, "appointmentMethod")
                        .DataIntegerParameter(ApiRequest.DataEmployeeId, AppConfig.EmployeeId)
                        .DataBooleanParameter(ApiRequest.ShowEmployeeAssignedClients, true)
                        .DataBooleanParameter(ApiRequest.DataReturnRecursive, true)
                        .EndRequest();
                    var response = RestClient.Execute<ResponseDataDto>(request.Request);
                    var handler = new ApiResponse.ResponseHandler<IEnumerable<AppointmentRecurrentDto>>();
                    var result = handler.CreateResponse<ResponseDto<BaseDto<AppointmentRecurrentDto>>>(response)
                        .SendResponse(ResponseHandlerResponseOptions.ReturnDetails);
                    List<AppointmentRecurrentDto> AppList = new List<AppointmentRecurrentDto>();
                    // A success status with a null handler result still returns 0.
                    if (response.Data != null && response.Data.status == 0 && result.ResponseObject != null)
                    {
                        AppList.AddRange(result.ResponseObject);

                        foreach (AppointmentRecurrentDto appobj in AppList)
                        {
                            // Once a 2 is found the loop breaks, so later records cannot reset the
                            // result to 1.
                            if (appobj.AppointmentMethod == 2)
                            {
                                appresult = 2;
                                break;

                            }
                            else
                            {
                                appresult = 1;
                            }

                        }
                        return appresult;


                    }

                    return appresult;
                }
                else
                {
                    return appresult;
                }



            }

            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);

            }

            return appresult;



        }
        /// <summary>
        /// Returns numberOfSpots of the first slot of the first returned item, or 0 when the status
        /// is not 0, no items come back, or any step throws.
        /// </summary>
        public int GetNumberofSlotsforMAPTS(DateTime starTime, DateTime endTime)
        {
            try
            {

                var request = new RequestBuilder(AppEnviroment.GetItemsByFilter, Method.GET)
                     .Resource("AppointmentGrid")
                     .DataBooleanParameter("returnRecursive", true)
                    .DataIntegerParameter(ApiRequest.DataClientMasterId, AppConfig.ClientMasterId)
                     .DataStringParameter(ApiRequest.DataCustomProperties, "slots,numberOfSpots")
                    .DataIntegerParameter(ApiRequest.DataId, AppConfig.ClientId)
                    .DataIntegerParameter(ApiRequest.DataEmployeeId, AppConfig.EmployeeId)
                    .DataStringParameter(ApiRequest.StartDate, starTime.ToApiDateTimeString())
                    .DataStringParameter(ApiRequest.EndDate, endTime.ToApiDateTimeString())
                .EndRequest();

                var response = RestClient.Execute<ResponseDataDto>(request.Request);
                // Deserialization runs before the status check, so content that cannot be parsed
                // throws and ends in the logged 0 path.
                var responseObject = JsonConvert.DeserializeObject<ResponseDto<BaseDto<NumberOfSpots>>>(
             response.Content, AppEnviroment.JsonDoNotIgnoreMissingMembers);
                List<NumberOfSpots> TimeSlots = new List<NumberOfSpots>();

                if (response.Data != null && response.Data.status == 0)
                {
                    TimeSlots.AddRange(responseObject.Details.Items);
                    foreach (NumberOfSpots slot in TimeSlots)
                    {
                        
                                // The loop returns on its first pass, so only the first item
                                // counts. An empty slots list throws here and is caught as 0.
                                return slot.slots[0].numberOfSpots;
                        

                    }
                    
                }

                return 0;

            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return 0;

            }



        }
        /// <summary>
        /// Returns "no" when the preference details are null, the converted room_sharing value
        /// otherwise, and an empty string after a logged exception.
        /// </summary>
        public string GetRoomsSharingStatus()
        {
            string res = string.Empty;
            try
            {
                var request = new RequestBuilder(AppEnviroment.GetItem, Method.GET)
                     .Resource("preferences")
                     .DataIntegerParameter(ApiRequest.DataClientId, AppConfig.ClientId.ToInt32())
                      .DataStringParameter(ApiRequest.DataCustomProperties, "room_sharing")
                     .EndRequest();
                var response = RestClient.Execute<ResponseDataDto>(request.Request);
                // A null response.Data throws here and is caught, which gives the empty-string
                // result instead of "no".
                if (response.Data.details == null)
                {
                    res = "no";
                }
                else
                {
                    // Convert.ToString turns a null Room_Sharing into an empty string, not "no".
                    res = Convert.ToString(response.Data.details.Room_Sharing);

                }
                
           }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                
            }
            return res;
        }
    }
    }
