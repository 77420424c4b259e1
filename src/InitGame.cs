/*
 * Runs the first scene. `Start` counts the session, shows the splash, registers for ad events and
 * starts Google Play Services. `LoginGPS` then waits for the Firebase remote config fetch and for
 * a `BxAds` instance before loading `SceneLoadResources`. The ad listener methods do nothing here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using StateControllers;
using UnityEngine.SceneManagement;
using System;
using magic.ads;

public class InitGame : MonoBehaviour, IBXListener {

    void Start()
    {
        // `Main` treats a counter of 1 as the first session for its analytics events.
        PlayerPrefs.SetInt("session_counter",PlayerPrefs.GetInt("session_counter",0) + 1);
        Instantiate(PrefabsList.Instance.getGui("GuiSplash"));
        BxAds.GetInstance().AddListener(this);

        GooglePlayServicesHandler.Instance.InitGPS();
        LoginGPS();
    }

    void OnDestroy()
    {
        BxAds.GetInstance().RemoveListener(this);
    }

    /// <summary>
    /// Draws the ad test group once, guarded by `TestNoFreerideSet`. `range` is 0 or 100 depending
    /// on whether the current millisecond is even or odd. With the default percent of 50, 0 &lt; 50
    /// puts the device in group 1 and 100 &lt; 50 does not, so the group depends on that single
    /// even-or-odd draw.
    /// </summary>
    void BXTests()
    {
        if (PlayerPrefs.GetInt("InitNoAds", 0) == 1)
        {
            Configuration.Instance.BXSetNoAds();
        }

        if (PlayerPrefs.GetInt("TestNoFreerideSet", 0) == 0)
        {
            PlayerPrefs.SetInt("TestNoFreerideSet", 1);
            int range = (DateTime.Now.Millisecond % 2) * 100;
            if (range < BxAds.GetInstance().GetIntProperty("TestNoFreeridePercent", 50))
            {
                PlayerPrefs.SetInt("TestNoFreeride", 1);
            }
        }
        if (PlayerPrefs.GetInt("TestNoFreeride", 0) == 1)
        {
            BxAds.GetInstance().SetAdMobCodeIndex(1);
        }
        else
        {
            BxAds.GetInstance().SetAdMobCodeIndex(0);
        }
    }
	
	void Update () {
	
	}

	public void LoginGPS()
	{
        // Declared null first so the lambda can refer to itself when unsubscribing.
        Action remoteConfigFetch = null;
        remoteConfigFetch = () =>
        {
            // Unsubscribes so that a later fetch does not load the next scene again.
            FirebaseRemoteConfigManager.Instance.onFetchCompleted -= remoteConfigFetch;
            StartCoroutine(WaitInit(() =>
            {
                logincallback(true);
            }));
        };
        // Until a fetch completes, nothing in this class moves past the splash.
        FirebaseRemoteConfigManager.Instance.onFetchCompleted += remoteConfigFetch;
    }

    /// <summary>
    /// Polls once per frame until `BxAds` returns an instance.
    /// </summary>
    IEnumerator WaitInit(Action callback)
    {
        while (BxAds.GetInstance() == null)
            yield return null;

        callback();
    }

    /// <summary>
    /// The flag `p` is not read; the next scene loads either way.
    /// </summary>
    void logincallback(bool p)
	{
        AnalyticsUtils.CheckSendInitGame();
        SceneManager.LoadSceneAsync("SceneLoadResources");
        return;
    }

    public void onAdLoadClosed()
    {
    }


    public void onAdWinClosed()
    {
    }

    public void onAdLoseClosed()
    {
    }

    public void onAdExitClosed()
    {
    }

    public void onAdRewardedClosed(bool completedVideo)
    {
    }

    public void onConsentResult(bool hasChanged, bool currentValue, bool restartApp)
    {
    }

    public void onAdsServerRequestCompleted()
    {
    }
}
