using UnityEngine;
using System;

/// <summary>
/// Asks to confirm a purchase, showing its price; Yes closes the dialog and runs the callback, No
/// or back only closes it.
/// </summary>
public class GuiBuyConfirm : Gui
{
	[SerializeField]
	private ButtonPrice _price;
	[SerializeField]
	private GameObject _btnYes;
	[SerializeField]
	private GameObject _btnNo;

	private Action _callback;

	public void SetValues(int pPrice, eCurrency pCurrency, Action pCallback)
	{
		_price.SetPrice(pPrice, pCurrency);
		_callback = pCallback;
	}

	protected override void pressButton(GameObject pButton)
	{
		if (pButton == _btnYes)
		{
			Close();
			if (_callback != null)
			{
				_callback();
			}
		}
		else if (pButton == _btnNo)
		{
			Close();
		}
	}
}
