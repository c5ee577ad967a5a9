/*
 * Fetches one page of room, employee and service schedule entries for an employee across every
 * location in SessionState and wraps the reply with ResponseHandler. An exception is logged and
 * turned into a null return, so callers must handle null as well as any failure carried inside the
 * ResponseHandlerDto.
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
    public class RoomServicesRepository : BaseRepository
    {
        private const string ResourceName = "RoomEmployeeServiceSchedules";

        public ResponseHandlerDto<IEnumerable<RoomServicesDto>> GetAllRoomServices(int employeeId,int pageNumber)
        {
            try
            {
                // clientIds follows the order of SessionState.Locations, and with no locations an
                // empty array is still sent.
                var clientIds = new int[SessionState.Locations.Count];
                for (var x = 0; x < SessionState.Locations.Count; x++)
                {
                    clientIds[x] = SessionState.Locations[x].clientID;
                }

                var responseHandler = new ResponseHandler<IEnumerable<RoomServicesDto>>();

                var requestData = new RequestBuilder(AppEnviroment.GetItemsByFilter)
                    .Resource(ResourceName)
                    .DataIntegerParameter(ApiRequest.DataEmployeeId, employeeId)
                    .DataIntegerArrayParameter(ApiRequest.ClientIds, clientIds)
                    .DataBooleanParameter(ApiRequest.DataReturnRecursive, true)
                    .DataIntegerParameter(ApiRequest.DataPageOffset, pageNumber)
                    .DataIntegerParameter(ApiRequest.DataItemsPerPage,100)
                    .EndRequest();


                var response = RestClient.Execute<ResponseDataDto>(requestData.Request);


                // ReturnDetails hands back the details part of the envelope as the list of
                // RoomServicesDto.
                return responseHandler.CreateResponse<ResponseDto<BaseDto<RoomServicesDto>>>(response)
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
