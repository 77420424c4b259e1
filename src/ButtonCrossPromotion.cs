/*
 * Shows a cross-promotion button that cycles through ads from CrossPromotionInformation. Start
 * reads the rotation interval, hides the button and starts the SetNextAd loop. Until
 * CrossPromotionInformation is initiated, each tick polls onNextAdReady. Once it is ready, its ads
 * are copied, the button is shown and slid in, and each later tick swaps the ad texture. A press
 * opens the current ad's URL, reports the click and removes the ad. When no ads are left, the loop
 * stops and the button is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CrossPromotion;
using Magic;

public class ButtonCrossPromotion : Gui
{
    [SerializeField]
    private Material _material;

    [SerializeField]
    private GameObject _button;

    [SerializeField]
    private List<CrossPromotionAd> _adList;

    private CrossPromotionAd _actualAd;
    [SerializeField]
    private float _timeBetweenAds;

    private int _index;
    private bool _initiated;
    private bool _showCrossPromotion = true;
    private string _url;

    [SerializeField]
    private float _yPosition;

    void Start()
    {
        // Uses the BxAds integer property, or 3 seconds when it is not set.
        _timeBetweenAds = BxAds.GetInstance().GetIntProperty("TimeBetweenCrossPromotion", 3);
        _button.SetActive(false);
        StartCoroutine(SetNextAd());
    }

    void onNextAdReady()
    {
        if (CrossPromotionInformation.Instance.Initiated)
        {
            _initiated = true;
            _showCrossPromotion = true;
            _adList = new List<CrossPromotionAd>();
            _button.SetActive(_initiated);
            foreach (var item in CrossPromotionInformation.Instance.AdList)
            {
                CrossPromotionAd ad = item;
                ad.sprite = item.sprite;
                ad.url = item.url;
                _adList.Add(ad);
            }
            StartCoroutine(activeButton());
        }
    }

    IEnumerator activeButton()
    {
        changeAd();
        // Eases the button's parent toward _yPosition at a rate of deltaTime times 3. It keeps
        // going while the button's local Y is at least 0.015 below the target.
        while (_button.transform.localPosition.y <= _yPosition - 0.015f)
        {
            _button.transform.parent.localPosition = Vector3.Lerp
            (
                   _button.transform.parent.localPosition,
                   new Vector3(_button.transform.parent.localPosition.x, _yPosition, _button.transform.parent.localPosition.z), Time.deltaTime * 3f
            );
            yield return null;
        }
    }

    void onAdListEmpty()
    {
        _showCrossPromotion = false;
        _initiated = false;
        _button.SetActive(false);
    }

    IEnumerator SetNextAd()
    {
        // The loop ends once onAdListEmpty clears _showCrossPromotion.
        while (_showCrossPromotion)
        {
            if (_initiated)
            {
                changeAd();
            }
            else
            {
                onNextAdReady();
            }

            yield return new WaitForSeconds(_timeBetweenAds);
        }
    }

    protected override void pressButton(GameObject pButton)
    {
        if (pButton == _button && _actualAd != null)
        {
            Wand.OpenGmg(_actualAd.url);
            CrossPromotionManager.GetInstance().SendBubbleClicked(_actualAd);
            // Removes the clicked ad from the shared list as well as the local copy, so it is not
            // shown again.
            _adList = CrossPromotionInformation.Instance.removeAd(_actualAd);
            CrossPromotionInformation.Instance.AdList.Remove(_actualAd);
            changeAd();
        }
    }

    void changeAd()
    {
        // The local list decides whether any ads remain, but the next ad itself comes from
        // CrossPromotionInformation.changeAd.
        if (_adList.Count > 0)
        {
            _actualAd = CrossPromotionInformation.Instance.changeAd();
            _material.SetTexture("_MainTex", _actualAd.sprite.texture);
        }
        else
        {
            onAdListEmpty();
        }
    }
}
