/*
 * Asks the update endpoint whether a newer app version exists, through UpdaterClient and not
 * RestClient, and deserializes the reply straight into UpdateAppDto. Errors are logged and return
 * null.
 */
using System;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Session;
using Newtonsoft.Json;
using RestSharp;
using System.Net;
using RestSharp.Deserializers;


namespace BelraVio.OutlookConnectUp.ApiRepositories
{
    public class UpdateRepository : BaseRepository
    {
        public UpdateAppDto CheckForUpdate()
        {
            try
            {

                // UseTestServer is forced to false first, so the branch below picks
                // AppEnviroment.UpdatePath.
                UseTestServer = false;

                string UpdateUrl = "";

                if (UseTestServer)
                {
                    UpdateUrl = AppEnviroment.TestUpdatePath;
                }
                else
                {
                    UpdateUrl = AppEnviroment.UpdatePath;
                }

                var requestData = new RequestBuilder(UpdateUrl)
                    .Resource("UpdateApp")
                    .EndRequest();

                // This sets the process-wide SecurityProtocol to TLS 1.1 and 1.2 before the call,
                // which affects every later connection in the process and not only this one.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;


                var response = UpdaterClient.Execute<ResponseDataDto>(requestData.Request);

                // response.Content is parsed directly, and the typed Data that Execute returns is
                // not used.
                var results = JsonConvert.DeserializeObject<UpdateAppDto>(response.Content, AppEnviroment.JsonIgnoreMissingMembers);
                return results;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }
    }
}
