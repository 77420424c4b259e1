/*
 * These tests drive the game through GameRun's text commands and check that rewards land: the
 * drift achievement, quest payouts, the safe box timer and secret gifts. Each test starts a game,
 * usually through FreeRide. It then steps frames and checks the GameRun.Screen text, the Silver
 * and Gold balances and the managers found in the scene. GameRun.Start returns the saved data, and
 * passing that string back in restarts on the same data, which is how the tests check that rewards
 * persist.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RewardsTests
{

    // A new install past the tutorial, signed in, driving in free ride.
    static string FreeRide(string data = null)
    {
        data = GameRun.Start(data);
        // The skip button is tapped only when it is present, so FreeRide also works when it
        // restarts on saved data where the tutorial no longer appears.
        if (EngineHost.FindActive("_btnSkip") != null) GameRun.Run("tap _btnSkip");
        foreach (string cmd in new[] { "frames 60", "tap _btnLoguin", "frames 30", "tap _btnSelectMissions", "frames 200", "tap _btnFreeRide", "frames 30", "tap _btnPlay", "frames 300" })
            GameRun.Run(cmd);
        // This fails at once if the menu path did not leave a car in play, so later checks do not
        // report a misleading cause.
        Assert.NotNull(Game.Instance.CarController);
        return data;
    }

    [Fact]
    public void ALongDriftUnlocksTheDriftAchievementShownInTheList()
    {
        FreeRide();
        GameRun.Run("hold _btnAccelerate");   // one thumb on the throttle, the other steering
        GameRun.Run("hold _btnLeft");
        // Both buttons stay held for 3700 frames, which keeps the car drifting long enough to earn
        // the achievement before the release.
        GameRun.Run("frames 3700");
        GameRun.Run("release");
        foreach (string cmd in new[] { "frames 320", "tap _btnPause", "frames 30", "tap _btnMenu", "frames 300", "tap _btnAchievements", "frames 30" })
            GameRun.Run(cmd);
        string screen = GameRun.Screen();
        Assert.Contains("ButtonAchievement(Clone)/_name = Drift king", screen);
        Assert.Contains("ButtonAchievement(Clone)/_points = DONE!", screen);
    }

    [Fact]
    public void AQuestAdvancesWithItsEventsAndPaysOnceWhenComplete()
    {
        FreeRide();
        Quest quest = BxQuestManager.Instance.getQuest("Carmageddon");
        int coins = GameRun.Silver;
        // Nineteen collisions fall short of completion: the first event counts 19, the quest stays
        // active and no silver is paid.
        for (int i = 0; i < 19; i++) GameRun.Run("collide carGolf(Clone) People");
        GameRun.Run("frames 310");
        Assert.Equal(19, quest.Events[0].getActualPoints());
        Assert.Equal(Quest.QuestState.Actived, quest.State);
        Assert.Equal(coins, GameRun.Silver);

        // Three more collisions (22 in all) complete the quest and pay exactly 5000 silver. The
        // extra collision after that must not pay again.
        for (int i = 0; i < 3; i++) GameRun.Run("collide carGolf(Clone) People");
        GameRun.Run("frames 310");
        Assert.Equal(Quest.QuestState.Completed, quest.State);
        Assert.Equal(coins + 5000, GameRun.Silver);
        GameRun.Run("collide carGolf(Clone) People");
        GameRun.Run("frames 310");
        Assert.Equal(coins + 5000, GameRun.Silver);
    }

    [Fact]
    public void TheSafeBoxOpensWhenItsTimeHasComeThenWaits()
    {
        string data = GameRun.Start();
        GameRun.Run("tap _btnSkip");
        GameRun.Run("frames 60");
        // On a fresh install the box shows a 23:59 timer, and tapping it opens no reward and
        // leaves the balance unchanged.
        Assert.Contains("BtnSafeBox/_timer = 23:59", GameRun.Screen());
        int coins = GameRun.Silver;
        GameRun.Run("tap BtnSafeBox");
        Assert.Null(EngineHost.FindActive("GuiSafeboxReward"));
        Assert.Equal(coins, GameRun.Silver);

        // The stored activation time is backdated by 25 hours and the game restarts on the same
        // data. The box is then openable and shows no timer.
        PlayerPrefs.SetString("lastTimeSafeboxActive", DateTime.Now.AddHours(-25).ToString());
        PlayerPrefs.Save();
        GameRun.Start(data);
        Assert.DoesNotContain("BtnSafeBox/_timer", GameRun.Screen());
        coins = GameRun.Silver;
        int gold = GameRun.Gold;
        GameRun.Run("tap BtnSafeBox");
        GameRun.Run("frames 10");
        Assert.NotNull(EngineHost.FindActive("GuiSafeboxReward"));
        // The reward may be silver or gold, so a rise in either balance passes. Opening the box
        // restarts its 23:59 timer.
        Assert.True(GameRun.Silver > coins || GameRun.Gold > gold);
        Assert.Contains("BtnSafeBox/_timer = 23:59", GameRun.Screen());
    }

    [Fact]
    public void ASecretGiftIsPaidOnceAndStaysFound()
    {
        string data = FreeRide();
        SecretsGiftsManager gifts = UnityEngine.Object.FindObjectOfType<SecretsGiftsManager>();
        int active = gifts.getSecretGiftsActives().Count;
        // The test takes the first active gift, and the car triggering it must show the reward,
        // pay and drop it from the active list.
        string gift = gifts.getSecretGiftsActives()[0].name;
        int coins = GameRun.Silver, gold = GameRun.Gold;
        GameRun.Run("trigger " + gift + " carGolf(Clone)");
        Assert.NotNull(EngineHost.FindActive("GuiSecretObject"));
        Assert.True(GameRun.Silver > coins || GameRun.Gold > gold);
        Assert.Equal(active - 1, gifts.getSecretGiftsActives().Count);

        coins = GameRun.Silver;
        gold = GameRun.Gold;
        // Restarting on the saved data must keep the found gift hidden, pay nothing more and keep
        // the active count one lower.
        FreeRide(data);
        Assert.Null(EngineHost.FindActive(gift));
        Assert.Equal((coins, gold), (GameRun.Silver, GameRun.Gold));
        Assert.Equal(active - 1, UnityEngine.Object.FindObjectOfType<SecretsGiftsManager>().getSecretGiftsActives().Count);
    }

    [Fact]
    public void MoreGiftsAskedForThanTheCityHidesActivatesThemAll()
    {
        // When the requested count exceeds what exists, the count is capped, so every hidden gift
        // becomes active.
        AdsTests.StartWith("MaxSecretGiftsActives", "20");   // the city hides 11
        Assert.Equal(11, UnityEngine.Object.FindObjectOfType<SecretsGiftsManager>().getSecretGiftsActives().Count);
    }
}
