/*
 * Shows a radar speed in km/h with either a reward line or red speed text. It then removes itself
 * after _timeToClose seconds.
 */
using System.Collections;
using UnityEngine;

public class GuiSpeedRadar : Gui
{
	[SerializeField]
	private TextMesh _velocity;
	[SerializeField]
	private TextMesh _textReward;
	[SerializeField]
	private float _timeToClose = 3f;

	public void setVelocity(int pVel, int pReward, bool pPass)
	{
		_velocity.text = pVel.ToString() + " " + Configuration.Instance.GetLanguageValue("lbl_kmph_radar");
		_textReward.gameObject.SetActive(pPass);
		
		if(pPass)
			_textReward.text = "+" + pReward.ToString();
		else
			_velocity.GetComponent<MeshRenderer>().material.color = Color.red;
		
		StartCoroutine(guiFX());
	}

	private IEnumerator guiFX()
	{
		float time = 0f;
		// Also stops early once GuiManager no longer reports this as the front GUI. In either case
		// it is then destroyed.
		while (time < _timeToClose && GuiManager.Instance.getIsFrontGui(gameObject))
		{
			time += Time.deltaTime;
			yield return null;
		}
		GuiManager.Instance.DestroyGui(gameObject);
	}

	protected override void pressEscape() { }

	protected override void pressButton(GameObject pButton) { }

	protected override void Close()
	{

	}
}
