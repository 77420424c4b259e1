/*
 * Plain data holder for one weekend offer: price value, coin amounts, product id, cars, upgrade
 * numbers and pack type. Both lists start empty, so a new pack accepts Add calls at once. IsNull
 * marks the placeholder returned when no offer applies, and callers test it instead of a null
 * reference. The list setters replace the reference, so an assigned list is shared with the code
 * that passed it.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeekendPack {

    bool isNull;

    eWeekendPackType _weekendPackType;
    int packPrice;

    int silverCoins;
    int goldCoins;

    string product_id;
    
    List<int> upgradeList = new List<int>();
    List<eCar> carList = new List<eCar>();

    public eWeekendPackType WeekendPackType
    {
        get
        {
            return _weekendPackType;
        }

        set
        {
            _weekendPackType = value;
        }
    }

    public int PackPrice
    {
        get
        {
            return packPrice;
        }

        set
        {
            packPrice = value;
        }
    }

    public List<int> UpgradeList
    {
        get
        {
            return upgradeList;
        }

        set
        {
            upgradeList = value;
        }
    }

    public int SilverCoins
    {
        get
        {
            return silverCoins;
        }

        set
        {
            silverCoins = value;
        }
    }

    public int GoldCoins
    {
        get
        {
            return goldCoins;
        }

        set
        {
            goldCoins = value;
        }
    }

    public List<eCar> CarList
    {
        get
        {
            return carList;
        }

        set
        {
            carList = value;
        }
    }

    public bool IsNull
    {
        get
        {
            return isNull;
        }

        set
        {
            isNull = value;
        }
    }

    public string Product_id
    {
        get
        {
            return product_id;
        }

        set
        {
            product_id = value;
        }
    }
}
