using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void StartReachesTheGarageAndCountsSessions()
    {
        string data = GameRun.Start();
        Assert.Contains("GuiCarSelection", GameRun.Screen());
        Assert.Equal(1, PlayerPrefs.GetInt("session_counter", 0));

        GameRun.Start(data);
        Assert.Contains("GuiCarSelection", GameRun.Screen());
        Assert.Equal(2, PlayerPrefs.GetInt("session_counter", 0));
        Assert.Empty(EngineHost.Errors);
    }
}
