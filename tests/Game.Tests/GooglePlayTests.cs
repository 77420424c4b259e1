/*
 * Tests of Google Play services reached from the garage's social screen. Garage starts the game,
 * skips the tutorial if it is shown, and settles at the garage. SignIn taps the login button and
 * waits until the handler reports it is logged in. The tests then check scores, the leaderboard
 * text, rating and sharing, a repeated login, and restoring a copied cloud save on a fresh
 * install.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Google Play from the garage's social screen: sign-in, leaderboards, achievements, rating, sharing, cloud saves.
public class GooglePlayTests
{
    static GooglePlayServicesHandler Gps => GooglePlayServicesHandler.Instance;
    static bool Shown(string name) => EngineHost.FindActive(name) != null;

    static string Garage(string data = null, int frames = 300)
    {
        data = GameRun.Start(data, frames);
        // The tutorial is skipped only when it is on screen, so a data folder already past it also
        // works.
        if (GameRun.Screen().Contains("GuiTutorial/")) GameRun.Run("tap _btnSkip");
        GameRun.Run("frames 30");
        return data;
    }

    static void SignIn()
    {
        GameRun.Run("tap _btnLoguin");
        GameRun.Run("frames 120");
        // After 120 frames, or 2 s, the sign-in must have completed.
        Assert.True(Gps.Logued);
    }

    // A free ride driven for a while, left through the pause menu's Menu button.
    static void RideAndLeave()
    {
        foreach (string c in new[] { "tap _btnSelectMissions", "frames 200", "tap _btnFreeRide", "frames 30", "tap _btnPlay", "frames 400",
            "hold _btnAccelerate", "frames 300", "release", "tap _btnPause", "frames 30", "tap _btnMenu", "frames 400" })
            GameRun.Run(c);
    }

    [Fact]
    public void SignedInPlayerReportsScoresReadsTheLeaderboardsRatesAndShares()
    {
        Garage();
        // The user name is empty before sign-in and becomes "Player" after it.
        Assert.Equal(string.Empty, Gps.getUserName());
        SignIn();
        Assert.Equal("Player", Gps.getUserName());
        Assert.True(File.Exists(Application.dataPath + Common.cSaveFile));

        // The board has the ride's distance as soon as the ride is left.
        RideAndLeave();
        GameRun.Run("tap _btnLeaderBoard");
        GameRun.Run("frames 10");
        // A fresh Scores object reads the stored distance, which the ride must have made greater
        // than 0.
        Assert.True(new Scores().getDistance() > 0);
        Assert.Contains("GuiLeaderboards/_textDistance = 1. Player " + new Scores().getDistance() + "\\n", GameRun.Screen());
        GameRun.Run("tap _btnHome");

        GameRun.Run("tap _btnAchievements");
        GameRun.Run("frames 10");
        Assert.True(Shown("GuiAchievements"));
        GameRun.Run("tap _btnHome");

        GameRun.Run("tap _btnRate");
        GameRun.Run("tap _btnYes");
        Assert.True(Configuration.Instance.getRated());
        var buttons = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(EngineHost.AllObjects(), g => g.name == "_button" && g.activeInHierarchy));
        // "tap _button N" counts the active _button objects from 1, so the list index is raised by
        // one to hit the button on the thanks screen.
        GameRun.Run("tap _button " + (buttons.FindIndex(b => b.transform.parent.name == "GuiThanks") + 1));
        Assert.False(Shown("GuiThanks"));
        // The share is printed to the console, so the captured log must hold the "sharetext"
        // language value.
        Assert.Contains(Configuration.Instance.GetLanguageValue("sharetext", 20), AdsTests.Log(() => GameRun.Run("tap _btnShare")));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void LoginWhileSignedInSucceedsOnceWithoutWaitingForTheTimeout()
    {
        Garage();
        SignIn();
        // 900 frames, or 15 s, pass after sign-in so that the login below starts from a settled
        // signed-in state.
        GameRun.Run("frames 900");
        // Signed in already: no request goes out, and the caller hears success at once, and only once.
        var heard = new System.Collections.Generic.List<bool>();
        Gps.Login(ok => heard.Add(ok));
        Assert.Equal(new[] { true }, heard);
        GameRun.Run("frames 1000");
        // 1,000 more frames must not produce a second callback.
        Assert.Single(heard);
    }

    [Fact]
    public void ACloudSaveLoadedOnANewInstallRestoresStoreAndProgressKeepingTheDeviceSettings()
    {
        string first = Garage(frames: 900);
        SignIn();
        // The tutorial's reward leaves 22,000 coins, the amount the restored save must bring back.
        Assert.Equal(22000, GameRun.Silver);

        string second = GameRun.NewDataFolder();
        Directory.CreateDirectory(second + "/SavedGames");
        // Copying the first install's SavedGames folder into a new data folder makes it the cloud
        // save for a fresh install.
        foreach (string f in Directory.GetFiles(first + "/SavedGames")) File.Copy(f, second + "/SavedGames/" + Path.GetFileName(f));
        GameRun.Start(second);
        // Music is turned off before sign-in so that the test can check this device setting
        // survives loading the save.
        Configuration.Instance.setMusic(false);
        Assert.Equal(0, GameRun.Silver);
        Assert.NotEqual(eTutorialState.tutorialFinished, Configuration.Instance.GetTutorialState());
        SignIn();

        Assert.Equal(22000, GameRun.Silver);
        Assert.True(MyStore.Instance.FindCar(eCar.carGolf).IsBought());
        Assert.Equal(eTutorialState.tutorialFinished, Configuration.Instance.GetTutorialState());
        Assert.False(Configuration.Instance.getMusic());
        // Loading the cloud save records the GPSSavedGameLoaded flag as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("GPSSavedGameLoaded", 0));
    }
}
