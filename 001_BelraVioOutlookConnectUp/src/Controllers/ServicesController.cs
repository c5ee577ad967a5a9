/*
 * Refreshes the session's service and add-on lists from the API and mirrors them in the local
 * TrackedServices table, which therefore holds the last good download. Sync pages through both
 * endpoints and writes to the session and the table only when services came back. On any exception
 * it rebuilds the session from the table through AddServicesOffline and marks services Offline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.DbRepositories;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Session;

namespace BelraVio.OutlookConnectUp.Controllers
{
    public class ServicesController
    {
        /// <summary>
        /// The state is set to Online first and changed to Offline when an exception is thrown or
        /// no services are returned, so it is only meaningful once Sync returns.
        /// </summary>
        public void Sync()
        {
            try
            {
                SessionState.SetServicesState(SyncResourcesStates.Online);
                var appConfigDto = ConfigContext.ReadConfiguration();
                var services = new List<ServiceWrapperDto>();
                var addonServices = new List<ServiceWrapperDto>();
                var addon = new List<ServiceWrapperDto>();
                var page = 0;
                int totalServices;
                // Pages are requested from 0 until one returns fewer than 100 items. For 100, 100
                // and 37 services that is three calls totalling 237, and exactly 200 services
                // takes a third call that returns none. A null page jumps to the catch block.
                do
                {
                    SessionState.ClearServices();
                    var response = ApiRepositories.Api.Services.ServicesAp.GetAllServices(page);
                    if (response == null)
                        throw new Exception("Error Getting Services");
                    services.AddRange(response);
                    page++;
                    totalServices = response.Count();
                } while (totalServices >= 100);

                page = 0;
                do
                {
                    var servicesAddon = ApiRepositories.Api.Services.ServicesAp.GetAddonServices(page);
                    if (servicesAddon == null)
                        throw new Exception("Error Getting Services");
                    addonServices.AddRange(servicesAddon);
                    page++;
                    totalServices = servicesAddon.Count();
                } while (totalServices >= 100);
                // An empty service list is treated as offline even without an error. Add-ons are
                // then not stored, and the table keeps its earlier contents.
                if (services.Any())
                {
                    SessionState.AddServices(services);
                    Db.Tables.TrackedServices.ClearServices();
                    Db.Tables.TrackedServices.AddRange(services);
                    // Add-ons are replaced only when the download returned some; otherwise the
                    // session and the table keep the add-ons they already had.
                    if (addonServices.Any())
                    {
                        SessionState.ClearServicesAddons();
                        SessionState.AddServicesAddons(addonServices);
                        Db.Tables.TrackedServices.ClearServicesAddons();
                        Db.Tables.TrackedServices.AddRange(addonServices);
                    }
                }
                else
                {
                    //Services Offline
                    SessionState.ClearServices();
                    SessionState.SetServicesState(SyncResourcesStates.Offline);
                }
            }
            catch (Exception ex)
            {
                // The session lists are cleared before the reload, so they end up holding only
                // what the table returns.
                SessionState.ClearServices();
                SessionState.ClearServicesAddons();
                AddServicesOffline();
                SessionState.SetServicesState(SyncResourcesStates.Offline);
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Each stored row is converted to a ServiceDto and then to the wrapper type the session
        /// holds.
        /// </summary>
        private static void AddServicesOffline()
        {
            var lstServices = Db.Tables.TrackedServices.GetServices().Select(x => x.ToServiceDto());
            if (lstServices.Any())
            {
                foreach (var item in lstServices)
                {
                    SessionState.AddService(item.ToServiceWrapperDto());
                }
            }

            var lstServicesaddons = Db.Tables.TrackedServices.GetServicesAddons().Select(x => x.ToServiceDto());
            if (lstServicesaddons.Any())
            {
                foreach (var item in lstServicesaddons)
                {
                    SessionState.AddServicesAddon(item.ToServiceWrapperDto());
                }
            }
        }
    }
}
