// Stand-in for the ads library (BxAds, IBXListener, namespace magic.ads): interstitial, load and rewarded ads
// and the remote properties. No ad is shown: each "ad" is a line on standard output, and the listeners are called
// back on the next frame as a closed ad would call them. A rewarded ad is always available and ends completed.
// The remote properties are read from what BxServerStandalone stored in PlayerPrefs, else the caller's default.
using System;
using System.Collections.Generic;
using UnityEngine;
using ServicesStandIn;

public interface IBXListener
{
    void onAdLoadClosed();
    void onAdExitClosed();
    void onAdRewardedClosed(bool completedVideo);
}

public class BxAds
{
    static BxAds instance;
    public static BxAds GetInstance() => instance ??= new BxAds();

    readonly List<IBXListener> listeners = new List<IBXListener>();
    bool adsEnabled = true;
    bool inGame;
    float frequency = 1f;
    float owed;          // accumulated share of an interstitial: one is shown each time this reaches 1
    string language = "";

    public void AddListener(IBXListener listener) { if (!listeners.Contains(listener)) listeners.Add(listener); }
    public void RemoveListener(IBXListener listener) => listeners.Remove(listener);

    void Notify(Action<IBXListener> call)
    {
        Deferred.Post(() =>
        {
            foreach (var l in listeners.ToArray())
                if (listeners.Contains(l) && !(l is UnityEngine.Object o && o == null)) call(l);
        });
    }

    static void Log(string what) => Debug.Log("[Ads] " + what);

    public void EnterGame()
    {
        inGame = true;
        Log("enter game");
    }

    // Leaving a game counts one game; an interstitial is shown once every 1/frequency games.
    public void ExitGame()
    {
        if (!inGame) { Log("exit game (no game played)"); return; }
        inGame = false;
        owed += frequency;
        if (adsEnabled && owed >= 1f)
        {
            owed -= 1f;
            Log("interstitial shown (exit game, frequency " + frequency + ")");
            Notify(l => l.onAdExitClosed());
        }
        else Log("exit game, no interstitial");
    }

    // The ad at the end of loading; its close is always reported, so the game goes on to the menu.
    public void OnLoaded()
    {
        Log(adsEnabled ? "load ad shown" : "load ad skipped (ads disabled)");
        Notify(l => l.onAdLoadClosed());
    }

    public void SetAdFrecuency(float value)
    {
        frequency = value;
        Log("interstitial frequency " + value);
    }

    public void SetAdMobCodeIndex(int index)
    {
        Log("ad unit index " + index);
    }

    public void SetAdsEnabled(bool enabled)
    {
        adsEnabled = enabled;
        Log("ads " + (enabled ? "enabled" : "disabled"));
    }

    public void SetApplicationLanguage(string lang)
    {
        language = lang ?? "";
        Log("language " + language);
    }

    public bool IsRewardedAdAvailableToShow() => true;

    public void ShowRewardedAd(string placement)
    {
        Log("rewarded ad shown (" + placement + "), completed");
        Notify(l => l.onAdRewardedClosed(true));
    }

    // As BxServerStandalone stored the server's should_consent_gdpr value.
    public bool shouldConsent() => PlayerPrefs.GetString("ShouldConsentGDPR", "0") == "1";

    public void Share(string title, string text) => Log("share \"" + title + "\": " + text);

    public int GetIntProperty(string key, int defaultValue)
    {
        string value = PlayerPrefs.GetString("rmcfg_setprop_" + key, defaultValue.ToString());
        return int.TryParse(value, out int v) ? v : defaultValue;
    }

    public string GetStringProperty(string key, string defaultValue) => PlayerPrefs.GetString("rmcfg_setstringprop_" + key, defaultValue);

    // The library's own texts (notifications) come with the remote string properties: "key_Language", then "key";
    // with neither, the key itself.
    public string GetLanguageValue(string key) => GetStringProperty(key + "_" + language, GetStringProperty(key, key));
}
