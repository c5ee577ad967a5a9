using System;
using BelraVio.OutlookConnectUp.AppLogs;
using BelraVio.OutlookConnectUp.Session;

namespace BelraVio.OutlookConnectUp.Common
{
    /// <summary>
    /// Logs a caught exception through EventLogger, with the exception's own message as the
    /// error message.
    /// </summary>
    public static class ErrorLog
    {
        public static void LogTheError(Exception ex)
        {
            // EventLogger reads ActivateLogger from the session configuration. Before that has
            // been loaded there is no setting to honour, so nothing is written.
            if (SessionState.AppConfig == null) return;
            EventLogger.Error(ex.Message, ex);
        }
    }
}
