using NLog;
using NLog.Layouts;
using NLog.Targets;
using System;
using System.IO;

namespace BelraVio.OutlookConnectUp.AppLogs
{
    /// <summary>
    /// Writes through NLog. Errors and information are written only when the session configuration
    /// enables the logger.
    /// </summary>
    public static class EventLogger
    {
        const string Source = "BelraVio BelraVio.OutlookConnectUp";
        const string SourceLog = "Application";
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private static string LogPath
        {
            get
            {
                // The path is the parent of ApplicationData, then Local\BelraVio\apLogs.txt.
                return Path.Combine(new Uri(Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData))).LocalPath, "Local", "BelraVio", "apLogs.txt");
            }
        }

        public static void Error(string message, Exception ex)
        {

            // This reads the session config on every call, so that state must exist before
            // anything logs.
            if (!Session.SessionState.AppConfig.ActivateLogger) return;
            var exceptionMessage = CreateMessage(message, ex);
            Logger.Error(exceptionMessage);
        }

        /// <summary>
        /// The message includes the inner exception's ToString text and the stack trace.
        /// </summary>
        private static string CreateMessage(string message,Exception exception)
        {
            return string.Format("Error Message: {0} " +
                    "\nApplication Message: {1} \nException:{2} " +
                    "\nStackTrace:{3}", message, exception.Message, exception.InnerException, exception.StackTrace);
        }

        /// <summary>
        /// Requires an NLog target named "logfile" of type FileTarget. Otherwise the cast or the
        /// FileName assignment throws.
        /// </summary>
        public static void InitializeLogger()
        {
            var configTarget = (FileTarget)LogManager.Configuration.FindTargetByName("logfile");
            configTarget.FileName = LogPath;
            // Loggers that were already created pick up the new file name only after this
            // reconfiguration.
            LogManager.ReconfigExistingLoggers();
        }

        public static void Info(string message)
        {
            if (!Session.SessionState.AppConfig.ActivateLogger) return;
            Logger.Info(message);
        }


       
    }
   
}
