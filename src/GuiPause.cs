/// <summary>
/// Gui pause.
/// </summary>
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class GuiPause : MonoBehaviour
{
	[SerializeField ]
	[Header ("Buttons Layer")]
	private LayerMask _LayerMask;

	[SerializeField ]
	[Header ("Buttons")]
	private GameObject _btnMenu;
	[SerializeField ]
	private GameObject _btnRestart;
	[SerializeField ]
	private GameObject _btnResume;
	[SerializeField ]
	private GameObject _btnQuests;
	[SerializeField ]
	private GameObject _btnSkipTutorial;
	[SerializeField ]
	[Header ("Buttons")]
	private GameObject _btnLanguague;
	[SerializeField ]
	private GameObject _btnSound;
	[SerializeField ]
	private GameObject _btnMusic;
	[SerializeField ]
	private GameObject _btnVibrate;

	[SerializeField ]
	[Header ("Image Vibrate on/off")]
	private GameObject _vibrateOn;
	[SerializeField ]
	private GameObject _vibrateOff;

	[SerializeField ]
	[Header ("Image Sound on/off")]
	private GameObject _soundOn;
	[SerializeField ]
	private GameObject _soundOff;

	[Header ("Image Music on/off")]
	[SerializeField ]
	private GameObject _musicOn;
	[SerializeField ]
	private GameObject _musicOff;
		
	[SerializeField]
	[Header ("Controls")]
	private GameObject _arrows;
	[SerializeField]
	private GameObject _imgarrows_on;
	[SerializeField ]
	private GameObject _imgarrows_off;
	[SerializeField]
	private GameObject _SteeringWheel;
	[SerializeField ]
	private GameObject _imgSteeringWheel_on;
	[SerializeField ]
	private GameObject _imgSteeringWheel_off;
	[SerializeField ]
	private GameObject _leftControls;
	[SerializeField ]
	private GameObject _rightControls;

	[Header ("Minimap")]
	[SerializeField ]
	private GameObject _minimap;
	private bool _moveMinimap;
	[SerializeField ]
	private GameObject _info;
	[SerializeField ]
	private GameObject _minPosInX;
	[SerializeField ]
	private GameObject _maxPosInX;
	[SerializeField ]
	private GameObject _minPosInY;
	[SerializeField ]
	private GameObject _maxPosInY;
	[SerializeField ]
	private GameObject _limitMinInX;
	[SerializeField ]
	private GameObject _limitMaxInX;
	[SerializeField ]
	private GameObject _limitMinInY;
	[SerializeField ]
	private GameObject _limitMaxInY;
	private Vector3 _pointPress;
	[SerializeField ]
	private GameObject _carPointer;
	[SerializeField ]
	private GameObject _arrivePointer;
	[SerializeField ]
	private GameObject _checkpointPointer;
	[SerializeField ]
	private GameObject _truckPointer;
	[SerializeField ]
	private GameObject _parkPointer;
	[SerializeField ]
	private GameObject _racePointer;
	[SerializeField ]
	private float _multiplicadorX;
	[SerializeField ]
	private float _multiplicadorY;
	[SerializeField ]
	private GameObject _nextCheckpointPointer;
	[SerializeField ]
	private GameObject _raceCheckpointPointer;

	[Header ("Minimap Zones")]
	[SerializeField ]
	private GameObject _portZone;
	[SerializeField ]
	private GameObject _nuclearZone;
	[SerializeField ]
	private GameObject _militaryBaseZone;
	[SerializeField ]
	private GameObject _raceTrackZone;
	[SerializeField ]
	private GameObject _hospitalZone;
	[SerializeField ]
	private GameObject _parkZone;
	[SerializeField ]
	private GameObject _cliffZone;
	[SerializeField ]
	private GameObject _urbanZoneNorth;
	[SerializeField ]
	private GameObject _residentialZoneNorth;
	[SerializeField ]
	private GameObject _urbanZoneSouth;
	[SerializeField ]
	private GameObject _residentialZoneSouth;

	[Header ("Mission Description")]
	[SerializeField ]
	private TextMesh _textMissionType;
	[SerializeField ]
	private TextMesh _textMissionDescription;

	[Header ("Missions Freeride")]
	[SerializeField ]
	private GameObject _missionsFreeridePointer;

	[Header ("Radares")]
	[SerializeField ]
	private GameObject _radarPointer;

	[Header ("RUTA")]
	List<Vector3> _waypoints  = new List<Vector3>();
	[SerializeField]
	private LineRenderer _ruta;
	[SerializeField]
	private float despX;
	[SerializeField]
	private float despY;
	[SerializeField]
	private float escala = 0.001f;

	private bool volante_activo = false;
	private bool joystick_activo = false;
	private bool _sound;
	private bool _music;
	private bool _vibrate;

	private IaCarList _iaCarList;
	private GameObject _btnPressed;
	private MissionManager _missionManager;
	private MissionsAccessController _missionsAccess;
	private bool _active = true;

	private Camera _GuiCamera;
	private Transform _car;

	private eControls _controls;
	private eControlSide _controlSide;

	private eControls _originalControlType;
	private eControlSide _originalSide;

	private bool _inTutorial;

	private void Start()
	{
		// Ocultar el anuncio del canvas
		BxAds.GetInstance().ExitGame();
		Game.Instance.SetPaused(true);
		Init ();
		accessPointsReposition ();
		_iaCarList = FindObjectOfType<IaCarList> ();
		Time.timeScale = 0.0001f;
		createMissionsFreeridePointer ();
		StartCoroutine(minimapReposition ());
		StartCoroutine (Ruta());
	}

	//RUTA
	private IEnumerator Ruta()
	{
		if(Game.Instance.MissionManager.MissionInfo.MissionType == eMission.race)
		{
			RaceCarWayPoints raceWaypoints = null;
			while(raceWaypoints == null){
				raceWaypoints = FindObjectOfType<RaceCarWayPoints> ();
				yield return null;
			}
			Vector3 lastpos = raceWaypoints.GetWaypoint(0).position + Vector3.forward*10;
			for(int i=0;i<raceWaypoints.GetWaypointCount();i++)
			{
				Vector3 actual = raceWaypoints.GetWaypoint (i).position;
				if(Vector3.Distance(lastpos,actual)>5){
					lastpos = actual;
					_waypoints.Add(new Vector3(actual.x+despX,actual.z+despY,-0.05f)*escala);
				}
			}
			_waypoints.Add(new Vector3(raceWaypoints.GetWaypoint (0).position.x+despX,raceWaypoints.GetWaypoint (0).position.z+despY,-0.05f)*escala);
			_ruta.SetWidth (0.05f, 0.05f);
			_ruta.SetVertexCount(_waypoints.Count);
			_ruta.SetPositions(_waypoints.ToArray());
			_waypoints.Clear();
		}
	}

	private void Init()
	{
		
		//Zonas del Gui pausa inicialmente desactivadas
		_portZone.SetActive(false);
		_nuclearZone.SetActive(false);
		_militaryBaseZone.SetActive(false);
		_raceTrackZone.SetActive(false);
		_hospitalZone.SetActive(false);
		_parkZone.SetActive(false);
		_cliffZone.SetActive(false);
		_urbanZoneNorth.SetActive(false);
		_residentialZoneNorth.SetActive(false);
		_urbanZoneSouth.SetActive(false);
		_residentialZoneSouth.SetActive(false);

		//Guardamos los valores iniciales del control
		_originalControlType = Configuration.Instance.getControls();
		_originalSide = Configuration.Instance.getControlSide();

		//Comprobamos si estamos en el tutorial
		if (Configuration.Instance.GetTutorialState () == eTutorialState.tutorialFinished)
			_inTutorial = false;
		else
			_inTutorial = true;



		_GuiCamera = GuiManager.Instance.GuiCamera;
		
		#if !UNITY_IPHONE
		
		foreach(Camera camera in Camera.allCameras)
		{
			if(camera.name.Contains("GUI")){
				_GuiCamera = camera;
			}
		}
		#endif



		transform.position = _GuiCamera.transform.position + Vector3.forward;
		
		// Recuperamos las propiedades de vibracion, sonido y musica.
		_sound = Configuration.Instance.getSound ();
		_soundOn.SetActive (_sound);
		_soundOff.SetActive (!_sound);

		_music = Configuration.Instance.getMusic ();
		_musicOn.SetActive (_music);
		_musicOff.SetActive (!_music);

		_vibrate = Configuration.Instance.getVibrations ();
		_vibrateOn.SetActive (_vibrate);
		_vibrateOff.SetActive (!_vibrate);

		// Ponemos el volante o las teclas de movimiento en pantalla segun se haya seleccionado en
		// la pantalla de configuracion.
		changeControlsButtons ();

		SoundManager.Instance.SetSounds (false, _sound, _music);
		
		// Obtenemos la posicion del coche para mostrarnos en el minimapa.
		_car = Game.Instance.CarGameObject.transform;

		setLanguague();


		//Activamos las zonas que tiene regalos secretos de cada ciudad
		if (Game.Instance.MissionManager.MissionInfo.MissionType == eMission.freeride)
		{

			activeZonesGifts ();
		}
		//Eliminamos el btn de reestart si estamos en un mision especial
		if (Game.Instance.MissionManager.MissionInstance) {
			if (Game.Instance.MissionManager.MissionInfo.MissionType == eMission.drift ||
				Game.Instance.MissionManager.MissionInfo.MissionType == eMission.velocity ||
				Game.Instance.MissionManager.MissionInfo.MissionType == eMission.bills) {
				
				_btnRestart.SetActive (false);
			}
		}
	}

	private void activeZonesGifts()
	{
		SecretsGiftsManager giftsManager = FindObjectOfType<SecretsGiftsManager>();

		if(giftsManager)
		{
			List<SecretGift> lista = giftsManager.getSecretGiftsActives();

			foreach(SecretGift gift in lista)
			{
				switch(gift.getZone())
				{
				case eZone.port:
					_portZone.SetActive(true);
					break;
				case eZone.nuclear:
					_nuclearZone.SetActive(true);
					break;
				case eZone.militaryBase:
					_militaryBaseZone.SetActive(true);
					break;
				case eZone.racetrack:
					_raceTrackZone.SetActive(true);
					break;
				case eZone.hospital:
					_hospitalZone.SetActive(true);
					break;
				case eZone.park:
					_parkZone.SetActive(true);
					break;
				case eZone.cliff:
					_cliffZone.SetActive(true);
					break;
				case eZone.urbanNorth:
					_urbanZoneNorth.SetActive(true);
					break;
				case eZone.residentialNorth:
					_residentialZoneNorth.SetActive(true);
					break;
				case eZone.urbanSouth:
					_urbanZoneSouth.SetActive(true);
					break;
				case eZone.residentialSouth:
					_residentialZoneSouth.SetActive(true);
					break;
				default:
					break;
				}
			}
		}
	}

	private void changeControlsButtons()
	{
		_controls = Configuration.Instance.getControls ();
		// Mostramos la forma de control seleccionada en la barra de controles.
		if (_controls == eControls.SteeringWheel)
		{
			volante_activo = true;
			joystick_activo = false;
			offArrow ();
			onSteering ();
		}

		if (_controls == eControls.Arrows)
		{
			joystick_activo = true;
			volante_activo = false;
			offSteering ();
			onArrow ();
		}

		_controlSide = Configuration.Instance.getControlSide ();
		// Mostramos la posicion de los controles seleccionados
		if (_controlSide == eControlSide.Left)
		{
			_leftControls.SetActive (true);
			_rightControls.SetActive (false);
		}
		else 
		{
			_leftControls.SetActive (false);
			_rightControls.SetActive (true);
		}
	}
	
	private void createMissionsFreeridePointer()
	{
		MissionsFreeRideManager missionsFreeRideManager = FindObjectOfType<MissionsFreeRideManager>();
				
		foreach(Vector3 posicion in missionsFreeRideManager.getAccessPositions())
		{
			GameObject newMissionFreeride = Instantiate(_missionsFreeridePointer);
			newMissionFreeride.transform.parent = _minimap.transform;
			newMissionFreeride.transform.localPosition = new Vector3(posicion.x * _multiplicadorX, posicion.z * _multiplicadorY,-1);
		}


		//Creamos los Radares en el minimapa
		SpeedRadarController speedRadarController = FindObjectOfType<SpeedRadarController>();
		List<RadarController> radars = speedRadarController.getRadares();

		foreach(RadarController radar in radars)
		{
			if(radar.isActive())
			{
				GameObject newRadar = Instantiate(_radarPointer);
				newRadar.transform.parent = _minimap.transform;
				newRadar.transform.localPosition = new Vector3(radar.transform.position.x * _multiplicadorX, radar.transform.position.z * _multiplicadorY,-1);
			}
		}
	}
	
	void accessPointsReposition()
	{
		// Recuperamos la posicion del coche.
		_carPointer.transform.eulerAngles = new Vector3(0, 0,-_car.eulerAngles.y);
		_carPointer.transform.localPosition = new Vector3(_car.position.x * _multiplicadorX, _car.position.z * _multiplicadorY,-1);

		_missionManager = FindObjectOfType<MissionManager> ();
		_missionsAccess = FindObjectOfType<MissionsAccessController> ();

		// En caso de estar en "Freeride" obtenemos las posiciones de cada mision.
		if(_missionManager.MissionInfo.MissionType == eMission.freeride)
		{
			Transform pointer = _missionsAccess.getMissionAccesPosition(eMission.arrive);
			_arrivePointer.transform.localPosition = new Vector3(pointer.position.x * _multiplicadorX, pointer.position.z * _multiplicadorY,-1);
			
			pointer = _missionsAccess.getMissionAccesPosition(eMission.checkpoints);
			_checkpointPointer.transform.localPosition = new Vector3(pointer.position.x * _multiplicadorX, pointer.position.z * _multiplicadorY,-1);	
			
			pointer = _missionsAccess.getMissionAccesPosition(eMission.truck);
			_truckPointer.transform.localPosition = new Vector3(pointer.position.x * _multiplicadorX, pointer.position.z * _multiplicadorY,-1);
			
			pointer = _missionsAccess.getMissionAccesPosition(eMission.park);
			_parkPointer.transform.localPosition = new Vector3(pointer.position.x * _multiplicadorX, pointer.position.z * _multiplicadorY,-1);
			
			pointer = _missionsAccess.getMissionAccesPosition(eMission.race);
			_racePointer.transform.localPosition = new Vector3(pointer.position.x * _multiplicadorX, pointer.position.z * _multiplicadorY,-1);
		
			_nextCheckpointPointer.SetActive(false);
			_raceCheckpointPointer.SetActive(false);
			_info.SetActive(true);	
		}
		else
		{
			// En caso de tener habilitado alguna mision, desactivamos todas las posiciones de estas.
			_arrivePointer.SetActive(false);
			_checkpointPointer.SetActive(false);
			_truckPointer.SetActive(false);
			_parkPointer.SetActive(false);
			_racePointer.SetActive(false);
			_info.SetActive(false);

			_nextCheckpointPointer.SetActive(false);
			_raceCheckpointPointer.SetActive(false);

			if(_missionManager.MissionInfo.MissionType != eMission.drift &&
				_missionManager.MissionInfo.MissionType != eMission.velocity &&
				_missionManager.MissionInfo.MissionType != eMission.bills && _missionManager.MissionInstance)
			{
				if(_missionManager.MissionInstance.Initated)
				{
					if(_missionManager.MissionInfo.MissionType != eMission.race)
					{
						_raceCheckpointPointer.SetActive(false);
						// En caso de estar en una mision, habilitamos el checkpoint hacia donde se tiene que dirigir.
						_nextCheckpointPointer.SetActive(true);

						Vector3 posicion = _missionManager.MissionInstance.GetObjetivePosition();

						_nextCheckpointPointer.transform.localPosition = new Vector3(posicion.x * _multiplicadorX, posicion.z * _multiplicadorY,-1);
					}
					else
					{
						_raceCheckpointPointer.SetActive(true);
						_nextCheckpointPointer.SetActive(false);

						Vector3 posicion = _missionManager.MissionInstance.GetObjetivePosition();
						_raceCheckpointPointer.transform.localPosition = new Vector3(posicion.x * _multiplicadorX, posicion.z * _multiplicadorY,-1);

						_raceCheckpointPointer.transform.localEulerAngles = new Vector3(0, 0,-_missionManager.MissionInstance.GetObjetiveTransform().eulerAngles.y);
					}
				}
				else
				{
					Invoke("setStartCheckpoint",0.1f);
				}
			}
		}
	}

	private void setStartCheckpoint()
	{
		if(_missionManager.MissionInstance.Initated)
		{
			if(_missionManager.MissionInfo.MissionType != eMission.race)
			{
				_nextCheckpointPointer.SetActive(true);
				Vector3 posicion = _missionManager.MissionInstance.GetObjetivePosition();
				_nextCheckpointPointer.transform.localPosition = new Vector3(posicion.x * _multiplicadorX, posicion.z * _multiplicadorY, -1);
			}
			else
			{
				_raceCheckpointPointer.SetActive(true);

				Vector3 posicion = _missionManager.MissionInstance.GetObjetivePosition();
				_raceCheckpointPointer.transform.localPosition = new Vector3(posicion.x * _multiplicadorX, posicion.z * _multiplicadorY, -1);

				_raceCheckpointPointer.transform.localEulerAngles = new Vector3(0, 0, -_missionManager.MissionInstance.GetObjetiveTransform().eulerAngles.y);
			}
		}
		else
		{
			Invoke("setStartCheckpoint",0.1f);
		}
	}
	
	void Update()
	{
		#if UNITY_EDITOR || UNITY_STANDALONE || UNITY_WEBPLAYER
		UnityEditor_WebPlayer_TouchUpdate ();
		#else
		UnityMobile_TouchUpdate ();
		#endif

		if (Input.GetKeyDown (KeyCode.Escape) && _active && GuiManager.Instance.getIsFrontGui (gameObject)) {
			goIngame ();
		}

		accessPointsReposition ();
	}

	/// <summary>
	/// This method process the input of editor and desktop web platforms.
	/// </summary>
	private void UnityEditor_WebPlayer_TouchUpdate()
	{
		if (Input.GetMouseButtonDown (0))
			OnPointerDown (Input.mousePosition, 0);
		else if (Input.GetMouseButton (0))
			OnPointerMove (Input.mousePosition, 0);
		else if (Input.GetMouseButtonUp (0))
			OnPointerUp (Input.mousePosition, 0);
		
		Update_Keyboard ();
	}
	
	
	
	/// <summary>
	/// This method process the keys pressed.
	/// </summary>
	private void Update_Keyboard()
	{
	}
	
	/// <summary>
	/// This method process the input of iOS and Android platforms.
	/// </summary>
	private void UnityMobile_TouchUpdate()
	{
		foreach(Touch iTouch in Input.touches)
		{
			if(iTouch.phase == TouchPhase.Began)
				OnPointerDown(new Vector3(iTouch.position.x,iTouch.position.y,0), iTouch.fingerId);
			if(iTouch.phase == TouchPhase.Ended)
				OnPointerUp(new Vector3(iTouch.position.x,iTouch.position.y,0), iTouch.fingerId);
			if(iTouch.phase == TouchPhase.Moved)
				OnPointerMove(new Vector3(iTouch.position.x,iTouch.position.y,0), iTouch.fingerId);
		}
	}

	private void OnPointerDown(Vector3 pointer, int id)
	{
		RaycastHit hit;
		hit = new RaycastHit();

		if(Physics.Raycast(_GuiCamera.ScreenPointToRay(pointer), out hit, 20, _LayerMask))
		{
			_btnPressed = hit.transform.gameObject;


			if(_btnPressed == _minimap)
			{
				_moveMinimap = true;
				_pointPress = pointer;
			}
		}
	}

	private void OnPointerMove(Vector3 pointer, int id)
	{


		if(_moveMinimap)
		{
			Vector3 delta = pointer - _pointPress;
			_minimap.transform.localPosition += delta*0.01f;

			if(_limitMaxInX.transform.position.x < _maxPosInX.transform.position.x)
			{
				_minimap.transform.localPosition = new Vector3(_minimap.transform.localPosition.x - delta.x*0.01f, _minimap.transform.localPosition.y, _minimap.transform.localPosition.z );
			}
			else if(_limitMinInX.transform.position.x > _minPosInX.transform.position.x)
			{
				_minimap.transform.localPosition = new Vector3(_minimap.transform.localPosition.x - delta.x*0.01f, _minimap.transform.localPosition.y, _minimap.transform.localPosition.z );
			}

			if(_limitMaxInY.transform.position.y < _maxPosInY.transform.position.y)
			{
				_minimap.transform.localPosition = new Vector3(_minimap.transform.localPosition.x, _minimap.transform.localPosition.y-delta.y*0.01f, _minimap.transform.localPosition.z );
			}
			else if(_limitMinInY.transform.position.y > _minPosInY.transform.position.y)
			{
				_minimap.transform.localPosition = new Vector3(_minimap.transform.localPosition.x, _minimap.transform.localPosition.y-delta.y*0.01f, _minimap.transform.localPosition.z );
			}

			_pointPress = pointer;
		}
	}

	private IEnumerator minimapReposition()
	{
		yield return new WaitForSeconds(1 * Time.timeScale);

		bool continueReposition = true;

		while(continueReposition)
		{
			Vector3 _moveToPosition = Vector3.zero;
			if(_carPointer.transform.position.y > _maxPosInY.transform.position.y - 1.5f)
			{
				continueReposition = true;
				_moveToPosition = new Vector3(0,-1,0);
			}
			else if(_carPointer.transform.position.y < _minPosInY.transform.position.y + 1.5f)
			{
				continueReposition = true;
				_moveToPosition = new Vector3(0,1,0);
			}
			else if(_carPointer.transform.position.x < _minPosInX.transform.position.x + 1.5f)
			{
				continueReposition = true;
				_moveToPosition = new Vector3(1,0,0);
			}
			else if(_carPointer.transform.position.x > _maxPosInX.transform.position.x - 1.5f)
			{
				continueReposition = true;
				_moveToPosition = new Vector3(-1,0,0);
			}
			else
			{
				continueReposition = false;
			}

			_minimap.transform.localPosition = Vector3.Lerp(_minimap.transform.localPosition,_minimap.transform.localPosition + _moveToPosition, Time.unscaledDeltaTime*2);

			yield return null;
		}
	}


	private void OnPointerUp(Vector3 pointer, int id)
	{
		if(_active)
		{

			RaycastHit hit;
			hit = new RaycastHit();
			
			if(Physics.Raycast(_GuiCamera.ScreenPointToRay(pointer), out hit, 20, _LayerMask))
			{
				GameObject goChecked;
				goChecked = hit.transform.gameObject;
				
				if(goChecked == _btnPressed)
				{
					if(goChecked.Equals(_btnMenu))
                    {
                        AnalyticsUtils.SendMissionLose();
						_active = false;
                   
                        Game.Instance.GoMenu();
					}
					if (goChecked.Equals(_btnSkipTutorial))
					{
                        AnalyticsUtils.SendTutorialStepSkip();
                        _active = false;
                      
                        Configuration.Instance.SetTutorialSkiped(global::eTutorialState.godrive);
						
						Game.Instance.GoMenu();
					}
					
					if(goChecked.Equals(_btnRestart))
                    {
                        AnalyticsUtils.mission5 = "restart";
                        AnalyticsUtils.SendMissionLose();
						if(_iaCarList!=null){
							_iaCarList.clearZone();
						}
						_active = false;
						
						Game.Instance.Restart(false);
					}
					
					if(goChecked.Equals(_btnResume))
					{
						_active = false;

						goIngame();
					}

					if(goChecked.Equals(_btnLanguague))
					{
						changeLanguague();
					}

					if(goChecked.Equals(_btnSound))
					{
						changeSound();
					}
						
					if(goChecked.Equals(_btnMusic))
					{
						changeMusic();
					}
						
					if(goChecked.Equals(_btnVibrate))
					{
						changeVibrate();
					}

					if(goChecked.Equals(_btnQuests))
					{
						ShowGuiQuests();
					}

					// Cuando se selecciona la opcion de volante cambiamos la configuracion.
					if(goChecked.Equals(_SteeringWheel) && !volante_activo)
					{
						volante_activo = true;
						joystick_activo = false;
						
						offArrow();
						onSteering();
						
						Configuration.Instance.setControls(eControls.SteeringWheel);

                        AnalyticsUtils.SendControlSelection("steering_wheel");
					}

					// Cuando se selecciona la opcion del teclado cambiamos la configuracion.
					if(goChecked.Equals(_arrows) && !joystick_activo)
					{
						joystick_activo = true;
						volante_activo = false;
						
						offSteering();
						onArrow();
						
						Configuration.Instance.setControls(eControls.Arrows);

                        AnalyticsUtils.SendControlSelection("buttons");
					}

					// Cuando se selecciona la opcion de pulsadores a la derecha cambiamos la configuracion
					if(goChecked.Equals(_leftControls))
					{
						Configuration.Instance.setControlSide(eControlSide.Right);
						changeControlsButtons();

                        AnalyticsUtils.SendControlPosition("speed_direction");
					}

					// Cuando se selecciona la opcion de pulsadores a la izquierda cambiamos la configuracion.
					if(goChecked.Equals(_rightControls))
					{
						Configuration.Instance.setControlSide(eControlSide.Left);
						changeControlsButtons();

                        AnalyticsUtils.SendControlPosition("direction_speed");
					}
				}
			}

			_btnPressed = null;
			_moveMinimap = false;
		}
	}

	private void offArrow()
	{
		_imgarrows_off.SetActive (true);
		_imgarrows_on.SetActive (false);
	}

	private void offSteering()
	{
		_imgSteeringWheel_off.SetActive (true);
		_imgSteeringWheel_on.SetActive (false);
	}

	private void onArrow()
	{
		_imgarrows_off.SetActive (false);
		_imgarrows_on.SetActive (true);
	}

	private void onSteering()
	{
		_imgSteeringWheel_off.SetActive (false);
		_imgSteeringWheel_on.SetActive (true);
	}

	private void changeLanguague()
	{

		GuiSelectLanguague guiSelectLanguague = GuiManager.Instance.AddGui("GuiSelectLanguague").GetComponent<GuiSelectLanguague>();
		guiSelectLanguague.setPauseObject(this);
	}

	public void setLanguague()
	{
		//llamamos a todos los objetos que tenga componente para cambiar el texto segun el idioma
		foreach (LanguageText languajeText in FindObjectsOfType<LanguageText>())
		{
			languajeText.ChangeLanguage();
		}
		if (_inTutorial){
			
			_textMissionType.text = Configuration.Instance.GetLanguageValue ("tut_tutorial");
			_textMissionDescription.text = Configuration.Instance.GetLanguageValue ("tut_tutorial_mision");
			_btnMenu.SetActive(false);
		}
		else
		{
			_btnSkipTutorial.SetActive(false);
			if (Game.Instance.MissionManager.MissionInfo.MissionType != eMission.freeride) {
				
				string typeMission = string.Empty;
				
				//Incrementamos este numero para que se pinte bien el numero de la mision
				int numberMission = Game.Instance.MissionManager.MissionInfo.Number + 1;
				
				_textMissionDescription.text = Configuration.Instance.GetLanguageValue ("lbl_number") + numberMission;
				
				switch (Game.Instance.MissionManager.MissionInfo.MissionType) {
				case eMission.park:
					typeMission = Configuration.Instance.GetLanguageValue ("lbl_type_park");
					break;
					
				case eMission.checkpoints:
					typeMission = Configuration.Instance.GetLanguageValue ("lbl_type_checkpoints");
					break;
					
				case eMission.arrive:
					typeMission = Configuration.Instance.GetLanguageValue ("lbl_type_arrive");
					break;
					
				case eMission.truck:
					typeMission = Configuration.Instance.GetLanguageValue ("lbl_type_truck");
					break;
					
				case eMission.velocity:
					typeMission = Configuration.Instance.GetLanguageValue ("lbl_type_velocity");
					_textMissionDescription.gameObject.SetActive(false);
					break;
				
				case eMission.drift:
					typeMission = Configuration.Instance.GetLanguageValue ("lbl_type_drift");
					_textMissionDescription.gameObject.SetActive(false);
					break;
				
				case eMission.bills:
					typeMission = Configuration.Instance.GetLanguageValue ("lbl_bills");
					_textMissionDescription.gameObject.SetActive(false);
					break;
				
				case eMission.race:
					typeMission = Configuration.Instance.GetLanguageValue ("btn_race");
					break;
					
				default:
					break;
				}
				_textMissionType.text = typeMission.ToUpper ();
			} else {
				_textMissionType.text = Configuration.Instance.GetLanguageValue ("lbl_type_freeride");
				_textMissionDescription.gameObject.SetActive(false);
			}
		}
	}

	private void changeSound()
	{
		_sound = Configuration.Instance.changeSound ();
		
		SoundManager.Instance.SetSounds (false, _sound, _music);
		
		if (_sound) {
			_soundOn.SetActive (true);
			_soundOff.SetActive (false);
		} else {
			_soundOn.SetActive (false);
			_soundOff.SetActive (true);
		}
	}



	private void changeVibrate()
	{
		_vibrate = Configuration.Instance.changeVibrations ();
		
		_vibrateOn.SetActive (_vibrate);
		_vibrateOff.SetActive (!_vibrate);
	}

	private void changeMusic()
	{
		_music = Configuration.Instance.changeMusic ();

		SoundManager.Instance.SetSounds (false, _sound, _music);

		if (_music) {
			_musicOn.SetActive (true);
			_musicOff.SetActive (false);
		} else {
			_musicOn.SetActive (false);
			_musicOff.SetActive (true);
		}
	}

	private void ShowGuiQuests()
	{
		ShowGuiQuestsCallback(true);
	}

	private void ShowGuiQuestsCallback(bool pValue)
	{
		if(pValue){
		GuiManager.Instance.AddGui("GuiQuests");
		}
		_active = true;
	}

	private void OnDestroy()
    {
		//Lanzamos evento si algun control a cambiado
		if (_originalControlType != Configuration.Instance.getControls() || _originalSide != Configuration.Instance.getControlSide())
		{
			int sessionControlsChanged = Configuration.Instance.GetControlsChanged();
			if (sessionControlsChanged != 2)
				Configuration.Instance.SetControlsChanged(2); //evento de control posición y modo cambiados
		}

		if(SoundManager.Instance!=null)
			SoundManager.Instance.SetSounds (_sound,_music);

		Time.timeScale = 1;
	}
	
	private void goIngame()
	{
		Game.Instance.SetPaused(false);

		BxAds.GetInstance().EnterGame();

		GuiManager.Instance.ChangeGui("GuiJoystick");
		FindObjectOfType<GuiJoystick>().Activate();
		if (Game.Instance.MissionManager.MissionInfo.MissionType != eMission.freeride) {
			GuiManager.Instance.AddGuiBack("GuiMission", "GuiJoystick");

			if(!Game.Instance.MissionManager.MissionInstance.Initated)
			{
				Game.Instance.CreateSemaforo();

				Game.Instance.ActivateSemaforo();
			}
		}
		GuiManager.Instance.AddGui ("GuiMinimap");
	}
}
