using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Session;
using System.Runtime.InteropServices;

namespace BelraVio.OutlookConnectUp.Contexts
{
    /// <summary>
    /// Holds the JSON settings file path and reads and writes it. Every read and write goes through
    /// ConfigFile, so the path follows the profile type read in ReadConfiguration.
    /// </summary>
    public static class ConfigContext
    {
        private static string ConfigFile
        {
            get
            {
                // The parent of the ApplicationData folder is taken, then "Roaming" or "Local" is
                // appended. "Roaming" is chosen only when the profile type equals exactly 2. A
                // combined flag value such as 3 selects "Local".
                return Path.Combine((new Uri(Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)))).LocalPath, type == (uint)Win32ProfileType.Roaming ? "Roaming" : "Local", "BelraVio", "aplus.config");
            }
        }

        private static void Init()
        {
            var dir = Path.GetDirectoryName(ConfigFile);

            var directoryExists = Directory.Exists(dir);

            if (!directoryExists)
            {
                Directory.CreateDirectory(dir);
            }
										}

        [System.Flags]
        enum Win32ProfileType : uint
        {
            Local = 0,
            Temporary = 1,
            Roaming = 2,
            Mandatory = 4,
        }

        /// <summary>
        /// Stays 0 (Local) until ReadConfiguration calls GetProfileType, so any use of ConfigFile
        /// before that resolves under "Local".
        /// </summary>
        private static uint type = 0;

        [DllImport("Userenv.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool GetProfileType(ref uint pdwflags);

        public static AppConfigDto ReadConfiguration()
        {
            try
            {
                // Must run before ConfigFile is first read, because the path depends on the
                // profile type.
                GetProfileType(ref type);
                if (!File.Exists(ConfigFile))
                {
                    Init();
                    // On first run this writes the defaults, and SaveConfiguration also reloads
                    // the session configuration before the file is read back.
                    SaveConfiguration(new AppConfigDto { LimitNumberOfDays = "60 Days", SyncFrequency = "15 Minutes", CalendarName = "Calendar", ConnectedToApptPlus = false, Update = false, UpdateFileName = "", UpdateLocal = false, UpdateUrl = "", IsFirstSync = true, SyncNativeAppointments = true, appsyncstatus = "Busy" });
                    // Recurses once. The file now exists, so the second call takes the read path
                    // unless the write failed.
                    return ReadConfiguration();
                }

                var content = File.ReadAllText(ConfigFile);
                return JsonConvert.DeserializeObject<AppConfigDto>(content);
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
                // Callers get null on any failure, including malformed JSON.
                return null;
            }
        }

        public static void SaveConfiguration(AppConfigDto config)
        {
            var json = JsonConvert.SerializeObject(config);
            File.WriteAllText(ConfigFile, json);
            SessionState.LoadAppConfiguration();
        }

        public static void SaveStatuses(List<AppointmentStatusDto> statuses, AppConfigDto config)
        {
            // This mutates the caller's config object as well as persisting it.
            config.AppointmentStatuses = statuses;
            var json = JsonConvert.SerializeObject(config);
            File.WriteAllText(ConfigFile, json);
            SessionState.LoadAppConfiguration();
        }

        public static string GetAppDataFolderPath()
        {
            return ConfigFile;
        }
    }
}
