/*
 * Drives the safe box button, which can be claimed when safe boxes are available or shows a
 * countdown otherwise. Start builds a SafeBoxManager, caches the Animator and runs Init. It then
 * destroys the object if the remote config flag "safebox_active" is off. Init reads the available
 * count and switches between the claimable look and the countdown. The countdown coroutine calls
 * Init again when the next time arrives. Claiming a reward opens GuiSafeboxReward with the pack
 * and then refreshes through Init.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using Magic;
using System.Collections.Generic;

public class BtnSafeBox : Gui
{
    [SerializeField]
    private GameObject _activeSprite;
    [SerializeField]
    private GameObject _deactiveSprite;
    [SerializeField]
    private TextMesh _timer;

    private int _safeboxActivesCount;
    private SafeBoxManager _safeBoxManager;
    private Animator _animator;

    /// <summary>
    /// Name of the Animator bool parameter that marks the empty state.
    /// </summary>
    private const string EMPTY_BOOL = "Empty";

    // Use this for initialization
    void Start()
    {
        _safeBoxManager = new SafeBoxManager();
        _animator = GetComponent<Animator>();
        this.Init();
        if (!FirebaseRemoteConfigManager.Instance.GetValueBool("safebox_active"))
            Destroy(this.gameObject);
    }

    /// <summary>
    /// A count of zero or less counts as empty. This shows the inactive sprite and starts the
    /// countdown; a positive count shows the active sprite and hides the timer.
    /// </summary>
    private void Init()
    {
        _safeboxActivesCount = _safeBoxManager.getSafeBoxActives();

        if (_safeboxActivesCount <= 0)
        {
            _animator.SetBool(EMPTY_BOOL, true);
            _activeSprite.SetActive(false);
            _deactiveSprite.SetActive(true);
            this.StartCoroutine(this.iTimeControl());
        }
        else
        {
            _animator.SetBool(EMPTY_BOOL, false);
            _activeSprite.SetActive(true);
            _deactiveSprite.SetActive(false);
            this.StopCoroutine(this.iTimeControl());
            _timer.gameObject.SetActive(false);
        }
    }

    private IEnumerator iTimeControl()
    {
        DateTime time = _safeBoxManager.getNexTimeActivePack();
        _timer.gameObject.SetActive(true);
        while (time > DateTime.Now)
        {
            TimeSpan diff = time - DateTime.Now;
            // Shows hours and two-digit minutes. For example, 1 hour 5 minutes left gives "1:05".
            // The text refreshes once per second.
            _timer.text = diff.Hours.ToString("n0") + ":" + diff.Minutes.ToString("D2");
            yield return new WaitForSeconds(1f);
        }
        // Once the next time has passed, Init reads the count again and picks the matching state.
        this.Init();
    }

    protected override void pressButton(GameObject pButton)
    {
        if (pButton == this.gameObject)
        {
            this.claimReward();
        }
    }

    private void claimReward()
    {
        // Claiming does nothing while the count is zero or less.
        if (_safeboxActivesCount > 0)
        {
            SafeboxReward pack = _safeBoxManager.getReward();
            var rewardGui = GuiManager.Instance.AddGui("GuiSafeboxReward");
            var reward = rewardGui.GetComponent<GuiSafeboxReward>();
            reward.setValues(pack);
            this.Init();
        }
    }

    protected override void pressEscape()
    {

    }
}
