/*
 * Runs a popup whose buttons are 3D objects hit by raycasts from the GUI camera, not UI events. A
 * button acts only when the same object is hit on touch down and on touch up. Ok, Close or the
 * Escape key destroy the popup. Duplicate starts a freeride mission and shows a loading dialog
 * once.
 */
using UnityEngine;

public class GuiNewGift : MonoBehaviour 
{	
	[SerializeField] private LayerMask _LayerMask;
	[SerializeField] private GameObject _btnOk;
	[SerializeField] private GameObject _btnClose;
	[SerializeField] private GameObject _btnDuplicate;

	private Camera _GuiCamera;
	private GameObject _btnPressed;

    private bool _press;

	// Use this for initialization
	void Start () {
		// The last camera whose name contains "GUI" wins, and if none matches, _GuiCamera stays
		// null.
		foreach( Camera c in Camera.allCameras )
			if( c.name.Contains( "GUI" ) )
				_GuiCamera = c;
	}
	
	// Update is called once per frame
	void Update () {
		if( Input.GetKeyUp( KeyCode.Escape ) )
		{
			Destroy( gameObject );
		}

		UnityMobile_TouchUpdate();
	}

	void UnityEditor_WebPlayer_TouchUpdate()
	{
		if( Input.GetMouseButtonDown( 0 ) )
		{
			OnPointerDown( Input.mousePosition, 0 );
		}
		else if( Input.GetMouseButton( 0 ) )
		{
			OnPointerMove( Input.mousePosition, 0 );
		}
		else if( Input.GetMouseButtonUp( 0 ) )
		{
			OnPointerUp( Input.mousePosition, 0 );
		}

		Update_Keyboard ();
	}

	void Update_Keyboard()
	{
	}

	void UnityMobile_TouchUpdate()
	{
		// Each touch is in one phase per frame, so only one branch runs for it. All fingers share
		// _btnPressed, so the latest touch-down replaces it.
		foreach (Touch touch in Input.touches)
		{
			if ( touch.phase == TouchPhase.Began )
			{
				OnPointerDown( new Vector3( touch.position.x,touch.position.y, 0 ), touch.fingerId );
			}
			if ( touch.phase == TouchPhase.Ended )
			{
				OnPointerUp( new Vector3( touch.position.x,touch.position.y, 0 ), touch.fingerId );
			}
			if ( touch.phase == TouchPhase.Moved )
			{
				OnPointerMove( new Vector3( touch.position.x,touch.position.y, 0 ), touch.fingerId );
			}
		}
	}

	private void OnPointerDown( Vector3 pointer, int id )
	{
		RaycastHit hit  = new RaycastHit();
		// Only colliders on _LayerMask layers within 20 units of the camera count as buttons.
		if(Physics.Raycast((_GuiCamera.ScreenPointToRay(pointer)), out hit, 20f, _LayerMask))
		{
			_btnPressed = hit.transform.gameObject;
		}
	}
	
	private void OnPointerMove( Vector3 pointer, int id )
	{
		
	}

	private void OnPointerUp( Vector3 pointer, int id )
	{
		RaycastHit hit  = new RaycastHit();
		if(Physics.Raycast((_GuiCamera.ScreenPointToRay(pointer)), out hit, 20f, _LayerMask))
		{
			GameObject buttonUp = hit.transform.gameObject;
			// Pressing on one button and releasing on another does nothing.
			if( buttonUp == _btnPressed )
			{
				if(buttonUp.Equals(_btnOk))
					Destroy( gameObject );
				if(buttonUp.Equals(_btnClose))
					Destroy( gameObject );
				// _press lets only the first Duplicate tap start the scene load and open the
				// loading dialog.
				if(buttonUp.Equals(_btnDuplicate) && !_press)
				{
					goFreeRide();
					GuiManager.Instance.AddGui("GuiConfirm").GetComponent<GuiConfirm>().SetNoButtons(Configuration.Instance.GetLanguageValue("loading", 15), true);
					_press = true;
				}
			}
		}
		// This is cleared on every release, even a miss, so each action needs a new touch-down
		// hit.
		_btnPressed = null;
	}

	void  goFreeRide()
	{
		MissionManager missionManager = FindObjectOfType<MissionManager>();
		// The mission flags are set before the scene loads so the in-game scene starts a freeride
		// mission that is not random.
		missionManager.MissionInfo.MissionType = eMission.freeride;
		missionManager.AccesFromFreeride = false;
		Main.Instance.MissionManager.setIsRandomMission (false);
		GuiManager.Instance.LoadScene(eScene.SceneInGame);
	}
}
