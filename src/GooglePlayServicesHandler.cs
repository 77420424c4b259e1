/*
 * A singleton MonoBehaviour that stays alive across scene loads and wraps Google Play Games
 * sign-in, score reporting, leaderboard loading and a stored player spending category. Login
 * stores the caller's callback, starts a timer coroutine and then authenticates; whichever of the
 * auth result or the timeout comes first calls the callback and clears it, so the other does not
 * call it again. GetPlayerStatType returns a type cached in PlayerPrefs, or runs LoadStats while a
 * second coroutine waits up to 7 seconds for the answer. SetPlayerStatType saves the type and
 * updates the InitNoAds flag.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.Quests;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using System.Net;

public class GooglePlayServicesHandler : MonoBehaviour
{
    //EXTERNAL LOGUE
    [SerializeField]
    private bool _debug = true;
    [SerializeField]
    private GooglePlayServicesSavedGames _savedGames;
    [SerializeField]
    private float _timeout = 15f;
    private bool _Editorlogued;
    private float _timer;
    /// <summary>
    /// True while a login wait runs. The timer loop keeps going on it, and an auth result reaches
    /// the caller only while it is still true.
    /// </summary>
    private bool _waiting;
    private Coroutine _timeoutRoutine;
    /// <summary>
    /// Caller's login callback. It is set to null right after each call, so the timeout and the
    /// auth result cannot both answer the same login.
    /// </summary>
    LoginDelegate _Ext_LoginCallback;

    private GooglePlayServicesEvents _events = new GooglePlayServicesEvents();
    public GooglePlayServicesEvents Events { get { return _events; } }

    public GooglePlayServicesSavedGames SavedGames { get { return _savedGames; } }


    //achievements
    private GooglePlayServicesAchievements _Achievements = new GooglePlayServicesAchievements();
    public GooglePlayServicesAchievements Achievements { get { return _Achievements; } }

    /// <summary>
    /// Set true before the auth request goes out, and back to false on a failed result or on
    /// sign-out.
    /// </summary>
    bool _autenticated;
    bool _initiated;
    /// <summary>
    /// Counts leaderboard load results. Each row of a load is stamped with the current count, so
    /// callers can compare rows against getLeaderboardKey.
    /// </summary>
    private int key;

    private static GooglePlayServicesHandler s_instance = null;

    public static GooglePlayServicesHandler Instance
    {
        get
        {
            if (s_instance == null) { }
            return s_instance;
        }
    }

    void Start()
    {
        // Replaces the Inspector reference with the first GooglePlayServicesSavedGames found in
        // the loaded scenes, or null if there is none.
        this._savedGames = FindObjectOfType<GooglePlayServicesSavedGames>();
    }

    void Awake()
    {
        // The first instance becomes the singleton and outlives scene loads. Any later copy
        // destroys its own GameObject, so Instance keeps pointing to the first one.
        if (s_instance == null)
        {
            s_instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public bool Logued
    {
        get
        {
            // Reads the active social platform directly rather than the cached _autenticated flag.
            return Social.Active.localUser.authenticated;
        }
    }

    private void InitTimeout()
    {
        _timer = 0;
        _waiting = true;
        // A wait left running by an earlier call is stopped, so that only one wait counts the time.
        if (_timeoutRoutine != null)
        {
            StopCoroutine(_timeoutRoutine);
        }
        _timeoutRoutine = StartCoroutine(CheckTimeuot());
    }

    private IEnumerator CheckTimeuot()
    {
        // Adds each frame's time; past _timeout the callback, if still set, gets false. With the
        // default 15 s at 60 fps, that is about 900 frames. The loop ends only when time runs out,
        // even after a result has come; by then the callback is already null.
        while (_waiting)
        {
            _timer += Time.deltaTime;
            if (_timer > _timeout)
            {
                if (_Ext_LoginCallback != null)
                {
                    _Ext_LoginCallback(false);
                    _Ext_LoginCallback = null;
                }
                _waiting = false;
            }
            yield return null;
        }

    }

    /// <summary>
    /// Login the specifiied callback.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void Login(LoginDelegate pCallback)
    {
        // The callback must be stored and the wait started before Autenticate, which calls the
        // callback at once when the user is already signed in.
        this._Ext_LoginCallback = pCallback;
        this.InitTimeout();
        this.Autenticate();
    }

    /// <summary>
    /// Autenticate this instance.
    /// </summary>
    private void Autenticate()
    {
        InitGPS();

        _autenticated = Social.Active.localUser.authenticated;

        if (!_autenticated)
        {
            _autenticated = true;

          // On success the login-canceled setting is cleared; on failure it is set and
          // _autenticated goes back to false.
          PlayGamesPlatform.Instance.Authenticate((success)=>
            {
                Debug.Log("aca respondio PlayGamesPlatform.Instance.Authenticate(");
                if (success)
                {
                    Debug.Log("Social.localUser.Authenticate()");
                    _Editorlogued = true;
                    Configuration.Instance.setGPSLoginCanceled(false);
                }
                else
                {
                    Debug.Log("Social.localUser.Authenticate() error");
                    _autenticated = false;
                    Configuration.Instance.setGPSLoginCanceled(true);
                }

                // After a timeout _waiting is false, so a late result still updates the flags but
                // does not reach the caller.
                if (this._waiting && _Ext_LoginCallback != null)
                {
                    _Ext_LoginCallback(success);
                    _Ext_LoginCallback = null;

                }
            });
        }
        else if (_Ext_LoginCallback != null)
        {
            // Signed in already: no request goes out, so the caller hears success at once.
            _Ext_LoginCallback(true);
            _Ext_LoginCallback = null;
        }
    }

    void OnInvitationReceived(Invitation invitation, bool shouldAutoAccept)
    {
    }

    public void InitGPS()
    {
        // Runs once per handler. It builds a configuration with saved games on, installs it, turns
        // on the plugin's debug log and activates Play Games as the social platform.
        if (!_initiated)
        {
            _initiated = true;

            // Create client configuration
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                .EnableSavedGames()
                .Build();

            // Enable debugging output (recommended)
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.DebugLogEnabled = true;

            // Initialize and activate the platform
            PlayGamesPlatform.Activate();
        }
    }

    public void SignIn(System.Action<bool> callback)
    {
    }

    /// <summary>
    /// Marks the login as canceled and clears the local flags before signing out. Resetting the
    /// stored type to uncategorized also stores InitNoAds as 0.
    /// </summary>
    public void SingOut()
    {
        Configuration.Instance.setGPSLoginCanceled(true);
        this._Editorlogued = false;
        _autenticated = false;

        PlayGamesPlatform.Instance.SignOut();

        SetPlayerStatType(ePlayerStatType.uncategorized);

    }

    public void ReportScore(long score, string id)
    {
        if (Social.Active.localUser.authenticated)
        {
            // The report result is ignored.
            Social.ReportScore(score, id, (success) => { });
        }
    }

    /// <summary>
    /// Loads up to pRowCount public all-time scores centered on the player, then the profiles for
    /// those user ids, and calls back once with the combined array. Without a connection or a
    /// sign-in the callback is never called.
    /// </summary>
    public void GetLeaderboardDescriptions(string pLeaderboardId, int pRowCount, System.Action<sLeaderboardUserInfo[]> callback)
    {
        if (HasConnection())
        {
            if (Social.Active.localUser.authenticated)
            {
                string[] usersIds = new string[pRowCount];
                // The array keeps its pRowCount length. If only 3 of 5 rows come back, the last 2
                // entries keep their default values.
                sLeaderboardUserInfo[] usersInfo = new sLeaderboardUserInfo[pRowCount];
                int count = 0;

                PlayGamesPlatform.Instance.LoadScores(
                    pLeaderboardId,
                    LeaderboardStart.PlayerCentered,
                    pRowCount,
                    LeaderboardCollection.Public,
                    LeaderboardTimeSpan.AllTime, (data) =>
                    {
                        key++;
                        foreach (IScore item in data.Scores)
                        {
                            usersIds[count] = item.userID;
                            usersInfo[count].points = item.value;
                            usersInfo[count].rank = item.rank;
                            usersInfo[count].key = key;
                            count++;
                        }
                        // Only the ids of the rows returned are looked up.
                        Array.Resize(ref usersIds, count);
                        // Profiles are written by position, so the n-th profile returned fills the
                        // n-th entry from the score loop.
                        count = 0;

                        PlayGamesPlatform.Instance.LoadUsers(usersIds, (usersData) =>
                        {
                            foreach (IUserProfile usr in usersData)
                            {
                                usersInfo[count].name = usr.userName;
                                usersInfo[count].image = usr.image;
                                count++;
                            }
                            if (callback != null)
                            {
                                callback(usersInfo);
                            }
                        });
                    });
            }
        }
        else
        {
        }
    }
    public int getLeaderboardKey()
    {
        return key;
    }

#region PlayerStats
    /// <summary>
    /// Spend probability under 0.25 gives noSpender. Otherwise a predicted 28-day spend under 5
    /// gives lowNPSpenders, and a higher spend or no prediction gives highNPSpenders. Example:
    /// probability 0.4 and predicted spend 3 give lowNPSpenders. A noSpender whose churn
    /// probability is over 0.5 becomes churner.
    /// </summary>
    private void LoadStats(Action<ePlayerStatType> callback)
    {
        if (Social.Active.localUser.authenticated)
        {
            Debug.Log("!Social.Active.localUser.authenticated");
            PlayGamesLocalUser user = (PlayGamesLocalUser)PlayGamesPlatform.Instance.localUser;

            user.GetStats((codes, stats) =>
            {
                Debug.Log("stats.AvgSessonLength " + stats.AvgSessonLength);
                Debug.Log("stats.ChurnProbability " + stats.ChurnProbability);
                Debug.Log("stats.DaysSinceLastPlayed " + stats.DaysSinceLastPlayed);
                Debug.Log("stats.NumberOfSessions " + stats.NumberOfSessions);
                Debug.Log("stats.NumberOfPurchases " + stats.NumberOfPurchases);
                Debug.Log("stats.SessPercentile " + stats.SessPercentile);
                Debug.Log("stats.SpendPercentile " + stats.SpendPercentile);

                // Cached stats count as success too. Any other status gives uncategorized, and
                // nothing is saved.
                if (codes == CommonStatusCodes.Success || codes == CommonStatusCodes.SuccessCached)
                {
                    ePlayerStatType type = ePlayerStatType.uncategorized;

                    if (stats.SpendProbability < 0.25f)
                    {
                        type = ePlayerStatType.noSpender;
                    }
                    else
                    {
                        if (stats.HasTotalSpendNext28Days())
                        {
                            if (stats.TotalSpendNext28Days < 5f)
                                type = ePlayerStatType.lowNPSpenders;
                            else
                                type = ePlayerStatType.highNPSpenders;
                        }
                        else
                        {
                            type = ePlayerStatType.highNPSpenders;
                        }
                    }

                    if (type == ePlayerStatType.noSpender && stats.HasChurnProbability() && stats.ChurnProbability > .5f)
                    {
                        type = ePlayerStatType.churner;
                    }

                    if (type != ePlayerStatType.uncategorized)
                        SetPlayerStatType(type);

                    callback(type);
                }
                else
                {
                    callback(ePlayerStatType.uncategorized);
                }
            });
        }
        else
        {
            callback(ePlayerStatType.uncategorized);
            Debug.Log("callback(ePlayerStatType.uncategorized)");
        }
    }

    /// <summary>
    /// Set true once LoadStats has answered; ReturnCallbackPlayerStatType polls it each frame.
    /// </summary>
    private bool _gettingPlayerStatType = false;
    private Action<ePlayerStatType> _playerStatTypeCallback;
    private ePlayerStatType _playerStatTypeResult;
    private Coroutine _gettingPlayerStatTypeRoutine;
    private float _playerStatsTimer = 0f;
    /// <summary>
    /// A stored type other than uncategorized is returned at once, and a missing key reads as 0.
    /// Otherwise the shared state is reset and the stats are loaded.
    /// </summary>
    public void GetPlayerStatType(Action<ePlayerStatType> callback)
    {
        ePlayerStatType type = (ePlayerStatType)PlayerPrefs.GetInt("PlayerStatType", 0);

        if (type != ePlayerStatType.uncategorized)
        {
            callback(type);
        }
        else
        {
            _gettingPlayerStatType = false;
            _playerStatTypeCallback = callback;
            _playerStatTypeResult = ePlayerStatType.uncategorized;
            _playerStatsTimer = 0f;

            // The callback field is shared, so an earlier waiter still running would answer the
            // new caller; it is stopped first.
            if (_gettingPlayerStatTypeRoutine != null)
            {
                StopCoroutine(_gettingPlayerStatTypeRoutine);
            }

            _gettingPlayerStatTypeRoutine = StartCoroutine(ReturnCallbackPlayerStatType());

            // The result only goes into fields, and uncategorized becomes churner. The coroutine
            // calls the caller on a later frame, even when LoadStats answers at once.
            LoadStats((ePlayerStatType t) =>
            {
                if (t == ePlayerStatType.uncategorized)
                    t = ePlayerStatType.churner;

                _playerStatTypeResult = t;
                _gettingPlayerStatTypeRoutine = null;
                _gettingPlayerStatType = true;
            });
        }
    }

    /// <summary>
    /// Waits until LoadStats answers or 7 seconds of frame time pass. If time runs out, the caller
    /// gets churner. SendEventPlayerStatType runs afterwards in either case.
    /// </summary>
    private IEnumerator ReturnCallbackPlayerStatType()
    {
        while (!_gettingPlayerStatType && _playerStatsTimer < 7f)
        {
            _playerStatsTimer += Time.deltaTime;

            yield return null;
        }

        if (_gettingPlayerStatType)
        {
            if (_playerStatTypeCallback != null)
            {
                _playerStatTypeCallback(_playerStatTypeResult);
            }
            else
            {
                _playerStatTypeCallback(ePlayerStatType.churner);
            }
        }
        else
        {
            _playerStatTypeCallback(ePlayerStatType.churner);
        }

        SendEventPlayerStatType();
    }

    private void SetInitNoADS(ePlayerStatType aPlayerStatType)
    {
        // InitNoAds is set to 1 and no-ads is turned on only when Main's PlayerStatsNoAds is set
        // and the type is one of the two spender types. Every other case stores 0.
        if (Main.Instance.PlayerStatsNoAds && (aPlayerStatType == ePlayerStatType.highNPSpenders || aPlayerStatType == ePlayerStatType.lowNPSpenders))
        {
            PlayerPrefs.SetInt("InitNoAds", 1);

            Configuration.Instance.BXSetNoAds();
        }
        else
        {
            PlayerPrefs.SetInt("InitNoAds", 0);
        }
    }

    private void SendEventPlayerStatType()
    {
    }

    public void SetPlayerStatType(ePlayerStatType type)
    {
        // Stored as an int under the same key that GetPlayerStatType reads back.
        PlayerPrefs.SetInt("PlayerStatType", (int)type);
        this.SetInitNoADS(type);
    }
#endregion
    
    public string getUserName()
    {
        // Stays empty when no user is signed in.
        string userName = string.Empty;
        if (Social.Active.localUser.authenticated)
        {
            userName = PlayGamesPlatform.Instance.GetUserDisplayName();
        }
        return userName;
    }
    /// <summary>
    /// Requests a web page and loops on the calling thread until it finishes. It returns true when
    /// the request ends with no error text, and false on an error or an exception.
    /// </summary>
    public bool HasConnection()
    {
        try
        {
            using (WWW client = new WWW("http://www.google.com"))
            {
                while (!client.isDone) { }
                {
                    return string.IsNullOrEmpty(client.error);
                }
            }
        }
        catch
        {
            return false;
        }
    }
}
