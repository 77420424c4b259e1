using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Hosts or joins a room through LANMultiplayer, or through Google Play rooms when UseGPS is set,
/// and passes what the room says on to PlayersManager and to its listeners. Besides the players'
/// packets it handles "Ls/scene/", sent by the server when it loads a scene, which the clients load
/// too, and "Pi/id/time/", which is answered "Po/id/time/" to measure the ping.
/// </summary>
public class MultiplayerController : MonoBehaviour, IMultiplayerHandlerListener
{
    const int Opponents = 1;

    private static MultiplayerController s_instance;

    [SerializeField]
    private bool _useGPS;

    private IMultiplayerHandler _handler;
    private bool _isServer;
    private List<IMultiplayerSync> _listeners = new List<IMultiplayerSync>();
    private Action<bool> _joinCallback;

    public static MultiplayerController Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<MultiplayerController>();
                if (s_instance == null)
                    s_instance = new GameObject("MultiplayerController").AddComponent<MultiplayerController>();
            }
            return s_instance;
        }
    }

    public bool UseGPS
    {
        get { return _useGPS; }
    }

    public bool IsServer
    {
        get { return _isServer; }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The transport lives on this object, so it stays across scene loads like the controller.
    /// </summary>
    private IMultiplayerHandler handler()
    {
        if (_handler == null)
        {
            if (_useGPS)
                _handler = GetComponent<GooglePlayServicesMultiplayer>() ? GetComponent<GooglePlayServicesMultiplayer>() : gameObject.AddComponent<GooglePlayServicesMultiplayer>();
            else
                _handler = GetComponent<LANMultiplayer>() ? GetComponent<LANMultiplayer>() : gameObject.AddComponent<LANMultiplayer>();
            _handler.AddListener(this);
        }
        return _handler;
    }

    public void AddListener(IMultiplayerSync pListener)
    {
        _listeners.Add(pListener);
    }

    public void RemoveListener(IMultiplayerSync pListener)
    {
        _listeners.Remove(pListener);
    }

    public bool IsLogedIn()
    {
        return handler().IsLogedIn();
    }

    public void CreateQuickGame(Action<bool, string, string, string> pCallback)
    {
        _isServer = true;
        handler().CreateQuickMatch(Opponents, Opponents, pCallback);
    }

    public void CreateWithInvitationScreen(Action<bool, string, string, string> pCallback)
    {
        _isServer = true;
        handler().CreateWithInvitationScreen(Opponents, Opponents, pCallback);
    }

    /// <summary>
    /// Joins as a client; the callback hears whether the room connected.
    /// </summary>
    public void JoinToMatch(Action<bool> pCallback)
    {
        _isServer = false;
        _joinCallback = pCallback;
        handler().AccesptFromInbox();
    }

    /// <summary>
    /// The leave packet goes out with the next exchange, so the room is left half a second later.
    /// </summary>
    public void LeaveRoom()
    {
        PlayersManager.Instance.LeaveRoom();
        StartCoroutine(leaveRoom());
    }

    private IEnumerator leaveRoom()
    {
        yield return new WaitForSeconds(0.5f);
        handler().LeaveRoom();
    }

    public List<string> GetParticipantsIds()
    {
        return handler().GetParticipantsIds();
    }

    public string GetSelf()
    {
        return handler().GetSelf();
    }

    /// <summary>
    /// The LAN server's address, for a client to join.
    /// </summary>
    public void SetServerIp(string pIp)
    {
        LANMultiplayer lan = handler() as LANMultiplayer;
        if (lan != null)
            lan.Ip = pIp;
    }

    public void SendPacket(string pMessage)
    {
        handler().SendPacket(pMessage);
    }

    public void SendPacketToServer(string pMessage)
    {
        handler().SendPacket(pMessage, handler().GetServerId());
    }

    public void SendPing()
    {
        send("Pi/" + GetSelf() + "/" + Time.time.ToString(CultureInfo.InvariantCulture) + "/");
    }

    private void send(string pMessage)
    {
        if (_isServer)
            SendPacket(pMessage);
        else
            SendPacketToServer(pMessage);
    }

    public void OnRoomConnected(bool success)
    {
        if (_joinCallback != null)
        {
            _joinCallback(success);
            _joinCallback = null;
        }
        PlayersManager.Instance.OnConnect(success);
        foreach (IMultiplayerSync listener in _listeners.ToArray())
        {
            listener.OnConnect(success);
        }
    }

    public void OnMessageReceived(string[] message)
    {
        PlayersManager.Instance.OnMessageReceived(message);
        foreach (IMultiplayerSync listener in _listeners.ToArray())
        {
            listener.OnMessageReceived(message);
        }

        if (message[0] == "Pi")
        {
            send("Po/" + message[1] + "/" + message[2] + "/");
        }
        else if (message[0] == "Po" && message[1] == GetSelf())
        {
            Debug.Log("Ping: " + (Time.time - float.Parse(message[2], CultureInfo.InvariantCulture)) + " s");
        }
        else if (message[0] == "Ls" && !_isServer)
        {
            GuiManager.Instance.LoadScene((eScene)Enum.Parse(typeof(eScene), message[1]));
        }
    }
}
