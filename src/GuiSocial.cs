/*
 * Turns taps on the social buttons into actions. Each frame the touches are raycast through the
 * GUI camera against the button layer, and a button fires only when the same object is hit on
 * press and on release. Leaderboards and achievements need sign-in first. _active is cleared while
 * a sign-in or screen request is pending and set again by its callback, so taps are ignored in
 * between. A coroutine refreshes the signed-in icon once a second.
 */
using System.Collections;
using UnityEngine;

public class GuiSocial : MonoBehaviour
{
	#region Serialize Variables
	[Header("Buttons Layer")]
	[SerializeField]
	private LayerMask _LayerMask;

	[SerializeField]
	private GameObject _btnLeaderBoard;
	[SerializeField]
	private GameObject _btnAchievements;
	[SerializeField]
	private GameObject _btnRate;
	[SerializeField]
	private GameObject _btnLoguin;
	[SerializeField]
	private GameObject _btnShare;
	[SerializeField]
	private GameObject _GPG;
	[SerializeField]
	private GameObject _icoLogged;
	[SerializeField]
	private GameObject _btnQuest;
	#endregion

	#region Other variables
	private Camera _GuiCamera;
	private GameObject _btnPressed;
	/// <summary>
	/// Stays false until Start has cached the camera. It gates all touch handling in Update.
	/// </summary>
	private bool _active = false;

	public bool Active { get => _active; set => _active = value; }
	#endregion

	#region Monobehaviour Methods
	private void Start()
	{
		_GuiCamera = GuiManager.Instance.GuiCamera;
		// The _GPG object is shown only when Main.Instance.GPG is true.
		_GPG.SetActive(Main.Instance.GPG);
		StartCoroutine(RefreshLogged());
		_active = true;
	}

	private void Update()
	{
		if (_active)
			UnityMobile_TouchUpdate();
	}
	#endregion

	#region Corutines
	/// <summary>
	/// Runs for as long as the component's coroutines run, mirroring the sign-in state onto the
	/// icon with up to a second of lag.
	/// </summary>
	private IEnumerator RefreshLogged()
	{
		while (true)
		{
			_icoLogged.SetActive(GooglePlayServicesHandler.Instance.Logued);
			yield return new WaitForSeconds(1);
		}
	}
	#endregion

	#region TouchDetection
	/// <summary>
	/// Maps mouse button 0 onto the same pointer handlers, with pointer id 0.
	/// </summary>
	private void UnityEditor_WebPlayer_TouchUpdate()
	{
		if (Input.GetMouseButtonDown(0))
		{
			OnPointerDown(Input.mousePosition, 0);
		}
		else if (Input.GetMouseButton(0))
		{
			OnPointerMove(Input.mousePosition, 0);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			OnPointerUp(Input.mousePosition, 0);
		}

		Update_Keyboard();
	}

	private void Update_Keyboard() { }

	private void UnityMobile_TouchUpdate()
	{
		// A touch has a single phase, so each touch triggers at most one handler per frame.
		// Stationary and Canceled touches are ignored.
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began)
			{
				OnPointerDown(new Vector3(touch.position.x, touch.position.y, 0), touch.fingerId);
			}

			if (touch.phase == TouchPhase.Ended)
			{
				OnPointerUp(new Vector3(touch.position.x, touch.position.y, 0), touch.fingerId);
			}

			if (touch.phase == TouchPhase.Moved)
			{
				OnPointerMove(new Vector3(touch.position.x, touch.position.y, 0), touch.fingerId);
			}
		}
	}

	private void OnPointerDown(Vector3 pointer, int id)
	{
		RaycastHit hit = new RaycastHit();
		// Only colliders on _LayerMask within 50 units of the camera count.
		if (Physics.Raycast(_GuiCamera.ScreenPointToRay(pointer), out hit, 50, _LayerMask))
		{
			_btnPressed = hit.transform.gameObject;
		}
	}

	private void OnPointerMove(Vector3 pointer, int id)
	{
		GameObject target = null;
		RaycastHit hit = new RaycastHit();

		if (Physics.Raycast(_GuiCamera.ScreenPointToRay(pointer), out hit, 50, _LayerMask))
		{
			target = hit.transform.gameObject;
		}

		// Reports whether the pointer is over any button on the layer, not just the one pressed.
		GuiManager.Instance.SetButtonCarPressed(target != null);
	}

	private void OnPointerUp(Vector3 pointer, int id)
	{
		RaycastHit hit = new RaycastHit();

		if (Physics.Raycast(_GuiCamera.ScreenPointToRay(pointer), out hit, 50, _LayerMask))
		{
			GameObject target = hit.transform.gameObject;

			// Releasing over a different button, or over nothing, cancels the press.
			if (target == _btnPressed)
			{
				if (target.Equals(_btnLeaderBoard))
				{
					AnalyticsUtils.SendLeaderboardPressed();
					ShowLeaderboards();
				}

				if (target.Equals(_btnAchievements))
				{
					AnalyticsUtils.SendAchievementPressed();
					ShowAchievements();
				}

				if (target.Equals(_btnRate))
				{
					GuiGooglePlayServices.Instance.PrompRate(null, true);
				}

				if (target.Equals(_btnShare))
				{
					AnalyticsUtils.SendSharePressed();
					BxAds.GetInstance().Share("Drive for Speed: Simulator!", Configuration.Instance.GetLanguageValue("sharetext", 20));
				}

				if (target.Equals(_btnLoguin))
				{
					Login();
				}

				if (target.Equals(_btnQuest))
				{
					ShowGuiQuests();
				}
			}
		}
		// Cleared on every release, whether or not anything was hit.
		_btnPressed = null;
	}
	#endregion

	#region ButtonsFunctions
	private void Login()
	{
		// The button toggles: when signed out it starts a sign-in and blocks input until the
		// callback; when signed in it signs out at once.
		if (!GooglePlayServicesHandler.Instance.Logued)
		{
			_active = false;
			GuiGooglePlayServices.Instance.Login(loginCallback);
		}
		else
		{
			// Signout
			GooglePlayServicesHandler.Instance.SingOut();
		}
	}

	private void loginCallback(bool pValue)
	{
		// Input is restored whatever the sign-in result.
		_active = true;
	}

	private void ShowLeaderboards()
	{
		_active = false;
		if (!GooglePlayServicesHandler.Instance.Logued)
		{
			GuiGooglePlayServices.Instance.Login(showLeaderboardCallback);
		}
		else
		{
			// When already signed in, the callback runs at once with true, so the screen opens in
			// the same frame.
			showLeaderboardCallback(true);
		}
	}

	private void showLeaderboardCallback(bool pValue)
	{
		// A failed sign-in opens nothing but still re-enables input.
		if (pValue)
		{
			GuiManager.Instance.AddGui("GuiLeaderboards");
		}
		_active = true;
	}

	private void ShowAchievements()
	{
		_active = false;
		if (!GooglePlayServicesHandler.Instance.Logued)
		{
			GuiGooglePlayServices.Instance.Login(showAchievementsCallback);
		}
		else
		{
			showAchievementsCallback(true);
		}
	}

	private void showAchievementsCallback(bool pValue)
	{
		if (pValue)
		{
			GuiManager.Instance.AddGui("GuiAchievements");
		}
		_active = true;
	}

	/// <summary>
	/// Unlike leaderboards, needs no sign-in and does not block input.
	/// </summary>
	private void ShowGuiQuests()
	{
		GuiManager.Instance.AddGui("GuiQuests");
	}
	#endregion
}
