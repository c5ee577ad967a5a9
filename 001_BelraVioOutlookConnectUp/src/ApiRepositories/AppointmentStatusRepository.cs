/*
 * Fetches every appointment status for a client master id with one filtered GET. The response goes
 * through ResponseHandler, which returns the details list wrapped in a ResponseHandlerDto.
 */
using System;
using System.Collections.Generic;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Session;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Serializers;
using System.Collections;
using RestSharp.Deserializers;

namespace BelraVio.OutlookConnectUp.ApiRepositories
{
    public class AppointmentStatusRepository : BaseRepository
    {
        /// <summary>
        /// Resource name for the filtered GET below.
        /// </summary>
        private const string ResourceName = "appointmentstatuses";

        /// <summary>
        /// Returns null only when an exception was logged, so a null result means the request
        /// failed rather than that no statuses exist.
        /// </summary>
        public ResponseHandlerDto<IEnumerable<AppointmentStatusDto>> GetAllStatuses(int clientMasterId)
        {
            try
            {
                var request = new RequestBuilder(AppEnviroment.GetItemsByFilter, Method.GET)
                        .Resource(ResourceName)
                        .DataIntegerParameter(ApiRequest.DataClientMasterId, clientMasterId)
                        .EndRequest();

                var response = RestClient.Execute<ResponseDataDto>(request.Request);
                var handler = new ResponseHandler<IEnumerable<AppointmentStatusDto>>();
                // ReturnDetails makes the handler unwrap the details items into the IEnumerable
                // the caller receives.
                return handler.CreateResponse<ResponseDto<BaseDto<AppointmentStatusDto>>>(response)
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
