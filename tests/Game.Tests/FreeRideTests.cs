/*
 * Free-ride challenge tests: drift, velocity, football and radar. FreeRide takes a fresh start
 * through skipping the tutorial and choosing the free ride. Challenge enters a challenge's access
 * trigger, starts it and waits until the mission is initiated. Each test then holds and releases
 * controls for counted frames, at 60 a second, and checks the score, the coins paid and the
 * game-over text.
 */
using UnityEngine;
using Xunit;

public class FreeRideTests
{
    // From the start: past the tutorial (skip), to the missions, free ride, play.
    public static void FreeRide()
    {
        GameRun.Start();
        foreach (string cmd in new[] { "tap _btnSkip", "frames 60", "tap _btnSelectMissions", "frames 200", "tap _btnFreeRide", "frames 30", "tap _btnPlay", "frames 300" })
            GameRun.Run(cmd);
        Assert.Equal(eMission.freeride, Game.Instance.MissionManager.MissionInfo.MissionType);
    }

    // Drives into the challenge's access point, takes it for the video, closes the card, waits for the green light.
    static Mission Challenge(string access)
    {
        // The trigger opens the access card, _btnStart takes the challenge, and tapping the
        // mission tutorial closes it before the wait for the green light.
        foreach (string cmd in new[] { "trigger carGolf(Clone) " + access, "frames 10", "tap _btnStart", "frames 300", "tap GuiTutorialMission", "frames 200" })
            GameRun.Run(cmd);
        Mission mission = Game.Instance.MissionManager.MissionInstance;
        Assert.True(mission.Initated);
        return mission;
    }

    [Fact]
    public void DriftChallengePaysTheDriftAndFreeRideGoesOn()
    {
        FreeRide();
        GameRun.Run("trigger carGolf(Clone) AccessMissionDrift");
        Assert.Contains("GuiAccessMissionFreeride/_missionTitulo = Drift challenge", GameRun.Screen());
        Challenge("AccessMissionDrift");
        Assert.NotNull(EngineHost.FindActive("GuiMissionDrift"));
        int coins = GameRun.Silver;
        // 2 s of throttle, then 2 s turning left, then release; 5,400 frames are 90 s, enough for
        // the challenge to end.
        foreach (string cmd in new[] { "hold _btnAccelerate", "frames 120", "hold _btnLeft", "frames 120", "release", "frames 5400" })
            GameRun.Run(cmd);
        int drift = Game.Instance.getMissionDriftTotalScore();
        Assert.True(drift > 100);
        // The coins paid equal the drift score exactly, one coin per point.
        Assert.Equal(coins + drift, GameRun.Silver);
        // The N0 format adds group separators, for example 1234 becomes "1,234" under an English
        // culture.
        Assert.Contains("GuiGameOverFreeride/_cant_coins = Well done! You earned " + drift.ToString("N0") + " coins!", GameRun.Screen());

        GameRun.Run("tap _btnNext");
        GameRun.Run("frames 200");
        // After _btnNext the mission instance is cleared and the drift access point is active
        // again, so the free ride goes on.
        Assert.Null(Game.Instance.MissionManager.MissionInstance);
        Assert.NotNull(EngineHost.FindActive("AccessMissionDrift"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void FootballGoalPutsTheBallBackOnTheSpot()
    {
        FreeRide();
        GameRun.Run("trigger carGolf(Clone) AccessMissionFootball");
        Assert.NotNull(EngineHost.FindActive("GuiAccessFootball"));
        GameObject ball = EngineHost.FindActive("Ball");
        // The ball is moved 35 m along z so that it has left its spot before the goal trigger
        // fires.
        ball.transform.position += new Vector3(0f, 0f, 35f);
        GameRun.Run("trigger GoalTwo Ball");
        Assert.NotNull(EngineHost.FindActive("Explosion(Clone)"));
        // After the goal the ball is back at local (0, 0, 0), its spot under its parent.
        Assert.Equal(Vector3.zero, ball.transform.localPosition);
    }

    [Fact]
    public void DriftCountsSpeedPerSecondOnlyWhileSliding()
    {
        FreeRide();
        Challenge("AccessMissionDrift");
        GameRun.Run("hold _btnAccelerate");
        GameRun.Run("frames 120");
        // 120 frames are 2 s of straight driving, which must score nothing.
        Assert.Equal(0, Game.Instance.getMissionDriftTotalScore());   // straight at 80 km/h: no drift
        GameRun.Run("hold _btnLeft");
        GameRun.Run("frames 60");
        // One second sliding with the throttle down, 80 up to 120 km/h: about 100 points.
        Assert.InRange(Game.Instance.getMissionDriftTotalScore(), 97, 103);
    }

    [Fact]
    public void VelocityPays150PerWholeSecondOver100()
    {
        FreeRide();
        MissionVelocity velocity = Challenge("AccessMissionVelocity").GetComponent<MissionVelocity>();
        GameRun.Run("hold _btnAccelerate");
        GameRun.Run("frames 120");
        Assert.Equal(0f, velocity.getTimeOverMinSpeed());   // 80 km/h is under the limit
        // 180 more frames make 5 s of throttle in all before the release.
        GameRun.Run("frames 180");
        GameRun.Run("release");
        int coins = GameRun.Silver;
        GameRun.Run("frames 5400");
        float seconds = velocity.getTimeOverMinSpeed();
        Assert.InRange(seconds, 14f, 16f);   // 2.5 s accelerating past 100, then 12.5 s rolling from 200 back to 100
        // The pay uses the whole seconds, truncated: for example, 14.8 s pays 14 × 150 = 2,100
        // coins.
        Assert.Equal(coins + (int)seconds * 150, GameRun.Silver);
        // ToString("0") rounds, so 14.8 s shows as "15" while paying for 14; "\\n" is a literal
        // backslash and n, matching how the screen text prints a line break.
        Assert.Contains("_seconds = You stayed over the speed limit for\\n" + seconds.ToString("0") + " seconds!", GameRun.Screen());
    }

    [Fact]
    public void ChallengeWithNothingWonIsLostAndPaysNothing()
    {
        FreeRide();
        Mission mission = Challenge("AccessMissionVelocity");
        int coins = GameRun.Silver;
        // 90 s without touching the controls, so the speed never goes over the limit.
        GameRun.Run("frames 5400");
        Assert.True(mission.Finished);
        Assert.True(mission.Lost);
        Assert.Equal(coins, GameRun.Silver);
        Assert.Contains("GuiGameOverFreeride/_cant_coins = Well done! You earned 0 coins!", GameRun.Screen());
    }

    [Fact]
    public void RadarPaysOnlyAbove200()
    {
        FreeRide();
        // Nothing in this version accepts the radars (the quests screen has no accept button): its message is sent here.
        GameMessenger.Broadcast(GameMessageType.acceptradar);
        RadarController radar = Object.FindObjectOfType<RadarController>();
        int coins = GameRun.Silver;
        GameRun.Run("hold _btnAccelerate");
        GameRun.Run("frames 120");
        GameRun.Run("trigger carGolf(Clone) RadarController");
        // After 2 s of throttle the radar reads 79 km/h, under the limit, so no reward is shown.
        Assert.Contains("GuiSpeedRadar/_velocity = 79 km/h", GameRun.Screen());
        Assert.DoesNotContain("_textReward", GameRun.Screen());
        Assert.True(radar.isActive());
        GameRun.Run("frames 300");
        // 5 s later the car passes the same radar again, now above 200, and is paid 1,000 coins
        // once.
        GameRun.Run("trigger carGolf(Clone) RadarController");
        Assert.Contains("GuiSpeedRadar/_textReward = +1000", GameRun.Screen());
        Assert.Equal(coins + 1000, GameRun.Silver);
        Assert.False(radar.isActive());
    }
}
