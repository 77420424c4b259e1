/*
 * Runs the persistent main object of the game and keeps one instance across scene loads. `Start`
 * sets up the session: it picks `InitType` from remote config, shows the on-loaded ad or goes
 * straight to the menu, and schedules local notifications. `onAdLoadClosed` loads the menu and
 * sets `m_adClosed`. That flag releases `LoadPlayerStatSafe`, which sets ad frequency from the
 * player's spending type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Newtonsoft.Json.Linq;
using magic.ads;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using Facebook.Unity;
using UnityEngine.UI;

/// <summary>
/// `Start` assigns 2 when `double_crosspromotion_active` is on, plus 1 when `show_onloaded_ad` is
/// on.
/// </summary>
public enum eInitType
{
    noCPnoAD = 0,
    noCPsiAD = 1,
    siCPnoAD = 2,
    siCPsiAD = 3
}

public class Main : MonoBehaviour, IBXListener
{
    private MissionManager _missionManager;
    private bool _GPG = true;

       
    private static Main s_instance = null;
    private bool _StoreIAP = true;
    private bool _ModoRace = true;
    private bool _ModoExtreme = false;
    [SerializeField]
    private bool playerStatsNoAds = false;
    [SerializeField]
    public bool PushIap;
    [SerializeField]
    public bool StarterPack;
    private bool _noFreeride = false;
    /// <summary>
    /// Set only by `onAdLoadClosed`; `LoadPlayerStatSafe` waits for it, and `Start` skips adding
    /// `GuiFondo` once it is set.
    /// </summary>
    private bool m_adClosed = false;
    private eInitType _initType;
    internal eInitType InitType
    {
        get { return _initType; }
        set { _initType = value; }
    }

    public static Main Instance
    {
        get
        {
            return s_instance;
        }
    }

    public MissionManager MissionManager
    {
        get { return _missionManager; }
    }

    public bool GPG
    {
        get
        {
            return false;
        }
        set
        {
            _GPG = value;
        }
    }
    public bool StoreIAP
    {
        get { return _StoreIAP; }
    }

    public bool ModoExtreme
    {
        get { return _ModoExtreme; }
    }

    public bool ModoRace
    {
        get { return _ModoRace; }
    }

    public bool PlayerStatsNoAds
    {
        get { return playerStatsNoAds; }
        set { playerStatsNoAds = value; }
    }

    public bool NoFreeride
    {
        get { return _noFreeride; }
        set { _noFreeride = value; }
    }

    public bool AdLoadClose
    {
        get { return m_adClosed; }
        set { m_adClosed = value; }
    }

    /// <summary>
    /// The first instance keeps itself through scene loads and later copies are destroyed. The
    /// notification call below runs for every instance, including a copy being destroyed.
    /// </summary>
    void Awake()
    {

       
        if (s_instance == null)
        {
            s_instance = this;
            DontDestroyOnLoad(gameObject);
            Initialize();
        }
        else
        {
            Destroy(gameObject);
        }
        

        NotificationsAdapter.GetInstance().setNotificationsServicesActive(true);
    }

    /// <summary>
    /// A destroyed copy leaves `s_instance` alone, so the live instance stays reachable.
    /// </summary>
    void OnDestroy()
    {
        BxAds.GetInstance().RemoveListener(this);
        if (s_instance == this)
        {
            s_instance = null;
        }
    }

	// Use this for initialization
    void Initialize()
	{
        Time.timeScale = 1;
        Application.targetFrameRate = 60;
    }
	
	void Start ()
	{
        if(LoadingView.Instance != null)
        {
            LoadingView.Instance.CheckCrossPromotionClosed();
        }
        // `_missionManager` is used later in this method, so a `MissionManager` must already be in
        // the scene.
        _missionManager = FindObjectOfType<MissionManager>();
        BxAds.GetInstance().AddListener(this);
        // The coroutine stays idle until `onAdLoadClosed` has run.
        StartCoroutine(LoadPlayerStatSafe());
        Configuration.Instance.InitGameTime = System.DateTime.Now;
        QualitySettings.SetQualityLevel(0);

        SoundManager.Instance.SetSounds(Configuration.Instance.getSound(), Configuration.Instance.getMusic());
        Configuration.Instance.setLanguague(Configuration.Instance.getLanguague());
        PlayersManager.Instance.Players.Clear();
        PlayersManager.Instance.CreateLocalPlayer();

        StarterPackShow sp = new StarterPackShow();
        sp.SetFinishTime();

        if (FirebaseRemoteConfigManager.Instance.GetValueBool("double_crosspromotion_active"))
        {
            if (FirebaseRemoteConfigManager.Instance.GetValueBool("show_onloaded_ad"))
            {
                InitType = eInitType.siCPsiAD;
            }
            else
            {
                InitType = eInitType.siCPnoAD;
            }
        }
        else
        {
            if (FirebaseRemoteConfigManager.Instance.GetValueBool("show_onloaded_ad"))
            {
                InitType = eInitType.noCPsiAD;
            }
            else
            {
                InitType = eInitType.noCPnoAD;
            }
        }

        _missionManager.MissionInfo.MissionType = eMission.freeride;

        // Only without a `LoadingView`. If the on-loaded ad is enabled, it is requested once while
        // `IsLoadGame` is false. Otherwise ads exit and `onAdLoadClosed` is called directly, which
        // loads the menu.
        if (LoadingView.Instance == null)
        {
            if (PlayerPrefs.GetInt("session_counter", 0) == 1)
            {
                FirebaseAnalyticsManager.Instance.LogEvent("load_finished");
            }

            if (FirebaseRemoteConfigManager.Instance.GetValueBool("show_onloaded_ad"))
            {
                if (!Configuration.Instance.IsLoadGame)
                {
                    Configuration.Instance.IsLoadGame = true;
                    BxAds.GetInstance().OnLoaded();
                }
            }
            else
            {
                BxAds.GetInstance().ExitGame();
                onAdLoadClosed();
            }
        }


        // Runs once per install: sums the last available mission of the five listed types and
        // sends one completion event per mission.
        if (PlayerPrefs.GetInt("FirstEntryFirebaseMissionsAnalytics",0) == 0)
        {
            PlayerPrefs.SetInt("FirstEntryFirebaseMissionsAnalytics", 1);
            int missions = _missionManager.getLastMissionAvailable(eMission.arrive);
            missions += _missionManager.getLastMissionAvailable(eMission.checkpoints);
            missions += _missionManager.getLastMissionAvailable(eMission.park);
            missions += _missionManager.getLastMissionAvailable(eMission.race);
            missions += _missionManager.getLastMissionAvailable(eMission.truck);

            for (int i = 0; i< missions; i++)
            {
                AnalyticsUtils.SendNewMissionCompleted();
            }
        }
        
        NotificationsAdapter.GetInstance().removeNotification("DailyNotification");
        int days = BxAds.GetInstance().GetIntProperty("notification_inactivity_notification_days", 3);
        // Days become milliseconds: the default 3 gives 3 × 86,400,000 = 259,200,000. The product
        // fits in an int for values up to 24.
        days = days * 86400 * 1000;
        NotificationsAdapter.GetInstance().updateNotification("DailyNotification", "Drive for Speed", BxAds.GetInstance().GetLanguageValue("notificationdefault"), null, false, days, 1, 0, 0, "ic_stat_notify_msg", null, null, 0xff0000);

        DateTime date = System.DateTime.Now;
        if (Newtonsoft.Json.Linq.WeekendPackManager.Instance.RemoteInformation.Weekend_offer_enabled && PlayerPrefs.GetInt("BuyWeekendOffer", 0) == 0 && date.DayOfWeek < DayOfWeek.Saturday)
        {
            // `DayOfWeek` runs Sunday=0 to Saturday=6, so Sunday through Friday qualify, and the
            // delay aims at Saturday near noon. For Wednesday at 15:xx: (6−3) days = 259,200,000
            // ms, minus 3 h = 248,400,000 ms, which is Saturday at 12:xx. Before noon,
            // `hoursAfterNoon` is negative and adds time.
            int notificationTime = (6 - (int)date.DayOfWeek) * 24 * 3600 * 1000;
            int hoursAfterNoon = date.Hour - 12;
            notificationTime = notificationTime - (hoursAfterNoon * 3600 * 1000);
            NotificationsAdapter.GetInstance().removeNotification("WeekendofferNotification");
            NotificationsAdapter.GetInstance().updateNotification("WeekendofferNotification", "Drive for Speed", BxAds.GetInstance().GetLanguageValue("notification_weekendoffer"), null, false, notificationTime, 1, 0, 0, "ic_stat_notify_msg", null, null, 0xff0000);
        }


        // GuiFondo is removed again in onAdLoadClosed; not added when that has already run.
        if (LoadingView.Instance == null && !m_adClosed)
        {
            GuiManager.Instance.AddGui("GuiFondo");

        }
        Debug.Log("BxAds.GetInstance().OnLoaded();");
    }

    void PostLoadMenu()
    {
    }

    /// <summary>
    /// Reached through the ad listener or directly from `Start`. It loads the menu with an empty
    /// post-load step, releases `LoadPlayerStatSafe`, and removes `GuiFondo`.
    /// </summary>
    public void onAdLoadClosed()
    {
        Debug.Log("on ad load closed ");
        if (PlayerPrefs.GetInt("session_counter", 0) == 1)
        {
            FirebaseAnalyticsManager.Instance.LogEvent("load_callback");
        }
        GuiManager.Instance.LoadScene(eScene.SceneMenu, PostLoadMenu);
        m_adClosed = true;
        Debug.Log("BxAds.GetInstance().onAdLoadClosed();");
        GuiManager.Instance.DestroyGui("GuiFondo");
    }

    IEnumerator LoadPlayerStatSafe()
    {
        while (!m_adClosed)
        {
            yield return null;
        }
        GooglePlayServicesHandler.Instance.GetPlayerStatType(GetPlayerStatType);
    }

    /// <summary>
    /// Percent properties become fractions: spenders default 100 → 1.0, others default 85 → 0.85.
    /// </summary>
    void GetPlayerStatType(ePlayerStatType pPlayerStatType)
    {
        if (pPlayerStatType == ePlayerStatType.highNPSpenders || pPlayerStatType == ePlayerStatType.lowNPSpenders)
        {
            BxAds.GetInstance().SetAdFrecuency(BxAds.GetInstance().GetIntProperty("AdsIntermittenceSpenders", 100) / 100f);
        }
        else
        {
            BxAds.GetInstance().SetAdFrecuency(BxAds.GetInstance().GetIntProperty("AdsIntermittenceNoSpenders", 85) / 100f);
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// On pause, the language is applied again and every active `LanguageText` refreshes its text.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        
        if (pauseStatus)
        {
            Configuration.Instance.setLanguague(Configuration.Instance.getLanguague());
            LanguageText[] array = FindObjectsOfType<LanguageText>();
            foreach (LanguageText hijo in array)
            {
                hijo.ChangeLanguage();
            }
        }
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

    public void onAdRewardedClosed(bool pValue)
    {
    }

    public void onConsentResult(bool hasChanged, bool currentValue, bool restartApp)
    {
    }

    public void onAdsServerRequestCompleted()
    {
    }
}
