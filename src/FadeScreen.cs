using System.Collections;
using UnityEngine;

/// <summary>
/// Full-screen sprite in front of the GUI camera that fades the view to or from black or white, and
/// flashes white for the speed cameras. It runs on unscaled time, so it also works in the pause.
/// </summary>
public class FadeScreen : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer _sprite;
	/// <summary>
	/// Alpha change per second.
	/// </summary>
	[SerializeField]
	private float _fadeSpeed = 2f;
	[SerializeField]
	private float _flashSpeed = 8f;

	void Awake()
	{
		if (_sprite == null)
		{
			_sprite = GetComponent<SpriteRenderer>();
		}
	}

	public void FadeInBlack()
	{
		fade(Color.black, 1f, _fadeSpeed);
	}

	public void FadeOutBlack()
	{
		fade(Color.black, 0f, _fadeSpeed);
	}

	public void FadeInWhite()
	{
		fade(Color.white, 1f, _fadeSpeed);
	}

	public void Flash()
	{
		StopAllCoroutines();
		StartCoroutine(iFlash());
	}

	private void fade(Color pColor, float pAlpha, float pSpeed)
	{
		StopAllCoroutines();
		StartCoroutine(iFade(pColor, pAlpha, pSpeed));
	}

	private IEnumerator iFade(Color pColor, float pAlpha, float pSpeed)
	{
		Color c = new Color(pColor.r, pColor.g, pColor.b, _sprite.color.a);
		_sprite.color = c;
		while (c.a != pAlpha)
		{
			yield return null;
			c.a = Mathf.MoveTowards(c.a, pAlpha, pSpeed * Time.unscaledDeltaTime);
			_sprite.color = c;
		}
	}

	private IEnumerator iFlash()
	{
		yield return iFade(Color.white, 1f, _flashSpeed);
		yield return iFade(Color.white, 0f, _flashSpeed);
	}
}
