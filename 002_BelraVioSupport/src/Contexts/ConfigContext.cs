/*
 * Loads and saves AppConfigDto as JSON in a per-user aplus.config file inside a BelraVio folder
 * under AppData. ReadConfiguration first calls GetProfileType to fill the shared static type
 * field, which ConfigFile reads to choose the Roaming or Local subfolder. Until ReadConfiguration
 * has run, type is 0 and the Local path is used. A missing file is replaced with defaults and then
 * read back.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace BelraVio.Support.Contexts
{
    public static class ConfigContext 
    {
        private static uint type = 0;

        [DllImport("Userenv.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool GetProfileType(ref uint pdwflags);

        //Profile Types
        [Flags]
        private enum Win32ProfileType : uint
        {
            Local = 0U, 
            Temporary = 1U,
            Roaming = 2U,
            Mandatory = 4U
        }
        
        private static string ConfigFile
        {
            get
            {
                var di = new FileInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));

                // Only a value of exactly 2 selects Roaming, so a combined value such as 3
                // (Temporary and Roaming) falls to Local.
                return Path.Combine(new Uri(di.DirectoryName).LocalPath,
                    type == 2 ? "Roaming" : "Local", @"BelraVio", "aplus.config");
            }
        }

        private static void Init()
        {
            var path = Path.GetDirectoryName(ConfigFile);
            var exists = Directory.Exists(path);

            if (exists == false)
                Directory.CreateDirectory(path);
        }

        public static AppConfigDto ReadConfiguration()
        {
            // The bool result is not checked, so if the call fails, type keeps its previous value.
            GetProfileType(ref type);

            if (File.Exists(ConfigFile) == false)
            {
                Init();
                SaveConfiguration(new AppConfigDto
                {LimitNumberOfDays = "60 Days",SyncFrequency = "15 Minutes",ConnectedToApptPlus = false,Update = false,UpdateFileName = "",UpdateLocal = false,UpdateUrl = "",IsFirstSync = true });
                // Reading the file again returns the defaults as they were stored, and the
                // recursion stops because the file now exists.
                return ReadConfiguration();
            }
            
            var data = File.ReadAllText(ConfigFile);
            var response = JsonConvert.DeserializeObject<AppConfigDto>(data);

            return response;
        }

        public static void SaveConfiguration(AppConfigDto config)
        {
            var data = JsonConvert.SerializeObject(config);
            // Replaces the whole file. The folder is not created here, so it must already exist.
            File.WriteAllText(ConfigFile, data);
        }
    }
}
