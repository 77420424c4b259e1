/*
 * Data shapes for the weekend offer JSON read from remote config: RemoteWeekendOffer holds the
 * global settings and an optional CustomWeekendOffer, whose content object lists the coins, cars
 * and upgrades of the custom pack. Each private field sits behind a public property that
 * Newtonsoft fills by name during deserialization, so the field initializers serve as defaults for
 * keys the JSON leaves out.
 */
using System;
using UnityEngine;


[Serializable]
public class CustomWeekendOffer
{
    /// <summary>
    /// Id defaults to 1 and the discount percentage to 60 when the JSON omits them; stock starts at
    /// 0.
    /// </summary>
    int id=1,
    stock;
    string product_id=string.Empty;
    bool disccount_graph;
    float disccount_percentage=60;
    CustomWeekendOfferContent Cont;
    
    public int Id
    {
        get
        {
            return id;
        }

        set
        {
            id = value;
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

    public int Stock
    {
        get
        {
            return stock;
        }

        set
        {
            stock = value;
        }
    }

    public bool Disccount_graph
    {
        get
        {
            return disccount_graph;
        }

        set
        {
            disccount_graph = value;
        }
    }

    public float Disccount_percentage
    {
        get
        {
            return disccount_percentage;
        }

        set
        {
            disccount_percentage = value;
        }
    }

    /// <summary>
    /// The property name is lower-case, so the JSON key is content; a custom offer must include it,
    /// since the manager reads its members directly whenever Weekend_offer_custom is set.
    /// </summary>
    public CustomWeekendOfferContent content
    {
        get
        {
            return Cont;
        }

        set
        {
            Cont = value;
        }
    }
}

[Serializable]
public class CustomWeekendOfferContent
{
    /// <summary>
    /// Cars and Upgrades are ';'-separated integer lists in text form, such as "5" or "5;9" for
    /// cars and "1;2;4" for upgrades; Silver and Gold are floats that the manager truncates to int.
    /// </summary>
    string upgrades,
    cars;
    bool singleCar;
    float silver,
    gold;
    
    public string Upgrades
    {
        get
        {
            return upgrades;
        }

        set
        {
            upgrades = value;
        }
    }

    public bool SingleCar
    {
        get
        {
            return singleCar;
        }

        set
        {
            singleCar = value;
        }
    }

    public float Silver
    {
        get
        {
            return silver;
        }

        set
        {
            silver = value;
        }
    }

    public float Gold
    {
        get
        {
            return gold;
        }

        set
        {
            gold = value;
        }
    }

    public string Cars
    {
        get
        {
            return cars;
        }

        set
        {
            cars = value;
        }
    }
}


[Serializable]
public class RemoteWeekendOffer
{
    bool weekend_offer_enabled=true;
    /// <summary>
    /// The default order shows packs one to four in sequence; getWeekendPackInOrder indexes this
    /// string by offer number.
    /// </summary>
    string weekend_offer_order = "1;2;3;4";
    bool weekend_offer_custom;
    CustomWeekendOffer RemoteCustomPack;
    string comentarios;

    public bool Weekend_offer_enabled
    {
        get
        {
            return weekend_offer_enabled;
        }

        set
        {
            weekend_offer_enabled = value;
        }
    }

    public string Weekend_offer_order
    {
        get
        {
            return weekend_offer_order;
        }

        set
        {
            weekend_offer_order = value;
        }
    }

    public bool Weekend_offer_custom
    {
        get
        {
            return weekend_offer_custom;
        }

        set
        {
            weekend_offer_custom = value;
        }
    }

    public CustomWeekendOffer CustomPack
    {
        get
        {
            return RemoteCustomPack;
        }

        set
        {
            RemoteCustomPack = value;
        }
    }

    public string Comentarios
    {
        get
        {
            return comentarios;
        }

        set
        {
            comentarios = value;
        }
    }
}
