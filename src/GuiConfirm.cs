using UnityEngine;
using System;

/// <summary>
/// A message with Yes and No, with OK alone, or with no buttons (a notice such as "loading" that
/// stays until the scene goes). The callback gets the answer once the dialog is closed.
/// </summary>
public class GuiConfirm : Gui
{
	[SerializeField]
	private TextMesh _text;
	[SerializeField]
	private GameObject _btnYes;
	[SerializeField]
	private GameObject _btnNo;
	[SerializeField]
	private GameObject _btnOk;
	[SerializeField]
	private GameObject _background;

	private Action<bool> _callback;
	private bool _noButtons;

	public void SetValues(string pText, Action<bool> pCallback)
	{
		SetValues(pText, pCallback, false);
	}

	/// <summary>
	/// With pOnlyOk the dialog shows OK alone, which answers true.
	/// </summary>
	public void SetValues(string pText, Action<bool> pCallback, bool pOnlyOk)
	{
		_text.text = pText;
		_callback = pCallback;
		_btnYes.SetActive(!pOnlyOk);
		_btnNo.SetActive(!pOnlyOk);
		_btnOk.SetActive(pOnlyOk);
	}

	public void SetBackground(bool pValue)
	{
		_background.SetActive(pValue);
	}

	public void SetNoButtons(string pText, bool pBackground)
	{
		_text.text = pText;
		_noButtons = true;
		_btnYes.SetActive(false);
		_btnNo.SetActive(false);
		_btnOk.SetActive(false);
		SetBackground(pBackground);
	}

	protected override void pressButton(GameObject pButton)
	{
		if (pButton == _btnYes || pButton == _btnOk)
		{
			answer(true);
		}
		else if (pButton == _btnNo)
		{
			answer(false);
		}
	}

	/// <summary>
	/// Back answers No, or OK when that is the only button; a notice without buttons stays.
	/// </summary>
	protected override void pressEscape()
	{
		if (!_noButtons)
		{
			answer(_btnOk.activeSelf);
		}
	}

	private void answer(bool pValue)
	{
		Close();
		if (_callback != null)
		{
			_callback(pValue);
		}
	}
}
