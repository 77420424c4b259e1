using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Firebase.RemoteConfig;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The remote settings of the game. Its defaults ship in a data file; a fetch is started at once and
/// onFetchCompleted is raised on the main loop when it ends, after which IsInitialized is true.
/// </summary>
public class FirebaseRemoteConfigManager : MonoBehaviour
{
	private const string cDefaultsFile = "Data/remote_config_defaults.json";

	private static FirebaseRemoteConfigManager s_instance = null;
	private static bool s_defaultsSet = false;

	private Task _fetch;
	private bool _isInitialized = false;

	public event Action onFetchCompleted;

	/// <summary>
	/// The one in the scene, or a new one kept across scene loads when there is none.
	/// </summary>
	public static FirebaseRemoteConfigManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<FirebaseRemoteConfigManager>();
				if (s_instance == null)
				{
					s_instance = new GameObject("FirebaseRemoteConfigManager").AddComponent<FirebaseRemoteConfigManager>();
				}
			}
			return s_instance;
		}
	}

	public bool IsInitialized
	{
		get { return _isInitialized; }
	}

	void Awake()
	{
		if (s_instance == null || s_instance == this)
		{
			s_instance = this;
			DontDestroyOnLoad(gameObject);
			setDefaults();
			_fetch = FirebaseRemoteConfig.FetchAsync();
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	void Update()
	{
		if (_fetch != null && _fetch.IsCompleted)
		{
			_fetch = null;
			FirebaseRemoteConfig.ActivateFetched();
			_isInitialized = true;
			if (onFetchCompleted != null)
			{
				onFetchCompleted();
			}
		}
	}

	public bool GetValueBool(string pKey)
	{
		setDefaults();
		return FirebaseRemoteConfig.GetValue(pKey).BooleanValue;
	}

	public long GetValueLong(string pKey)
	{
		setDefaults();
		return FirebaseRemoteConfig.GetValue(pKey).LongValue;
	}

	public string GetValueString(string pKey)
	{
		setDefaults();
		return FirebaseRemoteConfig.GetValue(pKey).StringValue;
	}

	private static void setDefaults()
	{
		if (!s_defaultsSet)
		{
			s_defaultsSet = true;
			string path = Path.Combine(Path.GetDirectoryName(typeof(FirebaseRemoteConfigManager).Assembly.Location), cDefaultsFile);
			FirebaseRemoteConfig.SetDefaults(JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)));
		}
	}
}
