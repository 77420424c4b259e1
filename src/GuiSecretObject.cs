/*
 * Shows which secret gift was found, sets its amount and credits it to the store right away. Bills
 * and the mystery object pay in coin1, and ingots pay in coin2.
 */
using UnityEngine;

/// <summary>
/// Shows the secret gift just picked up in the city and pays it: bills in silver coins, ingots in
/// gold, the mystery object a larger silver sum.
/// </summary>
public class GuiSecretObject : Gui
{
    [SerializeField]
    private GameObject _btnOk;
    [SerializeField]
    private GameObject _billsIcon;
    [SerializeField]
    private GameObject _ingotIcon;
    [SerializeField]
    private GameObject _mysteryIcon;
    [SerializeField]
    private TextMesh _amount;
    /// <summary>
    /// Inspector values; these numbers are only the defaults.
    /// </summary>
    [SerializeField]
    private int _billsCoins = 2000;
    [SerializeField]
    private int _ingots = 2;
    [SerializeField]
    private int _mysteryCoins = 10000;

    public void setGiftType(eGiftType pType)
    {
        _billsIcon.SetActive(pType == eGiftType.bills);
        _ingotIcon.SetActive(pType == eGiftType.ingots);
        _mysteryIcon.SetActive(pType == eGiftType.mysteryObject);
        int amount = 0;
        // coin1 unless the gift is ingots.
        eCurrency currency = eCurrency.coin1;
        switch (pType)
        {
            case eGiftType.bills:
                amount = _billsCoins;
                break;
            case eGiftType.ingots:
                amount = _ingots;
                currency = eCurrency.coin2;
                break;
            case eGiftType.mysteryObject:
                amount = _mysteryCoins;
                break;
        }
        // A gift type outside the three cases shows 0 and gives nothing.
        _amount.text = Configuration.Instance.NumberToString(amount, 0);
        if (amount > 0)
        {
            MyStore.Instance.GiveCoins(amount, currency);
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
