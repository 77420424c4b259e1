using UnityEngine;

/// <summary>
/// Purchase offer screen; pressing a button does nothing yet.
/// </summary>
public class GuiOfertaIAP : Gui
{
	//============================================================================
	// INSPECTOR FIELDS
	//============================================================================
	
	[SerializeField] private GameObject _btnBuy;

	// Use this for initialization
	void Start () {
		
		// The camera comes from GuiManager instead of a name search.
		_GuiCamera = GuiManager.Instance.GuiCamera;
	}


	/// <summary>
	/// Pulsar un botón del gui
	/// </summary>
	protected override void pressButton (GameObject pButton)
	{
	}
}
