using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Opens and closes the screens (made from PrefabsList's gui prefabs) in front of the GUI camera,
/// the last one added being the front one, and loads the scenes. It lives across scene loads; the
/// screens belong to the scene and go with it.
/// </summary>
public class GuiManager : MonoBehaviour
{
	private static GuiManager s_instance = null;

	[SerializeField]
	private Camera _guiCamera;
	/// <summary>
	/// Distance from the camera of the back screen; each screen added comes _guiStep nearer.
	/// </summary>
	[SerializeField]
	private float _guiDistance = 10f;
	[SerializeField]
	private float _guiStep = 0.5f;

	private List<GameObject> _guis = new List<GameObject>();
	private string _lastGui = string.Empty;
	private Action _loadSceneCallback;
	private bool _buttonCarPressed;
	private bool _buttonStorePressed;

	public static GuiManager Instance
	{
		get { return s_instance; }
	}

	public Camera GuiCamera
	{
		get { return _guiCamera; }
	}

	/// <summary>
	/// Name of the screen that ChangePreviousGui opens again.
	/// </summary>
	public string LastGui
	{
		get { return _lastGui; }
		set { _lastGui = value; }
	}

	public bool InGame
	{
		get { return SceneManager.GetActiveScene().name == eScene.SceneInGame.ToString(); }
	}

	/// <summary>
	/// True while a touch of the menu is on a car or store button, so it is not taken as a drag.
	/// </summary>
	public bool ButtonPressed
	{
		get { return _buttonCarPressed || _buttonStorePressed; }
	}

	void Awake()
	{
		if (s_instance == null)
		{
			s_instance = this;
			DontDestroyOnLoad(gameObject);
			if (_guiCamera == null)
			{
				_guiCamera = GetComponentInChildren<Camera>();
			}
			SceneManager.sceneLoaded += onSceneLoaded;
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
			SceneManager.sceneLoaded -= onSceneLoaded;
			s_instance = null;
		}
	}

	public GameObject AddGui(string pName)
	{
		GameObject gui = createGui(pName);
		if (gui != null)
		{
			_guis.Add(gui);
			SetGuiPosition(gui.transform);
		}
		return gui;
	}

	/// <summary>
	/// Adds the screen just behind the screen named pFrontName, or at the front when there is none.
	/// </summary>
	public GameObject AddGuiBack(string pName, string pFrontName)
	{
		GameObject gui = createGui(pName);
		if (gui != null)
		{
			int index = _guis.FindLastIndex(g => g.name == pFrontName);
			_guis.Insert(index < 0 ? _guis.Count : index, gui);
			foreach (GameObject g in _guis)
			{
				SetGuiPosition(g.transform);
			}
		}
		return gui;
	}

	public void DestroyGui(GameObject pGui)
	{
		_guis.Remove(pGui);
		if (pGui != null)
		{
			Destroy(pGui);
		}
	}

	public void DestroyGui(string pName)
	{
		cleanGuis();
		int index = _guis.FindLastIndex(g => g.name == pName);
		if (index >= 0)
		{
			DestroyGui(_guis[index]);
		}
	}

	public void DestroyAllGui()
	{
		cleanGuis();
		foreach (GameObject gui in _guis)
		{
			Destroy(gui);
		}
		_guis.Clear();
	}

	/// <summary>
	/// Closes every screen and opens pName alone.
	/// </summary>
	public GameObject ChangeGui(string pName)
	{
		DestroyAllGui();
		return AddGui(pName);
	}

	public GameObject ChangePreviousGui()
	{
		return ChangeGui(_lastGui);
	}

	public bool getIsFrontGui(GameObject pGui)
	{
		cleanGuis();
		return _guis.Count > 0 && _guis[_guis.Count - 1] == pGui;
	}

	/// <summary>
	/// Puts a screen in front of the GUI camera at the depth of its place among the open screens.
	/// </summary>
	public void SetGuiPosition(Transform pTransform)
	{
		cleanGuis();
		int index = _guis.IndexOf(pTransform.gameObject);
		if (index < 0)
		{
			index = _guis.Count;
		}
		float distance = Mathf.Max(_guiDistance - index * _guiStep, _guiStep);
		pTransform.position = _guiCamera.transform.position + _guiCamera.transform.forward * distance;
	}

	public void LoadScene(eScene pScene)
	{
		LoadScene(pScene, null);
	}

	/// <summary>
	/// The callback runs once the scene is loaded and its first screen is open.
	/// </summary>
	public void LoadScene(eScene pScene, Action pCallback)
	{
		_loadSceneCallback = pCallback;
		SceneManager.LoadScene(pScene.ToString());
	}

	/// <summary>
	/// In a multiplayer game the server tells the other players to load the scene too; their
	/// MultiplayerController loads it on "Ls/scene/".
	/// </summary>
	public void SendLoadScene(eScene pScene)
	{
		if (MultiplayerController.Instance.IsServer)
		{
			MultiplayerController.Instance.SendPacket("Ls/" + pScene.ToString() + "/");
		}
	}

	public void SetButtonCarPressed(bool pValue)
	{
		_buttonCarPressed = pValue;
	}

	public void SetButtonStorePressed(bool pValue)
	{
		_buttonStorePressed = pValue;
	}

	public void Quit()
	{
		PlayerPrefs.Save();
		Application.Quit();
	}

	private GameObject createGui(string pName)
	{
		GameObject prefab = PrefabsList.Instance.getGui(pName);
		if (prefab == null)
		{
			Debug.LogError("GuiManager: no gui " + pName);
			return null;
		}
		cleanGuis();
		GameObject gui = Instantiate(prefab);
		gui.name = pName;
		return gui;
	}

	private void cleanGuis()
	{
		_guis.RemoveAll(g => g == null);
	}

	/// <summary>
	/// Opens the first screen of the menu and mission scenes, then runs the LoadScene callback.
	/// </summary>
	private void onSceneLoaded(Scene pScene, LoadSceneMode pMode)
	{
		cleanGuis();
		if (pScene.name == eScene.SceneMenu.ToString())
		{
			AddGui("GuiCarSelection");
		}
		else if (pScene.name == eScene.SceneMissions.ToString())
		{
			AddGui("GuiMissionSelection");
		}

		Action callback = _loadSceneCallback;
		_loadSceneCallback = null;
		if (callback != null)
		{
			callback();
		}
	}
}
