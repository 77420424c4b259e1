/*
 * Checks the quests screen reached from the pause menu of free ride. OpenQuests makes the car hit
 * people a given number of times, lets frames run, pauses and opens the quests, then returns the
 * screen text. The test opens it first after 19 hits: the first quest is active at 19/20 with no
 * claim button, and Escape goes back to the paused menu before a second Escape resumes. It then
 * adds one hit and opens the screen again, where the quest shows completed and can be claimed.
 */
using Xunit;

// The quests screen, opened from the pause menu of free ride.
public class QuestsTests
{
    const string Row = "GuiQuests/QuestContainer(Clone)/";

    static string OpenQuests(int hits)
    {
        for (int i = 0; i < hits; i++) GameRun.Run("collide carGolf(Clone) People");
        foreach (string cmd in new[] { "frames 310", "tap _btnPause", "frames 30", "tap _btnQuests" })
            GameRun.Run(cmd);
        return GameRun.Screen();
    }

    [Fact]
    public void QuestsShowTheirProgressAClaimAndHandBackToThePause()
    {
        FreeRideTests.FreeRide();
        string screen = OpenQuests(19);
        Assert.Contains(Row + "_name = Carmageddon\n" + Row + "_description = Description\n" + Row + "_state = Actived\n" + Row + "_eventDescription(Clone) = atropellar 19/20", screen);
        Assert.Contains(Row + "_name = DestruccionUrbana", screen);
        Assert.DoesNotContain("_buttonClaim", screen);
        GameRun.Run("key Escape");   // back to the pause menu, still paused; Escape there resumes
        Assert.Contains("GuiPause", GameRun.Screen());
        Assert.DoesNotContain("GuiQuests", GameRun.Screen());
        GameRun.Run("key Escape");
        Assert.DoesNotContain("GuiPause", GameRun.Screen());

        // The single hit adds to the earlier 19 in the same ride, giving 20/20 and completing the
        // quest.
        screen = OpenQuests(1);
        Assert.Contains(Row + "_state = Completed\n" + Row + "_buttonClaim = buttonClaim\n" + Row + "_eventDescription(Clone) = atropellar 20/20", screen);
        Assert.Contains("5000", AdsTests.Log(() => GameRun.Run("tap _buttonClaim")));   // the claimed quest's reward (the coins came when it completed)
        GameRun.Run("tap _btnBack");
        Assert.DoesNotContain("GuiQuests", GameRun.Screen());
        Assert.Contains("GuiPause", GameRun.Screen());
    }
}
