/*
 * Checks that a start reaches the car selection screen and counts sessions per data folder, and
 * that the certificate check set at start accepts only a certificate without policy errors.
 */
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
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

        // Restarting with the same data folder must raise the stored session counter from 1 to 2.
        GameRun.Start(data);
        Assert.Contains("GuiCarSelection", GameRun.Screen());
        Assert.Equal(2, PlayerPrefs.GetInt("session_counter", 0));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheRemotePropertiesFetchRefusesACertificateForAnotherHost()
    {
        GameRun.Start();
        var check = ServicePointManager.ServerCertificateValidationCallback;
        Assert.True(check(null, null, new X509Chain(), SslPolicyErrors.None));
        // A certificate issued for another host name is refused even though the chain itself is
        // given.
        Assert.False(check(null, null, new X509Chain(), SslPolicyErrors.RemoteCertificateNameMismatch));
    }
}
