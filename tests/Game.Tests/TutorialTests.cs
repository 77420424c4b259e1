using UnityEngine;
using Xunit;

public class TutorialTests
{

    // Waits for the step's button (it shows after the step's delay), taps it, and lets the next step come.
    static void Press(string button, int frames = 150)
    {
        GameRun.Run("frames 130");
        GameRun.Run("tap " + button);
        GameRun.Run("frames " + frames);
    }

    static void Shows(string text) => Assert.Contains("GuiTutorial/_text1 = " + text, GameRun.Screen());

    // The guide from the garage into the first mission: coins, the car, the mission selection, Play.
    static void ToTheFirstMission()
    {
        Shows("Welcome, driver!");
        Press("_btnState1");
        Shows("Now tap Buy");
        Press("_btnState2");
        Shows("Your car is ready.");
        Press("_btnState3", 300);
        Shows("Pick this mission");
        Press("_btnState4", 300);
        Assert.Contains("GuiTutorialMission/_missionNumber = MISSION 1", GameRun.Screen());
        GameRun.Run("tap GuiTutorialMission");
    }

    [Fact]
    public void FirstRunGuideGoesThroughGarageMissionAndUpgradeThenNeverReturns()
    {
        string data = GameRun.Start();
        ToTheFirstMission();
        GameRun.Run("frames 300");  // the traffic light, then the drive to the goal
        GameRun.Run("trigger carGolf(Clone) Goal");
        GameRun.Run("frames 300");
        Shows("Great driving!");
        Press("_btnState5", 400);
        Shows("Let's visit the garage");
        Press("_btnState7", 200);
        Shows("Buy this upgrade");
        Press("_btnState8", 200);
        Shows("Nice! Now go back");
        Assert.True(MyStore.Instance.FindAccesory(eCar.carGolf, eAccesory.upgradeKit, 1).IsBought());
        Press("_btnState9", 300);
        Shows("You are ready to play.");
        Press("_btnState10", 10);
        Assert.DoesNotContain("GuiTutorial", GameRun.Screen());
        Assert.Equal(eTutorialState.tutorialFinished, Configuration.Instance.GetTutorialState());

        GameRun.Start(data);
        Assert.Contains("GuiCarSelection", GameRun.Screen());
        Assert.DoesNotContain("GuiTutorial", GameRun.Screen());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void SkippedFromThePauseMenuWithTheFirstCoinsGivenOnce()
    {
        string data = GameRun.Start();
        ToTheFirstMission();
        // The guide's 17000 coins and the first 5000, whatever steps went by.
        Assert.Equal(22000, GameRun.Silver);
        GameRun.Run("frames 30");
        GameRun.Run("tap _btnPause");
        GameRun.Run("tap _btnSkipTutorial");
        GameRun.Run("frames 400");
        Assert.Contains("GuiCarSelection", GameRun.Screen());
        Assert.Equal(eTutorialState.tutorialFinished, Configuration.Instance.GetTutorialState());

        GameRun.Start(data);
        Assert.DoesNotContain("GuiTutorial", GameRun.Screen());
        Assert.Equal(22000, GameRun.Silver);
    }
}
