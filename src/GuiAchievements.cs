/*
 * Achievements screen that requests achievement descriptions from the Google Play Services handler
 * and lays them out as a two-column grid of buttons. A coroutine waits up to 15 seconds while the
 * loading indicator is active; loadAchievementsList hides it, so if that callback has not run in
 * time a not-loaded message is shown and the screen closes.
 */
using UnityEngine;
using System.Collections;

public class GuiAchievements : Gui
{
	[SerializeField]
	private ButtonAchievement _btnAchievement;

	[SerializeField]
	private GameObject _btnHome;

	[SerializeField]
	private GameObject _loading;

	void Start () {

		_GuiCamera = GuiManager.Instance.GuiCamera;
		GooglePlayServicesHandler.Instance.Achievements.ShowAchievementsDescriptions(loadAchievementsList);
		StartCoroutine(loadingTimeOut());

	}

	System.Collections.IEnumerator loadingTimeOut()
	{
		float time = 0;
		// Leaves as soon as loading is hidden; otherwise adds frame time until 15 seconds pass.
		while(time < 15 && _loading.activeSelf)
		{
			time += Time.deltaTime;
			yield return null;
		}

		if(_loading.activeSelf)
		{
			GuiManager.Instance.AddGui("GuiConfirm").GetComponent<GuiConfirm>().SetValues(Configuration.Instance.GetLanguageValue("lbl_achievements_notLoaded",30),null,true);
			
			Close();
		}
	}

	#region Achievements
	#region Load Achievements
	private void loadAchievementsList(UnityEngine.SocialPlatforms.IAchievementDescription[] pValue)
	{
		_loading.SetActive(false);
		
		// Left column at x -2.365, right at 2.365; after each right-hand item the row drops 1.6,
		// so items 0 to 3 land at (-2.365, 0.947), (2.365, 0.947), (-2.365, -0.653), (2.365,
		// -0.653).
		float yPos = 0.947f;
		float xPos = -2.365f;

		foreach(UnityEngine.SocialPlatforms.IAchievementDescription achievement  in pValue)
		{
			ButtonAchievement btn = Instantiate(_btnAchievement,Vector3.zero,Quaternion.identity);
			btn.transform.parent = this.transform;
			btn.transform.localPosition = new Vector3(xPos,yPos,-1);

			btn.setInformation(achievement.image,achievement.points,achievement.id);

			if(xPos < 0){
				xPos = 2.365f;
			}
			else{
				xPos = -2.365f;
				yPos -= 1.6f;
			}
		}
	}
	
	/// <summary>
	/// Same grid with cant placeholder entries; the loading indicator is not hidden here.
	/// </summary>
	private void loadAchievementsListEditor(int cant)
	{
		
		float yPos = 0.947f;
		float xPos = -2.365f;

		for(int i=0; i<cant; i++)
		{
			ButtonAchievement btn = Instantiate(_btnAchievement,Vector3.zero,Quaternion.identity);
			btn.transform.parent = this.transform;
			btn.transform.localPosition = new Vector3(xPos,yPos,-1);
			
			btn.setInformation(null,10,"ACHIEVEMENT_ID_PLACEHOLDER");
			
			if(xPos < 0){
				xPos = 2.365f;
			}
			else{
				xPos = -2.365f;
				yPos -= 1.6f;
			}
		}
	}
	#endregion

	#region Gui Gesture
	/// <summary>
	/// Only the home button is handled; it closes the screen.
	/// </summary>
	protected override void pressButton(GameObject pButton){
		if(pButton == _btnHome){
			Close();
		}
	}
    #endregion
    #endregion
}
