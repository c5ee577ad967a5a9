using System;
using System.IO;

namespace BelraVio.Tests
{
    /// <summary>
    /// Points the application-data folder at a fresh temporary profile, so that the code's
    /// "Local\BelraVio" files land there.
    /// </summary>
    public static class Profile
    {
        public static string Fresh()
        {
            var root = Path.Combine(Path.GetTempPath(), "belravio-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, ".config"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, ".config"));
            Directory.CreateDirectory(Path.Combine(root, "Local", "BelraVio"));
            return Path.Combine(root, "Local", "BelraVio");
        }
    }
}
