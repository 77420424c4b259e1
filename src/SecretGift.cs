/*
 * A collectible gift that persists its active flag and gift type in PlayerPrefs and shows a
 * floating icon for its type. It turns to face the main camera every frame. Touching it with the
 * car in free run consumes it and shows the reward screen. It then tells the parent
 * SecretsGiftsManager to drop it from its active list.
 */
using UnityEngine;

public enum eGiftType { bills, ingots, mysteryObject,nothing }
public class SecretGift : MonoBehaviour {
    [SerializeField] private eZone zone;
	[SerializeField] private bool _isActive;
	[SerializeField] private GameObject _billsIcon;
	[SerializeField] private GameObject _ingotIcon;
	[SerializeField] private GameObject _mysteryIcon;

	private eGiftType _giftType;
	private Transform _camera;
	private GameObject _icon;

	// Use this for initialization
	void Start () {
	}

	public void setIsActive(bool pValue) {
		int savedValue = 0;
		if (pValue) {
			savedValue = 1;
		}
		// The PlayerPrefs keys include the position's string form, so a gift must keep the same
		// position between sessions to find its saved values.
		PlayerPrefs.SetInt("SecretGift" + transform.position, savedValue);
		_isActive = pValue;
		gameObject.SetActive(pValue);
	}

	public bool getIsActive() {
        return _isActive;
    }

    public void manageActivation() {
        // With no saved value the gift is inactive. A saved active gift with no stored type
        // defaults to ingots.
        setIsActive(PlayerPrefs.GetInt("SecretGift" + transform.position, 0) == 1);
        if (_isActive) {
            setIcon((eGiftType)PlayerPrefs.GetInt("SecretGiftType" + transform.position, (int)eGiftType.ingots));
        }
    }

    public void setGiftType(eGiftType pValue) {
        PlayerPrefs.SetInt("SecretGiftType" + transform.position, (int)pValue);
        setIcon(pValue);
    }

    private void setIcon(eGiftType pValue) {
        _giftType = pValue;

        // Removes the previous icon before creating a new one, so repeated calls leave a single
        // icon.
        Destroy(_icon);
        // The icon floats 1.5 units above the gift and becomes its child, so it follows the gift's
        // billboard rotation.
        Vector3 pos = transform.position + Vector3.up * 1.5f;
        switch (pValue) {
            case eGiftType.bills:
                _icon = Instantiate(_billsIcon, pos, Quaternion.identity);
                break;
            case eGiftType.ingots:
                _icon = Instantiate(_ingotIcon, pos, Quaternion.identity);
                break;
            case eGiftType.mysteryObject:
                _icon = Instantiate(_mysteryIcon, pos, Quaternion.identity);
                break;
        }
        _icon.transform.parent = transform;
        _icon.transform.localRotation = Quaternion.identity;
    }
    public eZone getZone() {
        return zone;
    }

	// Update is called once per frame
	void Update () {
		// Keeps looking up the MainCamera tag each frame until a camera is found. It skips facing
		// on those frames.
		if (!_camera) {
			GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
			if (cam) {
				_camera = cam.transform;
			}
			return;
		}
		transform.LookAt(_camera);
	}

	void OnTriggerEnter(Collider other) {
		// Gifts are only collected during free-run missions.
		if (other.gameObject.tag == "Car" && Game.Instance.MissionManager.MissionInfo.MissionType == MissionManagerReview.eMissionType.freeRun) {
			// Clears the saved active flag before the GUI opens, so the gift stays collected after
			// a reload.
			setIsActive(false);
			GameObject gui = GuiManager.Instance.AddGui("GuiSecretObject");
			gui.GetComponent<GuiSecretObject>().setGiftType(_giftType);
			GetComponentInParent<SecretsGiftsManager>().removeSecretGiftActive(this);
		}
	}
}
