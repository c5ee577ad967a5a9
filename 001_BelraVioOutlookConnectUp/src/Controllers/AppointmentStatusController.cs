using System;
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.ApiRepositories;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Session;

namespace BelraVio.OutlookConnectUp.Controllers
{
    /// <summary>
    /// Keeps the client master's appointment statuses in the configuration and in the session,
    /// where the scheduled, confirmed and canceled status ids are looked up.
    /// </summary>
    public class AppointmentStatusController
    {
        public void Sync()
        {
            var config = ConfigContext.ReadConfiguration();
            try
            {
                var response = Api.Services.AppointmentStatuses.GetAllStatuses(config.ClientMasterId);
                if (response == null || response.ResponseObject == null)
                    throw new Exception("Error Getting Appointment Statuses");

                var statuses = response.ResponseObject.ToList();
                ConfigContext.SaveStatuses(statuses, config);
                SessionState.AppointmentStatuses = statuses;
            }
            catch (Exception ex)
            {
                // Offline the statuses saved by the last successful sync stay in use.
                SessionState.AppointmentStatuses = (config == null ? null : config.AppointmentStatuses) ?? new List<AppointmentStatusDto>();
                ErrorLog.LogTheError(ex);
            }
        }
    }
}
