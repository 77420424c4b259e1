/*
 * Chooses which child SecretGift objects are live and restores them across sessions. On Start it
 * compares the saved LastGiftDate with a rotation period read through BxAds. It either picks a
 * fresh random set or restores the saved one. The active list is shared with each SecretGift,
 * which removes itself on pickup and raises a one-shot opened flag. After each level load, gifts
 * are shown only during free-run gameplay.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SecretsGiftsManager : MonoBehaviour {
    [SerializeField]
    private SecretGift[] _secretsGifts;

    [SerializeField]
    private List<SecretGift> _secretGiftsActives;
    [SerializeField]
    private int _maxSecretGiftsActives = 3;
    [SerializeField]
    private int _HoursToGiftsRotation = 1;
    private DateTime _lastDateGiftsRotation;

    private bool _canShowNewGifts;
    private bool _openGift;

    void Start () {
        // Both limits are read through BxAds, with the Common values as fallbacks.
        _HoursToGiftsRotation = BxAds.GetInstance().GetIntProperty("HoursToGiftsRotation", Common.HoursToGiftsRotation);
        _maxSecretGiftsActives = BxAds.GetInstance().GetIntProperty("MaxSecretGiftsActives", Common.MaxSecretGiftsActives);
        _secretsGifts = GetComponentsInChildren<SecretGift>();
        string lastGiftDate = PlayerPrefs.GetString("LastGiftDate", string.Empty);
        // No saved date means no set has been picked yet, so a fresh one is made.
        if (lastGiftDate == string.Empty) {
            activeSecretObjects();
        } else {
            _lastDateGiftsRotation = DateTime.Parse(lastGiftDate);
            // For example, with a 1-hour period, a set picked 30 minutes ago is restored, while
            // one from 2 hours ago is replaced.
            if ((DateTime.Now - _lastDateGiftsRotation).TotalHours >= _HoursToGiftsRotation) {
                activeSecretObjects();
            } else {
                reactiveSecretObjects();
            }
        }
    }

    /// <summary>
    /// Walks the gifts in a circle and picks gift i when a random index equals 0, until the
    /// maximum, or every gift in the scene, is active.
    /// </summary>
    private void activeSecretObjects() {
        // Allows ShowGift to announce the new set once.
        _canShowNewGifts = true;
        PlayerPrefs.SetString("LastGiftDate", DateTime.Now.ToString());
        int i = 0;
        // The target is capped by the number of gifts. Ten gifts with a maximum of 3 give 3, and
        // zero gifts skip the loop.
        while (_secretGiftsActives.Count < Math.Min(_maxSecretGiftsActives, _secretsGifts.Length)) {
            int activate = UnityEngine.Random.Range(0, _secretsGifts.Length);
            if (activate == 0 && !_secretsGifts[i].getIsActive()) {
                _secretGiftsActives.Add(_secretsGifts[i]);
                _secretsGifts[i].setIsActive(true);
                // The roll runs from 1 to 100. With StoreIAP on, types split 90 bills, 9 ingots
                // and 1 mystery object. Without it, rolls 91 to 99 also give bills, so the split
                // is 99 to 1.
                int roll = UnityEngine.Random.Range(1, 101);
                if (roll <= 90) {
                    _secretsGifts[i].setGiftType(eGiftType.bills);
                } else if (Main.Instance.StoreIAP) {
                    if (roll <= 99) {
                        _secretsGifts[i].setGiftType(eGiftType.ingots );
                    } else {
                        _secretsGifts[i].setGiftType(eGiftType.mysteryObject);
                    }
                } else {
                    if (roll <= 99) {
                        _secretsGifts[i].setGiftType(eGiftType.bills);
                    } else {
                        _secretsGifts[i].setGiftType(eGiftType.mysteryObject);
                    }
                }
            }
            i++;
            if (i == _secretsGifts.Length) {
                i = 0;
            }
        }
        // Writes every gift's flag back through setIsActive, which saves it and hides the gifts
        // not chosen.
        foreach (SecretGift gift in _secretsGifts) {
            bool value = false;
            foreach (SecretGift active in _secretGiftsActives) {
                if (gift == active) {
                    value = true;
                }
            }
            gift.setIsActive(value);
        }
    }

    /// <summary>
    /// Rebuilds the active list from each gift's saved PlayerPrefs state. It appends without
    /// clearing, so updateGifts only calls it when the list is empty.
    /// </summary>
    private void reactiveSecretObjects() {
        foreach (SecretGift item in _secretsGifts) {
            item.manageActivation();
            if (item.getIsActive()) {
                _secretGiftsActives.Add(item);
            } else {
                item.gameObject.SetActive(false);
            }
        }
    }

    public List<SecretGift> getSecretGiftsActives() {
        return _secretGiftsActives;
    }
    /// <summary>
    /// Called by a SecretGift when the car collects it. It raises the flag that getOpenGift reports
    /// once.
    /// </summary>
    public void removeSecretGiftActive(SecretGift pValue) {
        _secretGiftsActives.Remove(pValue);
        _openGift = true;
    }

    /// <summary>
    /// Returns true once after a collection and clears the flag, so later calls return false until
    /// another gift is collected.
    /// </summary>
    public bool getOpenGift() {
        if (_openGift) {
            _openGift = false;
            return true;
        }
        return _openGift;
    }

    public void ShowGift() {
        // Shows the new-gift screen once per fresh set, and only if some gift is active.
        if (_canShowNewGifts && _secretGiftsActives.Count > 0) {
            _canShowNewGifts = false;
            GuiManager.Instance.AddGui("GuiNewGift");
        }
    }

    void OnLevelWasLoaded() {
        // Runs updateGifts half a second after each level load.
        Invoke("updateGifts", .5f);
    }

    private void updateGifts () {
        if (GuiManager.Instance.InGame) {
            if (Game.Instance.MissionManager.MissionInfo.MissionType == MissionManagerReview.eMissionType.freeRun) {
                if (_secretGiftsActives.Count == 0) {
                    reactiveSecretObjects();
                } else {
                    foreach (SecretGift gift in _secretsGifts) {
                        // Reapplies each gift's saved state, which brings back icons and
                        // visibility after the load.
                        gift.manageActivation();
                    }
                }
            } else {
                foreach (SecretGift gift in _secretGiftsActives) {
                    // Outside free run, active gifts are only hidden with SetActive. Their saved
                    // PlayerPrefs state is left as is.
                    gift.gameObject.SetActive(false);
                }
            }
        }
        else {
            foreach (SecretGift gift in _secretGiftsActives) {
                gift.gameObject.SetActive(false);
            }
        }
    }
}
