/*
 * Loads the app configuration when constructed and hands out two lazily created RestClients, one
 * for the main server and one for the update server, each pointed at the live or test address
 * chosen by UseTestServer.
 */
using System;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.DbRepositories;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Session;
using RestSharp;

namespace BelraVio.OutlookConnectUp.ApiRepositories
{
    public class BaseRepository
    {
        private RestClient _restClient;
        private RestClient _updaterClient;
        public AppConfigDto AppConfig { get; set; }

        public TrackedAppointmentRepositoryDb Ap { get; private set; }
        public UnSyncItemsRepositoryDb UnSyncAp { get; private set; }

        public BaseRepository()
        {
            // The configuration is read once per instance, at construction.
            AppConfig = ConfigContext.ReadConfiguration();
        }
 
        public RestClient RestClient
        {
            get
            {
                _restClient = _restClient ?? new RestClient();
                // The client instance is reused, but BaseUrl is reset on every get, so changing
                // UseTestServer later redirects the same client.
                _restClient.BaseUrl = new Uri(ServerUri);
                return _restClient;
            }
        }

        public RestClient UpdaterClient
        {
            get
            {
                _updaterClient = _updaterClient ?? new RestClient();
                _updaterClient.BaseUrl = new Uri(UpdateUri);
                return _updaterClient;
            }
        }

        public string UpdateUri
        {
            get { return !UseTestServer ? AppEnviroment.UpdateServer : AppEnviroment.TestUpdateServer; }
        }

        public bool UseTestServer { get; set; }

        public string ServerUri
        {
            get { return !UseTestServer ? AppEnviroment.Server : AppEnviroment.TestServer; }
        }
    }
}
