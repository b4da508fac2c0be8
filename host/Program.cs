using System;
using System.Globalization;

namespace Host
{
    /// <summary>
    /// Host.exe [--data DIR] [--backend DIR] [--seed N]: starts the game and runs the commands read from standard
    /// input, one a line, until quit or the end of input. Each command is echoed ("> command") before what it prints;
    /// the game's log goes to standard error.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dataDir = "saves/";
            string backendDir = "backend/";
            int seed = 0;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                {
                    dataDir = args[++i];
                }
                else if (args[i] == "--backend" && i + 1 < args.Length)
                {
                    backendDir = args[++i];
                }
                else if (args[i] == "--seed" && i + 1 < args.Length)
                {
                    seed = int.Parse(args[++i], CultureInfo.InvariantCulture);
                }
                else
                {
                    Console.Error.WriteLine("usage: Host.exe [--data DIR] [--backend DIR] [--seed N] < commands");
                    return 2;
                }
            }

            HostSession session = new HostSession();
            session.Start(dataDir, seed, backendDir);
            string line;
            while (!session.HasQuit && (line = Console.In.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                Console.Out.WriteLine("> " + line.Trim());
                string output;
                try
                {
                    output = session.Run(line);
                }
                catch (Exception e)
                {
                    output = "error: " + e.Message + "\n";
                }
                Console.Out.Write(output);
                Console.Out.Flush();
            }
            return 0;
        }
    }
}
