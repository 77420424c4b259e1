/*
 * Rotates advertising images on a shared material. Start shows the default texture, asks the
 * cross-promotion manager for an ad, and starts SetNextAd. That method reschedules itself every 10
 * seconds. Once the ad callback has set _initiated, it steps the material's main texture through
 * AdsList and wraps back to the first entry.
 */
using UnityEngine;
using System;

/**
 * Show the ads on the AdScreens.
 * **/
public class CartelerasManager : MonoBehaviour {

    [SerializeField]
    private Material _material;
    [SerializeField]
    private Texture _defaultImage;

    int _index = 0;
    bool _initiated = false;
	
	void Start () {
        _material.SetTexture("_MainTex", _defaultImage);        

        CrossPromotionManager.GetInstance().GetNextAd(onNextAdReady);

        SetNextAd();
	}
	
	void Update ()
    {	
	}

    void SetNextAd()
    {
        // The next call is scheduled before the checks, so the cycle keeps running even while no
        // ads are ready.
        Invoke("SetNextAd", 10);
        if (_initiated && CrossPromotionManager.GetInstance().AdsList.Count > 0)
        {            
            _material.SetTexture("_MainTex", CrossPromotionManager.GetInstance().AdsList[_index].sprite.texture);
            _index++;
            if (_index == CrossPromotionManager.GetInstance().AdsList.Count)
            {
                _index = 0;
            }
        }
    }

    void onNextAdReady(CrossPromotion.CrossPromotionAd theAd)
    {
        _initiated = true;
    }
}
