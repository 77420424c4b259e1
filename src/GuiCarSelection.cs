/*
 * Runs the car-selection menu. It shows one car at a time, lets the player step through a fixed
 * list that wraps at both ends, buy the shown car with virtual currency, and leave for the garage,
 * mission selector, configuration or store. Start restores the last saved car, builds its price
 * and coin display, then Init picks the first popup: the tutorial, then a rate prompt, then, once
 * remote config and the store are ready, a chain of promotional offers. Touches are raycast from
 * the GUI camera against button colliders, and InstantiateCar is the one path that swaps the
 * displayed car.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class GuiCarSelection : MonoBehaviour
{
	#region VARIABLES

	[Header("Buttons Layer")]
	[SerializeField]
	//layer mask
	LayerMask _LayerMask;

	// ui buttons
	[SerializeField]
	GameObject _btnPrevCar;

	[SerializeField]
	GameObject _btnNextCar;

	[SerializeField]
	GameObject _btnConfiguration;

	[SerializeField]
	GameObject _btnStore;

	[SerializeField]
	private GameObject _btnBuyCar;

	[SerializeField]
	private GameObject _btnSelectMissions;

	[SerializeField]
	private GameObject _btnGarage;

	private ShowCoins _textCoins;

	[SerializeField]
	ButtonPrice _buttonPrice;

	[SerializeField]
	private GameObject _indicadorGift;

	Transform _carPosition;
	CarController _carController;

	// this button has been pushed (and not released yet)
	GameObject _btnPressed;

	/// <summary>
	/// Browse order built by CreateCarList; the prev/next arrows move through it by position.
	/// </summary>
	List<eCar> _carTypeList;

	/// <summary>
	/// Position of the displayed car in _carTypeList; setNextCar and setPrevCar wrap it at both
	/// ends, and setCar and Start set it by search.
	/// </summary>
	int _carTypeIndex;

	Animator _animator;

	Camera _GuiCamera;
	Camera _carCamera;

	CarLogos _carLogos;
	FadeScreen _fadeScreen;

	[SerializeField]
	private GameObject _goldCoinsContainer;

	/// <summary>
	/// Seconds accumulated in Update; goStore waits until this exceeds 2.5 before opening the
	/// store.
	/// </summary>
	float dtStore;

	/// <summary>
	/// Shared by HideButtons coroutines: a newer call flips it, so an older fade loop fails its
	/// condition at the next frame and stops.
	/// </summary>
	private bool _hideButtons;
	private bool destroyCar = true;
    /// <summary>
    /// Gates pointer releases and the Escape exit prompt; it is false while Start runs and after a
    /// garage or mission transition begins.
    /// </summary>
    private bool _active = true;

    private static bool IsFirstShowMenu = true;

	#endregion

	#region MONOBEHAVIOUR

	void Start()
	{
        // Grants the first car of the list each time the menu starts.
        MyStore.Instance.GiveCar(eCar.carGolf);
        AnalyticsUtils.ShowMainMenu();

		_GuiCamera = GuiManager.Instance.GuiCamera;
		GuiManager.Instance.LastGui = gameObject.name;

        _fadeScreen = Object.FindObjectOfType<FadeScreen>();

        // Without the in-app store, both the gold-coin display and the store button are hidden.
        if (!Main.Instance.StoreIAP)
        {
            _goldCoinsContainer.SetActive(false);
            _btnStore.SetActive(false);
        }

		_carLogos = GetComponentInChildren<CarLogos>();
        _carLogos.Init();

		CreateCarList();

        _carCamera = FindObjectOfType<GuiCarPosition>().gameObject.GetComponentInChildren<Camera>();

		// If the saved car is not in the list, _carTypeIndex keeps its default 0 while the saved
		// car is still the one instantiated.
		eCar _lastCar = Configuration.Instance.Car.getCar();

		for (int i = 0; i < _carTypeList.Count; i++)
		{
			if (_carTypeList[i] == _lastCar)
			{
				_carTypeIndex = i;
			}
		}
		GiftManager.Instance.GetGiftsFromPreferences (Configuration.Instance.Car.getCar());

		InstantiateCar(_lastCar);

        _textCoins = FindObjectOfType<ShowCoins>();
        showCoins();

        refreshPrice();

		_animator = GetComponent<Animator>();
		GuiManager.Instance.SetGuiPosition(transform);

        // Keeps input blocked until Init sets it back to true at the end of Start.
        _active = false;

        // When the push chain may run this visit, presetting dtStore to 2.0 means a store tap
        // opens the store after roughly half a second instead of 2.5 seconds.
        if (Configuration.Instance.CanShowPush) {
            dtStore = 2.0f;
        }

        Init();
    }

    private bool ShowTutorial()
    {
        bool _show = true;

        eTutorialState state = Configuration.Instance.GetTutorialState();
        // Each listed tutorial state opens GuiTutorial with that state and this menu as owner; any
        // other state returns false so Init goes on to the rate prompt.
        switch (state)
        {
            case eTutorialState.cashbuycar:
                GuiManager.Instance.AddGui("GuiTutorial").GetComponent<GuiTutorial>().SetState(state, gameObject);

                break;

            case eTutorialState.buycar:
                GuiManager.Instance.AddGui("GuiTutorial").GetComponent<GuiTutorial>().SetState(state, gameObject);

                break;

            case eTutorialState.goselectmission:
                GuiManager.Instance.AddGui("GuiTutorial").GetComponent<GuiTutorial>().SetState(state, gameObject);

                break;

            case eTutorialState.gogarage:
                GuiManager.Instance.AddGui("GuiTutorial").GetComponent<GuiTutorial>().SetState(state, gameObject);
                break;

            case eTutorialState.readytoplay:
                GuiManager.Instance.AddGui("GuiTutorial").GetComponent<GuiTutorial>().SetState(state, gameObject);
                break;

            default:
                _show = false;

                break;
        }

        return _show;
    }

    private bool ShowRate()
    {
        bool _show = false;

        // The session is marked as rated before prompting, and the result is whatever PrompRate
        // reports.
        if (Configuration.Instance.getShowRate())
        {
            Configuration.Instance.RatedInSession = true;
            _show = GuiGooglePlayServices.Instance.PrompRate(null, false); 
        }

        return _show;
    }

    private bool ShowGift()
    {
        bool _show = false;

        // Only when this menu is the sole object tagged "Gui" and in-game time is over 60.
        if (GameObject.FindGameObjectsWithTag("Gui").Length < 2 && Configuration.Instance.InGameTime > 60)
        {
            FindObjectOfType<SecretsGiftsManager>().ShowGift();
            _show = true;
        }
        return _show;
    }

    private void ShowGooglePlus()
    {
        // Only after the tutorial is finished; OnDestroy hides the button again.
        if (Configuration.Instance.GetTutorialState() == eTutorialState.tutorialFinished)
        {
            Configuration.Instance.ShowGooglePlusButton();
        }
    }

    private bool ShowStarterPack() {
        bool _show = false;
        StarterPackShow starterShow = new StarterPackShow();
        // Together the three clauses mean "not both packs bought".
        if (!starterShow.getBuyedPackOne() && starterShow.getBuyedPackTwo()
        || starterShow.getBuyedPackOne() && !starterShow.getBuyedPackTwo()
        || !starterShow.getBuyedPackOne() && !starterShow.getBuyedPackTwo()) {
            // While the offer period is running: once the cooldown has passed and any activity
            // threshold is met (4 missions finished, 300 freeride time, 7 missions lost), the pack
            // is shown at once and the push delay is set with 72.
            if (starterShow.getFinishTime() > System.DateTime.Now) {
                if (starterShow.getNextTime() < System.DateTime.Now) {
                    if (starterShow.getMissionFinished() >= 4 || starterShow.getFreerideTime() >= 300 || starterShow.getMissionLost() >= 7) {
                        _show = true;
                        callShowGuiStarterPack();
                        starterShow.setNextTimePush(72);
                    }
                }
            } else {
                // After the offer period: the first push needs a count of 0 and an expired push
                // delay, and the popup opens 0.5 seconds later by name.
                if (starterShow.GetPushCount() < 1 && starterShow.getNextTimePush() < System.DateTime.Now) {
                    _show = true;
                    Invoke("callShowGuiStarterPack", 0.5f);
                    starterShow.setNextTimePush(72);
                }
                else if (starterShow.getBuyInapProduct() && starterShow.getTimePushInap() < System.DateTime.Now && !starterShow.getBuyInapPushed()) {
                    starterShow.showBuyInapPush();
                    callShowGuiStarterPack();
                }
                else if (starterShow.GetPushCount() < 2 && starterShow.getNextTimePush() < System.DateTime.Now) {
                    _show = true;
                    Invoke("callShowGuiStarterPack", 0.5f);
                }
            }
        }
        // Resets the IAP offer counters as well, so ShowOfertaIap's thresholds count from zero
        // after a starter pack was shown.
        if(_show) {
            PushIapShow newShow = new PushIapShow();
            newShow.resetFreerideTime();
            newShow.resetMissionFinished();
            newShow.resetMissionLost();
        }
        return _show;
    }

    private bool ShowWeekendOffer()
    {
        bool _show = false;
        System.DateTime _date = System.DateTime.Now;
        // Only on a local Saturday or Sunday, once per session through ShowWeekendOfferInSession,
        // and not while the PlayerPrefs key OfferActualWeekendOffer is 1.
        if (_date.DayOfWeek == System.DayOfWeek.Saturday || _date.DayOfWeek == System.DayOfWeek.Sunday) {
            Newtonsoft.Json.Linq.WeekendPackManager.Instance.getCurrentPack();

            if (Newtonsoft.Json.Linq.WeekendPackManager.Instance.RemoteInformation.Weekend_offer_enabled &&
                !Configuration.Instance.ShowWeekendOfferInSession &&
                !(PlayerPrefs.GetInt("OfferActualWeekendOffer", 0) == 1))
            {
                _show = true;
                Configuration.Instance.ShowWeekendOfferInSession = true;

                GuiManager.Instance.AddGui("GuiWeekendOffer");
            }

        }

        return _show;
    }

    void callShowGuiStarterPack() {
        // Requests the pack type with showGuiStarterPack as callback, then sets the next time,
        // clears the activity counters and marks the push; it is also called by name through
        // Invoke, so renaming it breaks those calls.
        StarterPackShow starterShow = new StarterPackShow();
        starterShow.getStarterPackTypePush(showGuiStarterPack);
		starterShow.setNextTime();
        starterShow.resetFreerideTime();
        starterShow.resetMissionFinished();
        starterShow.resetMissionLost();
        starterShow.setIsPush(true);
    }

    void showGuiStarterPack(eStorePack pType) {
        GameObject _gui = GuiManager.Instance.AddGui("GuiStarterPack");
        _gui.GetComponent<GuiStarterPack>().Init(pType);

        StarterPackShow starterShow = new StarterPackShow();
        // The count incremented here is what ShowStarterPack compares against 1 and 2.
        starterShow.IncrementPushCount();
    }

    private bool ShowOfertaIap() {
        bool _show = false;
        PushIapShow show = new PushIapShow();
        if (show.getNextTime() < System.DateTime.Now) {
            // Uses the same activity thresholds as the starter pack.
            if (show.getMissionFinished() >= 4 || show.getFreerideTime() >= 300 || show.getMissionLost() >= 7) {
                _show = true;

                if (!MyStore.Instance.FindProduct("BundleVehicles").IsBought() && 
					(Random.Range (0, 100) < 60 || PlayerPrefs.GetInt("IsVehicleBundlePushed", 0) != 1)) {
					GuiManager.Instance.AddGui("GuiPushBundle");
					PlayerPrefs.SetInt ("IsVehicleBundlePushed", 1);
				} else {
		            GameObject _gui = GuiManager.Instance.AddGui("GuiStoreIAP");
		            _gui.GetComponent<GuiStoreIAP>().SetPushIap();
				}
                // The cooldown and counter resets happen only when an offer was actually shown.
                show.setNextTime(12);
                show.resetFreerideTime();
                show.resetMissionFinished();
                show.resetMissionLost();
            }
        }
        return _show;
    }
	#endregion

	private void Init()
	{
        _active = true;

        // Social
        GuiSocial social = Object.FindObjectOfType<GuiSocial>();
        social.Active = true;

        // Order of precedence: tutorial first, then the rate prompt, then promotional pushes.
        if (!ShowTutorial())
        {
            // al finalitzar el tutorial es mostra el push rate
            if (!ShowRate()) {
                if (Configuration.Instance.CanShowPush) {
                    StartCoroutine(canShowPush());
                } else {
                    // When CanShowPush starts out false, this visit only arms it, so pushes first
                    // run the next time the menu starts.
                    Configuration.Instance.CanShowPush = true;
                }
            }
        }
    }

    private IEnumerator canShowPush() {
        // Waits until both the remote config and the store are initialized.
        while (!FirebaseRemoteConfigManager.Instance.IsInitialized || !MyStore.Instance.initialized) {
            yield return null;
        }
        yield return new WaitForSeconds(1.05f);
        showPush();


    }

    private void showPush()
    {
            // Fallback chain: each step runs only if the one before returned false.
            if (!ShowWeekendOffer())
            {
                if (!ShowStarterPack()) {
                    if (!ShowOfertaIap()) {
                        if (!ShowGift()) {
                            ShowGooglePlus();
                        }
                    }
                }
            }


    }

	private void CreateCarList()
	{
		// The order here is the order the arrows follow; index 0 is where setNextCar wraps to
		// after the last entry.
		_carTypeList = new List<eCar>();
        _carTypeList.Add(eCar.carGolf);
        _carTypeList.Add(eCar.carFiat500);
        _carTypeList.Add(eCar.carHondaFit);
        _carTypeList.Add(eCar.carCivic);
        _carTypeList.Add(eCar.carSmart);
        _carTypeList.Add(eCar.carMercedesTruck);
        _carTypeList.Add(eCar.carSubaru);
        _carTypeList.Add(eCar.carF150);
        _carTypeList.Add(eCar.carPeterbilt);
        _carTypeList.Add(eCar.carMustang);
        _carTypeList.Add(eCar.carVWVan);
        _carTypeList.Add(eCar.carHilux);
        _carTypeList.Add(eCar.carCamaro);
        _carTypeList.Add(eCar.carSprinter);
        _carTypeList.Add(eCar.carPontiac);
        _carTypeList.Add(eCar.carBmw320);
        _carTypeList.Add(eCar.carRatRoad);
        _carTypeList.Add(eCar.carBmwM3);
        _carTypeList.Add(eCar.carTesla);
        _carTypeList.Add(eCar.carTransAm);
        _carTypeList.Add(eCar.carScud);
        _carTypeList.Add(eCar.carBigFoot);
        _carTypeList.Add(eCar.carDodgeCharger);
        _carTypeList.Add(eCar.carBmwI8);
        _carTypeList.Add(eCar.carFerrari);
        _carTypeList.Add(eCar.carAstonMartin);
        _carTypeList.Add(eCar.carPorsche918);
	}

	void OnDestroy()
	{
		// Undoes ShowGooglePlus when this menu goes away.
		Configuration.Instance.HideGooglePlusButton();
	}

 	void showCoins()
 	{
         _textCoins.UpdateCoins();
 	}

	void Update()
	{
        UnityMobile_TouchUpdate();

        dtStore += Time.deltaTime;

        // The exit prompt appears only while the menu is active and no other GUI is open above it.
        if (Input.GetKeyUp(KeyCode.Escape) && _active && !CheckOtherGuis())
        {
			string	_lblTxt = Configuration.Instance.GetLanguageValue("lbl_exit");
			GuiConfirm confirmGui = GuiManager.Instance.AddGui("GuiConfirm").GetComponent<GuiConfirm>();
            confirmGui.SetValues(_lblTxt, ConfirmExitCallback);
			confirmGui.SetBackground(true);
        }

		if(_carController && _carController.Controls != null)
			_carController.Controls.steerInput = Mathf.Lerp(_carController.Controls.steerInput, -0.5f, Time.deltaTime * 5.0f);
	}

	private void ConfirmExitCallback(bool pValue)
	{
		// Only a confirmed answer quits; declining just closes the prompt.
		if (pValue)
		{
			GuiManager.Instance.Quit();
		}
		else
		{
		}
	}

    private bool CheckOtherGuis()
    {
        // More than one "Gui"-tagged object means another GUI is open besides this menu.
        return GameObject.FindGameObjectsWithTag("Gui").Length > 1;
    }

	void UnityEditor_WebPlayer_TouchUpdate()
	{
		if(Input.GetMouseButtonDown(0))
		{
			OnPointerDown(Input.mousePosition, 0);
		}
		else
		if(Input.GetMouseButton(0))
		{
			OnPointerMove(Input.mousePosition, 0);
		}
		else
		if(Input.GetMouseButtonUp(0))
		{
			OnPointerUp(Input.mousePosition, 0);
		}

		Update_Keyboard();
	}

	void Update_Keyboard()
	{
	}

	void UnityMobile_TouchUpdate()
	{
		// Handles every touch in the frame; fingerId is passed on but the handlers share one
		// _btnPressed, so the latest press wins.
		foreach(Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began)
			{
				OnPointerDown(new Vector3(touch.position.x, touch.position.y, 0f), touch.fingerId);
			}

			if (touch.phase == TouchPhase.Ended)
			{
				OnPointerUp(new Vector3(touch.position.x, touch.position.y, 0f), touch.fingerId);
			}

			if (touch.phase == TouchPhase.Moved)
			{
				OnPointerMove(new Vector3(touch.position.x, touch.position.y, 0f), touch.fingerId);
			}
		}
	}

	void OnPointerDown(Vector3 pointer, int id)
	{
		RaycastHit hit = new RaycastHit();

		// Casts up to 50 units against the button layer only; a miss leaves _btnPressed unchanged.
		if (Physics.Raycast(_GuiCamera.ScreenPointToRay(pointer), out hit, 50.0f, _LayerMask))
		{
			_btnPressed = hit.transform.gameObject;
		}
	}

	void OnPointerMove(Vector3 pointer, int id)
	{
		GameObject _objHit = null;

		RaycastHit hit = new RaycastHit();
		
		if (Physics.Raycast(_GuiCamera.ScreenPointToRay(pointer), out hit, 50.0f, _LayerMask))
		{
			_objHit = hit.transform.gameObject;
		}

		// Reports only whether the pointer is over any button, not which one.
		GuiManager.Instance.SetButtonCarPressed(_objHit != null);
	}

	void OnPointerUp(Vector3 pointer, int id)
    {
        if (_active) {
            RaycastHit hit = new RaycastHit();

            if (Physics.Raycast(_GuiCamera.ScreenPointToRay(pointer), out hit, 50.0f, _LayerMask)) {
                GameObject _objUp = hit.transform.gameObject;
                // A click counts only when press and release hit the same object.
                if (_objUp == _btnPressed) {
                    if (_objUp.Equals(_btnPrevCar)) {
                        setPrevCar();
                    }

                    if (_objUp.Equals(_btnNextCar)) {
                        setNextCar();
                    }

                    if (_objUp.Equals(_btnBuyCar)) {
                        BuyCar();
                    }

                    if (_objUp.Equals(_btnConfiguration)) {
                        GuiManager.Instance.ChangeGui("GuiConfiguration");
                    }

                    if (_objUp.Equals(_btnStore)) {
                        AnalyticsUtils.SendShopPressed();
                        goStore();
                    }

                    if (_objUp.Equals(_btnGarage)) {
                        AnalyticsUtils.SendGaragePressed();
                        btnGoGarage();
                    }

                    if (_objUp.Equals(_btnSelectMissions)) {
                        btnGoMissions();
                    }
                }
            }

            // Cleared after every release while active, even when the release hit nothing.
            _btnPressed = null;
        }
	}

    public void btnGoGarage() {
        // Leaving needs the shown car to be owned; otherwise the buy button pulses, and on success
        // _active goes false so no input interrupts the exit animation.
        if (MyStore.Instance.FindCar(_carController.CarType).IsBought()) {
            _fadeScreen.FadeInBlack();
            _active = false;
            _animator.Play("GoGarage");
        } else {
            _btnBuyCar.GetComponent<ButtonEffect>().Scale();
        }
    }

	public void btnGoMissions()
	{
        // Same ownership gate as btnGoGarage, but plays the exit animation and sends the
        // mission-selector analytics event.
        if (MyStore.Instance.FindCar(_carController.CarType).IsBought()) {
            _fadeScreen.FadeInBlack();
            _active = false;
            _animator.Play("GuiExit");
            AnalyticsUtils.SendMissionSelectorPressed();
        } else {
            _btnBuyCar.GetComponent<ButtonEffect>().Scale();
        }
	}

    public void goMissions () {
        GuiManager.Instance.LoadScene(eScene.SceneMissions, null);
    }

    public void goGarage () {
        GuiManager.Instance.ChangeGui("GuiGarage");
    }

	void goStore()
	{
		// Example: with dtStore at 1.0 the retry comes in 1.6 seconds, when dtStore is about 2.6
		// and passes the check; the retry goes through Invoke by name.
		if (dtStore > 2.5f) {
			GuiManager.Instance.ChangeGui("GuiStoreIAP");
		} else {
			Invoke("goStore", 2.6f - dtStore);
		}
	}

    void InstantiateCar(eCar pType) {
        // Saves the selection before building the car, so the last browsed car is what Start
        // restores next time.
        Configuration.Instance.Car.setCar(pType);

        FindObjectOfType<GuiCarPosition>().InstantiateCar(pType);
        // Takes the first CarController found, so only one car should exist in the scene.
        _carController = FindObjectOfType<CarController>();
        _carLogos.ShowLogo(_carController.CarType, _carController.CarClass);

        // add controls
        ControlsManager.Instance.ClearControls();
        ControlsManager.Instance.CreateControl(_carController.Id);
        // Parked gear, shifting off and the drivetrain disabled at the end keep the showcased car
        // still.
        ControlsManager.Instance.GetControls(_carController.Id).gearInput = "P";

        _carController.SetCanShift(false);

        int _paint = Configuration.Instance.Car.getPaint(pType);
        int _wheel = Configuration.Instance.Car.getWheel(pType);
        int _spoiler = Configuration.Instance.Car.getSpoiler(pType);
        int _exhaust = Configuration.Instance.Car.getExhaust(pType);

        CarAccesories accesories = _carController.GetComponent<CarAccesories>();
        accesories.SetPaint(_paint);
        accesories.SetWheel(_wheel);
        accesories.SetSpoiler(_spoiler);
        accesories.SetExhaust(_exhaust);

        // Alpha is forced back to 1 before HideButtons starts, so each fade begins from full
        // opacity.
        Color buttonColor = _btnGarage.GetComponent<SpriteRenderer>().material.color;
        buttonColor.a = 1.0f;

        _btnGarage.GetComponent<SpriteRenderer>().material.color = buttonColor;
        _btnSelectMissions.GetComponent<SpriteRenderer>().material.color = buttonColor;

        if (MyStore.Instance.FindCar(pType).IsBought())
        {
            _btnBuyCar.SetActive(false);
            StartCoroutine(HideButtons(false));
        }
        else
        {
            _btnBuyCar.SetActive(true);
            StartCoroutine(HideButtons(true));
        }

        // set camera position according to car
        _carCamera.fieldOfView = 35f;
        DragMouseOrbit _camera = _carCamera.GetComponent<DragMouseOrbit>();

        // Trucks not named in the switch keep whatever distances the previous car set.
        if (_carController.IsTruck)
        {
            switch (pType)
            {
                case eCar.carMercedesTruck:
                    _camera.setMaxDistance(15f);
                    _camera.setMinDistance(12f);
                    break;

                case eCar.carPeterbilt:
                    _camera.setMaxDistance(17f);
                    _camera.setMinDistance(14f);
                    break;

                case eCar.carScud:
                    _camera.setMaxDistance(20f);
                    _camera.setMinDistance(16f);
                    break;

                default:
                    break;
            }
        }
        else
        {
            _camera.setMaxDistance(12.5f);
            _camera.setMinDistance(10f);
        }

        _camera.setDistanceToMax();

		switch (pType) {

            case eCar.carMercedesTruck:
                _camera.setOffsetY(1.75f);
                break;

            case eCar.carPeterbilt:
                _camera.setOffsetY(2f);
                break;

            case eCar.carScud:
                _camera.setOffsetY(2f);
                break;

            case eCar.carSprinter:
                _camera.setOffsetY(1.5f);
                break;

            default:
                _camera.setOffsetY(1f);
                break;
		}

        _camera.setTarget(FindObjectOfType<CarController>().transform);
		_indicadorGift.SetActive (GiftManager.Instance.isGift (_carController.CarType));

        // Stats are filled a frame later by ShowCarInfo.
        StartCoroutine(ShowCarInfo());

        _fadeScreen.FadeOutBlack();
        _carController.getDrivetrain ().enabled = false;
	}

    IEnumerator ShowCarInfo() {
        // Waiting one frame lets the stats bars' Start compute their all-car maxima before SetCar;
        // the same upgrade level is passed as current and next, so no pending upgrade is
        // previewed.
        yield return null;
        eUpgradeIndex upgrades = Configuration.Instance.Car.getUpgrades(_carController.CarType);

        GetComponentInChildren<GuiCarStatsBars>().SetCar(_carController.GetComponent<CarUpgrades>(),
            upgrades,
            upgrades);
        // Runs after SetCar, whose level calculation ends by calling CalcUpgrades with AllUpgrades
        // on this same component.
        _carController.GetComponent<CarUpgrades>().SetUpgrades(upgrades);
    }

	void setNextCar()
	{
		_carTypeIndex++;
		
		// Example with 27 entries: index 26 becomes 27, equals Count, and wraps to 0.
		if (_carTypeIndex == _carTypeList.Count)
		{
			_carTypeIndex = 0;
		}

		InstantiateCar(_carTypeList[_carTypeIndex]);
        refreshPrice();
	}

	void setPrevCar()
	{
		_carTypeIndex--;
		
		// Example: index 0 becomes -1 and wraps to 26, the last entry.
		if (_carTypeIndex < 0)
		{
			_carTypeIndex = _carTypeList.Count - 1;
		}

		InstantiateCar(_carTypeList[_carTypeIndex]);
        refreshPrice();
	}
    
    public void setCar(eCar pValue) {
        int _index = 0;

        // Linear search; pValue must be one of the listed cars.
        while (_carTypeList[_index] != pValue)
            _index ++;

        _carTypeIndex = _index;

        InstantiateCar(pValue);
        refreshPrice();
    }

    private void BuyCar()
    {
		// When the player lacks the currency, the confirm dialog is skipped and the purchase is
		// attempted directly, so buyCarCallback handles the outcome.
		if (_carController.StorePrices [0].Price > MyStore.Instance.FindCurrency (_carController.StorePrices[0].Currency).stock) {
			BuyConfirmCallback ();
		}else{
	        GuiBuyConfirm guiBuy = GuiManager.Instance.AddGui("GuiBuyConfirm").GetComponent<GuiBuyConfirm>();
	        guiBuy.SetValues(_carController.StorePrices[0].Price, _carController.StorePrices[0].Currency, BuyConfirmCallback);
		}
    }

    private void BuyConfirmCallback()
    {
		// Uses only the first entry of StorePrices, as BuyCar and refreshPrice do.
		MyStore.Instance.BuyCar(_carController.CarType, _carController.StorePrices[0].Price, _carController.StorePrices[0].Currency, buyCarCallback);
    }

    public void BuyFromTutorial()
    {
        // Tops up the starting coins, then buys without a confirm dialog.
        Configuration.Instance.CheckInitialCoins();
        BuyConfirmCallback();
    }

    public void buyCarCallback(AlbeTix.Store.TransactionVirtual t, bool pValue)
    {
       // Success is judged by ownership after the purchase, not by pValue.
       if (MyStore.Instance.FindCar(_carController.CarType).IsBought())
       {
           _btnBuyCar.SetActive(false);

           StartCoroutine(HideButtons(false));            
		   Configuration.Instance.Car.setCar(_carController.CarType);

		   AnalyticsUtils.SendSpendVirtualCurrency (_carController.CarType.ToString(), t.exchange.id, t.price);
		   
		   // Counts the cars bought: the "[1-4]" event fires on the first purchase, "[5-8]" on the
		   // fifth.
		   int  _contador =  PlayerPrefs.GetInt("CarBoughtCount", 0)+1;
		   PlayerPrefs.SetInt("CarBoughtCount", _contador);

		   // Example: the ninth purchase sends "[9-12]"; counts between these steps, and every
		   // count from 22 on, send nothing.
		   if (_contador == 1) {
			   AnalyticsUtils.SendSpendVirtualCurrencyCar ("[1-4]");
		   }else if (_contador == 5) {
			   AnalyticsUtils.SendSpendVirtualCurrencyCar ("[5-8]");
		   } else if (_contador == 9) {
			   AnalyticsUtils.SendSpendVirtualCurrencyCar ("[9-12]");
		   } else if (_contador == 13) {
			   AnalyticsUtils.SendSpendVirtualCurrencyCar ("[13-16]");
		   } else if (_contador == 17) {
			   AnalyticsUtils.SendSpendVirtualCurrencyCar ("[17-20]");
		   } else if (_contador == 21) {
			   AnalyticsUtils.SendSpendVirtualCurrencyCar ("[21-24]");
		   }

           showCoins();
           refreshPrice();
       }else{
           // On failure the insufficient-coins screen opens with the currency id of the attempted
           // transaction.
           _btnBuyCar.SetActive(true);
           GuiManager.Instance.AddGui("GuiInsufficientCoins");
           FindObjectOfType<GuiInsufficientCoins>().SetCoinType(t.exchange.id);
       }
    }

    private void refreshPrice()
    {
        ProductCar _product = MyStore.Instance.FindCar(_carController.CarType);

        // Unowned cars show their first store price; owned cars switch the price button to its
        // inactive state.
        if (!_product.IsBought())
        {
            // botó amb preu del cotxe 
            _buttonPrice.SetPrice(_carController.StorePrices[0].Price, _carController.StorePrices[0].Currency);
        }
        else {
		    _buttonPrice.SetInactive();
        }
    }

    IEnumerator HideButtons(bool pHide)
    {
        // Fades 2 alpha units per second with no clamp: hiding from 1 reaches 0.25 in about 0.375
        // seconds and may end slightly below it, showing stops once alpha reaches 1 or more.
        _hideButtons = pHide;
        Color _color = _btnGarage.GetComponent<SpriteRenderer>().material.color;

        while (_color.a > 0.25f && _hideButtons)
        {
            _color.a -= (2.0f * Time.deltaTime);
            _btnGarage.GetComponent<SpriteRenderer>().material.color = _color;
            _btnSelectMissions.GetComponent<SpriteRenderer>().material.color = _color;
            yield return null;
        }

        while (_color.a < 1.0f && !_hideButtons)
        {
            _color.a += (2.0f * Time.deltaTime);
            _btnGarage.GetComponent<SpriteRenderer>().material.color = _color;
            _btnSelectMissions.GetComponent<SpriteRenderer>().material.color = _color;
            yield return null;
        }
    }

    public void buyStarterPack() {
        // Replaces this menu with a fresh copy, so Start runs again and reloads car, coins and
        // price.
        GuiManager.Instance.DestroyGui(gameObject);
        GuiManager.Instance.AddGui("GuiCarSelection");
    }
}
