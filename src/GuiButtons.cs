/*
 * Detects touch presses on GUI objects: it finds a camera whose name contains "GUI", raycasts
 * touches through it against _LayerMask, and stores in _buttonPressed the object hit when a touch
 * begins and ends on the same object.
 */
using UnityEngine;

public class GuiButtons : MonoBehaviour {
	#region Layers
	[Header("Buttons Layer")]
	[SerializeField]
	private LayerMask _LayerMask;
	#endregion
	#region Cameras
	private Camera _GuiCamera;
	#endregion

	#region Buttons Events
	private GameObject _buttonBeganPressed;
	private GameObject _buttonPressed;
	#endregion

	#region Initialization
	private void Init(){
		// If several camera names contain "GUI", the last one in Camera.allCameras wins; if none
		// matches, _GuiCamera stays null.
		foreach (Camera c in Camera.allCameras){
			if(c.name.Contains("GUI")){
				_GuiCamera = c;
			}
		}
		
		// Places this object one unit along world z from the GUI camera.
		transform.position = _GuiCamera.transform.position + Vector3.forward;
	}
	
	private void Start () {
		Init();
	}
	
	private void Update () {
		UnityMobile_TouchUpdate();
	}
	#endregion

	#region Editor TouchUpdate
	void UnityMobile_TouchUpdate(){
		foreach (Touch touch in Input.touches){
			if (touch.phase == TouchPhase.Began){
				OnPointerDown(new Vector3(touch.position.x, touch.position.y, 0));
			}
			if (touch.phase == TouchPhase.Ended){
				OnPointerUp(new Vector3(touch.position.x, touch.position.y, 0));
			}
			if (touch.phase == TouchPhase.Moved){
				OnPointerMove(new Vector3(touch.position.x, touch.position.y, 0));
			}
		}
	}
	#endregion
	
	#region Touch Handlers
	void OnPointerMove (Vector3 pointer){
		
	}
	
	void OnPointerDown ( Vector3 position) {
		RaycastHit hit = new RaycastHit();
		// Reset on every touch down, so a press that misses clears the earlier start object.
		_buttonBeganPressed = null;
		if(Physics.Raycast(_GuiCamera.ScreenPointToRay(position), out hit, 20f,_LayerMask)){
			_buttonBeganPressed = hit.transform.gameObject;
		}
	}

	void OnPointerUp ( Vector3 position) {
		RaycastHit hit = new RaycastHit();
		if(Physics.Raycast(_GuiCamera.ScreenPointToRay(position), out hit, 20f,_LayerMask)){
			GameObject button = hit.transform.gameObject;
			if(button == _buttonBeganPressed){
				// Only overwritten by a later completed press; a miss does not clear it.
				_buttonPressed = _buttonBeganPressed;
			}
		}
	}
	#endregion
}
