using System;
using System.IO;

namespace BelraVio.Tests
{
    /// <summary>
    /// Points the application-data folder at a fresh temporary profile, so that the code's
    /// "Local\BelraVio" files land there; disposing it points it back.
    /// </summary>
    public sealed class Profile : IDisposable
    {
        private readonly string _previous = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public string Folder { get; }

        public Profile()
        {
            var root = Path.Combine(Path.GetTempPath(), "belravio-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, ".config"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, ".config"));
            Folder = Path.Combine(root, "Local", "BelraVio");
            Directory.CreateDirectory(Folder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _previous);
        }
    }
}
