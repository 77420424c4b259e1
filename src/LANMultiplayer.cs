/*
 * Offers the same IMultiplayerHandler surface over Unity's low-level NetworkTransport on a local
 * network. Creating a match hosts as server and joining connects as client. Both report success to
 * the callback and the listeners at once. Traffic runs as a ping-pong: the client opens with the
 * idle message, and every data packet received in Update is answered with the next queued batch or
 * the idle message. Sending therefore only queues text, and nothing goes out until a packet
 * arrives. Messages in one packet are joined with '#', and each one is split on '/' for the
 * listeners.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Networking;

public class LANMultiplayer : MonoBehaviour
	, IMultiplayerHandler
{
	static private LANMultiplayer g_instance;
	
	private bool _isServer;
	private bool _isStarted;
	private int m_ConnectionId;
	private int m_WebSocketHostId;
	private int m_GenericHostId;
	private ConnectionConfig m_Config;
	private byte m_CommunicationChannel;

	private bool _connected;
	private bool _logged;

	private List<IMultiplayerHandlerListener> _listeners = new List<IMultiplayerHandlerListener>();
	/// <summary>
	/// Target host for Connect. It is changed through Ip and only takes effect when a match is next
	/// created or joined.
	/// </summary>
	private string ip = "192.168.1.145";
	private int port = 7075;
	private string m_SendString = string.Empty;
	private string m_RecString = string.Empty;
	/// <summary>
	/// Filler sent when nothing is queued; the receiving side skips it instead of passing it to
	/// listeners.
	/// </summary>
	private string _voidMessage = "0/0/";
	private int bufferSize = 1024;
	
	private int _idPlayer;
	private bool _socketAdded;

	private int _connectionId;
	private int _recHostId;


	string _pendingMessage = string.Empty;
	/// <summary>
	/// Server-side queues, one per connection, added on ConnectEvent. SendSocketMessage appends to
	/// every entry.
	/// </summary>
	List<PendingMessage> _pendingMessagesList = new List<PendingMessage>();

	public class PendingMessage
	{
		public int idConnection; 
		public string message; 
	}

	public static LANMultiplayer Instance
	{
		get
		{
			if (g_instance == null) {
				g_instance = FindObjectOfType<LANMultiplayer>();
			}
			return g_instance;
		}
	}

	public void Destroy ()
	{
		g_instance = null;
	}

	void Start()
	{
		// IsLogedIn reports false until Unity has run Start.
		_logged = true;
	}

	public void SignIn(Action<bool> callback)
	{
		// There is no sign-in step, so the callback hears success at once.
		callback (true);
	}

	public void LeaveRoom()
	{
		if (_connected) {
			byte error;
			NetworkTransport.Disconnect (m_GenericHostId, m_ConnectionId, out error);
			NetworkTransport.DisconnectNetworkHost (m_GenericHostId, out error);
			_connected = false;
		}
	}

	/// <summary>
	/// Hosts as server. The callback and the listeners hear success immediately, before any
	/// transport connect event.
	/// </summary>
	public void CreateWithInvitationScreen(int MinOpponents,int MaxOpponents, Action<bool,string,string,string> callback)
	{
		Connect (true);
		callback (true, string.Empty, string.Empty, string.Empty);
		OnConect (true);
	}

	public void CreateQuickMatch(int MinOpponents,int MaxOpponents, Action<bool,string,string,string> callback)
	{
		Connect (true);
		callback (true, string.Empty, string.Empty, string.Empty);
		OnConect (true);
	}
	
	public void AccesptFromInbox()
	{
		Connect (false);
		OnConect (true);	
	}

	public void SendPacket (string message)
	{
		SendSocketMessage (message);
	}

	public void SendPacket (string message, string participantId)
	{
		// participantId is ignored; on the server the message is queued for every connection.
		SendSocketMessage (message);
	}

	public bool IsLogedIn()
	{
		return _logged;
	}

	public string GetSelf()
	{
		return _idPlayer.ToString();
	}

	public string GetServerId()
	{
		return string.Empty;
	}

	public List<string> GetParticipantsIds()
	{
		return new List<string> ();
	}

	public void AddListener(IMultiplayerHandlerListener listener)
	{
		_listeners.Add (listener);
	}	
	
	public void RemoveListener(IMultiplayerHandlerListener listener)
	{
		foreach (IMultiplayerHandlerListener alistener in _listeners) {
			if (listener == alistener) {
				_listeners.Remove(listener);
				break;
			}
		}
	}
	
	public void RemoveAllListener()
	{
		_listeners.Clear();
	}

	private void OnConect(bool success){
		foreach (IMultiplayerHandlerListener listener in _listeners) {
			listener.OnRoomConnected(success);
		}
	}

	public string Ip {
		get {
			return ip;
		}
		set {
			ip = value;
		}
	}


	/// <summary>
	/// One reliable channel, so that no lost packet stops the ping-pong, with at most 12 connections
	/// per host.
	/// </summary>
	void Connect(bool isServer)
	{
		m_Config = new ConnectionConfig();
		m_CommunicationChannel = m_Config.AddChannel(QosType.Reliable);
		if (isServer)
		{			
			_isStarted = true;
			_isServer = true;
			byte error;
			NetworkTransport.Init();			
			HostTopology topology = new HostTopology(m_Config, 12);
			
			// Hosts are added only once per object, so hosting again reuses the host ids from the
			// first time.
			if (!_socketAdded) {
				_socketAdded = true;
				
				m_WebSocketHostId = NetworkTransport.AddWebsocketHost(topology, port, null); 
				m_GenericHostId = NetworkTransport.AddHost(topology, port, null);
			}
			
			// The server also opens a connection from its own host to the configured address and
			// port.
			m_ConnectionId = NetworkTransport.Connect(m_GenericHostId, ip, port, 0, out error);
			
		}
		else
		{			
			_isStarted = true;
			_isServer = false;
			
			byte error;
			NetworkTransport.Init();
			
			HostTopology topology = new HostTopology(m_Config, 12);
			
			// Port 0 lets the transport choose the client's local port.
			m_GenericHostId = NetworkTransport.AddHost(topology, 0);
			
			m_ConnectionId = NetworkTransport.Connect(m_GenericHostId,ip,port,0,out error);			
		}

		_connected = true;
		// Random.Range with int bounds excludes the upper bound, so the id is 0 to 9998.
		_idPlayer = UnityEngine.Random.Range (0, 9999);
	}


		
	private void Update()
	{
		if (!_isStarted)
			return;
		int recHostId;
		int connectionId;
		int channelId;
		byte[] recBuffer = new byte[bufferSize];
		int dataSize;
		byte error; 
		// Only one event is taken per frame, so at most one packet is handled each Update.
		NetworkEventType recData = NetworkTransport.Receive(out recHostId, out connectionId, out channelId, recBuffer, bufferSize, out dataSize, out error);
		_connectionId = connectionId;
		_recHostId = recHostId;
		switch (recData)
		{
		case NetworkEventType.Nothing: 
			break;
		case NetworkEventType.ConnectEvent:
			if (!_isServer)
			{
				// The client starts the ping-pong. StringToByte always yields bufferSize bytes, so
				// the full 1024-byte buffer is sent.
				byte[] arrayMessage = StringToByte(_voidMessage);
				NetworkTransport.Send (recHostId, connectionId, m_CommunicationChannel, arrayMessage, arrayMessage.Length, out error);	
			}else{
				// The server registers an empty queue for the new connection so that later sends
				// are queued for it.
				PendingMessage pending = new PendingMessage();
				pending.idConnection = connectionId;
				pending.message = string.Empty;
				_pendingMessagesList.Add(pending);
			}
			break;
		case NetworkEventType.DataEvent:
			// TrimEnd removes the zero padding. Example: the client queues "a/b" and then "c/d",
			// which gives "#a/b#c/d". Split on '#' this becomes "", "a/b" and "c/d", and the
			// listeners get ["a","b"] and ["c","d"].
			m_RecString = BytesToString(recBuffer).TrimEnd((char)0);
			string[] messages = m_RecString.Split('#');

			foreach (string message in messages) {
				// The length test drops the empty piece before a leading '#', and it also drops
				// any one-char message.
				if (message.Length > 1 && message!= _voidMessage) {
					foreach (IMultiplayerHandlerListener listener in _listeners) {						
						listener.OnMessageReceived(message.Split('/'));
					}
				}
			}
			m_SendString = _voidMessage;
			if (_isServer) {
				// The server answers only the sending connection, and only with that connection's
				// queue, which is then emptied.
				foreach (PendingMessage p in _pendingMessagesList) {
					if (p.idConnection == connectionId) {
						if (p.message != string.Empty) {
							m_SendString = p.message;
							p.message = string.Empty;
						}
					}
				}
			}else {
				if (_pendingMessage != string.Empty) {
					m_SendString = _pendingMessage;
					_pendingMessage = string.Empty;
				} else {
					m_SendString = _voidMessage;
				}
			}
			byte[] sendArrayMessage = StringToByte(m_SendString);
			NetworkTransport.Send (recHostId, connectionId, m_CommunicationChannel, sendArrayMessage, sendArrayMessage.Length, out error);	
			break;
		case NetworkEventType.DisconnectEvent:
			if (!_isServer) {
				Debug.Log(string.Format("DisConnect from host {0} connection {1}", recHostId, connectionId));
			}
			break;
		}
	}
	
	private void SendSocketMessage(string sendString)
	{
		if ( !_isServer)
		{
			// Capacity check on twice the combined length. If the new text does not fit,
			// everything queued earlier is replaced by it. Example: 300 queued chars plus 250 new
			// chars gives 1100, which is at least 1024, so only the new message stays.
			if ((_pendingMessage.Length + sendString.Length)*2 < bufferSize) {
				_pendingMessage = _pendingMessage + "#" + sendString;
			} else {
				_pendingMessage = sendString;
			}						
		}			
		else {
			foreach (PendingMessage p in _pendingMessagesList) {			
				if ((p.message.Length + sendString.Length)*2 < bufferSize) {
					p.message = p.message + "#" + sendString;
				} else {
					p.message = sendString;
				}	
			}		
		}
	}

	private string BytesToString(byte[] bytes)
	{
		string tempString = string.Empty;
		foreach (byte b in bytes) 
		{
			tempString += (char) b ;
		}
		return tempString;
	}

	private byte[] StringToByte(string s)
	{
		// Chars are cut to their low byte, and a string longer than bufferSize throws
		// IndexOutOfRangeException.
		byte[] bDataArray = new byte[ bufferSize ];
		for (int i = 0; i < s.Length; i++)
		{
			bDataArray[i] = (byte)s[i];
		}
		
		return bDataArray;
	}
}
