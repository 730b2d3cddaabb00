// Stand-in for the online ABN register (the ABR's ABN look-up), which can't be reached here: a small local HTTP server that answers look-ups from a register CSV file.
using System;
using System.Threading;

namespace AbnRegister
{
    public static class Program
    {
        /// <summary>
        /// AbnRegister.exe [register.csv] [http://127.0.0.1:8731/abn/]: serves until it is stopped (Ctrl+C).
        /// </summary>
        public static void Main(string[] args)
        {
            var csv = args.Length > 0 ? args[0] : "register.csv";
            var prefix = args.Length > 1 ? args[1] : "http://127.0.0.1:8731/abn/";
            using (var server = new RegisterServer(csv, prefix))
            {
                server.Start();
                Console.WriteLine($"ABN register from {csv} at {prefix}");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
