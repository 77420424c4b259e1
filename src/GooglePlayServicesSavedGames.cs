/*
 * Saves and restores a game snapshot through the cloud service behind `Cloud.Instance`, and guards
 * each request with a frame-counted timeout. `Save` packs a date string, the store bytes and the
 * configuration bytes into one binary blob. `OpenSavedGame` and `LoadSavedGame` fill
 * `_savedGameData` from the cloud replies, and `ProcessSavedData` then rebuilds local preferences
 * from it. Every request and the `CheckTimeuot` coroutine share `_waiting` and the pending
 * callbacks. Whichever arrives first, the reply or the timeout, clears `_waiting`, so the later
 * one does nothing, and each callback is cleared after its single use.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

public class GooglePlayServicesSavedGames : MonoBehaviour
{
    /// <summary>
    /// Reports whether a saved game was found, with its played time and description;
    /// `openSavedGameCallback` reads the text before the first '|' of the description as a date,
    /// the same layout `Save` uses for the name it hands to the cloud.
    /// </summary>
    public delegate void openSavedGameDelegate(bool pValue, TimeSpan pPlayedTime, string Description);

    /// <summary>
    /// Seconds counted since the last `InitTimeout`, grown by `Time.deltaTime` each frame.
    /// </summary>
    private float _timer;
    [SerializeField]
    private float _timeout = 15;
    /// <summary>
    /// True from `InitTimeout` until the first reply or the timeout; every reply handler does its
    /// work only while this is true.
    /// </summary>
    private bool _waiting = false;
    private Coroutine _timeoutRoutine;
    private LoginDelegate _Ext_SaveCallback = null;
    private openSavedGameDelegate _Ext_openGameCallback = null;
    private LoginDelegate _Ext_loadCallback = null;
    /// <summary>
    /// Does more than enable logging: `OpenSavedGame` starts a timeout only when this is true, and
    /// `loadCallback` ignores every reply when it is false.
    /// </summary>
    private bool _debug = true;
    /// <summary>
    /// Filled piecemeal: the played and last-saved times come from `openSavedGameCallback` and the
    /// two byte arrays from `loadCallback`. `ProcessSavedData` uses all four, so an `OpenSavedGame`
    /// reply is expected before loading; otherwise the times keep their defaults (zero and
    /// `DateTime.MinValue`).
    /// </summary>
    public struct sSavedGameData
    {
        public TimeSpan PlayedTime;
        public System.DateTime LastSavedTime;
        public byte[] StoreData;
        public byte[] ConfigurationData;
    }
    private sSavedGameData _savedGameData;

    private void InitTimeout()
    {
        // Resetting here restarts the count for each new request.
        _timer = 0f;
        _waiting = true;
        // A wait left running by an earlier call is stopped, so that only one wait counts the time.
        if (_timeoutRoutine != null)
        {
            StopCoroutine(_timeoutRoutine);
        }
        _timeoutRoutine = StartCoroutine(CheckTimeuot());
    }

    /// <summary>
    /// Counts scaled frame time, so while `Time.timeScale` is 0 the wait never expires. At 60 fps
    /// the default 15 s is about 900 frames. On expiry, every callback still pending fails,
    /// whichever request set it.
    /// </summary>
    IEnumerator CheckTimeuot()
    {
        while (_waiting)
        {
            _timer += Time.deltaTime;
            if (_timeout < _timer)
            {
                if (_Ext_SaveCallback != null)
                {
                    _Ext_SaveCallback(false);
                    _Ext_SaveCallback = null;
                }
                if (_Ext_openGameCallback != null)
                {
                    // The open callback gets `TimeSpan.MinValue` and "error" rather than real
                    // data.
                    _Ext_openGameCallback(false, TimeSpan.MinValue, "error");
                    _Ext_openGameCallback = null;
                }
                if (_Ext_loadCallback != null)
                {
                    _Ext_loadCallback(false);
                    _Ext_loadCallback = null;
                }
                // Ends the loop on its next check; a reply arriving afterwards finds `_waiting`
                // false and is dropped.
                _waiting = false;
            }

            yield return null;
        }
    }

    /// <summary>
    /// The timeout starts before the blob is built. When the user is not authenticated no cloud
    /// call is made, so the only answer is a failure once `_timeout` passes.
    /// </summary>
    public void Save(LoginDelegate pCallback)
    {
        _Ext_SaveCallback = pCallback;
        InitTimeout();
        byte[] storeArray = MyStore.Instance.getByteSave();
        byte[] configArray = Configuration.Instance.getByteSave();
        MemoryStream mStream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(mStream);
        string dateString = Configuration.Instance.DateTimeUnParse(System.DateTime.Now);
        string name = dateString + "|" + SystemInfo.deviceModel;
        // Blob layout is a length-prefixed `BinaryWriter` string, then an Int32 length and the
        // store bytes, then an Int32 length and the config bytes; `loadCallback` reads exactly
        // this order, so both must change together.
        writer.Write(dateString);
        writer.Write(storeArray.Length);
        writer.Write(storeArray);
        writer.Write(configArray.Length);
        writer.Write(configArray);
        writer.Flush();
        // Closing also closes `mStream`, but `MemoryStream.ToArray` still returns the written
        // bytes afterwards.
        writer.Close();

        // Played time is updated and then read, and that value is what goes to the cloud with the
        // blob.
        Configuration.Instance.UpdateTotalPlayedTime();
        TimeSpan totalPlayed = Configuration.Instance.getTotalPlayedTime();

        if (Social.Active.localUser.authenticated)
        {
            Cloud.Instance.SaveGame(mStream.ToArray(), totalPlayed, name, new Cloud.getSaveGameDelegate(saveCallback));
        }
    }

    /// <summary>
    /// A reply after a timeout is ignored. On success the current local time is recorded as the
    /// last cloud save time.
    /// </summary>
    void saveCallback(bool pValue)
    {
        if (_waiting)
        {
            _waiting = false;
            if (pValue)
            {
                Configuration.Instance.setGPSLastSaveTime(System.DateTime.Now);
            }
            if (_Ext_SaveCallback != null)
            {
                _Ext_SaveCallback(pValue);
                _Ext_SaveCallback = null;
            }
        }
    }

    public void OpenSavedGame(openSavedGameDelegate pOpenSavedGamecallback)
    {
        if (_debug)
        {
            InitTimeout();
        }
        _Ext_openGameCallback = pOpenSavedGamecallback;
        Cloud.Instance.OpenSavedGame(new Cloud.isSavedGameDelegate(openSavedGameCallback));
    }

    /// <summary>
    /// Stores the played time even on failure. A success is turned into a failure when the
    /// description is null or its date part parses to `DateTime.MinValue`. The caller gets that
    /// adjusted flag but the unchanged time and description.
    /// </summary>
    void openSavedGameCallback(bool pValue, TimeSpan pPlayedTime, string pDescription)
    {
        if (_waiting)
        {
            _waiting = false;
            _savedGameData.PlayedTime = pPlayedTime;
            if (pValue)
            {
                if (pDescription != null)
                    _savedGameData.LastSavedTime = Configuration.Instance.DateTimeParse(pDescription.Split('|')[0]);
                else
                    _savedGameData.LastSavedTime = DateTime.MinValue;
                if (_savedGameData.LastSavedTime == System.DateTime.MinValue)
                {
                    pValue = false;
                }
                if (_debug)
                {
                    Debug.Log("openSavedGameCallback handler true");
                }
            }
            else
            {
                if (_debug)
                {
                    Debug.Log("openSavedGameCallback handler false");
                }
            }
            if (_Ext_openGameCallback != null)
            {
                _Ext_openGameCallback(pValue, pPlayedTime, pDescription);
                _Ext_openGameCallback = null;
            }
        }
    }

    /// <summary>
    /// As in `Save`, an unauthenticated user gets only the timeout's failure.
    /// </summary>
    public void LoadSavedGame(LoginDelegate pCallback)
    {
        _Ext_loadCallback = pCallback;
        InitTimeout();
        if (Social.Active.localUser.authenticated)
        {
            Cloud.Instance.LoadGameData(new Cloud.getArraySavedDelegate(loadCallback));
        }
    }

    /// <summary>
    /// A null or empty array reports failure. Otherwise the blob is read in the order `Save` wrote
    /// it and applied before the callback reports success.
    /// </summary>
    void loadCallback(byte[] pArray)
    {
        if (_debug)
        {
            if (_waiting)
            {
                _waiting = false;
                if (pArray != null && pArray.Length > 0)
                {
                    MemoryStream stream = new MemoryStream(pArray);
                    BinaryReader reader = new BinaryReader(stream);
                    string dateString = reader.ReadString();
                    System.DateTime date = Configuration.Instance.DateTimeParse(dateString);

                    int storeArrayLength = reader.ReadInt32();
                    _savedGameData.StoreData = reader.ReadBytes(storeArrayLength);
                    int configArrayLength = reader.ReadInt32();
                    _savedGameData.ConfigurationData = reader.ReadBytes(configArrayLength);

                    // Uses the played and last-saved times left by the latest `OpenSavedGame`
                    // reply together with the bytes just read.
                    ProcessSavedData(_savedGameData);

                    if (_Ext_loadCallback != null)
                    {
                        _Ext_loadCallback(true);
                        _Ext_loadCallback = null;
                    }
                }
                else
                {
                    if (_Ext_loadCallback != null)
                    {
                        _Ext_loadCallback(false);
                        _Ext_loadCallback = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Settings that belong to this device are read before `ResetPrefs` wipes them, and put back
    /// afterwards. The cloud times and configuration bytes are applied, then mission states are
    /// reloaded, then the store is rebuilt from its bytes.
    /// </summary>
    public void ProcessSavedData(sSavedGameData pSavedGameData)
    {
        bool tmpMusic = Configuration.Instance.getMusic();
        bool tmpSound = Configuration.Instance.getSound();
        bool tmpRated = Configuration.Instance.getRated();
        eLanguague tmpLanguague = Configuration.Instance.getLanguague();
        eControls tmpMovement = Configuration.Instance.getControls();
        eControlSide tmpSide = Configuration.Instance.getControlSide();
        int tmpControlsChanged = Configuration.Instance.GetControlsChanged();

        bool tmpTutorialRestartMissionShowed = Configuration.Instance.GetTutorialRestartMissionShowed();
        eTutorialState tmpTutorialState = Configuration.Instance.GetTutorialState();
        int tmpTutorialRestartedMission = Configuration.Instance.GetTutorialRestartedMission();
        bool tmpControlSelectionShowed = Configuration.Instance.GetControlSelectionShowed();
        int tmpTestNoFreeride = PlayerPrefs.GetInt("TestNoFreeride", 0);
        int tmpInitNoAds = PlayerPrefs.GetInt("InitNoAds", 0);
        int tmpMissionsFinished = Configuration.Instance.getMissionsFinished();

        Configuration.Instance.ResetPrefs();

        Configuration.Instance.setGPSLastSaveTime(pSavedGameData.LastSavedTime);
        Configuration.Instance.setTotalPlayedTime(pSavedGameData.PlayedTime);
        Configuration.Instance.setGPSSavedGameLoaded(true);
        Configuration.Instance.setMusic(tmpMusic);
        Configuration.Instance.setSound(tmpSound);
        Configuration.Instance.setRated(tmpRated);
        Configuration.Instance.setLanguague(tmpLanguague);
        Configuration.Instance.setControls(tmpMovement);
        Configuration.Instance.setControlSide(tmpSide);
        Configuration.Instance.SetControlsChanged(tmpControlsChanged);

        // These setters take no value, so each flag is set again only when it was on before the
        // reset.
        if (tmpTutorialRestartMissionShowed)
        {
            Configuration.Instance.SetTutorialRestartMissionShowed();
        }
        Configuration.Instance.SetTutorialState(tmpTutorialState);
        if (tmpTutorialRestartedMission > 0)
        {
            Configuration.Instance.SetTutorialRestartedMission();
        }
        if (tmpControlSelectionShowed)
        {
            Configuration.Instance.SetControlSelectionShowed();
        }

        // Applied after the device settings were restored, and `LoadStates` runs only after this
        // step.
        Configuration.Instance.setByteSave(pSavedGameData.ConfigurationData);
        Main.Instance.MissionManager.LoadStates();
        

        // The store is cleared before its bytes are applied. A bought "removeads" product turns
        // ads off and persists that in PlayerPrefs.
        MyStore.Instance.Reset();
        MyStore.Instance.setByte(pSavedGameData.StoreData);
        if (MyStore.Instance.FindProduct("removeads").IsBought())
        {
            BxAds.GetInstance().SetAdsEnabled(false);
            PlayerPrefs.SetInt("removeads", 1);
        }
        MyStore.Instance.SaveStorage();

        // Marks the test group as drawn, so the draw in `InitGame` is not repeated, and keeps this
        // device's earlier group.
        PlayerPrefs.SetInt("TestNoFreerideSet", 1);
        PlayerPrefs.SetInt("TestNoFreeride", tmpTestNoFreeride);
        PlayerPrefs.SetInt("InitNoAds", tmpInitNoAds);
        Configuration.Instance.setMissionsFinished(tmpMissionsFinished);
    }

    public void ShowSavedGames()
    {
        Cloud.Instance.ShowSavedGames();
    }
}
