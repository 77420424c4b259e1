/*
 * Garage and store tests. The first follows a player who buys a car, is stopped when short of
 * coins, and fits paint and a spoiler. Restarts with the same data folder check what was kept. The
 * second calls MyStore directly on a reset engine to check that each price is taken once, that the
 * coins never go below zero and that an owned car is not sold again.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GarageTests
{

    [Fact]
    public void BuysTheNextCarIsStoppedWhenShortAndFitsParts()
    {
        // A first run: the player takes the guide's coins, then skips it from its own button.
        string data = GameRun.Start(null, 430);
        GameRun.Run("tap _btnSkip");
        Assert.DoesNotContain("GuiTutorial", GameRun.Screen());
        int coins = GameRun.Silver;

        // The last car (paging back from the first) costs more than the coins.
        GameRun.Run("tap _btnPrevCar");
        GameRun.Run("tap _btnBuyCar");
        Assert.Contains("GuiInsufficientCoins", GameRun.Screen());
        Assert.Equal(coins, GameRun.Silver);
        Assert.False(MyStore.Instance.FindCar(eCar.carPorsche918).IsBought());
        GameRun.Run("tap _btnBack");
        Assert.DoesNotContain("GuiInsufficientCoins", GameRun.Screen());

        GameRun.Run("tap _btnNextCar");
        GameRun.Run("tap _btnNextCar");
        // Two steps forward from the first car reach the one priced 5,000, which the next start
        // shows to be the Fiat 500.
        Assert.Contains("_buttonPrice/_price = 5,000", GameRun.Screen());
        GameRun.Run("tap _btnBuyCar");
        Assert.Contains("GuiBuyConfirm/_price/_price = 5,000", GameRun.Screen());
        GameRun.Run("tap _btnYes");
        Assert.Equal(coins - 5000, GameRun.Silver);

        // Next start: the bought car is owned and selected; the garage fits it a paint.
        GameRun.Start(data);
        Assert.Equal(eCar.carFiat500, Object.FindObjectOfType<CarController>().CarType);
        Assert.True(MyStore.Instance.FindCar(eCar.carFiat500).IsBought());
        GameRun.Run("tap _btnGarage");
        GameRun.Run("frames 120");
        // Item 2 is the second listed, paint index 1, and costs 1,000, bringing the total spent to
        // 6,000.
        GameRun.Run("tap _item(Clone) 2");
        GameRun.Run("tap _btnBuy");
        Assert.Equal(coins - 6000, GameRun.Silver);
        Assert.Equal(1, Configuration.Instance.Car.getPaint(eCar.carFiat500));
        Assert.Equal(Color.red, Object.FindObjectOfType<CarAccesories>().PaintMaterial.color);

        // A spoiler too; the last exhaust costs more than the coins left.
        GameRun.Run("tap _btnSpoiler");
        // The second spoiler costs 2,000, bringing the total spent to 8,000.
        GameRun.Run("tap _item(Clone) 2");
        GameRun.Run("tap _btnBuy");
        Assert.Equal(coins - 8000, GameRun.Silver);
        GameRun.Run("tap _btnExhaust");
        // Item 8 is exhaust index 7, which is checked below as not bought.
        GameRun.Run("tap _item(Clone) 8");
        GameRun.Run("tap _btnBuy");
        Assert.Contains("GuiInsufficientCoins", GameRun.Screen());
        Assert.Equal(coins - 8000, GameRun.Silver);

        // A third start checks that the coins, paint and spoiler were all saved and that the
        // spoiler model is drawn.
        GameRun.Start(data);
        Assert.Equal(coins - 8000, GameRun.Silver);
        Assert.Equal(1, Configuration.Instance.Car.getPaint(eCar.carFiat500));
        Assert.Equal(1, Configuration.Instance.Car.getSpoiler(eCar.carFiat500));
        Assert.Contains("carFiat500(Clone)/Spoiler1 @", GameRun.Screen());
        Assert.False(MyStore.Instance.FindAccesory(eCar.carFiat500, eAccesory.exhaust, 7).IsBought());
        Assert.True(MyStore.Instance.FindAccesory(eCar.carFiat500, eAccesory.paint, 1).IsBought());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void StoreTakesThePriceOnceNeverBelowZeroAndSellsAnOwnedCarOnce()
    {
        // The engine is reset into an empty data folder, and the store is used on its own with no
        // game started.
        EngineHost.Reset();
        EngineHost.DataPath = GameRun.NewDataFolder();
        MyStore store = MyStore.Instance;
        store.GiveCoins(10000, eCurrency.coin1);
        List<bool> answers = new List<bool>();

        // 10,000 − 4,000 leaves 6,000. Buying the Civic again is refused because it is owned, and
        // the Tesla at 7,000 is refused because only 6,000 remain, so the answers come out true,
        // false, false.
        store.BuyCar(eCar.carCivic, 4000, eCurrency.coin1, (t, bought) => answers.Add(bought));
        Assert.Equal(6000, GameRun.Silver);
        store.BuyCar(eCar.carCivic, 4000, eCurrency.coin1, (t, bought) => answers.Add(bought));
        Assert.Equal(6000, GameRun.Silver);
        store.BuyCar(eCar.carTesla, 7000, eCurrency.coin1, (t, bought) => answers.Add(bought));
        Assert.Equal(6000, GameRun.Silver);
        Assert.Equal(new[] { true, false, false }, answers);
        Assert.False(store.FindCar(eCar.carTesla).IsBought());

        // A 6,000 accessory takes the coins to exactly 0, and a null callback is accepted.
        store.BuyAccesory(eCar.carCivic, eAccesory.paint, 2, new StorePrice(eCurrency.coin1, 6000), null);
        Assert.Equal(0, GameRun.Silver);
        // Taking 500 from 0 leaves 0 rather than −500.
        store.GiveCoins(-500, eCurrency.coin1);
        Assert.Equal(0, GameRun.Silver);

        // What was bought is kept for the next start.
        EngineHost.Reset();
        Assert.True(MyStore.Instance.FindCar(eCar.carCivic).IsBought());
        Assert.True(MyStore.Instance.FindAccesory(eCar.carCivic, eAccesory.paint, 2).IsBought());
    }
}
