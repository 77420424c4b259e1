using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The players of the game: the local one, and in a multiplayer room the others as they join and
/// leave. On connecting a player announces itself with "Pj/id/car/paint/wheel/spoiler/exhaust/";
/// the server answers every newcomer with all the players it knows, to everyone. "Pl/id/" tells
/// that a player left, and the server passes it on.
/// </summary>
public class PlayersManager : IMultiplayerSync
{
    private static PlayersManager s_instance;

    private List<Player> _players = new List<Player>();

    public static PlayersManager Instance
    {
        get
        {
            if (s_instance == null)
                s_instance = new PlayersManager();
            return s_instance;
        }
    }

    public List<Player> Players
    {
        get { return _players; }
    }

    /// <summary>
    /// The player on this machine, with the selected car and its parts; its ids come with the room.
    /// </summary>
    public void CreateLocalPlayer()
    {
        CarConfigurations config = Configuration.Instance.Car;
        eCar car = config.getCar();
        _players.Add(new Player(string.Empty, car, config.getPaint(car), config.getWheel(car), config.getSpoiler(car), config.getExhaust(car), true, string.Empty));
    }

    public void OnConnect(bool success)
    {
        Player local = _players.Find(p => p.Local);
        if (!success || local == null)
            return;
        local.NetworkId = MultiplayerController.Instance.GetSelf();
        local.Id = local.NetworkId;
        send(joinPacket(local));
    }

    public void OnMessageReceived(string[] message)
    {
        if (message[0] == "Pj" && findPlayer(message[1]) == null)
        {
            _players.Add(new Player(message[1], (eCar)int.Parse(message[2]), int.Parse(message[3]), int.Parse(message[4]), int.Parse(message[5]), int.Parse(message[6]), false, message[1]));
            Debug.Log("Player joined: " + message[1]);
            if (MultiplayerController.Instance.IsServer)
            {
                foreach (Player player in _players)
                {
                    MultiplayerController.Instance.SendPacket(joinPacket(player));
                }
            }
        }
        else if (message[0] == "Pl")
        {
            Player player = findPlayer(message[1]);
            if (player != null && !player.Local)
            {
                _players.Remove(player);
                Debug.Log("Player left: " + message[1]);
                if (MultiplayerController.Instance.IsServer)
                {
                    MultiplayerController.Instance.SendPacket("Pl/" + message[1] + "/");
                }
            }
        }
    }

    /// <summary>
    /// Tells the room that the local player leaves and forgets the other players.
    /// </summary>
    public void LeaveRoom()
    {
        Player local = _players.Find(p => p.Local);
        if (local != null)
        {
            send("Pl/" + local.NetworkId + "/");
        }
        _players.RemoveAll(p => !p.Local);
    }

    private Player findPlayer(string pNetworkId)
    {
        return _players.Find(p => p.NetworkId == pNetworkId);
    }

    private string joinPacket(Player pPlayer)
    {
        return "Pj/" + pPlayer.NetworkId + "/" + (int)pPlayer.CarType + "/" + pPlayer.PaintIndex + "/" + pPlayer.WheelIndex + "/" + pPlayer.SpoilerIndex + "/" + pPlayer.ExhaustIndex + "/";
    }

    private void send(string pPacket)
    {
        if (MultiplayerController.Instance.IsServer)
            MultiplayerController.Instance.SendPacket(pPacket);
        else
            MultiplayerController.Instance.SendPacketToServer(pPacket);
    }
}
