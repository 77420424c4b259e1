/*
 * Runs an in-game store screen that shows priced packs, starts in-app purchases and rewarded ads,
 * and grants what was bought once the store or ad layer reports success. Start picks one of two
 * layouts from _ispush: the normal layout fills prices through ApplyProductDetail and then places
 * pack buttons for one player type, while the push layout asks GooglePlayServicesHandler for the
 * player type before placing them. Touches are raycast through the GUI camera, and a press and
 * release on the same collider with no more than 100 screen units of movement counts as a tap,
 * which OnPointerUp routes to buying, ads, tab switching or closing. Purchase callbacks read
 * _btnBuyPressed, the pack label tapped last, to decide what to give. Rewarded-ad results arrive
 * through the IBXListener callback onAdRewardedClosed, which uses video_oro as set by
 * mostrarVideo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;


/// <summary>
/// Registers itself with BxAds in Start and unregisters in OnDestroy, so ad callbacks only reach a
/// live instance.
/// </summary>
public class GuiStoreIAP : MonoBehaviour,IBXListener {

	/// <summary>
	/// Limits both pointer raycasts to button colliders; rays are cast at most 20 units from the
	/// GUI camera.
	/// </summary>
	[SerializeField] private LayerMask _LayerMask;
	[SerializeField] private TextMesh txtCantCoinsPlata;
	[SerializeField] private TextMesh txtCantCoinsOro;
	[SerializeField] private GameObject VideoOkPlata;
	[SerializeField] private GameObject VideoOkOro;
	[SerializeField] private GameObject BgPlata;
	[SerializeField] private GameObject BgOro;
	[SerializeField] private GameObject btnClosePlata;
	[SerializeField] private GameObject btnCloseOro;
	[SerializeField] private GameObject _scroll_plata;
	[SerializeField] private GameObject _scroll_oro;
	[SerializeField] private GameObject _normalStore;
	[SerializeField] private GameObject _PushStore;
	[SerializeField] private GameObject _btnPlata;
	[SerializeField] private GameObject _btnOro;
	[SerializeField] private List<GameObject> _RewardedBtns;
	[SerializeField] private GameObject _btnExit;
	[SerializeField] private GameObject _btnClose;
	[SerializeField, Header("Drag Buttons")] private GameObject _btnDragLeft;
	[SerializeField] private GameObject _btnDragRight;


	/// <summary>
	/// Price labels for the normal layout; configNormalIap makes _PackBillTextList refer to this
	/// list.
	/// </summary>
	[SerializeField, Header("DinamicPricesBill")] private List<IdentificatorTextStore> _PackNormalBillTextList;
	[SerializeField] private List<IdentificatorTextStore> _PackPushBillTextList;
	/// <summary>
	/// The active label list, set by configNormalIap or configPushIap during Start; price filling,
	/// layout and tap routing all iterate it, so it is null before Start has run.
	/// </summary>
	private List<IdentificatorTextStore> _PackBillTextList;
	/// <summary>
	/// Pack ids grouped by player type; only groups whose PlayerType matches the requested type are
	/// laid out.
	/// </summary>
	[SerializeField] private List<PackList> _NormalPackList;
	[SerializeField] private List<PackList> _PushiapPackList;
	/// <summary>
	/// True while the coin2 tab is shown; the tab handlers only switch when this value actually
	/// changes.
	/// </summary>
	bool oro_activo;
	/// <summary>
	/// Set by mostrarVideo just before an ad starts, and read when the ad closes to choose which
	/// currency to reward.
	/// </summary>
	bool video_oro;
	Camera _GuiCamera;
	/// <summary>
	/// Collider hit on pointer-down; cleared on every pointer-up and when a drag passes the
	/// distance limit, so a tap needs press and release on the same object.
	/// </summary>
	private GameObject _btnPressed = null;
    [SerializeField] private SpriteRenderer _blackScreen;
    /// <summary>
    /// Path length travelled since the press, summed from per-event moves rather than measured as a
    /// straight line.
    /// </summary>
    private float _dragDistance = 0;
    private bool _press = false;
    private Vector3 _pointPressed = Vector3.zero;
    /// <summary>
    /// GUI camera orthographic size divided by 5, e.g. a size of 7.5 gives 1.5; scales the store
    /// roots and the scroll extent.
    /// </summary>
    private float _Scale = 1;
    #region iap
    /// <summary>
    /// Only logged; the layout takes its player type from the callback argument instead.
    /// </summary>
    private ePlayerStatType _playerType;
    /// <summary>
    /// Chooses the push layout in Start; also makes Escape and a successful pack purchase close the
    /// store.
    /// </summary>
    private bool _ispush = false;
	/// <summary>
	/// Label of the last tapped pack; purchase callbacks arrive later and rely on it still naming
	/// the pack being bought.
	/// </summary>
	private IdentificatorTextStore _btnBuyPressed;

	[SerializeField] private GameObject _scroll;
	/// <summary>
	/// Scroll start position captured in Start; both tab setters reset the scroll to it so a new
	/// tab opens at its beginning.
	/// </summary>
	private Vector3 _scrollPosition;

    //videos
    [SerializeField] private GameObject _btnRewardedGold, _btnRewardedSilver,_btnWeekendOffer;
    /// <summary>
    /// Current weekend pack; Start reads it only when the current offer is not yet bought, and
    /// ApplyProductDetail fetches it again.
    /// </summary>
    private WeekendPack _wp = null;
    /// <summary>
    /// WeekendPackType as int plus one, so enum value 0 gives 1, which selects the single-car
    /// reward; any other value gives the two-car reward.
    /// </summary>
    private int _weekendOfferType;
    private eCar _carSingleType;
    private string _stCarOne;
    private eCar _carOneType;
    private string _stCarTwo;
    private eCar _carTwoType;
    private int _cantSilverCoins, _cantGoldCoins;
    [SerializeField] private GameObject _loading;
    /// <summary>
    /// False until products are laid out; the tab buttons ignore taps until then.
    /// </summary>
    private bool _showProducts = false;
    private GameObject _btnRewardedAdPressed;
    /// <summary>
    /// Cars granted one by one by buyBundleVehicles.
    /// </summary>
    [SerializeField] public eCar[] BundleCars = new eCar[] { eCar.carCamaro, eCar.carMustang, eCar.carPontiac, eCar.carDodgeCharger };
    #endregion iap
    /// <summary>
    /// Order matters: the camera and _Scale are needed by the config methods, and the scroll
    /// position must be captured before the tab setters reset to it.
    /// </summary>
    void Start () {
        
        FindObjectOfType<FadeScreen>().FadeOutBlack();

        // Keeps the last camera whose name contains "GUI"; the scene needs at least one, since the
        // next line reads its size.
        foreach (Camera cam in Camera.allCameras)
        {
            if (cam.name.Contains("GUI"))
            {
                _GuiCamera = cam;
            }
        }

        _Scale = _GuiCamera.orthographicSize / 5f;
        video_oro = false;

		// Subscribes to ad callbacks; OnDestroy removes this listener again.
		BxAds.GetInstance().AddListener(this);

		_scrollPosition = _scroll.transform.localPosition;
		setScrollPlata(false);
		setScrollOro(false);
		_btnPlata.GetComponent<ButtonEffectStore>().achicar();
		_btnOro.GetComponent<ButtonEffectStore>().achicar();

        // Weekend reward data is only loaded while the current offer has not been bought; after a
        // purchase the flag stays 1 and these fields keep their defaults.
        if (PlayerPrefs.GetInt("BuyActualWeekendOffer", 0) != 1)
        {
            _wp = Newtonsoft.Json.Linq.WeekendPackManager.Instance.getCurrentPack();
            
            if (!_wp.IsNull)
            {
                // E.g. a pack type of 0 gives 1 and only the first car is stored; otherwise
                // CarList must hold at least two cars.
                _weekendOfferType = (int)_wp.WeekendPackType + 1;
                _cantSilverCoins=_wp.SilverCoins;
                _cantGoldCoins=_wp.GoldCoins;
                if (_weekendOfferType == 1)
                {
                    _carSingleType = _wp.CarList[0];
                }
                else
                {
                    _stCarOne = _wp.CarList[0].ToString();
                    _stCarTwo = _wp.CarList[1].ToString();
                    _carOneType = _wp.CarList[0];
                    _carTwoType = _wp.CarList[1];
                }

            }

        }
        
       // The normal layout also refreshes the coin display right away; the push layout does not
       // show coins.
       if (_ispush)
       {
           configPushIap();
       }
       else
       {
           configNormalIap();
           actuializarCoins();
       }
    }
	/// <summary>
	/// Public tab switch: coin1 shows the _scroll_plata tab and enlarges _btnPlata, any other
	/// currency shows the _scroll_oro tab; unlike the tap handlers it applies even when the tab is
	/// already active.
	/// </summary>
	public void SetCoin(eCurrency coin)
	{
		if (coin == eCurrency.coin1)
		{
			setScrollPlata(true);
			setScrollOro(false);
			oro_activo = false;
			_btnPlata.GetComponent<ButtonEffectStore>().agrandar();
			_btnOro.GetComponent<ButtonEffectStore>().achicar();
		}
		else
		{
			setScrollOro(true);
			setScrollPlata(false);
			oro_activo = true;
			_btnPlata.GetComponent<ButtonEffectStore>().achicar();
			_btnOro.GetComponent<ButtonEffectStore>().agrandar();
		}
	}
    /// <summary>
    /// Writes store prices onto the active labels and then calls back synchronously. The weekend
    /// price is looked up under an id chosen by PackPrice but always written onto the
    /// "WeekendOfferOne" label, e.g. PackPrice 3 shows the price of "WeekendOfferThree" there. A
    /// PackPrice outside 1 to 4 leaves the id empty.
    /// </summary>
    void ApplyProductDetail(Action<bool>callback)
    {
        var products = MyStore.Instance.IapHandler.GetProductsDetails();
        string id = string.Empty;

        //********Aplicando detalles a los botones**********

        _wp = Newtonsoft.Json.Linq.WeekendPackManager.Instance.getCurrentPack();

        //verificar la oferta semanal y actualizar precio
        if (!_wp.IsNull)
        {
            int packCost = _wp.PackPrice;
            Debug.Log("packCost " + packCost);
            switch (packCost)
            {
                case 1:
                    id = "WeekendOfferOne";
                    break;
                case 2:
                    id = "WeekendOfferTwo";
                    break;
                case 3:
                    id = "WeekendOfferThree";
                    break;
                case 4:
                    id = "WeekendOfferFour";
                    break;
                default:
                    break;
            }

            //buscar en todas las dos listas para actualizar el precio
            foreach (var packBillText in _PackBillTextList)
            {
                if (packBillText.getId() == "WeekendOfferOne")
                {
                    packBillText.setPrice(MyStore.Instance.IapHandler.GetPrice(id));
                }
            }

        }

		string[] storePackNames = new string[] {
			eStorePack.SilverPack1.ToString(),
			eStorePack.SilverPack2.ToString(),
			eStorePack.SilverPack3.ToString(),
			eStorePack.SilverPack4.ToString(),
			eStorePack.SilverPack5.ToString(),
			eStorePack.SilverPack6.ToString(),
			eStorePack.GoldPack1.ToString(),
			eStorePack.GoldPack2.ToString(),
			eStorePack.GoldPack3.ToString(),
			eStorePack.GoldPack4.ToString(),
			eStorePack.GoldPack5.ToString(),
			eStorePack.GoldPack6.ToString(),
			eStorePack.StarterPack.ToString(),
			eStorePack.StarterPack2.ToString(),
			eStorePack.BundleVehicles.ToString(),
			id
		};

		//actualizar los precios de los botones
		foreach (var packBillText in _PackBillTextList)
		{
			// A label takes the localized price of the first product with the same id; the weekend
			// label is skipped because it was priced above, and labels with no matching product
			// keep whatever price they had.
			foreach (var product in products)
			{
				if (packBillText.getId() == product.definition.id & packBillText.getId() != "WeekendOfferOne")
				{
					packBillText.setPrice(product.metadata.localizedPriceString, (float)product.metadata.localizedPrice);
					break;
				}
				// Rewarded-ad labels have no store product, so they get an empty price on the
				// first product checked.
				if (packBillText.getId() == eStorePack.PackrewardedGold.ToString() || packBillText.getId() == eStorePack.PackrewardedSilver.ToString())
				{
					packBillText.setPrice(string.Empty, 0);
					break;
				}
			}
		}

        callback(true);
    }

    /// <summary>
    /// Shows placeholder prices after a one-second wait: within each currency every label adds 10,
    /// so the first coin1 label reads "$ 10", the next "$ 20", and so on, while rewarded and
    /// weekend labels are blanked.
    /// </summary>
    IEnumerator iQueryDetails(Action<bool>callback)
    {
        yield return new WaitForSeconds(1);
		foreach (var packBillText in _PackBillTextList)
		{
			packBillText.setPrice("$ " + 0, 0);
		}
        int i_S = 0;
        int i_o = 0;
        foreach (var packBillText in _PackBillTextList)
        {
            
            if (packBillText.getId() == eStorePack.PackrewardedGold.ToString() || packBillText.getId() == eStorePack.PackrewardedSilver.ToString() || packBillText.getId() == "WeekendOfferOne" || packBillText.getId() == "WeekendOfferTwo" || packBillText.getId() == "WeekendOfferThree" || packBillText.getId() == "WeekendOfferFour")
            {
                packBillText.setPrice(string.Empty, 0);
            }
            else
            {
                if (packBillText.GetCurrency() == eCurrency.coin1)
                {
                    i_S += 10;
                    packBillText.setPrice("$ " + i_S, (float)i_S);
                }
                if (packBillText.GetCurrency() == eCurrency.coin2)
                {
                    i_o += 10;
                    packBillText.setPrice("$ " + i_o, (float)i_o);
                }
            }
        }

        callback(true);
    }

    /// <summary>
    /// Only touch input is read each frame; Escape then closes, in order, the push store, an open
    /// gold or silver reward popup, or the whole store when no other GUI is open.
    /// </summary>
    void Update () {
        
        UnityMobile_TouchUpdate();

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (_ispush)
            {
                ClosePush();
            }
            else if (VideoOkOro.activeSelf)
            {
                VideoOkOro.SetActive(false);
                HabilitarDrag(true);
            }
            else if (VideoOkPlata.activeSelf)
            {
                VideoOkPlata.SetActive(false);
                HabilitarDrag(true);
            }

            else if (!CheckOtherGuis())
            {
                goMenu();
            }
        }
    }


    void ClosePush()
    {
        GuiManager.Instance.DestroyGui(gameObject);
    }

    void OnDestroy()
    {
        BxAds.GetInstance().RemoveListener(this);
    }

    /// <summary>
    /// True when more than one object carries the "Gui" tag, which keeps Escape from leaving the
    /// store while another GUI is on screen.
    /// </summary>
    bool CheckOtherGuis()
    {
        return GameObject.FindGameObjectsWithTag("Gui").Length > 1;
    }

    /// <summary>
    /// Marks the store button as pressed, plays the ad and hides both reward buttons;
    /// canShowRewarded shows them again once another ad is ready.
    /// </summary>
    void mostrarVideo(bool oro)
    {
        GuiManager.Instance.SetButtonStorePressed(true);
        video_oro = oro;
        BxAds.GetInstance().ShowRewardedAd("GuiStoreIAP");
        _btnRewardedGold.SetActive(false);
        _btnRewardedSilver.SetActive(false);
    }
	/// <summary>
	/// Mouse version of the touch handler, mapping button 0 to down, held-move and up with pointer
	/// id 0.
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

	void Update_Keyboard()
	{

	}
	/// <summary>
	/// Each touch reports its own phase, but all fingers feed the same single press state; the
	/// fingerId is passed along without being used to tell them apart.
	/// </summary>
	private void UnityMobile_TouchUpdate()
    {
        foreach (var touch in Input.touches)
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

    /// <summary>
    /// A miss leaves the previous press state as it was; a hit starts a new press with zero
    /// distance.
    /// </summary>
    void OnPointerDown(Vector3 pointer, int id)
    {
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(_GuiCamera.ScreenPointToRay(pointer), out hit, 20, _LayerMask))
        {
            _btnPressed = hit.transform.gameObject;
            _press = true;
            _pointPressed = pointer;
            _dragDistance = 0;
        }
    }

    /// <summary>
    /// Example: moves of 40, 40 and 30 units sum to 110, which is over 100, so the press is dropped
    /// and releasing over the button does nothing; this keeps scroll drags from buying.
    /// </summary>
    void OnPointerMove(Vector3 pointer, int id)
    {
        if (_press)
        {
            _dragDistance += Vector3.Distance(pointer, _pointPressed);
            _pointPressed = pointer;
            if (_dragDistance > 100)
            {
                _dragDistance = 0;
                _press = false;
                _btnPressed = null;
            }
        }
    }

    /// <summary>
    /// Acts only when the release ray hits the same object that was pressed and not cancelled by
    /// dragging.
    /// </summary>
    void OnPointerUp(Vector3 pointer, int pid)
    {


        RaycastHit hit = new RaycastHit();

        if (Physics.Raycast(_GuiCamera.ScreenPointToRay(pointer), out hit, 20, _LayerMask))
        {

            GameObject btnRelease = hit.transform.gameObject;
            if (btnRelease == _btnPressed)
            {
                // Pack labels are matched by their button object; rewarded labels start an ad,
                // "WeekendOfferOne" goes through buyWeekendOffer, and every other id is bought
                // through MyStore with buyPack as the result callback.
                foreach (IdentificatorTextStore btn in _PackBillTextList)
                {
                    if (btnRelease.Equals(btn.GetBtn()))
                    {
						_btnBuyPressed = btn;
						string id = btn.getId();

						if (id == eStorePack.PackrewardedSilver.ToString())
						{
							_btnRewardedAdPressed = btnRelease;
							mostrarVideo(false);
						}
						else if (id == eStorePack.PackrewardedGold.ToString())
						{
							_btnRewardedAdPressed = btnRelease;
							mostrarVideo(true);
						}
						else if (id == eStorePack.SilverPack1.ToString() || id == eStorePack.GoldPack1.ToString())
						{
							// SilverPack1 and GoldPack1 use the two-argument BuyIAPProduct
							// overload; all remaining packs pass true as a third argument.
							MyStore.Instance.BuyIAPProduct(id, buyPack);
						}
						else if (id == "WeekendOfferOne")
						{
							buyWeekendOffer();
						}
						else
						{

							MyStore.Instance.BuyIAPProduct(id, buyPack,true);
						}
					}
                }
                // Fixed buttons are checked after the pack loop with separate ifs, so each check
                // runs no matter which pack matched.
                if (btnRelease.Equals(_btnExit))
                {
                    goMenu();
                }
				if (btnRelease.Equals(_btnClose))
				{
					ClosePush();
				}

				// Closing a reward popup also calls HabilitarDrag to clear the store-button
				// pressed state set while the ad was shown.
				if (btnRelease.Equals(btnCloseOro))
				{
					HabilitarDrag(true);
					closePopupOro();
				}
				if (btnRelease.Equals(btnClosePlata))
				{
					HabilitarDrag(true);
					closePopupPlata();
				}
				// Tab taps are ignored until products are shown and when the tapped tab is already
				// active.
				if (btnRelease.Equals(_btnPlata)&&_showProducts)
				{
					if (oro_activo == true)
					{
						oro_activo = false;
						setScrollPlata(true);
						setScrollOro(false);
						_btnPlata.GetComponent<ButtonEffectStore>().agrandar();
						_btnOro.GetComponent<ButtonEffectStore>().achicar();
					}
				}
					
				if (btnRelease.Equals(_btnOro)&&_showProducts)
				{
					if (oro_activo == false)
					{
						oro_activo = true;
						setScrollOro(true);
						setScrollPlata(false);
						_btnOro.GetComponent<ButtonEffectStore>().agrandar();
						_btnPlata.GetComponent<ButtonEffectStore>().achicar();
					}
				}
				// The drag arrows pass 1 for left and -1 for right to the scroll's Drag component.
				if (btnRelease.Equals(_btnDragLeft))
				{
					_scroll.GetComponent<Drag>().pressDragButton(1);
				}
				if (btnRelease.Equals(_btnDragRight))
				{
					_scroll.GetComponent<Drag>().pressDragButton(-1);
				}
			}
        }
        // Cleared on every release, hit or miss, so a new tap always needs a new press.
        _btnPressed = null;
    }
 
    /// <summary>
    /// Fades the black screen in and returns to the previous GUI once it is nearly opaque.
    /// </summary>
    void goMenu()
    {
        StartCoroutine(showBlackScreen());
    }
	/// <summary>
	/// Store result for ordinary packs: on success it shows the confirmation, then grants starter
	/// packs and the vehicle bundle by id, or else the label's coin amount in the label's currency,
	/// refreshes the coins, closes a push store and records the pack id.
	/// </summary>
	void buyPack(bool pValue)
	{
		if (pValue)
		{
			CompraExitosa();
			if (_btnBuyPressed.getId() == eStorePack.StarterPack.ToString())
			{
				BuyStarterPack (true);
			}
			else if (_btnBuyPressed.getId() == eStorePack.StarterPack2.ToString())
			{
				BuyStarterPackTwo(true);
			}
			else if (_btnBuyPressed.getId() == eStorePack.BundleVehicles.ToString())
			{
				buyBundleVehicles(true);
			}
			else
			{
				Debug.Log((float)_btnBuyPressed.GetCoins());
				Debug.Log(_btnBuyPressed.GetCurrency());
				MyStore.Instance.GiveCoins((float)_btnBuyPressed.GetCoins(), _btnBuyPressed.GetCurrency());
			}

			//actualizar monedas localmente
			actuializarCoins();
			if (_ispush)
			{
				ClosePush();
			}
			Configuration.Instance.BXSaveEventsIAP("GuiStore", _btnBuyPressed.getId());
		}
		else
		{
			CompraNoExitosa();
		}
	}
    /// <summary>
    /// Maps PackPrice to a product id in the same way as ApplyProductDetail, so the offer bought
    /// matches the price shown on the weekend label.
    /// </summary>
    void buyWeekendOffer()
    {
        string id = string.Empty;
        switch (_wp.PackPrice)
        {
            case 1:
                id = "WeekendOfferOne";
                break;
            case 2:
                id = "WeekendOfferTwo";
                break;
            case 3:
                id = "WeekendOfferThree";
                break;
            case 4:
                id = "WeekendOfferFour";
                break;
            default:
                break;
        }
        MyStore.Instance.BuyIAPProduct(id, BuyWeekendOfferCallback,true);
    }

    /// <summary>
    /// Weekend reward: type 1 gives one car, both coin amounts and the pack's upgrades, and any
    /// other type gives two cars plus coins.
    /// </summary>
    void BuyWeekendOfferCallback(bool pValue)
    {
        if (pValue)
        {
            CompraExitosa();
            if (_weekendOfferType == 1)
            {
                MyStore.Instance.GiveCar(_carSingleType);
                MyStore.Instance.GiveCoins(_cantSilverCoins, eCurrency.coin1);
                MyStore.Instance.GiveCoins(_cantGoldCoins, eCurrency.coin2);

                var price = new StorePrice(eCurrency.coin1, 0);
                // Each upgrade is bought at a price of 0; codes 1, 2, 4 and 8 also equip speed,
                // acceleration, grip and race, and any other code is bought without changing what
                // is equipped.
                List<int> upgradeList = _wp.UpgradeList;
                // When the upgrade list holds any of those four codes, a CarUpgrades object must
                // exist in the scene.
                var playerGarage1 = GameObject.FindObjectOfType<CarUpgrades>();
                eUpgradeIndex actualUpgrade = Configuration.Instance.Car.getUpgrades(_carSingleType);
                foreach (int u in upgradeList)
                {
                    MyStore.Instance.BuyAccesory(_carSingleType, eAccesory.upgradeKit, u, price, null);
                    if (u == 1)
                    {
                        // actualUpgrade is passed back in on each step, so every equipped upgrade
                        // builds on the previous ones and is saved after each code.
                        actualUpgrade = playerGarage1.SetUpgradeEquiped(eUpgradeIndex.UpgradeSpeed, actualUpgrade);
                    }
                    else if (u == 2)
                    {
                        actualUpgrade = playerGarage1.SetUpgradeEquiped(eUpgradeIndex.UpgradeAcceleration, actualUpgrade);
                    }
                    else if (u == 4)
                    {
                        actualUpgrade = playerGarage1.SetUpgradeEquiped(eUpgradeIndex.UpgradeGrip, actualUpgrade);
                    }
                    else if (u == 8)
                    {
                        actualUpgrade = playerGarage1.SetUpgradeEquiped(eUpgradeIndex.UpgradeRace, actualUpgrade);
                    }
                    Configuration.Instance.Car.setUpgrades(_carSingleType, actualUpgrade);
                }
            }
            else
            {
                MyStore.Instance.GiveCar(_carOneType);
                MyStore.Instance.GiveCar(_carTwoType);
                MyStore.Instance.GiveCoins(_cantSilverCoins, eCurrency.coin1);
                MyStore.Instance.GiveCoins(_cantGoldCoins, eCurrency.coin2);
            }

            _btnBuyPressed.GetBtn().SetActive(false);
            // Standard (non-custom) offers also record which of the four packs was bought, using
            // the stored WeekendOfferType with 1 as the default.
            if (!Newtonsoft.Json.Linq.WeekendPackManager.Instance.RemoteInformation.Weekend_offer_custom)
            {
                switch (PlayerPrefs.GetInt("WeekendOfferType", 1))
                {
                    case 1:
                        PlayerPrefs.SetInt("BuyPackOne", 1);
                        break;
                    case 2:
                        PlayerPrefs.SetInt("BuyPackTwo", 1);
                        break;
                    case 3:
                        PlayerPrefs.SetInt("BuyPackThree", 1);
                        break;
                    case 4:
                        PlayerPrefs.SetInt("BuyPackFour", 1);
                        break;
                    default:
                        break;
                }
            }

            // Set in every successful case; Start and the weekend layout check this flag to stop
            // showing the current offer.
            PlayerPrefs.SetInt("BuyActualWeekendOffer", 1);

            actuializarCoins();

        }
        else
        {
            CompraNoExitosa();
        }
    }

	/// <summary>
	/// Grants a fixed car with fixed accessory indexes, equips each one, adds coins of both
	/// currencies, makes it the selected car, swaps the displayed car when a GuiCarPosition exists,
	/// and hides the pack button.
	/// </summary>
	void BuyStarterPack(bool pValue)
    {
		if (pValue)
        {

			MyStore.Instance.GiveCar(eCar.carSubaru);
			MyStore.Instance.GiveAccesory (eCar.carSubaru, eAccesory.exhaust, 7);
			Configuration.Instance.Car.setExhaust(eCar.carSubaru, 7);
			MyStore.Instance.GiveAccesory (eCar.carSubaru, eAccesory.spoiler, 3);
			Configuration.Instance.Car.setSpoiler(eCar.carSubaru, 3);
			MyStore.Instance.GiveAccesory (eCar.carSubaru, eAccesory.wheel, 2);
			Configuration.Instance.Car.setWheel(eCar.carSubaru, 2);
			MyStore.Instance.GiveAccesory (eCar.carSubaru, eAccesory.paint, 4);
			Configuration.Instance.Car.setPaint(eCar.carSubaru, 4);
			MyStore.Instance.GiveCoins(30000, eCurrency.coin1);
			MyStore.Instance.GiveCoins(10, eCurrency.coin2);

			GuiCarPosition carposition = GameObject.FindObjectOfType<GuiCarPosition>();
			Configuration.Instance.Car.setCar(eCar.carSubaru);
			if (carposition)
			{
				carposition.InstantiateCar(eCar.carSubaru);
			}

            _btnBuyPressed.GetBtn().SetActive(false);
		}
    }

	/// <summary>
	/// Same steps as BuyStarterPack with another car, other accessory indexes and larger coin
	/// amounts.
	/// </summary>
	void BuyStarterPackTwo(bool pValue)
    {
		if (pValue)
		{

			MyStore.Instance.GiveCar(eCar.carTransAm);
			MyStore.Instance.GiveAccesory(eCar.carTransAm, eAccesory.exhaust, 2);
			Configuration.Instance.Car.setExhaust(eCar.carTransAm, 2);
			MyStore.Instance.GiveAccesory(eCar.carTransAm, eAccesory.spoiler, 1);
			Configuration.Instance.Car.setSpoiler(eCar.carTransAm, 1);
			MyStore.Instance.GiveAccesory(eCar.carTransAm, eAccesory.wheel, 2);
			Configuration.Instance.Car.setWheel(eCar.carTransAm, 2);
			MyStore.Instance.GiveAccesory(eCar.carTransAm, eAccesory.paint, 0);
			Configuration.Instance.Car.setPaint(eCar.carTransAm, 0);
			MyStore.Instance.GiveCoins(50000, eCurrency.coin1);
			MyStore.Instance.GiveCoins(30, eCurrency.coin2);

			GuiCarPosition carposition = GameObject.FindObjectOfType<GuiCarPosition>();
			Configuration.Instance.Car.setCar(eCar.carTransAm);
			if (carposition)
			{
				carposition.InstantiateCar(eCar.carTransAm);
			}

            _btnBuyPressed.GetBtn().SetActive(false);
        }
    }
    /// <summary>
    /// Public entry point that rebuilds the store by destroying this GUI and adding a new
    /// "GuiStoreIAP", which runs Start again from scratch.
    /// </summary>
    public void buyStarterPack()
    {
        GuiManager.Instance.DestroyGui(gameObject);
        GuiManager.Instance.AddGui("GuiStoreIAP");
    }

    /// <summary>
    /// Gives every car in BundleCars; buyPack only calls it after a successful purchase, and each
    /// pass hides the same pack button.
    /// </summary>
    void buyBundleVehicles(bool pValue)
    {
		for (int i = 0; i < BundleCars.Length; i++)
        {
            MyStore.Instance.GiveCar(BundleCars[i]);
            _btnBuyPressed.GetBtn().SetActive(false);
        }
	}
	/// <summary>
	/// Both tab setters reset the shared scroll to its start position, so switching tabs never
	/// keeps the previous offset.
	/// </summary>
	void setScrollOro(bool ban)
	{
		_scroll_oro.SetActive(ban);
		_scroll.transform.localPosition = _scrollPosition;
	}
	void setScrollPlata(bool ban)
	{
		_scroll_plata.SetActive(ban);
		_scroll.transform.localPosition = _scrollPosition;
	}
    /// <summary>
    /// Hides the gold reward popup and clears video_oro, so a later ad rewards silver unless
    /// mostrarVideo sets it again.
    /// </summary>
    public void closePopupOro()
    {
		VideoOkOro.SetActive(false);
        video_oro = false;
    }
    public void closePopupPlata()
    {
		VideoOkPlata.SetActive(false);
    }
    /// <summary>
    /// Refreshes the coin display when a ShowCoins component sits under this object; without one
    /// nothing happens.
    /// </summary>
    void actuializarCoins()
    {
        ShowCoins showcoins = gameObject.GetComponentInChildren<ShowCoins>();
        if (showcoins)
        {
            showcoins.UpdateCoins();

        }
    }
   
    /// <summary>
    /// Shows the localized "buy_ok" confirmation with HabilitarDrag as its close callback, and
    /// marks the store button as pressed until that dialog is dismissed.
    /// </summary>
    void CompraExitosa()
    {
        GuiManager.Instance.AddGui("GuiConfirm").GetComponent<GuiConfirm>().SetValues(Configuration.Instance.GetLanguageValue("buy_ok"),HabilitarDrag,true);
        GuiManager.Instance.SetButtonStorePressed(true);
    }

    /// <summary>
    /// Ignores its argument and only clears the store-button pressed state.
    /// </summary>
    void HabilitarDrag(bool p)
    {
        GuiManager.Instance.SetButtonStorePressed(false);
    }
    void CompraNoExitosa()
    {
        GuiManager.Instance.AddGui("GuiConfirm").GetComponent<GuiConfirm>().SetValues(Configuration.Instance.GetLanguageValue("buy_not_ok"),HabilitarDrag,true);
        GuiManager.Instance.SetButtonStorePressed(true);
    }

    #region ad_callbacks
    /// <summary>
    /// Empty handlers required by IBXListener; only the rewarded callback does any work in this
    /// class.
    /// </summary>
    public void onAdLoadClosed()
    {

    }
    public void onAdWinClosed()
    {

    }

    public void onAdLoseClosed()
    {

    }

    public void onAdExitClosed()
    {

    }

    /// <summary>
    /// On a completed ad, the reward amount comes from the "rewarded_gold" or "rewarded_silver"
    /// Remote Config value, cast from long to int, is added to the matching currency, shown in its
    /// popup and saved; on a skipped ad a localized message appears. In both cases polling restarts
    /// to bring the reward buttons back.
    /// </summary>
    public void onAdRewardedClosed(bool pValue)
    {
        if (pValue)
        {
            if (video_oro)
            {
                int cantGold = (int)FirebaseRemoteConfigManager.Instance.GetValueLong("rewarded_gold");
                MyStore.Instance.Give(MyStore.Instance.FindCurrency(eCurrency.coin2), cantGold);
				AnalyticsUtils.SendAdReward();
				VideoOkOro.SetActive(true);
                txtCantCoinsOro.text = Configuration.Instance.NumberToString(cantGold, 0);

            }
            else
            {
                int cantPlata = (int)FirebaseRemoteConfigManager.Instance.GetValueLong("rewarded_silver");
                MyStore.Instance.Give(MyStore.Instance.FindCurrency(eCurrency.coin1), cantPlata);
				AnalyticsUtils.SendAdReward();
				VideoOkPlata.SetActive(true);
                txtCantCoinsPlata.text = Configuration.Instance.NumberToString(cantPlata, 0);
            }
            MyStore.Instance.SaveStorage();
        }
        else
        {
            GuiManager.Instance.AddGui("GuiConfirm").GetComponent<GuiConfirm>().SetValues(Configuration.Instance.GetLanguageValue("txt_completar_video", 25), HabilitarDrag, true);
        }
        StartCoroutine(canShowRewarded());
    }

    /// <summary>
    /// Checks once a second until BxAds reports a rewarded ad, then shows both reward buttons; it
    /// runs on this MonoBehaviour, so it stops when the store is destroyed.
    /// </summary>
    IEnumerator canShowRewarded()
    {
        while (!BxAds.GetInstance().IsRewardedAdAvailableToShow())
        {
            yield return new WaitForSeconds(1);
        }

        _btnRewardedGold.SetActive(BxAds.GetInstance().IsRewardedAdAvailableToShow());
        _btnRewardedSilver.SetActive(BxAds.GetInstance().IsRewardedAdAvailableToShow());
    }

    #endregion
    #region BlackScreen

    /// <summary>
    /// Raises alpha by twice the frame time each frame; at 60 fps that is about 0.033 per frame, so
    /// fading from 0 takes roughly 29 frames, about half a second. The white tint keeps the
    /// sprite's own colour.
    /// </summary>
    IEnumerator showBlackScreen()
    {
        while (_blackScreen.color.a < 0.95f)
        {
            Color c = new Color(1f, 1f, 1f, _blackScreen.color.a + (Time.deltaTime * 2));
            _blackScreen.color = c;
            yield return null;
        }

        if (_blackScreen.color.a > 0.95f)
        {
            GuiManager.Instance.ChangePreviousGui();
        }

    }



    /// <summary>
    /// Reverse fade, lowering alpha until it falls to 0.02 or below.
    /// </summary>
    IEnumerator hideBlackScreen()
    {
        while (_blackScreen.color.a > 0.02f)
        {
            Color c = new Color(1f, 1f, 1f, _blackScreen.color.a - (Time.deltaTime * 2));
            _blackScreen.color = c;
            yield return null;
        }
    }

    #endregion
    #region IAPMetodos
    /// <summary>
    /// Only has an effect on the layout when called before Start, since Start reads the flag once
    /// to choose it.
    /// </summary>
    public void SetPushIap()
    {
        _ispush = true;
    }

    /// <summary>
    /// First-time use is delayed: while CanShowStoreProducts is false it is set true and products
    /// appear after 2.3 seconds, and later openings show them immediately.
    /// </summary>
    void configNormalIap()
    {
        Debug.Log("categoria: " + _playerType);
        _normalStore.SetActive(true);
		_scroll_plata.SetActive(false);
		_scroll_oro.SetActive(false);
		// Multiplies the tab container's existing scale, so it relies on running once per store
		// instance.
		_scroll_plata.transform.parent.localScale = _scroll_plata.transform.parent.localScale*_Scale;
        _PackBillTextList = _PackNormalBillTextList;
        if (Configuration.Instance.CanShowStoreProducts)
        {
            showProducts();
        }
        else
        {
            Configuration.Instance.CanShowStoreProducts = true;
            // Invoke finds the method by name, so renaming showProducts breaks this delayed call.
            Invoke("showProducts", 2.3f);
        }
        
    }

    void showProducts()
    {
        ApplyProductDetail(ApplyProductDetailNormalIapCallback);
    }

    /// <summary>
    /// Restores the tab that was active, hides the loading indicator, allows tab taps and lays out
    /// packs for the fixed churner player type.
    /// </summary>
    void ApplyProductDetailNormalIapCallback(bool p)
    {
		
		_normalStore.SetActive(true);
		_PushStore.SetActive(false);
		if(oro_activo){
			SetCoin(eCurrency.coin2);
		}
		else{
			SetCoin(eCurrency.coin1);
		}
        _loading.SetActive(false);
        _showProducts = true;
        GetPayerStatTypeNormalIapCallback(ePlayerStatType.churner);
    }

    /// <summary>
    /// Places visible pack buttons side by side 2.95 units apart. coin1 labels advance btnCounter,
    /// coin2 labels advance packCounter, and starter, weekend and bundle packs advance both, so
    /// each tab keeps its own column count. Offsets are added to each button's current position, so
    /// the layout assumes a single run from the prefab positions.
    /// </summary>
    void GetPayerStatTypeNormalIapCallback(ePlayerStatType type)
    {
        Debug.Log("GetPayerStatTypeNormalIapCallback "+type);
        float step = 2.95f;
        int packCounter = 0;
        int btnCounter = 0;
        bool canShowRewarded = BxAds.GetInstance().IsRewardedAdAvailableToShow();
        foreach (var packList in _NormalPackList)
        {
            if (packList.PlayerType == type)
            {

                foreach (eStorePack package in packList.Idpack)
                {
                    foreach (var btn in _PackBillTextList)
                    {
                        if (package.ToString() == btn.getId())
                        {

                            btn.transform.parent.gameObject.SetActive(true);
                            if (btn.getId() == eStorePack.StarterPack.ToString() || btn.getId()== eStorePack.StarterPack2.ToString())
                            {
                                // A starter pack shows only while its finish time is in the future
                                // and that pack has not been bought; the first time one shows
                                // outside a push, it opens GuiStarterPack through the callback and
                                // schedules the next push with 72.
                                StarterPackShow sS = new StarterPackShow();
                                var noshow = false;
                                if (btn.getId() == eStorePack.StarterPack.ToString()  && sS.getBuyedPackOne())
                                {
                                   noshow = true;
                                }
                                else
                                {
                                    if (btn.getId() == eStorePack.StarterPack2.ToString() && sS.getBuyedPackTwo())
                                    {
                                      noshow = true;
                                    }
                                }
                                if (sS.getFinishTime() < DateTime.Now || noshow)
                                {
                                    btn.transform.parent.gameObject.SetActive(false);
                                }
                                else
                                {
                                    btn.StartTimer();
                                    btn.transform.parent.localPosition = btn.transform.parent.localPosition + Vector3.right * step * (float)btnCounter;
                                    if (!sS.getInPush())
                                    {
                                        sS.setIsPush(true);
                                        StarterPackShow sS2 = new StarterPackShow();
                                        sS2.getStarterPackTypePush(showGuiStarterPack);
                                        sS.setNextTimePush(72);
                                    }
                                    btnCounter++;
                                    packCounter++;
                                }

                            }
                                //oferta de semana no compleja, solo un pack que se comanda desde la Remote-Config
                            else if (btn.getId() == "WeekendOfferOne")
                            {
                                bool noshow = false;

                                //Desactivado por remote config
                                DateTime acttime = DateTime.Now;
                                if (acttime.DayOfWeek != DayOfWeek.Saturday && acttime.DayOfWeek != DayOfWeek.Sunday)
                                {
                                    noshow = true;
                                }
                                else if (Newtonsoft.Json.Linq.WeekendPackManager.Instance.getCurrentPack().IsNull ||
                                    !Newtonsoft.Json.Linq.WeekendPackManager.Instance.RemoteInformation.Weekend_offer_enabled ||
                                    (Newtonsoft.Json.Linq.WeekendPackManager.Instance.buyAllPacks() && !Newtonsoft.Json.Linq.WeekendPackManager.Instance.RemoteInformation.Weekend_offer_custom) ||
                                     PlayerPrefs.GetInt("BuyActualWeekendOffer", 0) == 1)
                                {
                                    noshow = true;
                                }

                                if (noshow)
                                {
                                    btn.transform.parent.gameObject.SetActive(false);
                                }
                                else
                                {
                                    btn.StartWeekendTimer();
                                    btn.transform.parent.localPosition = btn.transform.parent.localPosition + Vector3.right * step * (float)btnCounter;
                                    btnCounter++;
                                    packCounter++;
                                }
                                    
                            }
                            else
                            {

                                // Rewarded labels hide when no ad is ready, the player has no-ads,
                                // or the type is a spender type; once canShowRewarded turns false
                                // it stays false for the later labels in this pass.
                                bool isRV = btn.getId() == eStorePack.PackrewardedGold.ToString() || btn.getId() == eStorePack.PackrewardedSilver.ToString();
                                if (isRV)
                                {
                                    if (Main.Instance.PlayerStatsNoAds)
                                    {
                                        canShowRewarded = false;
                                    }
									if (type == ePlayerStatType.lowNPSpenders || type == ePlayerStatType.highNPSpenders)
									{
										canShowRewarded = false;
									}
								}
								if (isRV && !canShowRewarded)
                                {
                                    btn.transform.parent.gameObject.SetActive(false);
                                }
								else if (btn.getId() == "BundleVehicles")
								{
									// The vehicle bundle is laid out only while its product is not
									// yet bought.
									if (!MyStore.Instance.FindProduct("BundleVehicles").IsBought())
									{
										btn.transform.parent.localPosition = btn.transform.parent.localPosition + Vector3.right * step * (float)btnCounter;
										btnCounter++;
										packCounter++;
									}
									else
									{
										btn.transform.parent.gameObject.SetActive(false);
									}
								}
								else if (btn.GetCurrency() == eCurrency.coin1)
								{
									btn.transform.parent.localPosition = btn.transform.parent.localPosition + Vector3.right * step * (float)btnCounter;
									btnCounter++;
								}
								else if(btn.GetCurrency()== eCurrency.coin2)
								{
									btn.transform.parent.localPosition = btn.transform.parent.localPosition + Vector3.right * step * (float)packCounter;
									packCounter++;
								}
                            }
                        }
                    }
                }
            }
        }
        // The scroll limit uses the longer column minus two, e.g. counts of 6 and 4 give 4, so at
        // scale 1 the limit is -(4 × 1) × 2.95 = -11.8.
        float inc = 0;
        if (btnCounter > packCounter)
        {
            inc = btnCounter - 2;
        }
        else
        {
            inc = packCounter - 2;
        }


        _scroll.GetComponent<Drag>().setUpPosition(-(inc * _Scale) * step);

        activateScroll();
    }

    /// <summary>
    /// Public reset to the coin1 tab, called after every normal layout so the store always opens
    /// there.
    /// </summary>
    public void activateScroll()
    {
        oro_activo = false;
		setScrollPlata(true);
		setScrollOro(false);
		_btnPlata.GetComponent<ButtonEffectStore>().agrandar();
		_btnOro.GetComponent<ButtonEffectStore>().achicar();
    }

    /// <summary>
    /// Callback from the starter pack push check, opening the starter pack GUI for the reported
    /// pack type.
    /// </summary>
    void showGuiStarterPack(eStorePack pType)
    {

        GameObject guiPack = GuiManager.Instance.AddGui("GuiStarterPack");
        guiPack.GetComponent<GuiStarterPack>().Init(pType);
    }
    #endregion

    #region PushIap
    /// <summary>
    /// Scales the whole store by _Scale, switches to the push labels and fills their prices before
    /// showing them.
    /// </summary>
    void configPushIap()
    {

        transform.localScale = transform.localScale* _Scale;
		_PackBillTextList = _PackPushBillTextList;

        ApplyProductDetail(ApplyProductDetailPushIapCallback);
        
    }

    /// <summary>
    /// Shows the push layout, then lays out packs once the player type arrives from
    /// GooglePlayServicesHandler.
    /// </summary>
    void ApplyProductDetailPushIapCallback(bool p)
    {
        _normalStore.SetActive(false);
        _PushStore.SetActive(true);

        GooglePlayServicesHandler.Instance.GetPlayerStatType(GetPayerStatTypePushIapCallback);
    }

    /// <summary>
    /// A churner with no rewarded ad ready is treated as a noSpender, so packs that depend on an ad
    /// are not offered. Each matching coin1 label moves one step left and each coin2 label one step
    /// right of its own position, placing the two currencies on either side.
    /// </summary>
    void GetPayerStatTypePushIapCallback(ePlayerStatType type)
    {
        float step = 2.35f; //es el step de ancho de la escena
        if ((type == ePlayerStatType.churner))
        {
            if (!BxAds.GetInstance().IsRewardedAdAvailableToShow())
            {
                type = ePlayerStatType.noSpender;
            }
        }

        foreach (PackList pack in _PushiapPackList)
        {
            if (pack.PlayerType == type)
            {
                foreach (eStorePack package in pack.Idpack)
                {
                    foreach (var btn in _PackBillTextList)
                    {
                        if (package.ToString() == btn.getId())
                        {
                            btn.transform.parent.gameObject.SetActive(true);
                            if (btn.GetCurrency() == eCurrency.coin1)
                            {
                                btn.transform.parent.localPosition = btn.transform.parent.localPosition - Vector3.right*step;
                            }

                            if (btn.GetCurrency() == eCurrency.coin2)
                            {
                                btn.transform.parent.localPosition = btn.transform.parent.localPosition + Vector3.right * step;
                            }
                        }
                    }


                }
            }
        }
    }


    #endregion
    #region BxAdsCallbacks

    /// <summary>
    /// Empty handlers required by IBXListener; consent and ad-server events need no action in the
    /// store.
    /// </summary>
    public void onConsentResult(bool hasChanged, bool currentValue, bool restartApp)
    {

    }
    public void onAdsServerRequestCompleted()
    {

    }

    #endregion
}
