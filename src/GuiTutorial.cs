/*
 * Runs the step-by-step tutorial overlay as a state machine keyed on eTutorialState. SetState
 * hides every step button and runs the matching setStateN. That method records the following state
 * in _NextState, sets the text key and usually schedules a delayed B step that reveals the step's
 * button and popup after _time seconds. pressButton sends any press to the btnStateN of the
 * current _State. Some of those save progress through SetStateCompleted and schedule the next
 * SetState themselves, while others only call into another screen. Skip ends the tutorial early,
 * and every removal triggers an initial-coins check in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class GuiTutorial : Gui
{
	/// <summary>
	/// Delay in seconds before each step's button and popup appear and before chained SetState
	/// calls. The Invoke paths use scaled time, and the setState5B and setState6B coroutines use
	/// unscaled time.
	/// </summary>
	[SerializeField] private int _time = 2;
	[SerializeField][Header("text")]
	private TextMesh _text1;
	[SerializeField]
	private GameObject _btnState1;	
	[SerializeField]
	private GameObject _btnState2;	
	[SerializeField]
	private GameObject _btnState3;	
	[SerializeField]
	private GameObject _btnState4;	
	[SerializeField]
	private GameObject _btnState5;	
	[SerializeField]
	private GameObject _btnState6;	
	[SerializeField]
	private GameObject _btnState7;	
	[SerializeField]
	private GameObject _btnState8;	
	[SerializeField]
	private GameObject _btnState9;	
	[SerializeField]
	private GameObject _btnState10;
	[SerializeField]
	private GameObject _btnSkip;
	[SerializeField]
	private GameObject _popup;	
	/// <summary>
	/// Localization key for the current step; each setStateN writes it and the end of SetState
	/// reads it.
	/// </summary>
	private string _label = string.Empty;
	/// <summary>
	/// _State selects which btnStateN a press runs; _NextState is the value SetStateCompleted saves
	/// to Configuration.
	/// </summary>
	private eTutorialState _State;
	private eTutorialState _NextState;
	private GameObject _owner;
	/// <summary>
	/// Reward for the first step. It stays 0 until setState1B sets it, and Skip uses whatever value
	/// it holds at that moment.
	/// </summary>
	private int _coins;

	private void Start()
	{
		AnalyticsUtils.SendTutorialBegin();//Analytics

		AnalyticsUtils.SendTutotialStep(1);//Analytics
	}
	
	/// Inicializamos la pantalla.
	public void SetState(eTutorialState pState, GameObject pOwner)
	{		
		// Both values are stored before dispatch because the delayed invsetState calls pass _owner
		// back in and pressButton reads _State.
		_State = pState;	
		_owner = pOwner;
		// Every step button is hidden first, so only the one the new step reveals can be visible.
		inactiveBtns();
		switch(pState)
		{
		case eTutorialState.cashbuycar:setState1();break;
		case eTutorialState.buycar:setState2();break;
		case eTutorialState.goselectmission:setState3();break;
		case eTutorialState.godrive:setState4();break;
		case eTutorialState.missioncomplete:setState5();break;
		case eTutorialState.missionfailed:setState6();break;
		case eTutorialState.gogarage:setState7();break;
		case eTutorialState.buyupgrade:setState8();break;
		case eTutorialState.goHome:setState9();break;
		case eTutorialState.readytoplay:setState10();break;
		default:break;
		}
		// The text is set after the switch because each setStateN writes _label; an unmatched
		// state keeps the previous key.
		_text1.text = Configuration.Instance.GetLanguageValue(_label,40);
	}
	
	
	
	private void setState1()
	{
		_NextState = eTutorialState.buycar;
		_popup.SetActive(false);
		_label = "tut_state1";		
		// Invoke finds the method by its name string, so renaming setState1B or any other delayed
		// step stops it from running without an error.
		Invoke("setState1B",_time);
	}
	
	private void setState1B()
	{		
		_btnState1.SetActive(true);
		_popup.SetActive(true);
		_coins = 17000;
	}
	
	private void btnState1()
	{
		// Saves buycar as reached before granting the coins, then re-enters SetState for the
		// buycar step after _time seconds.
		SetStateCompleted();
		MyStore.Instance.GiveCoins(_coins, eCurrency.coin1);	
		_btnState1.SetActive(false);
		_popup.SetActive(false);	
		Invoke("invsetState2",_time);
	}
	
	private void invsetState2()
	{
		SetState(eTutorialState.buycar,_owner);
	}
	private void setState2()
	{		
		_NextState = eTutorialState.goselectmission;
		_label = "tut_state2";
		_popup.SetActive(true);	
		_btnState2.SetActive(true);
		AnalyticsUtils.SendTutotialStep(2);//Analytics
	}
	
	private void btnState2()
	{
		SetStateCompleted();
		
		FindObjectOfType<GuiCarSelection>().BuyFromTutorial();		
		_btnState2.SetActive(false);
		_popup.SetActive(false);
		Invoke("invsetState3",_time);
	}
	
	private void invsetState3()
	{
		SetState(eTutorialState.goselectmission,_owner);
	}
	
	private void setState3()
	{
		_NextState = eTutorialState.godrive;
		_label = "tut_state3";
		_popup.SetActive(true);	
		_btnState3.SetActive(true);
		AnalyticsUtils.SendTutotialStep(3);//Analytics
	}
	
	private void btnState3()
	{
		// No SetState follows here, so the tutorial stays in goselectmission until something calls
		// SetState again.
		FindObjectOfType<GuiCarSelection>().btnGoMissions();		
		_btnState3.SetActive(false);
		_popup.SetActive(false);
	} 
	
	
	private void setState4()
	{		
		_NextState = eTutorialState.missioncomplete;
		_popup.SetActive(false);
		_label = "tut_state4";	
		Invoke("setState4B",_time);
		AnalyticsUtils.SendTutotialStep(4);//Analytics
	}
	
	private void setState4B()
	{
		_btnState4.SetActive(true);
		_popup.SetActive(true);
	}
	
	private void btnState4()
	{
		FindObjectOfType<GuiMissionSelection>().goIngame();
		_btnState4.SetActive(false);
		_popup.SetActive(false);
		
		AnalyticsUtils.modeSelected = "tutorial";//Analytics
	}
	
	
	private void setState5()
	{
		_NextState = eTutorialState.gogarage;
		// Saves gogarage as reached as soon as the mission-complete step opens, before any button
		// press.
		SetStateCompleted();		
		_popup.SetActive(false);
		_label = "tut_state5";
		StartCoroutine(setState5B());
		AnalyticsUtils.SendTutotialStep(6);//Analytics
		
	}
	
	/// <summary>
	/// Counts Time.unscaledDeltaTime rather than using Invoke, so the delay still elapses when
	/// Time.timeScale is 0. With _time at 2, it waits at least two seconds of real time.
	/// </summary>
	private IEnumerator setState5B()
	{
		float time = 0f;
		while (time < _time)
		{
			time += Time.unscaledDeltaTime;
			yield return null;
		}		
		
		_btnState5.SetActive(true);		
		_popup.SetActive(true);
	}
	
	
	private void btnState5()
	{
		FindObjectOfType<GuiGameOver>().GoMenu();
		_btnState5.SetActive(false);
		_popup.SetActive(false);
	}
	
	
	private void setState6()
	{	
		
		_popup.SetActive(false);
		_label = "tut_state6";
		StartCoroutine(setState6B());

		
	}
	
	private IEnumerator setState6B()
	{
		float time = 0f;
		while (time < _time)
		{
			time += Time.unscaledDeltaTime;
			yield return null;
		}		
		
		_btnState6.SetActive(true);		
		_popup.SetActive(true);
	}
	
	
	private void btnState6()
	{
		
		// Records the restart and reports a lost mission before the game-over screen restarts it;
		// the tutorial stays in missionfailed until SetState is called again.
		Configuration.Instance.SetTutorialRestartedMission();
		AnalyticsUtils.mission5 = "restart";
		AnalyticsUtils.SendMissionLose();//Analytics
		FindObjectOfType<GuiGameOver>().Restart();
		_btnState6.SetActive(false);
		_popup.SetActive(false);
	}
	
	
	private void setState7()
	{
		_NextState = eTutorialState.buyupgrade;
		_popup.SetActive(false);
		_label = "tut_state7";
		Invoke ("setState7B",_time);
		AnalyticsUtils.SendTutotialStep(7);//Analytics
	}
	
	private void setState7B()
	{
		_btnState7.SetActive(true);		
		_popup.SetActive(true);
	}
	
	private void btnState7()
	{
		FindObjectOfType<GuiCarSelection>().btnGoGarage();
		_btnState7.SetActive(false);
		_popup.SetActive(false);
	}
	
	
	private void setState8()
	{
		_NextState = eTutorialState.goHome;
		_popup.SetActive(false);
		_label = "tut_state8";
		Invoke ("setState8B",_time);
		AnalyticsUtils.SendTutotialStep(8);//Analytics
	}
	
	private void setState8B()
	{
		_btnState8.SetActive(true);		
		_popup.SetActive(true);
	}
	
	private void btnState8()
	{
		// Progress is saved and the goHome step is queued before the garage purchase is made.
		SetStateCompleted();
		Invoke("invSetState9",_time);
		
		_btnState8.SetActive(false);
		_popup.SetActive(false);
		FindObjectOfType<GuiGarage> ().BuyUpgrade ();
	}
	
	private void invSetState9()
	{
		SetState(eTutorialState.goHome,_owner);
	}
	
	
	private void setState9()
	{
		_NextState = eTutorialState.readytoplay;
		// Saves readytoplay as reached when the goHome step opens, before its button is shown.
		SetStateCompleted();
		_popup.SetActive(false);
		_label = "tut_state9";
		Invoke ("setState9B",_time);
		AnalyticsUtils.SendTutotialStep(9);//Analytics
	}
	
	private void setState9B()
	{
		_btnState9.SetActive(true);		
		_popup.SetActive(true);
	}
	
	private void btnState9()
	{
		_btnState9.SetActive(false);
		_popup.SetActive(false);
		FindObjectOfType<GuiGarage>().goMenu();
	}
	
	
	
	private void setState10()
	{
		_NextState = eTutorialState.tutorialFinished;
		SetStateCompleted();
		_popup.SetActive(false);
		// On the last step the skip button is hidden, leaving only the finishing button.
		_btnSkip.SetActive(false);
		_label = "tut_state10";
		Invoke ("setState10B",_time);
		
		// The stored counter equals 10 only once. This branch logs tutorial_step_10 and raises the
		// counter to 11, so later visits skip the event.
		if(PlayerPrefs.GetInt("tutorial_step_analytics", 0)==10){
			FirebaseAnalyticsManager.Instance.LogEvent("tutorial_step_10");
			PlayerPrefs.SetInt("tutorial_step_analytics",PlayerPrefs.GetInt("tutorial_step_analytics",0)+1);
			PlayerPrefs.Save();
		}
		
		AnalyticsUtils.SendTutotialStep(10);//Analytics
		AnalyticsUtils.SendTutorialCompleted();//Analytics
	}
	
	private void setState10B()
	{
		_btnState10.SetActive(true);		
		_popup.SetActive(true);
	}
	
	private void btnState10()
	{
		// Finishing removes this GUI through the manager, which leads to the initial-coins check
		// in OnDestroy.
		GuiManager.Instance.DestroyGui(gameObject);		
	}
	
	private void inactiveBtns()
	{
		_btnState1.SetActive(false);
		_btnState2.SetActive(false);
		_btnState3.SetActive(false);
		_btnState4.SetActive(false);
		_btnState5.SetActive(false);
		_btnState6.SetActive(false);
		_btnState7.SetActive(false);
		_btnState8.SetActive(false);
		_btnState9.SetActive(false);
		_btnState10.SetActive(false);
	}
	
	/// <summary>
	/// Example: skipping at cashbuycar after setState1B grants 17000 coin1, and if carGolf is not
	/// owned, BuyCar is called for it with that same 17000. The skip is saved together with the
	/// current _State, and the GUI is destroyed through the manager instead of Close.
	/// </summary>
	private void Skip()
	{	
		AnalyticsUtils.SendTutorialStepSkip();//Analytics
		if(_State == eTutorialState.cashbuycar)
		{		
			MyStore.Instance.GiveCoins(_coins, eCurrency.coin1);
		}     
		if(!MyStore.Instance.FindCar(eCar.carGolf).IsBought())
		{
			MyStore.Instance.BuyCar(eCar.carGolf, _coins, eCurrency.coin1,null);
			GuiCarSelection selector = FindObjectOfType<GuiCarSelection>();
			if(selector)
			{
				selector.setCar(eCar.carGolf);
			}
		}
		Configuration.Instance.SetTutorialSkiped(_State);	
		if(FindObjectOfType<GuiCarSelection>()!=null)
		{
			Configuration.Instance.ShowGooglePlusButton();
		}
		GuiManager.Instance.DestroyGui(gameObject);
	}
	
	protected override void pressButton(GameObject pButton)
	{
		// Presses on null or on the background collider are ignored; any other object that is not
		// the skip button counts as the current step's button.
		if(pButton!=null && pButton.name!="backgr-collider")
		{
			if(pButton == _btnSkip)
			{
				Skip();
			}else{
				switch(_State)
				{
				case eTutorialState.cashbuycar:btnState1();break;
				case eTutorialState.buycar:btnState2();break;
				case eTutorialState.goselectmission:btnState3();break;
				case eTutorialState.godrive:btnState4();break;
				case eTutorialState.missioncomplete:btnState5();break;
				case eTutorialState.missionfailed:btnState6();break;
				case eTutorialState.gogarage:btnState7();break;
				case eTutorialState.buyupgrade:btnState8();break;
				case eTutorialState.goHome:btnState9();break;
				case eTutorialState.readytoplay:btnState10();break;
				default:break;
				}
			}
		}
	}
	
	/// <summary>
	/// Stores _NextState in Configuration, so the current step must already have set _NextState, as
	/// each setStateN does.
	/// </summary>
	private void SetStateCompleted()
	{
		
		Configuration.Instance.SetTutorialState(_NextState);
	}
	
	
	/// <summary>
	/// Calls to Close do nothing on this screen; it is removed only by DestroyGui in btnState10 and
	/// Skip.
	/// </summary>
	protected override void Close()
	{
		
	}

	/// <summary>
	/// Runs on every removal path, whether the tutorial was finished or skipped.
	/// </summary>
	void OnDestroy(){
		Configuration.Instance.CheckInitialCoins();
	}
	
}
