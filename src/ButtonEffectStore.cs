/*
 * Animates a store tab button between a selected and unselected look. agrandar and achicar set the
 * target state and swap the background sprite. Every Update, Escalar eases scale, depth and the
 * active icon's alpha toward that state.
 */
using UnityEngine;

public class ButtonEffectStore : MonoBehaviour
{
    private GameObject _btnPressed;
    #region effect
    [SerializeField]
    private GameObject icono_activo;
    [SerializeField]
    private GameObject icono_inactivo;
    [SerializeField]
    private Sprite _active;
    [SerializeField]
    private Sprite _desactive;
    [SerializeField]
    private SpriteRenderer _spRenderer;
    private SpriteRenderer _spIconoActivo;
    private SpriteRenderer _spIconoInactivo;
    private bool _achicar;
    /// <summary>
    /// Target scales: 1.05 for the enlarged state and 1 for the shrunk state.
    /// </summary>
    private Vector3 _sizeGrande = new Vector3(1.05f, 1.05f, 1.05f);
    private Vector3 _sizeChico = new Vector3(1f, 1f, 1f);
    #endregion


    void Awake()
    {
        // The icon renderers are cached in Awake, before Start hides both icons.
        _spIconoActivo = icono_activo.GetComponent<SpriteRenderer>();
        _spIconoInactivo = icono_inactivo.GetComponent<SpriteRenderer>();
    }

    // Use this for initialization
    void Start()
    {
        icono_inactivo.SetActive(false);
        icono_activo.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        Escalar();
    }

    public void agrandar()
    {
        _achicar = false;
        _spRenderer.sprite = _active;
    }
    public void achicar()
    {
        _achicar = true;
        _spRenderer.sprite = _desactive;
    }
    private void Escalar()
    {
        if (_achicar)
        {
            // Lerping by deltaTime times 10 each frame closes most of the gap within a fraction of
            // a second but never lands exactly on the target. The shrunk state moves to Z -1.5 and
            // fades the active icon toward alpha 0.5.
            transform.localScale = Vector3.Lerp(transform.localScale, _sizeChico, Time.deltaTime * 10f);
            transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(transform.localPosition.x, transform.localPosition.y, -1.5f), Time.deltaTime * 10f);
            icono_activo.SetActive(true);
            var color = _spIconoActivo.color;
            color.a = Mathf.Lerp(color.a, 0.5f, Time.deltaTime * 10f);
            _spIconoActivo.color = color;
        }
        else
        {
            // The enlarged state moves to Z -2, in front of the shrunk position, and brings the
            // active icon back to full alpha.
            transform.localScale = Vector3.Lerp(transform.localScale, _sizeGrande, Time.deltaTime * 10f);
            transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(transform.localPosition.x, transform.localPosition.y, -2f), Time.deltaTime * 10f);
            icono_activo.SetActive(true);
            var color = _spIconoActivo.color;
            color.a = Mathf.Lerp(color.a, 1f, Time.deltaTime * 10f);
            _spIconoActivo.color = color;
        }

    }

    public void setActiveButton(bool pValue)
    {
        // Escalar switches the active icon on again every frame, so a false value here holds only
        // until the next Update.
        icono_activo.SetActive(pValue);
    }
}
