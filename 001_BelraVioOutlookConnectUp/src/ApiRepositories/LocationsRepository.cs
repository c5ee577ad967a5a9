using System;
using System.Collections.Generic;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Session;
using Newtonsoft.Json;
using RestSharp;

namespace BelraVio.OutlookConnectUp.ApiRepositories
{
    /// <summary>
    /// Reads the locations (clients of the client master) the configured staff member is assigned
    /// to, with their time zones.
    /// </summary>
    public class LocationsRepository : BaseRepository
    {
        private const string ResourceName = "clients";

        /// <summary>
        /// Returns one page of up to 100 locations; callers page with an increasing offset. Null
        /// means a failed call, a non-zero status or an exception.
        /// </summary>
        public IEnumerable<LocationsDto> GetAll(DateTime locationsLastSync, int page = 0)
        {
            try
            {
                // locationsLastSync is not sent: the caller replaces the whole local table with
                // what comes back, so every assigned location is asked for.
                var builder = new RequestBuilder(AppEnviroment.GetItemsByFilter, Method.GET);
                builder.Resource(ResourceName)
                    .DataIntegerParameter(ApiRequest.DataItemsPerPage, 100)
                    .DataIntegerParameter(ApiRequest.DataPageOffset, page)
                    .DataIntegerParameter(ApiRequest.DataClientMasterId, AppConfig.ClientMasterId)
                    .DataIntegerParameter(ApiRequest.DataEmployeeId, AppConfig.EmployeeId)
                    .DataBooleanParameter(ApiRequest.ShowEmployeeAssignedClients, true)
                    .DataBooleanParameter(ApiRequest.DataReturnRecursive, true)
                    .EndRequest();

                var response = RestClient.Execute<ResponseDataDto>(builder.Request);
                if (response.Data == null) return null;
                if (response.Data.status != 0) return null;
                var items = JsonConvert.DeserializeObject<ResponseDto<BaseDto<LocationsDto>>>(response.Content, AppEnviroment.JsonIgnoreMissingMembers);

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
