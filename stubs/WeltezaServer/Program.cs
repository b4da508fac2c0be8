// Stand-in of the partner's (Welteza's) HTTP server: its start as a program of its own.
using System;
using System.IO;
using System.Threading;

namespace WeltezaServer
{
    /// <summary>
    /// WeltezaServer.exe [--config serverConfig.xml] [--store DIR] [--missions missions.json]: serves until killed.
    /// The config is the game's (data/Resources/serverConfig.xml), so the server listens where the game sends.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string config = Path.Combine(baseDir, "../../../../../data/Resources/serverConfig.xml");
            string store = "weltezaserver-store";
            string missions = Path.Combine(baseDir, "missions.json");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--config") config = args[i + 1];
                else if (args[i] == "--store") store = args[i + 1];
                else if (args[i] == "--missions") missions = args[i + 1];
            }
            PartnerServer server = new PartnerServer(config, store, missions);
            server.Start();
            Console.WriteLine("Partner server stand-in at " + server.Endpoint + ", store " + Path.GetFullPath(store));
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
