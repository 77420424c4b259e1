/*
 * Panel with a single handled button; pressing buy asks GuiManager to destroy this panel's object.
 */
using UnityEngine;
using Types;

public class GuiSelectMode : Gui
{
	#region editor variables
		[SerializeField]
		private GameObject _btnBuy;
	#endregion

	protected override void pressButton(GameObject pButton)
	{
		if (pButton == _btnBuy)
		{
			GuiManager.Instance.DestroyGui (this.gameObject);
		}
	}
}
