using UnityEngine;

/// <summary>
/// Single offer entry; its buttons have no effect.
/// </summary>
public class GuiOfertaIAPItem : Gui
{

	// Use this for initialization
	void Start () {
		
	}


	/// <summary>
	/// Pulsar un botón del gui
	/// </summary>
	protected override void pressButton (GameObject pButton)
	{
	}
}
