// The start of the game: does Unity's part. Reads the settings (data folder, remote-config URL),
// boots the first scene and runs the typed commands read from standard input, one per line.
using System;
using System.IO;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = Environment.GetEnvironmentVariable("GAME_DATA");
            string url = Environment.GetEnvironmentVariable("GAME_CONFIG_URL");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data") data = args[i + 1];
                else if (args[i] == "--config-url") url = args[i + 1];
                else { Console.WriteLine("usage: Host [--data DIR] [--config-url URL]"); return 2; }
            }
            if (string.IsNullOrEmpty(data)) data = Path.Combine(Directory.GetCurrentDirectory(), "gamedata");
            if (string.IsNullOrEmpty(url)) url = Boot.DefaultConfigUrl;

            Boot.Start(data, url);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                string output = Boot.Run(line);
                if (output.Length > 0) Console.WriteLine(output);
            }
            return 0;
        }
    }
}
