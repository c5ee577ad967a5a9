/*
 * Fetches the rooms for an employee across all client ids in SessionState.Locations in one request
 * without paging parameters and returns them through ResponseHandler as a ResponseHandlerDto. Any
 * exception, including one from a null Locations list, is logged and yields null.
 */
using System;
using System.Collections.Generic;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Session;

namespace BelraVio.OutlookConnectUp.ApiRepositories
{
    public class RoomsRepository : BaseRepository
    {
        private const string ResourceName = "rooms";

        public ResponseHandlerDto<IEnumerable<RoomsDto>> GetAllRooms(int employeeId)
        {
            try
            {
                var responseHandler = new ResponseHandler<IEnumerable<RoomsDto>>();
                // The array is sized from Locations.Count and filled index by index, so its order
                // matches Locations.
                var clientIds = new int[SessionState.Locations.Count];
                for (var x = 0; x < SessionState.Locations.Count; x++)
                {
                    clientIds[x] = SessionState.Locations[x].clientID;
                }

                var requestData = new RequestBuilder(AppEnviroment.GetItemsByFilter)
                    .Resource(ResourceName)
                    .DataIntegerArrayParameter(ApiRequest.ClientIds, clientIds)
                    .DataIntegerParameter(ApiRequest.DataEmployeeId, employeeId)
                    .DataBooleanParameter(ApiRequest.DataReturnRecursive, true)
                    .EndRequest();
              
                var response = RestClient.Execute<ResponseDataDto>(requestData.Request);


                // The reply has the same envelope shape and uses the same ReturnDetails option as
                // the room services call.
                return responseHandler.CreateResponse<ResponseDto<BaseDto<RoomsDto>>>(response)
                    .SendResponse(ResponseHandlerResponseOptions.ReturnDetails);
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }
    }
}
