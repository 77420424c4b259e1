/*
 * Tests that analytics events, notification schedules and ad requests follow what the player does.
 * Log swaps Console.Out for a StringWriter so a test can search the printed lines. StartWith
 * resets the engine host into a fresh data folder and saves a remote property in PlayerPrefs
 * before the game starts. Scheduled reads a delay back from the recorded Android Java calls. Each
 * test drives the game with GameRun.Run commands and then checks the captured log, the coin count
 * or the screen text.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AdsTests
{
    // Runs `run` with standard output (the analytics, ads and Android lines) captured.
    public static string Log(Action run)
    {
        TextWriter old = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // The finally restores the old writer even when run throws; without it, every later test
        // would write into this dead StringWriter.
        try { run(); }
        finally { Console.SetOut(old); }
        return log.ToString();
    }

    // A start in a new data folder whose remote properties (as BxServerStandalone stores them) are set.
    internal static string StartWith(string property, string value)
    {
        string data = GameRun.NewDataFolder();
        EngineHost.Reset();
        EngineHost.DataPath = data;
        // The value is saved before GameRun.Start, so it is already in PlayerPrefs when the game
        // starts and reads its properties.
        PlayerPrefs.SetString("rmcfg_setprop_" + property, value);
        PlayerPrefs.Save();
        GameRun.Start(data);
        return data;
    }

    /// <summary>
    /// Takes the last updateNotification call whose first argument is the notification's name and
    /// returns its sixth argument as the delay in milliseconds; Last throws if that notification
    /// was never scheduled.
    /// </summary>
    static long Scheduled(string notification) => Convert.ToInt64(AndroidJavaObject.Calls
        .Last(c => c.method == "updateNotification" && (string)c.args[0] == notification).args[5]);

    [Fact]
    public void AdsAnalyticsNotificationsAndCrossPromotionFollowThePlayer()
    {
        string data = null;
        // A value of 50 for the no-spender ad intermittence is expected to come out as an
        // interstitial frequency of 0.5.
        string log = Log(() => data = StartWith("AdsIntermittenceNoSpenders", "50"));
        Assert.Contains("[Analytics] event load_finished", log);
        Assert.Contains("NotificationsServiceWrapper.updateNotification(DailyNotification", log);
        Assert.Contains("[Ads] interstitial frequency 0.5", log);
        // The second start reuses the same data folder, so it is no longer a first session and
        // load_finished must not be logged again.
        Assert.DoesNotContain("load_finished", Log(() => GameRun.Start(data)));   // first session only

        // The menu's rewarded video gives its coins; the cross-promotion bubble counts the click.
        int silver = GameRun.Silver;
        GameRun.Run("tap _buttonSilver");
        GameRun.Run("frames 5");
        Assert.Equal(silver + 2000, GameRun.Silver);
        int clicks = CrossPromotionManager.GetInstance().BubbleClicks;
        GameRun.Run("tap _button");
        Assert.Equal(clicks + 1, CrossPromotionManager.GetInstance().BubbleClicks);

        // A mission, paused between drives: each game left asks for an interstitial; then won.
        log = Log(() =>
        {
            // Gets into the arrive mission and does one pause and resume before the marker, so
            // that round is not counted below.
            foreach (string c in new[] { "tap _btnSelectMissions", "frames 200", "tap _btnArrive", "frames 30", "tap _btnPlay", "frames 400",
                "tap _missionType", "frames 200", "tap _btnPause", "frames 20", "tap _btnResume", "frames 20" })
                GameRun.Run(c);
            // Marker line: only the log after it is searched, so the two pause rounds that follow
            // are counted alone.
            Console.WriteLine("-- playing");
            for (int i = 0; i < 2; i++)
                foreach (string c in new[] { "tap _btnPause", "frames 20", "tap _btnResume", "frames 20" })
                    GameRun.Run(c);
            GameRun.Run("trigger carGolf(Clone) Goal");
            GameRun.Run("frames 300");
        });
        Assert.Contains("[Analytics] event missions initialized=arrive - 001", log);
        Assert.Contains("[Analytics] event missions completed=arrive - 001", log);
        string played = log.Substring(log.IndexOf("-- playing"));
        // Two pause and resume rounds must give exactly two ad lines, each either a shown
        // interstitial or an exit with none.
        Assert.Equal(2, Regex.Matches(played, @"\[Ads\] (interstitial shown|exit game, no interstitial)").Count);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void NotificationDelays()
    {
        DateTime before = DateTime.Now;
        StartWith("notification_inactivity_notification_days", "5");
        DateTime after = DateTime.Now;
        // Five days in milliseconds: 5 × 24 × 3600 × 1000 = 432,000,000.
        Assert.Equal(5L * 24 * 3600 * 1000, Scheduled("DailyNotification"));

        // The weekend offer's reminder: Saturday 12:00 (whole hours), set on every other day.
        Func<DateTime, long> untilSaturdayNoon = d => ((6 - (int)d.DayOfWeek) * 24 - (d.Hour - 12)) * 3600L * 1000;
        // Times are taken before and after the start because the clock can cross an hour or a day
        // while the game starts, so either value is accepted.
        if (before.DayOfWeek == DayOfWeek.Saturday && after.DayOfWeek == DayOfWeek.Saturday)
            Assert.DoesNotContain(AndroidJavaObject.Calls, c => c.args.Length > 0 && "WeekendofferNotification".Equals(c.args[0]));
        else
            Assert.Contains(Scheduled("WeekendofferNotification"), new[] { untilSaturdayNoon(before), untilSaturdayNoon(after) });
    }

    [Fact]
    public void FiveMinutesOfFreeRideCountDownToARewardedVideo()
    {
        FreeRideTests.FreeRide();
        // At 60 frames a second, 17,800 frames are about 296.7 s, just short of five minutes; the
        // 200 frames below take the count to 18,000, which is 300 s.
        GameRun.Run("frames 17800");
        Assert.Contains("GuiShowAds/_container/_textAdvertisment = An ad will show in", GameRun.Screen());
        Assert.Contains("[Ads] rewarded ad shown (GuiShowAds)", Log(() => GameRun.Run("frames 200")));
    }
}
