using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the host's scene table, as the start command does, in a data folder of the test's own.
public static class GameRun
{
    // Nothing listens here: the properties server is down and the game runs on its defaults.
    public const string NoServer = "http://127.0.0.1:9/";

    public static string NewDataFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // A new start of the game (a restart when the folder is an old one), run until the garage shows.
    public static string Start(string dataDir = null, int frames = 300)
    {
        dataDir = dataDir ?? NewDataFolder();
        EngineHost.Reset();
        Host.Boot.Start(dataDir, NoServer);
        Run("frames " + frames);
        return dataDir;
    }

    public static string Run(string command)
    {
        string output = Host.Boot.Run(command);
        Assert.DoesNotContain("error:", output);
        return output;
    }

    public static string Screen() => Run("screen");

    public static int Silver => MyStore.Instance.FindCurrency(eCurrency.coin1).stock;
    public static int Gold => MyStore.Instance.FindCurrency(eCurrency.coin2).stock;
}
