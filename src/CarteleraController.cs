/*
 * Shows one ad on a two-faced billboard. SetAd writes the same sprite and text to both renderer
 * and text pairs, so the two sides always match. The other methods are empty.
 */
using UnityEngine;

public class CarteleraController : MonoBehaviour
{

    [SerializeField]
    private SpriteRenderer _renderer;
    [SerializeField]
    private SpriteRenderer _renderer2;
    [SerializeField]
    private TextMesh _text;
    [SerializeField]
    private TextMesh _text2;
    private CartelerasManager _manager;

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetAd(Sprite pSprite, string pText)
    {

        _renderer.sprite = pSprite;
        _renderer2.sprite = pSprite;
        _text.text = pText;
        _text2.text = pText;
    }

    private void OnDestroy()
    {	}
}
