/*
 * Serializable paint option holding a level, a color and store prices; CarAccesories.SetPaint
 * copies Color onto the body material, and getStorePrice returns the first StorePrices entry.
 */
using UnityEngine;

[System.Serializable]
public class CarPaint
{
    [SerializeField]
    private int _level;

    [SerializeField]
    private Color _color;

    [Header("Store")]
    [SerializeField]
    private StorePrice[] _storePrices;

    public int Level
    {
        get
        {
            return _level;
        }

        set
        {
            _level = value;
        }
    }

    public Color Color
    {
        get
        {
            return _color;
        }

        set
        {
            _color = value;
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
