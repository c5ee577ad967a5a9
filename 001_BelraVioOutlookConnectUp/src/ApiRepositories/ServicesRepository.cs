/*
 * Queries the remote API for the configured employee's services and for open appointment-grid
 * slots. The two service methods make the same "employeeservices" request and differ only in the
 * ServiceType filter value (1 or 2). Each one then unwraps every item's nested service object. Any
 * API failure or exception yields null; exceptions are first logged through ErrorLog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Session;
using Newtonsoft.Json;
using RestSharp;

namespace BelraVio.OutlookConnectUp.ApiRepositories
{
    public class ServicesRepository : BaseRepository
    {
        /// <summary>
        /// Resource name shared by both service queries.
        /// </summary>
        private const string Resource = "employeeservices";
        /// <summary>
        /// Returns one page of up to 100 services for service type 1.
        /// </summary>
        public IEnumerable<ServiceWrapperDto> GetAllServices (int page = 0)
        {
            try
            {
                var builder = new RequestBuilder(AppEnviroment.GetItemsByFilter, Method.GET);
                builder.Resource(Resource)
                .DataIntegerParameter(ApiRequest.DataItemsPerPage, 100)
                .DataIntegerParameter(ApiRequest.DataPageOffset, page)
                .DataIntegerParameter(ApiRequest.DataClientMasterId, AppConfig.ClientMasterId)
                .DataIntegerParameter(ApiRequest.DataEmployeeId, AppConfig.EmployeeId)
                .DataStringParameter("type", "service")
                .DataBooleanParameter("returnRecursive", true)                
                .DataIntegerArrayParameter(ApiRequest.ServiceType, new[] { 1 })
                .EndRequest();

                var response = RestClient.Execute<ResponseDataDto>(builder.Request);
                // A missing payload and a non-zero status both return null, so the caller cannot
                // tell them apart from an exception.
                if (response.Data == null) return null;
                if (response.Data.status != 0) return null;
                var items = JsonConvert.DeserializeObject<ResponseDto<BaseDto<EmployeeServicesDto>>>(response.Content, AppEnviroment.JsonIgnoreMissingMembers);                
                var services = new List<ServiceWrapperDto>();
                
                
                // Copies the outer item's clientId into the nested serviceDetails. The nested
                // duration is overridden only when the outer duration is positive. For example, an
                // outer duration of 45 replaces the nested value, while 0 keeps the nested one.
                foreach (var employeeServicesDto in items.Details.Items)
                {
                    employeeServicesDto.serviceObject.serviceDetails.clientId = employeeServicesDto.clientId;
                    if (employeeServicesDto.duration > 0)
                        employeeServicesDto.serviceObject.serviceDetails.duration = employeeServicesDto.duration;

                    services.Add(employeeServicesDto.serviceObject);
                }


                // The wrapped service objects are returned as an array, and the outer DTOs are
                // dropped.
                return services.ToArray();
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }


        /// <summary>
        /// Same query and unwrapping as GetAllServices, but filtered to service type 2.
        /// </summary>
        public IEnumerable<ServiceWrapperDto> GetAddonServices (int page = 0)
        {
            try
            {
                var builder = new RequestBuilder(AppEnviroment.GetItemsByFilter, Method.GET);
                builder.Resource(Resource)
                .DataIntegerParameter(ApiRequest.DataItemsPerPage, 100)
                .DataIntegerParameter(ApiRequest.DataPageOffset, page)
                .DataIntegerParameter(ApiRequest.DataClientMasterId, AppConfig.ClientMasterId)
                .DataIntegerParameter(ApiRequest.DataEmployeeId, AppConfig.EmployeeId)
                .DataStringParameter("type", "service")
                .DataBooleanParameter("returnRecursive", true)                
                .DataIntegerArrayParameter(ApiRequest.ServiceType, new[] { 2 })
                .EndRequest();

                var response = RestClient.Execute<ResponseDataDto>(builder.Request);
                if (response.Data == null) return null;
                if (response.Data.status != 0) return null;
                var items = JsonConvert.DeserializeObject<ResponseDto<BaseDto<EmployeeServicesDto>>>(response.Content, AppEnviroment.JsonIgnoreMissingMembers);
                var services = new List<ServiceWrapperDto>();


                foreach (var employeeServicesDto in items.Details.Items)
                {
                    employeeServicesDto.serviceObject.serviceDetails.clientId = employeeServicesDto.clientId;
                    if (employeeServicesDto.duration > 0)
                        employeeServicesDto.serviceObject.serviceDetails.duration = employeeServicesDto.duration;

                    services.Add(employeeServicesDto.serviceObject);
                }


                return services.ToArray();
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        /// <summary>
        /// Fetches open slots from "appointmentgrid" starting today at 00:00:00. The end is today
        /// at 23:59:59 plus the configured day limit. If ToLimitDayNumber returns 7 and today is
        /// the 10th, the range runs from the 10th at 00:00:00 to the 17th at 23:59:59.
        /// </summary>
        public IEnumerable<TimeSlotsDto> GetServicesForStaffMember()
        {
            try
            {
                var now = DateTime.Now;
                var dateFrom = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
                var dateTo = new DateTime(now.Year, now.Month, now.Day, 23, 59, 59).AddDays(AppConfig.LimitNumberOfDays.ToLimitDayNumber());
                var builder = new RequestBuilder(AppEnviroment.GetItemsByFilter, Method.GET, 10000);
                // Asks only for the serviceId custom property. EmployeeMasterId is sent as an
                // integer here, unlike the string form used for reserves.
                builder.Resource("appointmentgrid")
                        .DataStringParameter(ApiRequest.StartDate, dateFrom.ToApiDateTimeString())
                        .DataStringParameter(ApiRequest.EndDate, dateTo.ToApiDateTimeString())
                        .DataStringParameter(ApiRequest.DataCustomProperties, "serviceId")
                        .DataIntegerParameter(ApiRequest.DataEmployeeMasterId, AppConfig.EmployeeMasterId.ToInt32())
                        .DataIntegerParameter(ApiRequest.DataEmployeeId, AppConfig.EmployeeId)
                        .DataBooleanParameter(ApiRequest.DataOpenSlots, true)
                        .EndRequest();

                var response = RestClient.Execute<ResponseDataDto>(builder.Request);
                if (response.Data == null) return null;
                if (response.Data.status != 0) return null;
                var items = JsonConvert.DeserializeObject<ResponseDto<BaseDto<TimeSlotsDto>>>(response.Content, AppEnviroment.JsonIgnoreMissingMembers);

                // Returns the deserialized slot items directly, with no post-processing.
                return items.Details.Items;
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }




    }
}
