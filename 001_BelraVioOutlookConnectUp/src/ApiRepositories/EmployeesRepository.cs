/*
 * Wraps two calls to the remote API for the employees resource. Each call builds its request with
 * RequestBuilder, sends it through the inherited RestClient and parses the reply with
 * Newtonsoft.Json. GetAll fetches one page of employees for the configured client master and keeps
 * only the active ones. GetEmployeeDetails asks for the configured employee's aclGroups and
 * reduces them to a single id. Both methods log any exception through ErrorLog and return null or
 * 0 instead of throwing, and they return the same values when the API reports a non-zero status,
 * so callers cannot tell the two apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Session;

using RestSharp.Deserializers;

namespace BelraVio.OutlookConnectUp.ApiRepositories
{
    public class EmployeesRepository : BaseRepository
    {
        private const string ResourceName = "employees";

        /// <summary>
        /// page is sent as the page offset together with a fixed page size of 100, so one call
        /// returns at most 100 employees.
        /// </summary>
        public IEnumerable<EmployeesDto> GetAll(int page = 0)
        {
            try
            {
                var requestData = new RequestBuilder(AppEnviroment.GetItemsByFilter)
                    .Resource(ResourceName)
                    .DataIntegerParameter(ApiRequest.DataClientMasterId, AppConfig.ClientMasterId)
                    .DataIntegerParameter(ApiRequest.DataItemsPerPage, 100)
                    .DataIntegerParameter(ApiRequest.DataPageOffset, page)
                    .DataStringParameter(ApiRequest.DataCustomProperties, "id,lastName,firstName,status,lastupdatetimestamp")
                    .EndRequest();
                

                var response = RestClient.Execute<ResponseDataDto>(requestData.Request);

                // A non-zero API status returns null; if response.Data itself is null, the
                // dereference throws and the catch also returns null.
                if (response.Data.status != 0) return null;
                var busy = JsonConvert.DeserializeObject<ResponseDto<BaseDto<EmployeesDto>>>(response.Content, AppEnviroment.JsonIgnoreMissingMembers);
                // The comparison is exact and case-sensitive, so "active" or "ACTIVE" is dropped,
                // and the Where runs lazily when the caller enumerates.
                return busy.Details.Items.Where(x =>x.Status == "Active");
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                
                return null;
            }
        }

        /// <summary>
        /// Returns the id of the last ACL group of AppConfig.EmployeeId, for example 12 for groups
        /// with ids 4, 9, 12. It returns 0 when Data is missing, the status is non-zero, the list
        /// is empty or an exception occurs.
        /// </summary>
        public int GetEmployeeDetails()
        {
            try
            {
                var request = new RequestBuilder(AppEnviroment.GetItem)
                    .Resource(ResourceName)
                    .DataIntegerParameter(ApiRequest.DataClientMasterId, AppConfig.ClientMasterId)
                    .DataIntegerParameter(ApiRequest.DataId, AppConfig.EmployeeId)
                    .DataStringParameter(ApiRequest.DataCustomProperties, "aclGroups")
                    .DataBooleanParameter(ApiRequest.DataReturnRecursive, true)
                    .EndRequest();

                var rsp = RestClient.Execute<ResponseDataDto>(request.Request);
                int returnResult;

                if (rsp.Data == null)
                {
                    returnResult = 0;
                    return returnResult;
                }

                if (rsp.Data.status == 0)
                {
                    
                    var busy = JsonConvert.DeserializeObject<ResponseDto<EmployeeAclGroup>>(rsp.Content, AppEnviroment.JsonIgnoreMissingMembers);
                    // If AclGroups comes back null, Count() throws, and the catch turns that into
                    // 0.
                    var numOfSetting = busy.Details.AclGroups.Count();
                    if (numOfSetting > 0) return busy.Details.AclGroups[numOfSetting-1].Id;
                    returnResult = 0;
                    return returnResult;
                }

                returnResult = 0;

                return returnResult;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return 0;
            }
        }
    }
}
