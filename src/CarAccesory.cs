/*
 * Serializable entry pairing a scene object that CarAccesories shows or hides with its store
 * prices, of which getStorePrice reads only the first.
 */
using UnityEngine;

[System.Serializable]
public class CarAccesory
{
    [SerializeField]
    private GameObject _accesory;

    [Header("Store")]
    [SerializeField]
    private StorePrice[] _storePrices;

    public GameObject Accesory
    {
        get
        {
            return _accesory;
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
