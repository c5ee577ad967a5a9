// Stands in for the booking service: runs the stand-in server until Ctrl+C.
// Usage: mono BookingService.exe [port (8085)] [seed file (seed.json beside the program)]
using System;
using System.IO;
using System.Threading;

namespace BookingService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 8085;
            var seed = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json");
            var server = new Server(seed);
            server.Start(port);
            Console.WriteLine("Booking service stand-in on http://127.0.0.1:" + port + "/");
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            server.Stop();
        }
    }
}
