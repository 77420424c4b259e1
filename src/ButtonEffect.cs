/*
 * Adds press feedback to a world-space button. It can scale the button along animation curves with
 * an optional lens flare, tint its sprite while touched, play a click sound once per touch, and
 * follow a target position. Update runs each enabled effect in turn. The touch handlers raycast
 * from cameras named _cameraName and set the flags that start the scale and color effects. Both
 * the start and end scale animations share one timer. The end animation waits until the start
 * animation has finished. Callers use setAnimacionBoton and setAnimacionBotonEnd to trigger them
 * and get their duration back.
 */
using UnityEngine;
using Magic;

public class ButtonEffect : MonoBehaviour
{

    #region ScaleAnimation
    /// <summary>
    /// When set, the button copies this object's world position every frame.
    /// </summary>
    [SerializeField]
    private GameObject _pos;
    /// <summary>
    /// Which axes the curves affect; enabling either one also turns on touch-driven scaling.
    /// </summary>
    [SerializeField]
    private bool _EscalarX;
    [SerializeField]
    private bool _EscalarY;
    /// <summary>
    /// Start animation flag, set by a touch hit or by the public setters.
    /// </summary>
    private bool _ActivarScaleInicio = false;
    private bool _ActivarScaleFin = false;
    [SerializeField]
    private AnimationCurve ACInicio;
    [SerializeField]
    private AnimationCurve ACFin;
    /// <summary>
    /// Duration of each curve, taken from its last key time in Start.
    /// </summary>
    private float _MaxTimerAnim = 0f;
    private float _MaxTimerAnimEnd = 0f;
    private float _TimerAnim = 0f;
    private float _TimerAnimEnd = 0f;
    /// <summary>
    /// Scale captured in Start. The curves multiply it, and OnDisable and the end animation restore
    /// it.
    /// </summary>
    private Vector3 _ScalaOriginal;
    /// <summary>
    /// When set, _flare brightness follows ACLens over the same timer and starts at zero.
    /// </summary>
    [SerializeField]
    private bool _conFlare;
    [SerializeField]
    private AnimationCurve ACLens;
    [SerializeField]
    private LensFlare _flare;
    #endregion

    #region SpriteColor
    [SerializeField]
    private bool _ActivarEfectoColor;
    [SerializeField]
    private Color _Cambio_Color;
    private SpriteRenderer _Sprite;
    /// <summary>
    /// Colour restored on release; SetMaxAlpha can change its alpha.
    /// </summary>
    private Color _OrigColor;

    private bool _yaEscalo;
    [SerializeField]
    private bool _pointerUp;

    /// <summary>
    /// Vertical reference for OnPointerMove's drag distance.
    /// </summary>
    private float _posY;



    /// <summary>
    /// Only cameras with exactly this name are used for touch raycasts.
    /// </summary>
    [SerializeField]
    private string _cameraName = string.Empty;
    private bool pressButton;
    [SerializeField]
    private SpriteRenderer _renderer;
    #endregion

    #region Sound FX
    [SerializeField]
    private AudioClip _audioClick;
    /// <summary>
    /// Set after the click sound plays and cleared on touch end, so a held or dragged touch plays
    /// it only once.
    /// </summary>
    private bool _playSound;
    [SerializeField]
    private bool _sound = true;
    #endregion


    void Start()
    {
        this._pointerUp = false;
        this._ScalaOriginal = this.transform.localScale;

        // For example, a start curve whose last key is at 0.25 gives a 0.25 second animation. An
        // empty curve leaves the duration at 0, so the animation ends on its first frame.
        if (ACInicio.length > 0)
        {
            this._MaxTimerAnim = ACInicio[ACInicio.length - 1].time;
        }

        if (ACFin.length > 0)
        {
            this._MaxTimerAnimEnd = ACFin[ACFin.length - 1].time;
        }

        setFlareValues();

        if (_ActivarEfectoColor)
        {
            // An explicitly assigned renderer takes priority over a SpriteRenderer on this object.
            if (_renderer == null)
            {
                this._Sprite = this.GetComponent<SpriteRenderer>();
            }
            else
            {
                _Sprite = _renderer;
            }

            if (_Sprite != null)
            {
                _OrigColor = _Sprite.color;
            }
        }

        // Falls back to the shared touch sound when no clip is assigned.
        if (_audioClick == null)
        {
            _audioClick = PrefabsList.Instance.TouchSFX;
        }
    }

    void Update()
    {
        if (_pos != null)
        {
            ConPosicionFija();
        }

        if (_ActivarScaleInicio)
        {
            AnimarInicio();
        }

        // The end animation waits while the start animation runs. Because both use _TimerAnim, the
        // end animation starts from wherever that timer was left.
        if (_ActivarScaleFin && !_ActivarScaleInicio)
        {
            AnimarFin();
        }

        if (_ActivarEfectoColor)
        {
            EfectoGris();
        }

        if (_EscalarX || _EscalarY)
        {
            EfectoEscala();
        }

        // Restores the original colour one frame after a release or a touch that misses.
        if (_pointerUp)
        {
            if (_Sprite)
            {
                _Sprite.color = _OrigColor;
            }
            _pointerUp = false;
        }
    }

    void OnDisable()
    {
        if (this.transform.localScale != _ScalaOriginal)
        {
            // A zero original scale is never restored, since that would hide the button.
            if (_ScalaOriginal != new Vector3(0, 0, 0))
            {
                this.transform.localScale = this._ScalaOriginal;
            }

        }
        // Update does not run while disabled, so the colour reset happens on the first frame after
        // the object is enabled again.
        _pointerUp = true;
    }

    #region Methods
    private void ConPosicionFija()
    {
        this.transform.position = _pos.transform.position;
    }

    private void AnimarInicio()
    {

        // Unscaled time keeps the animation at real time speed when the game is slowed or paused.
        this._TimerAnim += Time.unscaledDeltaTime;

        if (this._TimerAnim <= this._MaxTimerAnim)
        {

            // Z is always scaled by the curve. Only X and Y are kept at their original values for
            // single-axis scaling. With original scale (1,1,1) and a curve value of 1.2, X only
            // gives (1.2,1,1.2).
            Vector3 TmpScala = _ScalaOriginal;

            if (_EscalarX && _EscalarY)
            {
                TmpScala = this._ScalaOriginal * this.ACInicio.Evaluate(this._TimerAnim);
            }
            else if (_EscalarX)
            {
                TmpScala = this._ScalaOriginal * this.ACInicio.Evaluate(this._TimerAnim);
                TmpScala = new Vector3(TmpScala.x, _ScalaOriginal.y, TmpScala.z);
            }
            else if (_EscalarY)
            {
                TmpScala = this._ScalaOriginal * this.ACInicio.Evaluate(this._TimerAnim);
                TmpScala = new Vector3(_ScalaOriginal.x, TmpScala.y, TmpScala.z);
            }

            this.transform.localScale = TmpScala;

            if (_conFlare)
            {
                this._flare.brightness = this.ACLens.Evaluate(this._TimerAnim);
            }
        }
        else
        {

            // The scale is left at the last curve value; only the end animation resets it to the
            // original.
            this._ActivarScaleInicio = false;
            this._TimerAnim = 0.0f;
        }
    }
    private void AnimarFin()
    {
        // The end animation shares the timer and runs for the end curve length.
        this._TimerAnim += Time.unscaledDeltaTime;

        if (this._TimerAnim <= this._MaxTimerAnimEnd)
        {

            Vector3 TmpScala = _ScalaOriginal;

            if (_EscalarX && _EscalarY)
            {
                TmpScala = this._ScalaOriginal * this.ACFin.Evaluate(this._TimerAnim);
            }
            else if (_EscalarX)
            {
                TmpScala = this._ScalaOriginal * this.ACFin.Evaluate(this._TimerAnim);
                TmpScala = new Vector3(TmpScala.x, _ScalaOriginal.y, TmpScala.z);
            }
            else if (_EscalarY)
            {
                TmpScala = this._ScalaOriginal * this.ACFin.Evaluate(this._TimerAnim);
                TmpScala = new Vector3(_ScalaOriginal.x, TmpScala.y, TmpScala.z);
            }

            this.transform.localScale = TmpScala;

            if (_conFlare)
            {
                this._flare.brightness = this.ACLens.Evaluate(this._TimerAnim);
            }
        }
        else
        {
            // Finishing the end animation snaps the scale back to its original value.
            this._ActivarScaleFin = false;
            this._TimerAnim = 0.0f;
            this.transform.localScale = _ScalaOriginal;
        }
    }
    private void EfectoGris()
    {
        foreach (Touch TmpTouch in Input.touches)
        {
            Vector3 TmpVect = Vector3.zero;

            TmpVect.x = TmpTouch.position.x;
            TmpVect.y = TmpTouch.position.y;

            // Both Began and Moved test the hit, so sliding a finger off the button restores its
            // colour while the touch is still down.
            if (TmpTouch.phase == TouchPhase.Began)
            {
                OnPointerDown(TmpVect);
            }
            else if (TmpTouch.phase == TouchPhase.Moved)
            {
                OnPointerDown(TmpVect);
            }
            else if (TmpTouch.phase == TouchPhase.Ended)
            {
               
                // Releasing also clears _playSound so the next press plays the click again.
                _Sprite.color = _OrigColor;
                _playSound = false;
            }
        }
    }
    private void OnPointerMove(Vector3 position)
    {
        // The pixel offset is scaled by 0.011. For example, 30 pixels above _posY gives 0.33,
        // which is past 0.255, so the colour is restored.
        float TemDist = (position.y - this._posY) * 0.011f;


        if (TemDist > 0.255f || TemDist < -0.25f)
        {

            _Sprite.color = _OrigColor;
        }
    }



    private void OnPointerDown(Vector3 position)
    {
        foreach (Camera TmpCam in Camera.allCameras)
        {
            if (TmpCam.name == _cameraName)
            {
                RaycastHit TmpRaycast = new RaycastHit();
                // Rays reach at most 40 units. Any camera with a matching name can set or clear
                // the tint.
                if (Physics.Raycast(TmpCam.ScreenPointToRay(position), out TmpRaycast, 40.0f))
                {
                    GameObject TmpBT = TmpRaycast.transform.gameObject;
                    if (TmpBT == this.gameObject)
                    {
                        if (!_playSound && _sound)
                        {
                            SoundManager.Instance.PlaySoundInterface(_audioClick);
                            _playSound = true;
                        }
                        _pointerUp = false;
                        // Tints the sprite only while this object is the first thing hit.
                        _Sprite.color = _Cambio_Color;
                    }
                    else
                    {
                        _pointerUp = true;
                        _Sprite.color = _OrigColor;
                    }
                }
                else
                {
                    _pointerUp = true;
                    _Sprite.color = _OrigColor;
                }
            }
        }
    }

    private void EfectoEscala()
    {
        foreach (Touch TmpTouch in Input.touches)
        {
            Vector3 TmpVect = Vector3.zero;

            TmpVect.x = TmpTouch.position.x;
            TmpVect.y = TmpTouch.position.y;

            // Began and Moved can both start the start animation. A touch that misses every
            // collider leaves the scale flags unchanged.
            if (TmpTouch.phase == TouchPhase.Began || TmpTouch.phase == TouchPhase.Moved)
            {
                OnPointerDownEscala(TmpVect);
            }
            else if (TmpTouch.phase == TouchPhase.Ended)
            {
                _playSound = false;
            }
        }
    }
    private void OnPointerDownEscala(Vector3 position)
    {
        foreach (Camera TmpCam in Camera.allCameras)
        {
            if (TmpCam.name == _cameraName)
            {
                RaycastHit TmpRaycast = new RaycastHit();
                if (Physics.Raycast(TmpCam.ScreenPointToRay(position), out TmpRaycast, 40.0f))
                {
                    GameObject TmpBT = TmpRaycast.transform.gameObject;
                    if (TmpBT == this.gameObject)
                    {
                        if (!_playSound && _sound)
                        {
                            SoundManager.Instance.PlaySoundInterface(_audioClick);
                            _playSound = true;
                        }
                        _pointerUp = false;
                        this._ActivarScaleInicio = true;
                    }
                    else
                    {
                        _pointerUp = true;
                        // Hitting another object cancels a pending end animation.
                        this._ActivarScaleFin = false;
                    }
                }
            }
        }
    }

    private void setFlareValues()
    {
        if (_conFlare)
        {
            _flare.brightness = 0f;

        }
    }

    public float setAnimacionBoton(bool val)
    {
        this._ActivarScaleInicio = val;
        // Returns the start curve length times Time.timeScale. For example, 0.25 at a time scale
        // of 0.5 returns 0.125.
        return (_MaxTimerAnim * Time.timeScale);
    }

    /// <summary>
    /// Uses the end curve length, matching how AnimarFin times itself.
    /// </summary>
    public float setAnimacionBotonEnd(bool val)
    {
        // Returns the end curve length times Time.timeScale.
        this._ActivarScaleFin = val;
        return (_MaxTimerAnimEnd * Time.timeScale);
    }

    public void Scale()
    {
        // Starts the start animation from wherever _TimerAnim currently is.
        this._ActivarScaleInicio = true;
    }

    public void SetMaxAlpha(float a)
    {
        // Changes only the alpha of the colour restored on release, not the colour shown now.
        _OrigColor.a = a;
    }
    #endregion
}
