/*
 * Applies the current game language to the TextMesh on the same object. It picks a font and the
 * matching renderer material, scales the transform relative to its first recorded scale, and fills
 * the text from the localization table by a serialized key. Awake swaps in the Thai line-split
 * setting when Thai is active, then runs ChangeLanguage, which can be called again after a
 * language switch. The original scale is captured only once, so repeated calls don't compound the
 * factors.
 */
using UnityEngine;

public class LanguageText : MonoBehaviour
{
	[SerializeField]
	string _id;
	string _lang;
	TextMesh _text;

	/// <summary>
	/// Passed to GetLanguageValue together with the key. For Thai, Awake replaces it with
	/// _charDivisionTh when that value is nonzero.
	/// </summary>
	[SerializeField]
	int _charDivision;

	[SerializeField]
	int _charDivisionTh;

	[SerializeField]
	bool _isToUpper;

	[SerializeField]
	bool _isDefaultSetFont;

	[SerializeField]
	private float _rusianTextSizeFactor = 1f;

	[SerializeField]
	private float _germanTextSizeFactor = 1f;
	
	[SerializeField]
	private float _italianTextSizeFactor = 1f;

	[SerializeField]
	private float _notoTextSizeFactor = 1f;

	/// <summary>
	/// Zero means not yet captured; ChangeLanguage records localScale here on its first call.
	/// </summary>
	private Vector3 _originalSize = Vector3.zero;

	void Awake()
	{
		switch (Configuration.Instance.getLanguague())
		{
			case eLanguague.En: break;
			case eLanguague.Es: break;
			case eLanguague.Pt: break;
			case eLanguague.Ru: break;
			case eLanguague.It: break;
			case eLanguague.Fr: break;
			case eLanguague.De: break;
			case eLanguague.Ar: break;
			case eLanguague.Zh: break;
			case eLanguague.Nl: break;
			case eLanguague.Hi: break;
			case eLanguague.Id: break;
			case eLanguague.Ja: break;
			case eLanguague.Ko: break;
			case eLanguague.Pl: break;
			case eLanguague.Th:
			{
				if (_charDivisionTh != 0)
				{
					_charDivision = _charDivisionTh;
				}
				break;
			}
			case eLanguague.Tr: break;
			case eLanguague.Max: break;
		}
		ChangeLanguage();
	}

	void Update()
	{
	}

	public void ChangeLanguage()
	{
		if (_originalSize == Vector3.zero)
		{
			_originalSize = transform.localScale;
		}

		_text = GetComponent<TextMesh>();
		_lang = Configuration.Instance.getLanguague().ToString();

		// Saved before the material swap and written onto the newly assigned material at the end,
		// so the text keeps its color across font changes.
		Color previousColor = _text.color;
		
		if (_isDefaultSetFont)
		{
			if (_lang == "Ru")
			{
				_text.font = PrefabsList.Instance.RussianFontDefaultSet;
				GetComponent<Renderer>().material = PrefabsList.Instance.RussianFontDefaultSet.material;
			}
			else if (_lang == "Ar" || _lang == "Zh" || _lang == "Hi" || _lang == "Ja" || _lang == "Ko" || _lang == "Pl" || _lang == "Th" || _lang == "Tr")
			{
				_text.font = PrefabsList.Instance.NotoFontDefaultSet;
				GetComponent<Renderer>().material = PrefabsList.Instance.NotoFontDefaultSet.material;
				transform.localScale = _originalSize * _notoTextSizeFactor;
			}
			else
			{
				_text.font = PrefabsList.Instance.NormalFontDefaultSet;
				GetComponent<Renderer>().material = PrefabsList.Instance.NormalFontDefaultSet.material;
			}
		}
		else if (_lang == "Ru")
		{
			_text.font = PrefabsList.Instance.RussianFont;
			GetComponent<Renderer>().material = PrefabsList.Instance.RussianFont.material;
		}
		else
		{
			_text.font = PrefabsList.Instance.NormalFont;
			GetComponent<Renderer>().material = PrefabsList.Instance.NormalFont.material;
		}

		// Russian, Italian and German multiply the original scale by their own factor, and every
		// other language resets to the original. The check below then overrides this for Noto-font
		// languages.
		switch (Configuration.Instance.getLanguague())
		{
			case eLanguague.Ru:
			{
				transform.localScale = _originalSize * _rusianTextSizeFactor;
				break;
			}
			case eLanguague.It:
			{
				transform.localScale = _originalSize * _italianTextSizeFactor;
				break;
			}
			case eLanguague.De:
			{
				transform.localScale = _originalSize * _germanTextSizeFactor;
				break;
			}
			default:
			{
				transform.localScale = _originalSize;
				break;
			}
		}
		
		// Runs after the switch, so the Noto factor applies to these languages whether or not
		// _isDefaultSetFont is set.
		if (_lang == "Ar" || _lang == "Zh" || _lang == "Hi" || _lang == "Ja" || _lang == "Ko" || _lang == "Pl" || _lang == "Th" || _lang == "Tr")
		{
			transform.localScale = _originalSize * _notoTextSizeFactor;
		}
		
		// An empty key leaves the current text as it is, though the font and scale have still
		// changed.
		if (_id != string.Empty)
		{
			_text.text = Configuration.Instance.GetLanguageValue(_id, _charDivision);
			if (_lang == "Ar")
			{
				// Arabic text is reversed character by character ("abc" becomes "cba") before any
				// upper-casing.
				_text.text = invertirOrden(_text.text);
			}

			if (_isToUpper)
				_text.text = _text.text.ToUpper();
		}

		GetComponent<Renderer>().material.color = previousColor;
	}

	private string invertirOrden(string text)
	{
		string reversed = string.Empty;
		for (int i = text.Length - 1; i >= 0; i--)
		{
			reversed += text[i];
		}
		return reversed;
	}

}
