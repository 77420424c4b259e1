/*
 * Serializable wheel option whose Skin texture CarAccesories.SetWheel puts on the shared wheel
 * material, with store prices of which only the first is looked up.
 */
using UnityEngine;

[System.Serializable]
public class CarWheelSkin
{
    [SerializeField]
    private Texture _skin;

    [Header("Store")]
    [SerializeField]
    private StorePrice[] _storePrices;

    public Texture Skin
    {
        get
        {
            return _skin;
        }

        set
        {
            _skin = value;
        }
    }

    public StorePrice[] StorePrices
    {
        get
        {
            return _storePrices;
        }

        set
        {
            _storePrices = value;
        }
    }

}
