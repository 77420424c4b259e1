/*
 * Covers the store and its offers, each test starting the game anew through GameRun. OpenStore
 * skips the tutorial on a first start and opens the store, where the starter pack pops up. A buy
 * only pays after StandInBilling.SetPaid names the product, and that holds for one buy; an unpaid
 * buy gets the buy_not_ok confirm. Offer times are PlayerPrefs strings read through
 * Configuration's DateTimeParse, and the tests move them by writing DateTimeUnParse results back.
 * The weekend tests check nothing beyond the empty offer on weekdays.
 */
using System;
using System.Collections.Generic;
using Firebase.RemoteConfig;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{

    // A first start, past the tutorial (skipped), into the store; the starter pack pops up over it.
    static string OpenStore()
    {
        GameRun.Start();
        GameRun.Run("tap _btnSkip");
        GameRun.Run("frames 120");
        GameRun.Run("tap _btnStore");
        GameRun.Run("frames 300");
        return GameRun.Screen();
    }

    /// <summary>
    /// Reads a time the game keeps in PlayerPrefs, through the game's own parser so the format
    /// matches what it writes.
    /// </summary>
    static DateTime Pref(string key) => Configuration.Instance.DateTimeParse(PlayerPrefs.GetString(key, ""));

    /// <summary>
    /// The range runs from 0.02 h (72 s) short of the hours up to the hours, since the date was set
    /// a moment before the check. Example: a 24 h window opened 30 s earlier is about 23.992 h
    /// ahead, inside 23.98 to 24.
    /// </summary>
    static void AssertHoursAhead(double hours, DateTime date) =>
        Assert.InRange((date - DateTime.Now).TotalHours, hours - 0.02, hours);

    [Fact]
    public void StoreListsPacksRefusesUnpaidBuyAndRewardsVideo()
    {
        string screen = OpenStore();
        Assert.Contains("_scroll_plata/SilverPack1/Coins = 20,000", screen);
        Assert.Contains("_scroll_plata/PackrewardedSilver/Coins = 2,000", screen);
        Assert.Contains("_scroll/StarterPack/Coins = 23:59:", screen);
        Assert.Contains("GuiStarterPack/_textSilverCoins = + 30000", screen);
        GameRun.Run("tap _btnClose");
        GameRun.Run("frames 5");
        Assert.DoesNotContain("GuiStarterPack", GameRun.Screen());

        int silver = GameRun.Silver;
        // Nothing was marked paid, so this buy fails with buy_not_ok and the silver stays as it
        // was.
        GameRun.Run("tap BuySilverPack1");
        GameRun.Run("frames 5");
        Assert.Contains("GuiConfirm/_text = " + Configuration.Instance.GetLanguageValue("buy_not_ok"), GameRun.Screen());
        Assert.Equal(silver, GameRun.Silver);

        GameRun.Run("tap _btnOk");
        // The rewarded video pack needs no payment; its 2,000 silver arrive within five frames.
        GameRun.Run("tap BuyPackrewardedSilver");
        GameRun.Run("frames 5");
        Assert.Equal(silver + 2000, GameRun.Silver);
        Assert.Contains("VideoOkPlata/txtCantCoinsPlata = 2,000", GameRun.Screen());

        GameRun.Run("tap btnClosePlata");
        GameRun.Run("tap _btnExit");
        GameRun.Run("frames 100");
        Assert.Contains("GuiCarSelection", GameRun.Screen());
        Assert.DoesNotContain("GuiStoreIAP", GameRun.Screen());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void IapOfferPushOpensFromTheGarageAndCloses()
    {
        GameRun.Start();
        GameRun.Run("tap _btnSkip");
        // Set before the garage returns so the push sees four finished missions when it checks.
        PlayerPrefs.SetInt("IapPushMissionFinished", 4);   // four missions finished since the last push
        // Pushes wait for the second return to the garage in a session.
        for (int i = 0; i < 2; i++)
            foreach (string cmd in new[] { "frames 60", "tap _btnSelectMissions", "frames 200", "tap _btnFreeRide", "frames 30", "tap _btnPlay", "frames 300", "tap _btnPause", "frames 30", "tap _btnMenu", "frames 400" })
                GameRun.Run(cmd);
        Assert.NotNull(EngineHost.FindActive("GuiPushBundle"));
        GameRun.Run("key Escape");
        Assert.Null(EngineHost.FindActive("GuiPushBundle"));
        Assert.NotNull(EngineHost.FindActive("GuiCarSelection"));
    }

    [Fact]
    public void PaidPurchaseGivesThePackOnce()
    {
        OpenStore();
        int silver = GameRun.Silver, gold = GameRun.Gold;
        StandInBilling.SetPaid("StarterPack");
        GameRun.Run("tap _btnBuy");
        GameRun.Run("frames 5");
        Assert.True(MyStore.Instance.FindCar(eCar.carSubaru).IsBought());
        Assert.True(MyStore.Instance.FindProduct("StarterPack").IsBought());
        // One starter pack purchase brings the car, 30000 silver and 10 gold together.
        Assert.Equal((silver + 30000, gold + 10), (GameRun.Silver, GameRun.Gold));
        Assert.DoesNotContain("_scroll/StarterPack/", GameRun.Screen());   // the store, reopened, no longer offers it

        StandInBilling.SetPaid("SilverPack1");
        GameRun.Run("tap BuySilverPack1");
        GameRun.Run("frames 5");
        // 50000 is the starter pack's 30000 plus SilverPack1's 20,000 as listed in the store.
        Assert.Equal(silver + 50000, GameRun.Silver);
        Assert.Contains("GuiConfirm/_text = " + Configuration.Instance.GetLanguageValue("buy_ok"), GameRun.Screen());
        GameRun.Run("tap _btnOk");
        GameRun.Run("tap BuySilverPack1");   // paid once only: now unpaid again
        GameRun.Run("frames 5");
        // The unpaid second buy changes neither currency: gold stays at the starter pack's extra
        // 10.
        Assert.Equal((silver + 50000, gold + 10), (GameRun.Silver, GameRun.Gold));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void StarterPackOfferTiming()
    {
        GameRun.Start();
        StarterPackShow show = new StarterPackShow();
        // The first start opens a 24 h window, with the next push 48 h away; only once.
        DateTime finish = show.getFinishTime();
        AssertHoursAhead(24, finish);
        AssertHoursAhead(48, Pref("NextTimePush"));
        show.SetFinishTime();
        Assert.Equal(finish, show.getFinishTime());

        // The push flag counts only while the window is open.
        show.setIsPush(true);
        Assert.True(show.getInPush());
        // An hour back, the window is closed, so the push flag set just before no longer counts.
        PlayerPrefs.SetString("FinishStarterPackTime", Configuration.Instance.DateTimeUnParse(DateTime.Now.AddHours(-1)));
        Assert.False(show.getInPush());

        // A push time not yet come leaves the window closed; a passed one reopens it for 24 h.
        show.getNextTimePush();
        Assert.True(show.getFinishTime() < DateTime.Now);
        // With the push time moved back, as the next assertion expects, the read reopens a window
        // of 24 h.
        show.setNextTimePush(-1);
        show.getNextTimePush();
        AssertHoursAhead(24, show.getFinishTime());

        // The pack pushed switches to the other once it is bought.
        PlayerPrefs.SetInt("ActualStarterPackPushed", (int)eStorePack.StarterPack);
        StandInBilling.SetPaid("StarterPack");
        MyStore.Instance.BuyIAPProduct("StarterPack", paid => { }, true);
        GameRun.Run("frames 2");
        eStorePack pushed = eStorePack.StarterPack;
        show.getStarterPackTypePush(p => pushed = p);
        Assert.Equal(eStorePack.StarterPack2, pushed);
    }

    [Fact]
    public void WeekendPackOnlyOnWeekendsAndRotatesToPacksNotBought()
    {
        GameRun.Start();
        var manager = Newtonsoft.Json.Linq.WeekendPackManager.Instance;
        // Without a rotation time the manager starts as on a first weekend.
        PlayerPrefs.DeleteKey("NextWeekendOfferRotate");
        DayOfWeek day = DateTime.Now.DayOfWeek;
        WeekendPack pack = manager.getCurrentPack();
        // On weekdays no pack is given and no rotation time is written.
        if (day != DayOfWeek.Saturday && day != DayOfWeek.Sunday)
        {
            Assert.True(pack.IsNull);
            Assert.Equal("", PlayerPrefs.GetString("NextWeekendOfferRotate", ""));
            return;
        }
        // The first weekend shows pack one until the rotation: 48 h from a Saturday, 24 h from a Sunday.
        Assert.False(pack.IsNull);
        Assert.Equal(new[] { eCar.carBmw320 }, pack.CarList);
        Assert.Equal((50000, 20, 1), (pack.SilverCoins, pack.GoldCoins, pack.PackPrice));
        AssertHoursAhead(day == DayOfWeek.Saturday ? 48 : 24, Pref("NextWeekendOfferRotate"));
        Assert.Same(pack, manager.getCurrentPack());

        // Past the rotation: the next pack not bought (two is, so three), and the offer's flags cleared.
        PlayerPrefs.SetInt("BuyPackTwo", 1);
        PlayerPrefs.SetInt("BuyActualWeekendOffer", 1);
        // A rotation time one minute past makes the next getCurrentPack rotate.
        PlayerPrefs.SetString("NextWeekendOfferRotate", Configuration.Instance.DateTimeUnParse(DateTime.Now.AddMinutes(-1)));
        pack = manager.getCurrentPack();
        Assert.Equal(new[] { eCar.carScud, eCar.carRatRoad }, pack.CarList);
        Assert.Equal((3, 0), (PlayerPrefs.GetInt("WeekendOfferType", 0), PlayerPrefs.GetInt("BuyActualWeekendOffer", 1)));
    }

    // The weekend offer bought in the store: the garage's push does not show it, nor records it as offered.
    [Fact]
    public void WeekendOfferBoughtInTheStoreIsNotOfferedInTheGarage()
    {
        DayOfWeek day = DateTime.Now.DayOfWeek;
        // The offer exists only on weekends, so other days end the test here.
        if (day != DayOfWeek.Saturday && day != DayOfWeek.Sunday) return;
        OpenStore();
        GameRun.Run("tap _btnClose");
        StandInBilling.SetPaid("WeekendOfferOne");
        GameRun.Run("tap BuyWeekendOfferOne");
        GameRun.Run("frames 5");
        Assert.Equal(1, PlayerPrefs.GetInt("BuyActualWeekendOffer", 0));
        GameRun.Run("tap _btnExit");
        GameRun.Run("frames 100");
        // One trip into free ride and back to the garage, where the weekend push would otherwise
        // show.
        foreach (string cmd in new[] { "tap _btnSelectMissions", "frames 200", "tap _btnFreeRide", "frames 30", "tap _btnPlay", "frames 300", "tap _btnPause", "frames 30", "tap _btnMenu", "frames 400" })
            GameRun.Run(cmd);
        Assert.Null(EngineHost.FindActive("GuiWeekendOffer"));
        // Zero shows the bought offer was not recorded as offered either.
        Assert.Equal(0, PlayerPrefs.GetInt("OfferActualWeekendOffer", 0));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void AWeekendCustomPackWithNoUpgradesIsOffered()
    {
        // The data folder is kept so the restart below loads the same saved game with the new
        // remote settings.
        string data = GameRun.Start();
        // The current value is saved and put back in the finally block, so later tests see the
        // usual weekend offers.
        string offers = FirebaseRemoteConfig.GetValue("WeekendOffers").StringValue;
        // A custom pack with one car and an empty Upgrades field; the assertions expect it as
        // carBmw320 with no upgrades.
        FirebaseRemoteConfig.SetDefaults(new Dictionary<string, object> { ["WeekendOffers"] = "{\"Weekend_offer_order\":\"1;2;3;4\",\"Weekend_offer_custom\":true,"
            + "\"CustomPack\":{\"Product_id\":\"WeekendOfferOne\",\"content\":{\"SingleCar\":true,\"Cars\":\"15\",\"Upgrades\":\"\",\"Silver\":50000,\"Gold\":20}}}" });
        try
        {
            GameRun.Start(data);   // the remote settings as a fetch brings them, on a restart
            Assert.Empty(EngineHost.Errors);
            WeekendPack pack = Newtonsoft.Json.Linq.WeekendPackManager.Instance.getCurrentPack();
            if (pack.IsNull) return;   // not a weekend
            Assert.Equal(new[] { eCar.carBmw320 }, pack.CarList);
            Assert.Empty(pack.UpgradeList);
        }
        finally
        {
            FirebaseRemoteConfig.SetDefaults(new Dictionary<string, object> { ["WeekendOffers"] = offers });
        }
    }
}
