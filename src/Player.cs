/*
 * Plain data record for one racer: an id, the car type, the chosen paint, wheel, spoiler and
 * exhaust as int indexes, a local flag and a separate network id. The constructor takes all eight
 * values in that order, and every property stays readable and writable afterwards. Nothing here
 * checks that an index fits the item lists of the chosen car. The indexes are of the form that
 * CarAccesories.SetPaint, SetWheel, SetSpoiler and SetExhaust accept.
 */
using UnityEngine;

public class Player
{
    private string _id;
    private eCar _carType;
    private int _paintIndex;
    private int _wheelIndex;
    private int _spoilerIndex;
    private int _exhaustIndex;
    private bool _local;
    /// <summary>
    /// Kept apart from _id, so a player carries two identifiers that are set and changed
    /// independently.
    /// </summary>
    private string _networkId;

    public Player(string pId, eCar pCar, int pPaintIndex, int pWheelIndex, int pSpoilerIndex, int pExhaustIndex,bool pLocal,string pNetworkId)
    {
        _id = pId;
        _carType = pCar;
        _paintIndex = pPaintIndex;
        _wheelIndex = pWheelIndex;
        _spoilerIndex = pSpoilerIndex;
        _exhaustIndex = pExhaustIndex;
        _local = pLocal;
        _networkId = pNetworkId;
    }

    public string Id
    {
        get
        {
            return _id;
        }

        set
        {
            _id = value;
        }
    }

    public eCar CarType
    {
        get
        {
            return _carType;
        }

        set
        {
            _carType = value;
        }
    }

    public int PaintIndex
    {
        get
        {
            return _paintIndex;
        }

        set
        {
            _paintIndex = value;
        }
    }

    public int WheelIndex
    {
        get
        {
            return _wheelIndex;
        }

        set
        {
            _wheelIndex = value;
        }
    }

    public int SpoilerIndex
    {
        get
        {
            return _spoilerIndex;
        }

        set
        {
            _spoilerIndex = value;
        }
    }

    public int ExhaustIndex
    {
        get
        {
            return _exhaustIndex;
        }

        set
        {
            _exhaustIndex = value;
        }
    }

    public string NetworkId
    {
        get
        {
            return _networkId;
        }

        set
        {
            _networkId = value;
        }
    }

    public bool Local
    {
        get
        {
            return _local;
        }

        set
        {
            _local = value;
        }
    }
}
