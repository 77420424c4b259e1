using UnityEngine;
using Xunit;

// Missions from the garage, as the player plays them: the tutorial skipped, the arrive series picked.
public class MissionTests
{
    static MissionManager Missions => Game.Instance.MissionManager;
    static Mission Current => Missions.MissionInstance;

    // Garage -> mission selection -> the arrive series.
    static string ToArriveMissions(string data = null)
    {
        data = GameRun.Start(data);
        if (GameRun.Screen().Contains("GuiTutorial/")) GameRun.Run("tap _btnSkip");
        GameRun.Run("frames 30");
        GameRun.Run("tap _btnSelectMissions");
        GameRun.Run("frames 200");
        GameRun.Run("tap _btnArrive");
        GameRun.Run("frames 30");
        return data;
    }

    // Picks mission n (from 1), plays it, closes its card and waits for the traffic light's green.
    static void Play(int n)
    {
        GameRun.Run("tap _btnMission(Clone) " + n);
        GameRun.Run("tap _btnPlay");
        GameRun.Run("frames 200");
        Assert.Contains("GuiTutorialMission/_missionNumber = MISSION " + n, GameRun.Screen());
        GameRun.Run("tap GuiTutorialMission");
        GameRun.Run("frames 200");
        Assert.True(Current.Initated);
    }

    // Drives on the accelerator until the car reaches the goal, where the goal's trigger meets it.
    static void DriveToGoal()
    {
        GameRun.Run("hold _btnAccelerate");
        while (Game.Instance.CarGameObject.transform.position.z < Current.GetObjetivePosition().z - 2f) GameRun.Run("frames 5");
        GameRun.Run("trigger " + Game.Instance.CarGameObject.name + " Goal");
        GameRun.Run("release");
        GameRun.Run("frames 300");
    }

    [Fact]
    public void ArriveMissionWinsItsPrizeOpensTheNextAndPausesRestartsAndLeaves()
    {
        ToArriveMissions();
        // The race picked and then the arrive series again: the race button slides back beside the others.
        GameRun.Run("tap _btnRace");
        GameRun.Run("tap _btnArrive");
        Assert.Equal((-1.62f, -1.2f), (EngineHost.FindActive("_btnRace").transform.position.x, EngineHost.FindActive("_btnArrive").transform.position.x));
        string list = GameRun.Screen();
        Assert.Contains("_btnMission(Clone)/_textNumber = 2", list);
        Assert.Equal(4, System.Text.RegularExpressions.Regex.Matches(list, "_locked = locked").Count);
        int coins = GameRun.Silver;

        Play(1);
        DriveToGoal();
        string over = GameRun.Screen();
        Assert.Contains("GuiGameOver/_textMission = Mission complete", over);
        Assert.Contains("GuiGameOver/_starGold = starGold", over);
        Assert.Contains("GuiGameOver/_textTimer = 00:0", over);
        Assert.Contains("GuiGameOver/_textPartialScore = Mission: 1,000", over);
        int won = GameRun.Silver - coins;
        Assert.Equal(1000 + Game.Instance.getOvertakesScore(), won);
        Assert.Matches(@"GuiGameOver/_textTotalScore = \$ ?" + won.ToString("N0") + "\n", over);
        // A tap skips the count-up: the sum's background slides out, though the game behind is near frozen.
        GameRun.Run("tap _textTotalScore");
        GameRun.Run("frames 120");
        Assert.True(EngineHost.FindActive("_bgSuma").transform.position.x >= 5.915f);

        GameRun.Run("tap _btnNext");
        GameRun.Run("frames 100");
        Assert.Equal(1, Current.MissionNumber);
        Assert.Equal(eMissionState.available, Missions.GetMission(eMission.arrive, 1).State);
        Assert.Equal(eMissionState.locked, Missions.GetMission(eMission.arrive, 2).State);

        // Mission 2 running: the pause stops its clock, resume lets it run on.
        GameRun.Run("tap GuiTutorialMission");
        GameRun.Run("frames 200");
        GameRun.Run("tap _btnPause");
        Assert.Contains("GuiPause/_btnResume/Label = Resume", GameRun.Screen());
        float timer = Current.Timer;
        GameRun.Run("frames 120");
        Assert.Equal(timer, Current.Timer, 2);
        GameRun.Run("tap _btnResume");
        GameRun.Run("frames 60");
        Assert.DoesNotContain("GuiPause", GameRun.Screen());
        Assert.True(Current.Timer < timer - 0.9f);
        GameRun.Run("key Escape");   // the phone's back button pauses, and resumes again
        Assert.Contains("GuiPause", GameRun.Screen());
        GameRun.Run("key Escape");
        Assert.DoesNotContain("GuiPause", GameRun.Screen());

        // Restart: the same mission again from its card; then back to the garage from the pause.
        GameRun.Run("tap _btnPause");
        GameRun.Run("tap _btnRestart");
        GameRun.Run("frames 60");
        Assert.Contains("GuiTutorialMission/_missionNumber = MISSION 2", GameRun.Screen());
        Assert.False(Current.Initated);
        Assert.Equal(Current.MaxTimer, Current.Timer);
        GameRun.Run("tap GuiTutorialMission");
        GameRun.Run("tap _btnPause");
        GameRun.Run("tap _btnMenu");
        GameRun.Run("frames 100");
        Assert.Contains("GuiCarSelection/ShowCoins/_coins1 = " + (coins + won).ToString("N0"), GameRun.Screen());
        Assert.Empty(EngineHost.Errors);
    }

    // Gold with half the time left or more, silver with a quarter, bronze with less: paying all,
    // three quarters and half the reward. The best prize stays; any prize opens the next mission of
    // that series only, also after the game starts again.
    [Fact]
    public void PrizeFollowsTheTimeLeftAndTheBestOneOpensTheNext()
    {
        string data = ToArriveMissions();
        int coins = GameRun.Silver;
        Play(1);
        GameRun.Run("frames 3000");
        DriveToGoal();
        Assert.Equal(ePrize.silver, Current.Prize);
        Assert.Contains("GuiGameOver/_starSilver = starSilver", GameRun.Screen());
        Assert.Contains("GuiGameOver/_textPartialScore = Mission: 750", GameRun.Screen());
        Assert.Equal(coins + 750 + Game.Instance.getOvertakesScore(), GameRun.Silver);
        coins = GameRun.Silver;

        GameRun.Run("tap _btnRestart");
        GameRun.Run("frames 60");
        GameRun.Run("tap GuiTutorialMission");
        GameRun.Run("frames 4200");
        DriveToGoal();
        Assert.Equal(ePrize.bronze, Current.Prize);
        Assert.Equal(coins + 500 + Game.Instance.getOvertakesScore(), GameRun.Silver);
        Assert.Equal(ePrize.silver, Configuration.Instance.getMissionPrize(eMission.arrive, 0));

        ToArriveMissions(data);
        Assert.Contains("_completed = completed", GameRun.Screen());
        Assert.Equal(eMissionState.completed, Main.Instance.MissionManager.GetMission(eMission.arrive, 0).State);
        Assert.Equal(eMissionState.available, Main.Instance.MissionManager.GetMission(eMission.arrive, 1).State);
        Assert.Equal(eMissionState.locked, Main.Instance.MissionManager.GetMission(eMission.arrive, 2).State);
        Assert.Equal(eMissionState.locked, Main.Instance.MissionManager.GetMission(eMission.park, 1).State);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void MissionOutOfTimeIsLostWithoutPrizeOrCoins()
    {
        ToArriveMissions();
        int coins = GameRun.Silver;
        Play(1);
        GameRun.Run("frames 5500");
        Assert.True(Current.Lost);
        string over = GameRun.Screen();
        Assert.Contains("GuiGameOver/_textMission = Mission failed", over);
        Assert.Contains("GuiGameOver/_timeLose = timeLose", over);
        Assert.DoesNotContain("_star", over);
        Assert.Equal(coins, GameRun.Silver);
        Assert.Equal(ePrize.unranked, Configuration.Instance.getMissionPrize(eMission.arrive, 0));
        Assert.Equal(eMissionState.locked, Missions.GetMission(eMission.arrive, 1).State);
        Assert.Equal(0, Configuration.Instance.getMissionsFinished());
        Assert.Empty(EngineHost.Errors);
    }

    // Four missions won count towards the offers: back in the garage (pushes wait for the second return in a session),
    // the starter pack opens.
    [Fact]
    public void FourMissionsWonOpenTheStarterPackInTheGarage()
    {
        ToArriveMissions();
        Play(1);
        DriveToGoal();
        for (int n = 2; n <= 4; n++)
        {
            GameRun.Run("tap _btnNext");
            GameRun.Run("frames 100");
            GameRun.Run("tap GuiTutorialMission");
            GameRun.Run("frames 200");
            DriveToGoal();
        }
        foreach (string cmd in new[] { "tap _btnMenu", "frames 400", "tap _btnSelectMissions", "frames 200", "tap _btnBack", "frames 200" })
        {
            Assert.Null(EngineHost.FindActive("GuiStarterPack"));
            GameRun.Run(cmd);
        }
        Assert.Contains("GuiStarterPack/_textSilverCoins = + 30000", GameRun.Screen());
    }

    // Standing still at a race's start: once the first opponent has passed the car, the arrow shows the nearest one
    // still behind it.
    [Fact]
    public void RaceArrowShowsTheNearestOpponentBehind()
    {
        GameRun.Start();
        foreach (string cmd in new[] { "tap _btnSkip", "frames 30", "tap _btnSelectMissions", "frames 200", "tap _btnRace", "frames 30" })
            GameRun.Run(cmd);
        Play(1);
        Transform car = Game.Instance.CarGameObject.transform;
        var opponents = Game.Instance.OpponentIaCarControllers;
        while (opponents[0].transform.position.z < car.position.z) GameRun.Run("frames 1");
        Assert.True(opponents[1].transform.position.z < car.position.z - 2f);
        RaceOpponentArrow arrow = car.GetComponentInChildren<RaceOpponentArrow>();
        Assert.True(arrow.GetComponentInChildren<Renderer>().material.color.a > 0f);
        Assert.True(arrow.transform.forward.z < 0f);
    }
}
