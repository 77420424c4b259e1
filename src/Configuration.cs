using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using Firebase.Analytics;

/// <summary>
/// The player's settings and progress kept in PlayerPrefs, the texts of the chosen language, and the
/// state that lasts one session (this object's life: it is kept across scene loads).
/// </summary>
public class Configuration : MonoBehaviour
{
	private const string cDateFormat = "yyyy-MM-dd HH:mm:ss";
	private const string cLanguagesFile = "Data/languages.tsv";
	private const string keySound = "Sound";
	private const string keyMusic = "Music";
	private const string keyVibrations = "Vibrations";
	private const string keyControlsChanged = "ControlsChanged";
	private const string keyRated = "Rated";
	private const string keyTutorialState = "TutorialState";
	private const string keyTutorialSkiped = "TutorialSkiped";
	private const string keyTutorialRestartMissionShowed = "TutorialRestartMissionShowed";
	private const string keyTutorialRestartedMission = "TutorialRestartedMission";
	private const string keyControlSelectionShowed = "ControlSelectionShowed";
	private const string keyMissionsFinished = "MissionsFinished";
	private const string keyMissionTime = "MissionTime";
	private const string keyMissionPrize = "MissionPrize";
	private const string keySecretObjects = "SecretObjects";
	private const string keyGPSLoginCanceled = "GPSLoginCanceled";
	private const string keyGPSSavedGameLoaded = "GPSSavedGameLoaded";
	private const string keyInitialCoins = "InitialCoinsGiven";
	/// <summary>
	/// Silver coins a new player starts with once the tutorial's first car is paid for.
	/// </summary>
	private const int cInitialCoins = 5000;

	private static Configuration s_instance = null;

	private CarConfigurations _car = new CarConfigurations();
	private Dictionary<string, string[]> _texts;
	private Dictionary<eMission, int> _randomMissionNumbers = new Dictionary<eMission, int>();
	/// <summary>
	/// Time.realtimeSinceStartup of the last update of the played time (0: the start of the game).
	/// </summary>
	private float _lastPlayedTimeUpdate;

	/// <summary>
	/// The one in the scene, or a new one when there is none.
	/// </summary>
	public static Configuration Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<Configuration>();
				if (s_instance == null)
				{
					s_instance = new GameObject("Configuration").AddComponent<Configuration>();
				}
			}
			return s_instance;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	public CarConfigurations Car { get { return _car; } }

	#region session

	public DateTime InitGameTime { get; set; }
	public bool IsLoadGame { get; set; }
	public bool CanShowPush { get; set; }
	public bool CanShowStoreProducts { get; set; }
	public bool ShowWeekendOfferInSession { get; set; }
	public bool RatedInSession { get; set; }
	public bool IsRewardedadPressInSession { get; set; }
	public int GamesPlayedToShowRewarded { get; set; }
	public int MissionFreerideCount { get; set; }

	/// <summary>
	/// Seconds since Main started the game.
	/// </summary>
	public float InGameTime
	{
		get { return (float)(DateTime.Now - InitGameTime).TotalSeconds; }
	}

	/// <summary>
	/// No screen of this version has a Google+ button: there is nothing to show or hide.
	/// </summary>
	public void ShowGooglePlusButton()
	{
	}

	public void HideGooglePlusButton()
	{
	}

	#endregion

	#region settings

	public bool getSound() { return PlayerPrefs.GetInt(keySound, 1) == 1; }
	public void setSound(bool pValue) { setBool(keySound, pValue); }
	public bool changeSound() { setSound(!getSound()); return getSound(); }

	public bool getMusic() { return PlayerPrefs.GetInt(keyMusic, 1) == 1; }
	public void setMusic(bool pValue) { setBool(keyMusic, pValue); }
	public bool changeMusic() { setMusic(!getMusic()); return getMusic(); }

	public bool getVibrations() { return PlayerPrefs.GetInt(keyVibrations, 1) == 1; }
	public bool changeVibrations() { setBool(keyVibrations, !getVibrations()); return getVibrations(); }

	public eControls getControls() { return (eControls)PlayerPrefs.GetInt(Common.keyControls, (int)eControls.Arrows); }
	public void setControls(eControls pValue) { setInt(Common.keyControls, (int)pValue); }

	public eControlSide getControlSide() { return (eControlSide)PlayerPrefs.GetInt(Common.keyControlSide, (int)eControlSide.Right); }
	public void setControlSide(eControlSide pValue) { setInt(Common.keyControlSide, (int)pValue); }

	/// <summary>
	/// 0 while the player has not changed the controls; the pause menu stores 2 once they change.
	/// </summary>
	public int GetControlsChanged() { return PlayerPrefs.GetInt(keyControlsChanged, 0); }
	public void SetControlsChanged(int pValue) { setInt(keyControlsChanged, pValue); }

	public eLanguague getLanguague() { return (eLanguague)PlayerPrefs.GetInt(Common.keyLanguague, (int)eLanguague.En); }
	public void setLanguague(eLanguague pValue) { setInt(Common.keyLanguague, (int)pValue); }

	public bool getRated() { return PlayerPrefs.GetInt(keyRated, 0) == 1; }
	public void setRated(bool pValue) { setBool(keyRated, pValue); }

	/// <summary>
	/// The rate prompt is due once per session for a player who has not rated, after enough
	/// missions and enough time played.
	/// </summary>
	public bool getShowRate()
	{
		UpdateTotalPlayedTime();
		return !getRated() && !RatedInSession
			&& getMissionsFinished() >= Common.cMinMissionsShowRate
			&& getTotalPlayedTime().TotalSeconds >= Common.cMinSecondsShowRate;
	}

	#endregion

	#region tutorial

	public eTutorialState GetTutorialState()
	{
		if (PlayerPrefs.GetInt(Common.keyTutorialFinished, 0) == 1)
		{
			return eTutorialState.tutorialFinished;
		}
		return (eTutorialState)PlayerPrefs.GetInt(keyTutorialState, (int)eTutorialState.cashbuycar);
	}

	public void SetTutorialState(eTutorialState pState)
	{
		PlayerPrefs.SetInt(keyTutorialState, (int)pState);
		setBool(Common.keyTutorialFinished, pState == eTutorialState.tutorialFinished);
	}

	/// <summary>
	/// Ends the tutorial, keeping the step where the player left it.
	/// </summary>
	public void SetTutorialSkiped(eTutorialState pState)
	{
		PlayerPrefs.SetInt(keyTutorialSkiped, (int)pState);
		SetTutorialState(eTutorialState.tutorialFinished);
	}

	public bool GetTutorialRestartMissionShowed() { return PlayerPrefs.GetInt(keyTutorialRestartMissionShowed, 0) == 1; }
	public void SetTutorialRestartMissionShowed() { setBool(keyTutorialRestartMissionShowed, true); }

	/// <summary>
	/// How many times the tutorial mission was restarted.
	/// </summary>
	public int GetTutorialRestartedMission() { return PlayerPrefs.GetInt(keyTutorialRestartedMission, 0); }
	public void SetTutorialRestartedMission() { setInt(keyTutorialRestartedMission, GetTutorialRestartedMission() + 1); }

	public bool GetControlSelectionShowed() { return PlayerPrefs.GetInt(keyControlSelectionShowed, 0) == 1; }
	public void SetControlSelectionShowed() { setBool(keyControlSelectionShowed, true); }

	/// <summary>
	/// Gives a new player's first silver coins, once.
	/// </summary>
	public void CheckInitialCoins()
	{
		if (PlayerPrefs.GetInt(keyInitialCoins, 0) == 0)
		{
			setBool(keyInitialCoins, true);
			MyStore.Instance.GiveCoins(cInitialCoins, eCurrency.coin1);
		}
	}

	#endregion

	#region missions

	public int getMissionsFinished() { return PlayerPrefs.GetInt(keyMissionsFinished, 0); }
	public void setMissionsFinished(int pValue) { setInt(keyMissionsFinished, pValue); }

	/// <summary>
	/// Best time of a mission in seconds, 0 when it was never finished.
	/// </summary>
	public float getMissionTime(eMission pType, int pNumber)
	{
		return PlayerPrefs.GetFloat(keyMissionTime + pType + pNumber, 0f);
	}

	/// <summary>
	/// Best prize of a mission, unranked when it was never finished.
	/// </summary>
	public ePrize getMissionPrize(eMission pType, int pNumber)
	{
		return (ePrize)PlayerPrefs.GetInt(keyMissionPrize + pType + pNumber, (int)ePrize.unranked);
	}

	public void setMissionTime(eMission pType, int pNumber, float pTime)
	{
		PlayerPrefs.SetFloat(keyMissionTime + pType + pNumber, pTime);
		PlayerPrefs.Save();
	}

	public void setMissionPrize(eMission pType, int pNumber, ePrize pPrize)
	{
		setInt(keyMissionPrize + pType + pNumber, (int)pPrize);
	}

	/// <summary>
	/// A mission of that kind drawn at random once per session, for when all of them are done.
	/// </summary>
	public int getRandomMissionNumber(eMission pType)
	{
		int number;
		if (!_randomMissionNumbers.TryGetValue(pType, out number))
		{
			number = UnityEngine.Random.Range(0, Main.Instance.MissionManager.GetMaxMissionNumber(pType));
			_randomMissionNumbers[pType] = number;
		}
		return number;
	}

	public bool getSecretObjectCollected(int pId)
	{
		return Array.IndexOf(PlayerPrefs.GetString(keySecretObjects, string.Empty).Split(';'), pId.ToString()) >= 0;
	}

	public void setSecretObjectCollected(int pId)
	{
		if (!getSecretObjectCollected(pId))
		{
			PlayerPrefs.SetString(keySecretObjects, PlayerPrefs.GetString(keySecretObjects, string.Empty) + pId + ";");
			PlayerPrefs.Save();
		}
	}

	#endregion

	#region saved game

	public void setGPSLastSaveTime(DateTime pTime) { PlayerPrefs.SetString(Common.keyLastGGPSSave, DateTimeUnParse(pTime)); }
	public void setGPSLoginCanceled(bool pValue) { setBool(keyGPSLoginCanceled, pValue); }
	public void setGPSSavedGameLoaded(bool pValue) { setBool(keyGPSSavedGameLoaded, pValue); }

	public TimeSpan getTotalPlayedTime()
	{
		long ticks;
		long.TryParse(PlayerPrefs.GetString(Common.keyGPSPlayedTime, "0"), out ticks);
		return new TimeSpan(ticks);
	}

	public void setTotalPlayedTime(TimeSpan pTime)
	{
		PlayerPrefs.SetString(Common.keyGPSPlayedTime, pTime.Ticks.ToString());
		_lastPlayedTimeUpdate = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Adds the time played since the last update to the total.
	/// </summary>
	public void UpdateTotalPlayedTime()
	{
		TimeSpan total = getTotalPlayedTime() + TimeSpan.FromSeconds(Time.realtimeSinceStartup - _lastPlayedTimeUpdate);
		setTotalPlayedTime(total);
	}

	public void ResetPrefs()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The progress that goes in a saved game: every progress key that has a value, as key, type
	/// and value.
	/// </summary>
	public byte[] getByteSave()
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		List<string> keys = getSavedKeys();
		writer.Write(keys.Count);
		foreach (string key in keys)
		{
			writer.Write(key);
			string value = PlayerPrefs.GetString(key, null);
			float number = PlayerPrefs.GetFloat(key, float.NaN);
			if (value != null)
			{
				writer.Write('s');
				writer.Write(value);
			}
			else if (float.IsNaN(number))
			{
				writer.Write('i');
				writer.Write(PlayerPrefs.GetInt(key));
			}
			else
			{
				writer.Write('f');
				writer.Write(number);
			}
		}
		writer.Flush();
		return stream.ToArray();
	}

	public void setByteSave(byte[] pData)
	{
		BinaryReader reader = new BinaryReader(new MemoryStream(pData));
		int count = reader.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			string key = reader.ReadString();
			char type = reader.ReadChar();
			if (type == 's')
			{
				PlayerPrefs.SetString(key, reader.ReadString());
			}
			else if (type == 'i')
			{
				PlayerPrefs.SetInt(key, reader.ReadInt32());
			}
			else
			{
				PlayerPrefs.SetFloat(key, reader.ReadSingle());
			}
		}
		PlayerPrefs.Save();
	}

	private List<string> getSavedKeys()
	{
		List<string> keys = new List<string>
		{
			Common.keyCar, "Camera", Common.keyTutorialFinished, keyTutorialState, keyTutorialSkiped,
			keyMissionsFinished, keySecretObjects, keyInitialCoins
		};
		foreach (eCar car in Enum.GetValues(typeof(eCar)))
		{
			foreach (string part in new string[] { Common.keyCarPaint, Common.keyCarSpoiler, Common.keyCarExhaust, Common.keyCarWheel, Common.keyCarUpgrade })
			{
				keys.Add(part + (int)car);
			}
			keys.Add(Common.keyCarUpgrade + car.ToString());
		}
		foreach (eMission type in Enum.GetValues(typeof(eMission)))
		{
			for (int i = 0; PlayerPrefs.HasKey(keyMissionTime + type + i) || PlayerPrefs.HasKey(keyMissionPrize + type + i); i++)
			{
				keys.Add(keyMissionTime + type + i);
				keys.Add(keyMissionPrize + type + i);
			}
		}
		return keys.FindAll(k => PlayerPrefs.HasKey(k));
	}

	#endregion

	#region texts

	/// <summary>
	/// Text of the key in the current language (English where that language has none), broken into
	/// lines of pCharDivision characters when that is above 0. A key the texts lack gives the key.
	/// </summary>
	public string GetLanguageValue(string pKey, int pCharDivision)
	{
		if (string.IsNullOrEmpty(pKey))
		{
			return string.Empty;
		}
		if (_texts == null)
		{
			loadTexts();
		}
		string[] row;
		if (!_texts.TryGetValue(pKey, out row))
		{
			return pKey;
		}
		int column = (int)getLanguague();
		string text = column < row.Length && row[column] != string.Empty ? row[column] : row[(int)eLanguague.En];
		return pCharDivision > 0 ? DividirTexto(text, pCharDivision) : text;
	}

	public string GetLanguageValue(string pKey)
	{
		return GetLanguageValue(pKey, 0);
	}

	/// <summary>
	/// The texts file: a header line, then one line per key with a tab-separated column for each
	/// language in eLanguague's order; "\n" in a text is a line break.
	/// </summary>
	private void loadTexts()
	{
		_texts = new Dictionary<string, string[]>();
		string path = Path.Combine(Path.GetDirectoryName(typeof(Configuration).Assembly.Location), cLanguagesFile);
		string[] lines = File.ReadAllLines(path, Encoding.UTF8);
		for (int i = 1; i < lines.Length; i++)
		{
			string[] columns = lines[i].Split('\t');
			if (columns.Length > 1)
			{
				string[] row = new string[columns.Length - 1];
				for (int c = 1; c < columns.Length; c++)
				{
					row[c - 1] = columns[c].Replace("\\n", "\n");
				}
				_texts[columns[0]] = row;
			}
		}
	}

	/// <summary>
	/// Breaks a text into lines of at most pMaxChars characters at the spaces; a longer word keeps
	/// its own line.
	/// </summary>
	public string DividirTexto(string pText, int pMaxChars)
	{
		if (pText == null || pMaxChars <= 0)
		{
			return pText;
		}
		StringBuilder result = new StringBuilder();
		foreach (string line in pText.Split('\n'))
		{
			if (result.Length > 0)
			{
				result.Append('\n');
			}
			int lineLength = 0;
			foreach (string word in line.Split(' '))
			{
				if (lineLength > 0 && lineLength + 1 + word.Length > pMaxChars)
				{
					result.Append('\n');
					lineLength = 0;
				}
				else if (lineLength > 0)
				{
					result.Append(' ');
					lineLength++;
				}
				result.Append(word);
				lineLength += word.Length;
			}
		}
		return result.ToString();
	}

	/// <summary>
	/// The number with thousands separators and pDecimals decimals, e.g. 1500000 gives "1,500,000".
	/// </summary>
	public string NumberToString(double pNumber, int pDecimals)
	{
		return pNumber.ToString("N" + pDecimals, CultureInfo.InvariantCulture);
	}

	public DateTime DateTimeParse(string pDate)
	{
		DateTime date;
		if (!DateTime.TryParseExact(pDate, cDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
		{
			date = DateTime.MinValue;
		}
		return date;
	}

	public string DateTimeUnParse(DateTime pDate)
	{
		return pDate.ToString(cDateFormat, CultureInfo.InvariantCulture);
	}

	#endregion

	#region ads

	public void BXSetNoAds()
	{
		BxAds.GetInstance().SetAdsEnabled(false);
	}

	/// <summary>
	/// Logs a completed in-app purchase with the screen it was made from.
	/// </summary>
	public void BXSaveEventsIAP(string pScreen, string pProduct)
	{
		FirebaseAnalyticsManager.Instance.LogEvent("iap_purchase", new Parameter("screen", pScreen), new Parameter("product", pProduct));
	}

	#endregion

	private void setBool(string pKey, bool pValue)
	{
		setInt(pKey, pValue ? 1 : 0);
	}

	private void setInt(string pKey, int pValue)
	{
		PlayerPrefs.SetInt(pKey, pValue);
		PlayerPrefs.Save();
	}
}
