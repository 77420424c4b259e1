using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using System.Collections.Generic;


public class GuiMissionSelection : MonoBehaviour
{

    [SerializeField] [Header("Buttons Layer")]
    private LayerMask _LayerMask;

    [Header("Buttons")]
    [SerializeField]
    private GameObject _btnFreeRide;
    [SerializeField]
    private GameObject _btnCheckpoints;
    [SerializeField]
    private GameObject _btnArrive;
    [SerializeField]
    private GameObject _btnPark;
    [SerializeField]
    private GameObject _btnTruck;
    [SerializeField]
    private GameObject _btnRace;
    [SerializeField]
    private GameObject _btnExtreme;
    [SerializeField]
    private GameObject _btnMission;
    [SerializeField]
    private GameObject _btnRandom;
    [SerializeField]
    private GameObject _btnPlay;
    [SerializeField]
    private GameObject _btnEasy;
    [SerializeField]
    private GameObject _btnMedium;
    [SerializeField]
    private GameObject _btnHard;
    [SerializeField]
    private GameObject _btnBack;
    private GameObject _btnTouch;

    [SerializeField]
    private GameObject _missionsContainer;
    private GameObject _missionButtonsContainer;

    [SerializeField]
    private GameObject _popupGetTruck;
    [SerializeField]
    private GameObject _btnGetTruck;

    [SerializeField]
    private GameObject _popupGetCar;
    [SerializeField]
    private GameObject _btnGetCar;

    [SerializeField]
    private GameObject _popupGetClassAS;
    [SerializeField]
    private GameObject _btnGetClassAS;

    [SerializeField]
    private GameObject _popupRandomMode;

    [SerializeField]
    private GameObject _popupFreeRide;

    [SerializeField]
    private GameObject _popupSelectMode;

    [SerializeField]
    private AnimationCurve _curve;

    private eMission _missionType;
    private MissionManager _missionManager;
    private Vector3 _initTouchPosition;
    private ButtonMission _buttonMission;
    private bool canGoIngame = false;
    private bool _canTouchMussion = true;
    private Camera _GuiCamera;
    [SerializeField]
    private ButtonMove[] _buttonsMoves;
    private FadeScreen _fadeScreen;

    private float _rightPos = -1.2f;
    private float _leftPos = -1.62f;

    private float _yFirstPos = 2.57f;
    private float _yDistance = 0.77f;

    private eScene _nextScene;
    private bool _active = true;
    private bool _hideButtons;

    void Awake()
    {
        if (!Main.Instance.ModoExtreme)
        {
            _btnExtreme.SetActive(false);
            _btnRandom.transform.position = _btnExtreme.transform.position;
        }
        if (!Main.Instance.ModoRace)
        {
            _btnRace.SetActive(false);
            _btnRandom.transform.position = _btnRace.transform.position;
        }

        _buttonsMoves = FindObjectsOfType <ButtonMove>();

        if (Main.Instance.NoFreeride)
        {
            if (Configuration.Instance.getMissionsFinished() < 2)
                _btnFreeRide.SetActive(false);
            float distance = Vector3.Distance(_btnFreeRide.transform.localPosition, _btnArrive.transform.localPosition);
            _btnFreeRide.transform.parent.localPosition += distance * Vector3.up;
            _btnFreeRide.transform.localPosition = _btnRandom.transform.localPosition - distance * Vector3.up;
        }
    }

    private void setRandomOrder()
    {
        if (PlayerPrefs.GetInt("HaveSetRandomOrder", 0) == 0)
        {
            SetUnselectedMissionButtons();
            RandomizeOrder();
        }
        else
        {
            setButtonsOrder();
        }
    }

    private void RandomizeOrder()
    {
        List<GameObject> typeslist = new List<GameObject>();
        typeslist.Add(_btnFreeRide);
        typeslist.Add(_btnCheckpoints);
        typeslist.Add(_btnArrive);
        typeslist.Add(_btnPark);
        typeslist.Add(_btnTruck);
        typeslist.Add(_btnRace);
        typeslist.Add(_btnRandom);

        int count = 0;
        while (typeslist.Count > 0)
        {
            int range = UnityEngine.Random.Range(0, typeslist.Count);
            if (typeslist[range] != null)
            {
                typeslist[range].transform.localPosition = new Vector3(typeslist[range].transform.localPosition.x, _yFirstPos - (_yDistance * (count)), typeslist[range].transform.localPosition.z);
                PlayerPrefs.SetInt(typeslist[range].name + "MenuPosition", count);

                count++;
            }
            typeslist.RemoveAt(range);
        }
        PlayerPrefs.SetInt("HaveSetRandomOrder", 1);
    }

    private void setButtonsOrder()
    {
        _btnFreeRide.transform.localPosition = new Vector3(_btnFreeRide.transform.localPosition.x, _yFirstPos - (_yDistance * PlayerPrefs.GetInt(_btnFreeRide.name + "MenuPosition", 0)), _btnFreeRide.transform.localPosition.z);
        _btnCheckpoints.transform.localPosition = new Vector3(_btnCheckpoints.transform.localPosition.x, _yFirstPos - (_yDistance * PlayerPrefs.GetInt(_btnCheckpoints.name + "MenuPosition", 0)), _btnCheckpoints.transform.localPosition.z);
        _btnArrive.transform.localPosition = new Vector3(_btnArrive.transform.localPosition.x, _yFirstPos - (_yDistance * PlayerPrefs.GetInt(_btnArrive.name + "MenuPosition", 0)), _btnArrive.transform.localPosition.z);
        _btnPark.transform.localPosition = new Vector3(_btnPark.transform.localPosition.x, _yFirstPos - (_yDistance * PlayerPrefs.GetInt(_btnPark.name + "MenuPosition", 0)), _btnPark.transform.localPosition.z);
        _btnTruck.transform.localPosition = new Vector3(_btnTruck.transform.localPosition.x, _yFirstPos - (_yDistance * PlayerPrefs.GetInt(_btnTruck.name + "MenuPosition", 0)), _btnTruck.transform.localPosition.z);
        _btnRace.transform.localPosition = new Vector3(_btnRace.transform.localPosition.x, _yFirstPos - (_yDistance * PlayerPrefs.GetInt(_btnRace.name + "MenuPosition", 0)), _btnRace.transform.localPosition.z);
        _btnRandom.transform.localPosition = new Vector3(_btnRandom.transform.localPosition.x, _yFirstPos - (_yDistance * PlayerPrefs.GetInt(_btnRandom.name + "MenuPosition", 0)), _btnRandom.transform.localPosition.z);
        _popupSelectMode.SetActive(false);

    }

    void Start()
    {
        GuiManager.Instance.SetGuiPosition(transform);

        _fadeScreen = FindObjectOfType<FadeScreen>();
        _fadeScreen.FadeOutBlack();

        _popupGetTruck.SetActive(false);
        _GuiCamera = GuiManager.Instance.GuiCamera;
        _btnMission.SetActive(false);
        GetComponent<Animation>().PlayQueued("guiEntry");
        _missionManager = Main.Instance.MissionManager;
        
        if (Configuration.Instance.GetTutorialState() == eTutorialState.goselectmission)
        {
            GuiTutorial tutorial = GuiManager.Instance.AddGui("GuiTutorial").GetComponent<GuiTutorial>();
            tutorial.SetState(eTutorialState.godrive, gameObject);
            _missionManager.MissionInfo.MissionType = eMission.arrive;
            _missionManager.MissionInfo.Number = 0;
        }
        SetUnselectedPopups();
        setRandomOrder();
        StartCoroutine(HideButtons(true));

        canGoIngame = false;
        SetUnselectedMissionButtons();
        _popupSelectMode.SetActive(true);

    }

    void Update()
    {
        if (_buttonsMoves.Length < 3)
        {
            _buttonsMoves = FindObjectsOfType<ButtonMove>();
            return;
        }
        if (Input.GetKeyUp(KeyCode.Escape) && !CheckOtherGuis())
            LoadScene(eScene.SceneMenu);

        #if UNITY_WEBPLAYER || UNITY_EDITOR || UNITY_STANDALONE
        UnityEditor_WebPlayer_TouchUpdate();
        #endif
        #if UNITY_IPHONE || UNITY_ANDROID		
        UnityMobile_TouchUpdate();
        #endif

    }

    #region update
    private void UnityEditor_WebPlayer_TouchUpdate()
    {
        if (Input.GetMouseButtonDown(0))
            OnPointerDown(Input.mousePosition, 0);
        else
            if (Input.GetMouseButton(0))
                OnPointerMove(Input.mousePosition, 0);
            else
                if (Input.GetMouseButtonUp(0))
                    OnPointerUp(Input.mousePosition, 0);

        Update_Keyboard();
    }

    private void Update_Keyboard()
    {

    }

    private void UnityMobile_TouchUpdate()
    {
        foreach (Touch t in Input.touches)
        { 
            if (t.phase == TouchPhase.Began)
                OnPointerDown(new Vector3(t.position.x, t.position.y, 0), t.fingerId);

            if (t.phase == TouchPhase.Ended)
                OnPointerUp(new Vector3(t.position.x, t.position.y, 0), t.fingerId);

            if (t.phase == TouchPhase.Moved)
                OnPointerMove(new Vector3(t.position.x, t.position.y, 0), t.fingerId);			
        }
    }

    private void OnPointerDown(Vector3 pointer, int id)
    {
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(_GuiCamera.ScreenPointToRay(pointer), out hit, 20f, _LayerMask))
        {
            _btnTouch = hit.transform.gameObject;
            ButtonMove bm = _btnTouch.GetComponent<ButtonMove>();
            if (bm)
                bm.setCanMove(true);
            _canTouchMussion = true;
            _initTouchPosition = pointer;
        }
    }

    private void OnPointerMove(Vector3 pointer, int id)
    {
        if (_btnTouch)
        {
            float distance = Vector3.Distance(_initTouchPosition, pointer);
            if (distance > 23)
            {
                _canTouchMussion = false;
            }
        }

        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(_GuiCamera.ScreenPointToRay(pointer), out hit, 20f, this._LayerMask))
        {
            GameObject go = hit.transform.gameObject;
            foreach (ButtonMove bm in _buttonsMoves)
            {
                if (go == bm.transform.gameObject)
                {
                    bm.setCanMove(true);
                }
                else
                {
                    bm.setCanMove(false);
                }
            }
        }
        else
        {
            foreach (ButtonMove bm in _buttonsMoves)
            {
                bm.setCanMove(false);
            }
        }
    }

    private void OnPointerUp(Vector3 pointer, int id)
    {
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(_GuiCamera.ScreenPointToRay(pointer), out hit, 20f, _LayerMask))
        {
            GameObject go = hit.transform.gameObject;
            if (go == _btnTouch)
            {
                if (go.Equals(_btnFreeRide))
                {
                    _missionType = eMission.freeride;
                    createMenuFreeride();
                    PlayerPrefs.SetFloat("SpawnX", 1.3f);
                    PlayerPrefs.SetFloat("SpawnZ", 80f);
                    _missionManager.MissionInfo.MissionType = _missionType;
                    _missionManager.MissionInfo.Number = 0;
                    _btnTouch = null;
                    AnalyticsUtils.modeSelected = "freeride";
                }
                if (go.Equals(_btnArrive))
                {
                    createMenuArrive();
                    _btnTouch = null;
                    AnalyticsUtils.modeSelected = "arrive";
                }
                if (go.Equals(_btnPark))
                {
                    createMenuPark();
                    _btnTouch = null;
                    AnalyticsUtils.modeSelected = "park";
                }
                if (go.Equals(_btnCheckpoints))
                {
                    createMenuCheckpoints();
                    _btnTouch = null;
                    AnalyticsUtils.modeSelected = "check";
                }
                if (go.Equals(_btnExtreme))
                {
                    createMenuExtreme();
                    _btnTouch = null;
                    AnalyticsUtils.modeSelected = "extreme";
                }
                if (go.Equals(_btnRandom))
                {
                    SelectRandom();
                    AnalyticsUtils.modeSelected = "random";
                }

                if (go.Equals(_btnRace))
                {
                    createMenuRace();
                    _btnTouch = null;
                    AnalyticsUtils.modeSelected = "race";
                }
                if (go.Equals(_btnTruck))
                {
                    createMenuTruck();
                    _btnTouch = null;
                    AnalyticsUtils.modeSelected = "truck";
                }
                if (go.Equals(_btnBack))
                {
                    LoadScene(eScene.SceneMenu);
                    _btnTouch = null;
                }

                if (go.Equals(_btnGetTruck))
                {
                    Configuration.Instance.Car.setCar(eCar.carMercedesTruck);
                    LoadScene(eScene.SceneMenu);
                    _missionManager.MissionInfo.MissionType = eMission.truck;
                    _btnTouch = null;
                }

                if (go.Equals(_btnGetClassAS))
                {
                    Configuration.Instance.Car.setCar(eCar.carMustang);
                    LoadScene(eScene.SceneMenu);
                    _missionManager.MissionInfo.MissionType = eMission.extreme;
                    _btnTouch = null;
                }

                if (go.Equals(_btnGetCar))
                {
                    Configuration.Instance.Car.setCar(eCar.carGolf);
                    LoadScene(eScene.SceneMenu);
                    _missionManager.MissionInfo.MissionType = _missionType;
                    _btnTouch = null;
                }

                if (go.Equals(_btnPlay)) 
                {
                    AnalyticsUtils.CheckSendModeSelected();
                    if (canGoIngame)
                        goIngame();
                }

                if (_canTouchMussion)
                {
                    ButtonMission bm = go.GetComponent<ButtonMission>();
                    if (bm != null && bm.gameObject == _btnTouch && bm.State != eMissionState.locked)
                    {
                        if (_buttonMission)
                            _buttonMission.buttonSelected(false);
                        _buttonMission = bm;
                        _buttonMission.buttonSelected(true);
                        _popupGetClassAS.SetActive(false);
                        _popupGetTruck.SetActive(false);
                        _popupGetCar.SetActive(false);
                        if (_missionType == eMission.truck && !checkTruckSelected())
                            _popupGetTruck.SetActive(true);
                        else if (_missionType == eMission.extreme && !checkClassASSelected())
                            _popupGetClassAS.SetActive(true);
                        else if (checkTruckSelected() && _missionType != eMission.truck)
                            _popupGetCar.SetActive(true);
                        else
                        {
                            _missionManager.MissionInfo.MissionType = _missionType;
                            _missionManager.MissionInfo.Number = bm.Number;
                            Main.Instance.MissionManager.AccesFromFreeride = false;
                            Main.Instance.MissionManager.setIsRandomMission(false);
                        }
                    }
                }
            }
            foreach (ButtonMove bm in _buttonsMoves)
            {
                bm.setCanMove(false);
            }
        }
    }
    #endregion

    private void SelectRandom()
    {
        createMenuRandom();
        _missionType = Main.Instance.MissionManager.GenerateRandomMissionType();
        int mission = _missionManager.getLastMissionAvailable(_missionType);

        _missionManager.MissionInfo.MissionType = _missionType;
        _missionManager.MissionInfo.Number = mission;
        Main.Instance.MissionManager.AccesFromFreeride = false;
        Main.Instance.MissionManager.setIsRandomMission(true);
    }

    #region metodos
    private void LoadScene(eScene name)
    {
        if (_active)
        {
            _active = false;
            _nextScene = name;
            GetComponent<Animation>().PlayQueued("guiExit");

            foreach (ButtonMove bm in FindObjectsOfType<ButtonMove>())
                bm.setStatic(true);
            
            StartCoroutine(WaitAnimation());
            _fadeScreen.FadeInBlack();
        }
    }

    IEnumerator WaitAnimation()
    {
        yield return new WaitForSeconds(1f);
        
        if (_nextScene == eScene.SceneInGame)
        {
            GuiManager.Instance.AddGui("GuiIngameLoading").transform.position = _fadeScreen.transform.position - Vector3.forward;
            yield return new WaitForSeconds(.1f);
        }

        GuiManager.Instance.LoadScene(_nextScene, null);
    }

    private bool checkTruckSelected()
    {
        return PrefabsList.Instance.getCar(Configuration.Instance.Car.getCar()).GetComponent<CarController>().IsTruck;
    }

    private bool checkClassASSelected()
    {
        eCarClass car_class = PrefabsList.Instance.getCar(Configuration.Instance.Car.getCar()).GetComponent<CarController>().CarClass;
        return car_class == eCarClass.A || car_class == eCarClass.S;
    }

    private void createMenuFreeride()
    {
        canGoIngame = true;
        for (int i = 0, l = _missionsContainer.transform.childCount; i < l; ++i)
        {
            GameObject child = _missionsContainer.transform.GetChild(i).gameObject;
            if (child.name != "PonterDrag")
                Destroy(child);
        }
        _missionManager.MissionInfo.MissionType = eMission.freeride;
        PlayerPrefs.SetInt("LastMissionTypeSelected", (int)eMission.freeride);
        SetUnselectedMissionButtons();
        _btnFreeRide.transform.position = new Vector3(_rightPos, _btnFreeRide.transform.position.y, _btnFreeRide.transform.position.z);
        _popupFreeRide.SetActive(true);
        _btnFreeRide.GetComponent<ButtonMove>().setIsSelected(true);

        StartCoroutine(HideButtons(false));
    }

    private void createMenuRandom()
    {
        canGoIngame = true;
        for (int i = 0, l = _missionsContainer.transform.childCount; i < l; ++i)
        {
            GameObject child = _missionsContainer.transform.GetChild(i).gameObject;
            if (child.name != "PonterDrag")
                Destroy(child);
        }

        SetUnselectedMissionButtons();
        _btnRandom.transform.position = new Vector3(_rightPos, _btnRandom.transform.position.y, _btnRandom.transform.position.z);
        _popupRandomMode.SetActive(true);
        _btnRandom.GetComponent<ButtonMove>().setIsSelected(true);

        StartCoroutine(HideButtons(false));
    }

    private void createMenuArrive()
    {
        _missionType = eMission.arrive;
        _missionManager.MissionInfo.MissionType = _missionType;
        PlayerPrefs.SetInt("LastMissionTypeSelected", (int)_missionType);
        SetUnselectedMissionButtons();
        _btnArrive.transform.position = new Vector3(_rightPos, _btnArrive.transform.position.y, _btnArrive.transform.position.z);
        _btnArrive.GetComponent<ButtonMove>().setIsSelected(true);
        createButtons();
    }

    private void createMenuPark()
    {
        _missionType = eMission.park;
        _missionManager.MissionInfo.MissionType = _missionType;
        PlayerPrefs.SetInt("LastMissionTypeSelected", (int)_missionType);
        SetUnselectedMissionButtons();
        _btnPark.transform.position = new Vector3(_rightPos, _btnPark.transform.position.y, _btnPark.transform.position.z);
        _btnPark.GetComponent<ButtonMove>().setIsSelected(true);
        createButtons();
    }

    private void createMenuCheckpoints()
    {
        _missionType = eMission.checkpoints;
        _missionManager.MissionInfo.MissionType = _missionType;
        PlayerPrefs.SetInt("LastMissionTypeSelected", (int)_missionType);
        SetUnselectedMissionButtons();
        _btnCheckpoints.transform.position = new Vector3(_rightPos, _btnCheckpoints.transform.position.y, _btnCheckpoints.transform.position.z);
        _btnCheckpoints.GetComponent<ButtonMove>().setIsSelected(true);
        createButtons();
    }

    private void createMenuTruck()
    {
        _missionType = eMission.truck;
        _missionManager.MissionInfo.MissionType = _missionType;
        PlayerPrefs.SetInt("LastMissionTypeSelected", (int)_missionType);
        SetUnselectedMissionButtons();
        _btnTruck.transform.position = new Vector3(_rightPos, _btnTruck.transform.position.y, _btnTruck.transform.position.z);
        _btnTruck.GetComponent<ButtonMove>().setIsSelected(true);
        createButtons();
    }

    private void createMenuRace()
    {
        _missionType = eMission.race;
        _missionManager.MissionInfo.MissionType = _missionType;
        PlayerPrefs.SetInt("LastMissionTypeSelected", (int)_missionType);
        SetUnselectedMissionButtons();
        _btnRace.transform.position = new Vector3(_rightPos, _btnRace.transform.position.y, _btnRace.transform.position.z);
        _btnRace.GetComponent<ButtonMove>().setIsSelected(true);
        createButtons();
    }

    private void createMenuExtreme()
    {
        _missionType = eMission.extreme;
        _missionManager.MissionInfo.MissionType = _missionType;
        PlayerPrefs.SetInt("LastMissionTypeSelected", (int)_missionType);
        SetUnselectedMissionButtons();
        _btnExtreme.transform.position = new Vector3(_rightPos, _btnExtreme.transform.position.y, _btnExtreme.transform.position.z);
        _btnExtreme.GetComponent<ButtonMove>().setIsSelected(true);
        createButtons();
    }

    private void SetUnselectedPopups()
    {
        _popupRandomMode.SetActive(false);
        _popupFreeRide.SetActive(false);
        _popupGetTruck.SetActive(false);
        _popupGetClassAS.SetActive(false);
        _popupGetCar.SetActive(false);
        _popupSelectMode.SetActive(false);
    }

    private void SetUnselectedMissionButtons()
    {
        SetUnselectedPopups();
        _btnFreeRide.transform.position = new Vector3(_leftPos, _btnFreeRide.transform.position.y, _btnFreeRide.transform.position.z);
        _btnRandom.transform.position = new Vector3(_leftPos, _btnRandom.transform.position.y, _btnRandom.transform.position.z);
        _btnPark.transform.position = new Vector3(_leftPos, _btnPark.transform.position.y, _btnPark.transform.position.z);
        _btnCheckpoints.transform.position = new Vector3(_leftPos, _btnCheckpoints.transform.position.y, _btnCheckpoints.transform.position.z);
        _btnTruck.transform.position = new Vector3(_leftPos, _btnTruck.transform.position.y, _btnTruck.transform.position.z);
        _btnArrive.transform.position = new Vector3(_leftPos, _btnArrive.transform.position.y, _btnArrive.transform.position.z);
        _btnExtreme.transform.position = new Vector3(_leftPos, _btnExtreme.transform.position.y, _btnExtreme.transform.position.z);
        _btnRace.transform.position = new Vector3(_leftPos, _btnRace.transform.position.y, _btnRace.transform.position.z);
        foreach (ButtonMove bm in _buttonsMoves)
        {
            bm.setIsSelected(false);
        }
    }
            

    private void createButtons()
    {
        _popupRandomMode.SetActive(false);
        _popupFreeRide.SetActive(false);
        _popupGetTruck.SetActive(false);
        _popupGetClassAS.SetActive(false);
        _popupGetCar.SetActive(false);
        float lastY = 0;
        for (int i = 0, l = _missionsContainer.transform.childCount; i < l; ++i)
        {
            GameObject child = _missionsContainer.transform.GetChild(i).gameObject;
            if (child.name != "PonterDrag")
                Destroy(child);
        }
        _missionsContainer.transform.position = new Vector3(0.4f, -17, 0);
        if (_missionType == eMission.truck && !checkTruckSelected())
        {
            _popupGetTruck.SetActive(true);

            StartCoroutine(HideButtons(true));
            canGoIngame = false;
        }
        else if (_missionType == eMission.extreme && !checkClassASSelected())
        {
            _popupGetClassAS.SetActive(true);
            StartCoroutine(HideButtons(true));
            canGoIngame = false;
        }
        else if (_missionType != eMission.truck && checkTruckSelected())
        {
            _popupGetCar.SetActive(true);
            StartCoroutine(HideButtons(true));
            canGoIngame = false;
        }
        else
        {
            canGoIngame = true;
            StartCoroutine(HideButtons(false));
            _btnMission.SetActive(true);
            lastY = 0;
            GameObject ob_mission;
            float posMissions=0;
            for (int i = 0; i < _missionManager.GetMaxMissionNumber(_missionType); i++)
            {
                ob_mission = Instantiate(_btnMission);
                ob_mission.transform.parent = _missionsContainer.transform;

                if (i > 0)
                    ob_mission.transform.localPosition = new Vector3(4.32f, lastY - 1.18f, 0);
                else
                    ob_mission.transform.localPosition = new Vector3(4.32f, 1.886f, 0);
                lastY = ob_mission.transform.localPosition.y;
                    
                  
                ob_mission.GetComponent<ButtonMission>().setMission(_missionType, i, _missionManager.GetMission(_missionType, i).State);
               ob_mission.GetComponent<ButtonMission>().buttonSelected(false);
                eMissionState state = _missionManager.GetMission(_missionType, i).State;
                if (state == eMissionState.available)
                {
                    if (_buttonMission)
                        _buttonMission.buttonSelected(false);
                    _buttonMission = ob_mission.GetComponent<ButtonMission>();
                    _buttonMission.buttonSelected(true);

                    _missionManager.MissionInfo.MissionType = _missionType;
                    _missionManager.MissionInfo.Number = _buttonMission.Number;
                    _missionManager.AccesFromFreeride = false;
                    Main.Instance.MissionManager.setIsRandomMission(false);
                }
                if (state == eMissionState.available || state == eMissionState.completed)
                    posMissions = ob_mission.transform.localPosition.y;
            }
            _btnMission.SetActive(false);

            Drag drag = _missionsContainer.GetComponent<Drag>();
            Vector3 pos = new Vector3(0, 4.5f, 0);
            drag.setPointerDragUpPosition(pos);
            drag.setUpPosition(-.75f);
            drag.setDownPosition(_missionManager.GetMaxMissionNumber(_missionType) * 1.18f - 5);
        }
    }

    public void goIngame()
    {
        //Trata se deve analiticar que escolheu carro
        AnalyticsUtils.CheckSendCarSelectContent();

        if (Configuration.Instance.GetTutorialState() == eTutorialState.tutorialFinished && PlayerPrefs.GetInt("EventFirstMission", 0) == 0)
        {
            PlayerPrefs.SetInt("EventFirstMission", 1);
        }
        if (PlayerPrefs.GetInt("UnlockFirstMission" + _missionType.ToString(), 0) == 0)
        {
        }
        if ((!checkTruckSelected() && _missionType != eMission.truck) || checkTruckSelected())
        {
            if (_missionType != eMission.extreme)
                LoadScene(eScene.SceneInGame);
            else if (checkClassASSelected())
                LoadScene(eScene.SceneInGame);
        }
        if (_missionType == eMission.freeride)
            Configuration.Instance.MissionFreerideCount = 0;
    }

    IEnumerator HideButtons(bool pHide)
    {
        // A newer call flips _hideButtons and stops an older fade the other way.
        _hideButtons = pHide;
        Color c = _btnPlay.GetComponent<SpriteRenderer>().material.color;
        if (pHide)
        {
            while (c.a > 0.25f && _hideButtons)
            {
                c.a -= 2f * Time.deltaTime;
                _btnPlay.GetComponent<SpriteRenderer>().material.color = c;
                yield return null;
            }
        }
        else
        {
            while (c.a < 1 && !_hideButtons)
            {
                c.a += 2f * Time.deltaTime;
                _btnPlay.GetComponent<SpriteRenderer>().material.color = c;
                yield return null;
            }
        }
    }
    #endregion

    private bool CheckOtherGuis()
    {
        return GameObject.FindGameObjectsWithTag("Gui").Length > 1;
    }
}
