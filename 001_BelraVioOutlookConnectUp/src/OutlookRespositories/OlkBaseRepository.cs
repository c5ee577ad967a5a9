/*
 * Loads the application configuration and the default settings when a repository is created, so
 * every derived repository starts with both. A failure is written to the error log instead of
 * being thrown.
 */
using System;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Properties;

namespace BelraVio.OutlookConnectUp.OutlookRespositories
{
    public class OlkBaseRepository
    {
        #region Internal Properties
        internal Settings AppSettings { get; private set; }

        #endregion
        #region Public Properties

        public AppConfigDto AppConfig { get; set; }

        #endregion

        #region Constructor Methods
        public OlkBaseRepository()
        {
            try
            {
                // If reading the configuration throws, AppSettings is never assigned and stays
                // null, because its assignment comes after this call.
                AppConfig = ConfigContext.ReadConfiguration();
                AppSettings = Settings.Default;

            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);

            }
        }

        #endregion
    }
}
