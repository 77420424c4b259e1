/*
 * Connects lobby buttons and an input field to the MultiplayerController singleton, and relays
 * short text messages between clients and the server. The component registers itself as a listener
 * in Start, so the controller calls OnMessageReceived, and it unregisters in OnDestroy. A client
 * sends text tagged "Mc", and the server sends it out again tagged "Ms". StartGame sets a freeride
 * mission, loads the in-game scene locally and asks the other players to load it too.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIMultiplayer : MonoBehaviour, IMultiplayerSync 
{	
	[SerializeField] InputField _input;

	// Use this for initialization
	void Start () {
		// Registering here is what routes incoming packets to OnMessageReceived, and OnDestroy
		// must undo it.
		MultiplayerController.Instance.AddListener( this );
		bool login = MultiplayerController.Instance.IsLogedIn();
		// When UseGPS is off, the input field holds the server address and starts with a fixed
		// default value.
		if(!MultiplayerController.Instance.UseGPS)
		{
			_input.text = "192.168.1.104";
		}
	}

	void OnDestroy()
	{
		// The check skips removal once the controller instance is gone, which can happen when both
		// are destroyed together.
		if( MultiplayerController.Instance )
			MultiplayerController.Instance.RemoveListener( this );
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void CreateWithInvitationScreen()
	{
		MultiplayerController.Instance.CreateWithInvitationScreen( onCreateWithInvitationScreen );
	}

	public void CreateQuick()
	{
		MultiplayerController.Instance.CreateQuickGame( onCreateQuickGame );
	}

	public void Leave()
	{
		MultiplayerController.Instance.LeaveRoom();
	}

	public void Join()
	{
		if(!MultiplayerController.Instance.UseGPS)
		{
			// The address must be set before JoinToMatch so the join goes to the typed server.
			MultiplayerController.Instance.SetServerIp( _input.text );
		}

		MultiplayerController.Instance.JoinToMatch( OnJoin );
	}

	public void ShowPlayers()
	{
		if( MultiplayerController.Instance.IsLogedIn() )
		{
			foreach( string s in MultiplayerController.Instance.GetParticipantsIds() )
			{
			}
			foreach( Player p in PlayersManager.Instance.Players )
			{
			}
		}
	}

	public void ShowPing()
	{
		MultiplayerController.Instance.SendPing();
	}

	public void StartGame()
	{
		// The mission type is set before the scene load so the in-game scene finds freeride
		// already chosen.
		FindObjectOfType<MissionManager>().MissionInfo.MissionType = eMission.freeride;
		sendText( "Starting Game" );
		GuiManager.Instance.LoadScene(eScene.SceneInGame);
		GuiManager.Instance.SendLoadScene( eScene.SceneInGame );
	}

	public void GoMenu()
	{
		GuiManager.Instance.LoadScene(eScene.SceneMenu);
	}

	void loginCallback( bool val )
	{
		if( val )
		{
		}
		else
		{
		}
	}

	public void SendText() {
		if( MultiplayerController.Instance.IsLogedIn() )
		{
			sendText( _input.text );
		}
	}

	/// <summary>
	/// Wraps text as tag/text/, for example "hi" becomes "Mc/hi/" on a client and "Ms/hi/" on the
	/// server. The trailing slash is what OnMessageReceived's Length - 2 relies on.
	/// </summary>
	void sendText( string text )
	{
		if( !MultiplayerController.Instance.IsServer )
		{
			MultiplayerController.Instance.SendPacketToServer( "Mc/" + text + "/" );
		}
		else
		{
			MultiplayerController.Instance.SendPacket( "Ms/" + text + "/" );
		}
	}

	void onCreateWithInvitationScreen ( bool val, string IDString,  string nombreOponente, string creador)
	{
		if( val )
		{
		}
		else
		{
		}
	}
	
	void onCreateQuickGame( bool val, string IDString,  string nombreOponente, string creador )
	{
		if( val )
		{
		}
		else
		{
		}
	}

	void OnJoin( bool success )
	{
	}
	
	/// <summary>
	/// message[0] is the tag before the first slash, and the fields after it, up to the last slash,
	/// the text, which may hold slashes itself.
	/// </summary>
	public void OnMessageReceived(string[] message)
	{
		if( message[ 0 ] == "Mc" && MultiplayerController.Instance.IsServer )
		{
			// For a received "Mc/a/b/", the parts are ["Mc","a","b",""], so joining from index 1
			// with count 2 gives "a/b", which the server resends as "Ms/a/b/".
			sendText( string.Join( "/", message, 1, message.Length - 2 ) );
		}

		if( message[ 0 ] == "Ms" && !MultiplayerController.Instance.IsServer )
		{
			
		}
	}

	public void OnConnect(bool success)
	{
	}

	public string GetID()
	{
		return null;
	}
}
