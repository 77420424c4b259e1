/*
 * Fades a dark sprite in when this object's world x lies outside a window and fades it out when
 * inside, switching a child box collider to match. Update checks the position every frame and
 * starts ShowShadow or HideShadow, each a coroutine that steps alpha by 2 * deltaTime per frame,
 * so a full fade takes about half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ButtonStoreDark : MonoBehaviour
{
    [SerializeField] SpriteRenderer _spDark;

    [SerializeField] float _rightPosition = 4.8f;
    [SerializeField] float _leftPosition = -5f;

    /// <summary>
    /// Each is true while its fade loop is running and keeps Update from starting that same fade
    /// again.
    /// </summary>
    bool isHide;
    bool isShow;

    [SerializeField] Vector3 _globalPosition;
    [SerializeField] float _a;
    [SerializeField] bool _debug;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        _globalPosition = transform.position;
        _a = _spDark.color.a;
        // The inside range is inclusive: with the defaults, x = 4.8 or x = -5 still counts as
        // centre.
        if (transform.position.x > _rightPosition || transform.position.x < _leftPosition)
        {
            if (!isShow)
            {
                StartCoroutine(ShowShadow());
            }
            if (_debug)
            {
                Debug.Log("extremos");
            }
        }
        else
        {

            if (!isHide)
            {
                StartCoroutine(HideShadow());
            }
            if (_debug)
            {
                Debug.Log("centro");
            }
        }
    }

    IEnumerator ShowShadow()
    {
        Color color = _spDark.color;
        // The collider is switched off as soon as the shadow starts to appear, before the fade
        // finishes.
        BoxCollider boxCollider = GetComponentInChildren<BoxCollider>();
        if (boxCollider)
        {
            boxCollider.enabled = false;
        }

        while(color.a < 1)
        {
            isShow = true;
            // At 60 fps deltaTime is about 0.0167, so alpha rises by about 0.033 per frame and
            // goes from 0 to 1 in about 30 frames.
            color.a += 2 * Time.deltaTime;
            _spDark.color = color;
            yield return null;
        }
        isShow = false;
    }

    IEnumerator HideShadow()
    {
        Color color = _spDark.color;
        BoxCollider boxCollider = GetComponentInChildren<BoxCollider>();

        if (boxCollider)
        {
            boxCollider.enabled = true;
        }

        // Alpha can end slightly below 0; the loop stops at the first value that is not above 0.
        while (color.a > 0)
        {
            isHide = true;
            color.a -= 2 * Time.deltaTime;
            _spDark.color = color;
            yield return null;
        }
        isHide = false;
    }
}
