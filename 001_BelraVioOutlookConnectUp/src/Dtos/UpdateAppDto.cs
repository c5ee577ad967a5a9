/*
 * Holds update information: minimum and current version strings, a path to the current version, a
 * message for the user, and two flags.
 */
namespace BelraVio.OutlookConnectUp.Dtos
{
    public class UpdateAppDto
    {
        public string minimumVersion { get; set; }
        public string currentVersion { get; set; }
        public string pathToCurrentVersion { get; set; }
        public string userMessage { get; set; }
        public bool enable { get; set; }
        public bool Update { get; set; }
    }
}
