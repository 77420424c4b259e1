/*
 * Adapts Google Play Games real-time multiplayer to the IMultiplayerHandler interface. It creates,
 * joins or accepts rooms and passes itself as the RealTimeMultiplayerListener, so the platform
 * reports back through its On... methods. A room connection goes first to the one stored callback,
 * if there is one, and then to every registered listener. Incoming bytes become a string with one
 * char per byte, are split on '/', and go to every listener. The listener list only exists after
 * Awake has run, so AddListener and any fan-out to listeners depend on that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

public class GooglePlayServicesMultiplayer : MonoBehaviour, RealTimeMultiplayerListener, IMultiplayerHandler
{
	/// <summary>
	/// Cache filled lazily by Instance; Destroy clears it, so the next access searches the scene
	/// again.
	/// </summary>
	private static GooglePlayServicesMultiplayer g_instance;

	
	private GameObject signedInObjects;
	private GameObject signedOutObjects;
	private TextMesh statusText;

	const int Opponents = 1;
	
	GooglePlayGames.Native.PInvoke.RealtimeManager mIncomingMatch;
	Invitation mIncomingInvite;
	private bool refreshingMatches;
	
	 List<IMultiplayerHandlerListener> _listeners;
	 
	 /// <summary>
	 /// Holds at most one pending callback. Each new match request with a callback overwrites it,
	 /// and OnRoomConnected invokes it and clears it.
	 /// </summary>
	 Action<bool,string,string,string> _CreateWithInvitationcallback;

	private Invitation mIncomingInvitation;
	private bool shouldAutoAccept;
	public string matchNow;
	private byte[] message;
	private bool reliable = true;
	/// <summary>
	/// Every string packet built by StreamWrite is exactly this many bytes long, whatever the
	/// message length.
	/// </summary>
	private int bufferSize = 1024;

	public static GooglePlayServicesMultiplayer Instance
	{
		get
		{
			if (g_instance == null) {
				// FindObjectOfType returns null when no such component is in the scene, so
				// Instance can be null.
				g_instance = FindObjectOfType<GooglePlayServicesMultiplayer>();
			}

			return g_instance;
		}
	}

	void Awake()
	{
		intialize();
	}
	
	public void intialize ()
	{
		// Calling this again replaces the list, which drops every listener already registered.
		_listeners = new List<IMultiplayerHandlerListener>();
	}

	void Update()
	{

	}

	public void Destroy ()
	{
		g_instance = null;
	}

	public bool getRefreshingMatches()
	{
		return refreshingMatches;
	}
	
	public void SignIn(Action<bool> callback) 
	{
		Debug.Log ("GooglePlayServicesMultiplayer SignIn");
		GooglePlayServicesHandler.Instance.SignIn(callback);
    }

    public bool isAutenticated()
    {
        return PlayGamesPlatform.Instance.IsAuthenticated();
    }

    public bool IsLogedIn()
    {
        return PlayGamesPlatform.Instance.IsAuthenticated();
    }

	/// <summary>
	/// Only acts when signed in. Otherwise nothing happens. The callback, like the invitation
	/// screen's, hears the next room connection.
	/// </summary>
	public void CreateQuickMatch(int MinOpponents,int MaxOpponents, Action<bool,string,string,string> callback)
	{
		if (PlayGamesPlatform.Instance.IsAuthenticated ()) {
			_CreateWithInvitationcallback = callback;
			Debug.Log ("GooglePlayServicesMultiplayer CreateQuickMatch");
			// Passing this object as the listener makes the platform call OnRoomConnected and
			// OnRealTimeMessageReceived on it for this room.
			PlayGamesPlatform.Instance.RealTime.CreateQuickGame ((uint)MinOpponents, (uint)MaxOpponents, 0, this);
			return;
		}
	}

    private void QuickMatch(bool success)
    {
		Debug.Log ("GooglePlayServicesMultiplayer QuickMatch success:" + success);
    }

	public void CreateWithInvitationScreen(int MinOpponents, int MaxOpponents)
	{
		if (PlayGamesPlatform.Instance.IsAuthenticated ()) {
			PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen ((uint)MinOpponents, (uint)MaxOpponents, 0, this);
			Debug.Log ("GooglePlayServicesMultiplayer CreateWithInvitationScreen ");
			return;
		}
	}

	public void CreateWithInvitationScreen(int MinOpponents, int MaxOpponents, Action<bool,string,string,string> callback)
	{
		// The callback is stored before the authentication check, so it stays pending and fires on
		// a later room connection even if this request does nothing.
		_CreateWithInvitationcallback = callback;
		if (PlayGamesPlatform.Instance.IsAuthenticated ()) {
			PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen((uint)MinOpponents, (uint)MaxOpponents, 0, this);
			Debug.Log ("GooglePlayServicesMultiplayer CreateWithInvitationScreen 2 ");
			return;
		}
	}

	public void LeaveRoom()
	{
		if (PlayGamesPlatform.Instance.IsAuthenticated ()) {
			Debug.Log ("GooglePlayServicesMultiplayer LeaveRoom ");
			PlayGamesPlatform.Instance.RealTime.LeaveRoom ();
		} 
	}

	
	public void AccesptFromInbox()
	{
		if (PlayGamesPlatform.Instance.IsAuthenticated ()) {
			Debug.Log ("GooglePlayServicesMultiplayer AccesptFromInbox ");
			PlayGamesPlatform.Instance.RealTime.AcceptFromInbox (this);
		}
	}

	/// <summary>
	/// The parameter hides the field of the same name. Only real-time invitations are handled, and
	/// they are accepted at once, whether auto-accept is requested or not.
	/// </summary>
	public void OnInvitationReceived(Invitation invitation, bool shouldAutoAccept){

		if (invitation.InvitationType != GooglePlayGames.BasicApi.Multiplayer.InvitationType.RealTime) {
			return;
		}
		Debug.Log ("GooglePlayServicesMultiplayer OnInvitationReceived ");
		mIncomingInvite = invitation;
		// Accepting with this as the listener means OnRoomConnected reports the result. There is
		// no stored callback unless an earlier request left one.
		PlayGamesPlatform.Instance.RealTime.AcceptInvitation (invitation.InvitationId, this);
		
	}

	
	private void OnConect(bool success){
		Debug.Log("GooglePlayServicesMultiplayer OnConect success:" + success);
		foreach (IMultiplayerHandlerListener listener in _listeners) {
			listener.OnRoomConnected(success);
		}
	}

	public void OnRoomSetupProgress(float percent)
	{
		Debug.Log("GooglePlayServicesMultiplayer OnRoomSetupProgress "+ percent);
	}

	/// <summary>
	/// The stored callback hears the outcome, with empty strings, then is cleared so it fires at
	/// most once. Listeners are always notified afterwards.
	/// </summary>
	public void OnRoomConnected(bool success)
	{
		if (_CreateWithInvitationcallback != null) {
			_CreateWithInvitationcallback(success, string.Empty,string.Empty, string.Empty);
			_CreateWithInvitationcallback = null;
		}
		OnConect (success);
	}

	public void OnLeftRoom()
	{
		Debug.Log("GooglePlayServicesMultiplayer OnLeftRoom ");
	}

	public void OnParticipantLeft(GooglePlayGames.BasicApi.Multiplayer.Participant participant)
	{
		Debug.Log("GooglePlayServicesMultiplayer OnParticipantLeft ");
	}

	public void OnPeersConnected(string[] participantIds)
	{
	}

	public void OnPeersDisconnected(string[] participantIds)
	{
	}


	void GetAllInvitations(GooglePlayGames.BasicApi.Multiplayer.Invitation[] invites) {
		Debug.Log("Got " + invites.Length + " invites");
		string description = "";
		GooglePlayGames.BasicApi.Multiplayer.Invitation invitation = null;
		foreach (GooglePlayGames.BasicApi.Multiplayer.Invitation inv in invites) {
			
			description += " " + inv.InvitationId + 
				" (" + inv.InvitationType + ") from " +
					inv.Inviter + "\n";
			if (invitation == null) {
				invitation = inv;
			}
		}
      }

	public void LoadImage(string url, GameObject invitation)
	{
		StartCoroutine(RealLoadImage(url, invitation));
	}
	

	IEnumerator RealLoadImage(string url, GameObject invitation)
	{
		using (WWW imageURLWWW = new WWW(url))
		{
			yield return imageURLWWW;
		
			if (imageURLWWW.texture != null) {
			}
		}
		yield return null;
	}
	
	public void acceptInvitation(string invitationID)
	{
		Debug.Log ("GooglePlayServicesMultiplayer acceptInvitation ");
		PlayGamesPlatform.Instance.RealTime.AcceptInvitation (invitationID, this);
	}

	public void declineInvitation(string invitationID)
	{
		PlayGamesPlatform.Instance.RealTime.DeclineInvitation (invitationID);
	}
	

	
	private void OnMatchStarted(bool success, GooglePlayGames.Native.PInvoke.RealtimeManager match) {
		Debug.Log("GooglePlayServicesMultiplayer OnMatchStarted success:" + success);
		if (success) {
			matchNow = match.ToString();
			mIncomingMatch = match;
		}
	}


	
	public void refreshAll()
	{
		if (!refreshingMatches)
		{
			// Sets the flag that getRefreshingMatches reports; nothing in this class sets it back
			// to false.
			refreshingMatches = true;
		}
	}


	public string GetSelf()
	{
		// "0" is returned when the player is not authenticated or the platform reports no self
		// participant.
		string selfId = "0";
		if (isAutenticated ()) {
			Participant self = PlayGamesPlatform.Instance.RealTime.GetSelf ();
			if (self != null) {
				selfId = self.ParticipantId;
			} 
		}
		return selfId;
	}

	public List<string> GetParticipantsIds()
	{
		List<string> ids = new List<string> ();
		foreach (Participant p in PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants ()) {
			ids.Add (p.ParticipantId);
		}
		return ids;
	}

	/// <summary>
	/// The inviter of the current invitation is treated as the server. Without one (a quick match,
	/// or the room's creator) this player is.
	/// </summary>
	public string GetServerId()
	{
		Invitation invitation = PlayGamesPlatform.Instance.RealTime.GetInvitation ();
		// Every peer that joined through the same invitation gets the same inviter id, so they
		// agree on one server.
		return invitation != null ? invitation.Inviter.ParticipantId : GetSelf ();
	}

	private 	void OnMessageReceived(string senderId, byte[] data)
	{
		// Each byte becomes one char, and zero padding is kept. For example, "3/7" sent through
		// SendPacket(string) arrives as 1024 bytes and splits into "3" and "7" followed by 1021
		// '\0' chars.
		string[] parts = StreamRead (data).Split ('/');
		foreach (IMultiplayerHandlerListener listener in _listeners) {
			listener.OnMessageReceived( parts);
		}
	}
	
	public void OnRealTimeMessageReceived (bool isReliable, string senderId, byte[] data)
	{
		OnMessageReceived (senderId, data);
	}

	public void SendPacket(byte[] message, bool reliable)
	{
		// Byte-array overloads send the array as given; without a flag they send reliably.
		PlayGamesPlatform.Instance.RealTime.SendMessageToAll (reliable, message);
	}

	public void SendPacket(byte[] message, bool reliable, string participantId)
	{
		PlayGamesPlatform.Instance.RealTime.SendMessage (reliable, participantId, message);
	}

	public void SendPacket(byte[] message)
	{
		PlayGamesPlatform.Instance.RealTime.SendMessageToAll (true, message);
	}

	public void SendPacket (string message)
	{
		// String overloads always send unreliably, as a full 1024-byte buffer.
		PlayGamesPlatform.Instance.RealTime.SendMessageToAll (false, StreamWrite (message));
	}

	public void SendPacket (string message, string participantId)
	{
		PlayGamesPlatform.Instance.RealTime.SendMessage (false, participantId, StreamWrite (message));
	}


	
	public void AddListener(IMultiplayerHandlerListener aListener)
	{
		_listeners.Add (aListener);
	}	
	
	public void RemoveListener(IMultiplayerHandlerListener aListener)
	{
		foreach (IMultiplayerHandlerListener listener in _listeners) {
			if (listener == aListener) {
				// The break right after Remove stops the foreach before its enumerator advances
				// over the changed list. Only the first matching entry is removed.
				_listeners.Remove(listener);
				break;
			}
		}
	}
	
	public void RemoveAllListener()
	{
		_listeners.Clear();
	}

	private byte[] StreamWrite (string s)
	{
		// Each char is cut to its low byte, so chars above 255 change. A string longer than
		// bufferSize throws IndexOutOfRangeException.
		byte[] bDataArray = new byte[ bufferSize ];
		for (int i = 0; i < s.Length; i++)
		{
			bDataArray[i] = (byte)s[i];
		}

		return bDataArray;
	}

	private string StreamRead (byte[] data)
	{
		string s = string.Empty;
		
		foreach(byte c in data)
		{
			// String concatenation inside the loop builds a new string for each byte, so the work
			// grows with the square of the packet length.
			s += (char)c; 
		}
		
		return s;
	}
}
