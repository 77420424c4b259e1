/*
 * Shows the currency and amount of an opened safe box and credits that amount to the store as soon
 * as the values are set.
 */
using UnityEngine;

/// <summary>
/// Shows what an opened safe box gave and pays it into the store.
/// </summary>
public class GuiSafeboxReward : Gui
{
    [SerializeField]
    private GameObject _btnOk;
    [SerializeField]
    private GameObject _silverIcon;
    [SerializeField]
    private GameObject _goldIcon;
    [SerializeField]
    private TextMesh _amount;

    public void setValues(SafeboxReward pReward)
    {
        // A currency other than coin1 or coin2 shows neither icon.
        _silverIcon.SetActive(pReward.CurrencyType == eCurrency.coin1);
        _goldIcon.SetActive(pReward.CurrencyType == eCurrency.coin2);
        _amount.text = Configuration.Instance.NumberToString(pReward.CurrencyCant, 0);
        // An amount of zero is still shown, but no coins are given.
        if (pReward.CurrencyCant > 0)
        {
            MyStore.Instance.GiveCoins(pReward.CurrencyCant, pReward.CurrencyType);
        }
    }

    protected override void pressButton(GameObject pButton)
    {
        if (pButton == _btnOk)
        {
            Close();
        }
    }
}
