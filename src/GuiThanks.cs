/*
 * Closes the thanks screen when its button is pressed, then calls ShowGooglePlusButton if a
 * car-selection screen exists in the scene.
 */
using UnityEngine;

public class GuiThanks : Gui
{
	[SerializeField] private GameObject _button;
	
	protected override void pressButton(GameObject pButton)
	{
		if(pButton == _button)
		{			
			Close();
			if(FindObjectOfType<GuiCarSelection>() != null)
			{
				Configuration.Instance.ShowGooglePlusButton();
			}
		}
	}

}
