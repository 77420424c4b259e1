using UnityEngine;

/// <summary>
/// Loading screen that shows the cross promotion while the game loads. It stays across the load,
/// and the menu opens once the resources are loaded and the player has closed the promotion,
/// whichever comes last.
/// </summary>
public class LoadingView : Gui
{
	private static LoadingView s_instance = null;

	[SerializeField]
	private GameObject _btnClose;

	private bool _crossPromotionClosed = false;
	private bool _resourcesLoaded = false;

	public static LoadingView Instance
	{
		get { return s_instance; }
	}

	void Awake()
	{
		s_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	/// <summary>
	/// Called once the resources are loaded.
	/// </summary>
	public void CheckCrossPromotionClosed()
	{
		_resourcesLoaded = true;
		if (_crossPromotionClosed)
		{
			openMenu();
		}
	}

	protected override void pressButton(GameObject pButton)
	{
		if (pButton == _btnClose)
		{
			_crossPromotionClosed = true;
			if (_resourcesLoaded)
			{
				openMenu();
			}
		}
	}

	protected override void pressEscape()
	{
	}

	private void openMenu()
	{
		GuiManager.Instance.LoadScene(eScene.SceneMenu);
		Destroy(gameObject);
	}
}
