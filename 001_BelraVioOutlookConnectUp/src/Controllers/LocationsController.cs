/*
 * Keeps a local table of tracked locations in step with a remote locations service and mirrors
 * that table into session state. Sync requests pages from the service, starting at page 0, until a
 * page holds fewer than 100 items. It then replaces the local table with the collected results,
 * reloads the session list from the table and saves the sync time to configuration. Session state
 * is set Online at the start of a sync, and Offline when nothing is returned or any step throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Session;
using BelraVio.OutlookConnectUp.ApiRepositories;
using BelraVio.OutlookConnectUp.DbRepositories;
using BelraVio.OutlookConnectUp.Dtos;

namespace BelraVio.OutlookConnectUp.Controllers
{
    public class LocationsController
    {
        

        /// <summary>
        /// Get tracked locations
        /// </summary>
        public IEnumerable<LocationsDto> GetTrackedLocations()
        {
            var trackedLocations = Db.Tables.TrackedLocations.GetAll();
            return trackedLocations;
        }

        public void Sync()
        {
            try
            {
                var config = ConfigContext.ReadConfiguration();
                SessionState.SetLocationState(Common.Enums.SyncResourcesStates.Online);
                var apLocationsAll = new List<LocationsDto>();
                var ix = 0;
                int pageCount;
                do
                {
                    // Passes the last sync time and the page index. A null result aborts the whole
                    // sync through the catch block.
                    var apLocations = Api.Services.Locations.GetAll(config.LocationLastSync, ix);
                    if (apLocations == null) throw new Exception("Error Getting Locations");
                    apLocationsAll.AddRange(apLocations);
                    ix++;
                    pageCount = apLocations.Count();
                    } while (pageCount >= 100);
                if (apLocationsAll.Any())
                {
                    AddToLocalDb(apLocationsAll);
                }
                else
                {
                    // The table is left untouched here, yet the sync time below is still advanced.
                    SessionState.SetLocationState(Common.Enums.SyncResourcesStates.Offline);
                }
                RefreshLocationList();
                // Saved only on success, so a failed sync retries from the previous timestamp.
                config.LocationLastSync = DateTime.Now;
                ConfigContext.SaveConfiguration(config);
            }
            catch (Exception ex)
            {
                // Reloads the session list so it matches whatever the table holds after the
                // failure.
                RefreshLocationList();
                SessionState.SetLocationState(Common.Enums.SyncResourcesStates.Offline);
                ErrorLog.LogTheError(ex);
            }
        }

        public void ClearDBLocations()
        {
            SessionState.ClearLocations();
            var trackedLocations = Db.Tables.TrackedLocations.GetAll();
            if (trackedLocations.Any())
            {
                Db.Tables.TrackedLocations.RemoveAll();
            }
        }

        public void RefreshLocationList()
        {
            SessionState.ClearLocations();
            var trackedLocations = Db.Tables.TrackedLocations.GetAll();
            if (trackedLocations.Any())
            {
                SessionState.AddLocations(trackedLocations);
            }
        }

        /// <summary>
        /// Each failed insert is logged and skipped, so one bad record does not stop the rest.
        /// </summary>
        private void AddToLocalDb(IEnumerable<LocationsDto> apLocations)
        {
            // remove first
            Db.Tables.TrackedLocations.RemoveAll();

            // add
            foreach (var apLocation in apLocations)
            {
                try
                {
                    Db.Tables.TrackedLocations.Add(apLocation);
                }
                catch (Exception ex)
                {
                    ErrorLog.LogTheError(ex);
                }
            }
        }

        /// <summary>
        /// Returns 0 when the first item cannot be read, including when it is null and
        /// dereferencing clientID throws.
        /// </summary>
        public int GetFirstLocation()
        {
            var index = 0;
            try
            {
                var loc = new LocationsDto();
                loc = Db.Tables.TrackedLocations.GetFirstItem();
                index = loc.clientID;
            }
            catch(Exception ex) 
            {
                ErrorLog.LogTheError(ex);
            }
            return index;
        }




    }

}
