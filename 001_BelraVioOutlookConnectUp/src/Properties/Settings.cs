using System.Configuration;

namespace BelraVio.OutlookConnectUp.Properties
{
    /// <summary>
    /// User settings of the add-in, shared through Default.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings DefaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return DefaultInstance; }
        }
    }
}
