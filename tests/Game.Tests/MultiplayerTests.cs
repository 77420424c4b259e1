using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MultiplayerTests
{
    // The other player's side of the room: what its transport hears.
    class Peer : IMultiplayerHandlerListener
    {
        public readonly List<string[]> Heard = new List<string[]>();
        public void OnRoomConnected(bool success) { }
        public void OnMessageReceived(string[] message) { Heard.Add(message); }
    }

    // NetworkTransport.Receive serves every host of the process, as the engine's does, so the two ends
    // take turns in one world: the server is set up first, then the client joins, and each frame the
    // server (made first) answers before the client speaks again.
    [Fact]
    public void TwoLanPlayersMeetAndExchangePacketsThroughTheController()
    {
        GameRun.Start();
        bool? created = null;
        MultiplayerController.Instance.CreateQuickGame((ok, id, name, creator) => created = ok);
        GameRun.Run("frames 5");
        Assert.True(MultiplayerController.Instance.IsServer);
        Assert.True(created);

        Peer peer = new Peer();
        LANMultiplayer client = new GameObject("OtherPlayer").AddComponent<LANMultiplayer>();
        client.AddListener(peer);
        client.AccesptFromInbox();
        GameRun.Run("frames 5");
        client.SendPacket("Pj/42/3/0/0/0/0/");
        GameRun.Run("frames 10");

        // The server lists both players and answers the newcomer with every player it knows.
        Assert.Equal(new[] { "42" }, PlayersManager.Instance.Players.Where(p => !p.Local).Select(p => p.NetworkId));
        string self = MultiplayerController.Instance.GetSelf();
        Assert.Contains(peer.Heard, m => m[0] == "Pj" && m[1] == self);
        Assert.Contains(peer.Heard, m => m[0] == "Pj" && m[1] == "42");
        // The filler that keeps the exchange going is no message.
        Assert.DoesNotContain(peer.Heard, m => m[0] == "0");

        GuiManager.Instance.SendLoadScene(eScene.SceneInGame);
        client.SendPacket("Pl/42/");
        GameRun.Run("frames 10");
        Assert.Contains(peer.Heard, m => m[0] == "Ls" && m[1] == "SceneInGame");
        Assert.DoesNotContain(PlayersManager.Instance.Players, p => !p.Local);
        MultiplayerController.Instance.LeaveRoom();
        GameRun.Run("frames 40");
    }

    // With Google Play rooms chosen, as the inspector would choose them, a signed-in player's quick match
    // tells its caller that the room connected.
    [Fact]
    public void AGooglePlayQuickMatchAnswersItsCaller()
    {
        GameRun.Start();
        GooglePlayServicesHandler.Instance.Login(null);
        GameRun.Run("frames 60");
        Host.Prefabs.Set(MultiplayerController.Instance, "_useGPS", true);
        bool? created = null;
        MultiplayerController.Instance.CreateQuickGame((ok, id, name, creator) => created = ok);
        GameRun.Run("frames 5");
        Assert.True(created);
    }
}
