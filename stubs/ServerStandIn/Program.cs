// Starts the stand-in for the maker's web server (StandInServer.cs) from the command line.
using System;
using System.Threading;

namespace ServerStandIn
{
    static class Program
    {
        const string Usage = "ServerStandIn [--url http://localhost] [--installer FILE [--version 2.0.4.0]] [--log reports.log]";

        static int Main(string[] args)
        {
            string url = "http://localhost", installer = null, version = null, log = "reports.log";
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--url": url = value; break;
                    case "--installer": installer = value; break;
                    case "--version": version = value; break;
                    case "--log": log = value; break;
                    default: Console.Error.WriteLine(Usage); return 2;
                }
                if (value == null)
                {
                    Console.Error.WriteLine(Usage);
                    return 2;
                }
                i++;
            }

            using (StandInServer server = new StandInServer(url, installer, version) { LogFile = log })
            {
                server.Start();
                Console.WriteLine("Listening at {0}; version file {1}; reports logged to {2}. Ctrl+C stops.", url, installer == null ? "none" : server.VersionFilePath, log);
                ManualResetEvent stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
            return 0;
        }
    }
}
