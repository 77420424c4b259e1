/*
 * Applies a car's cosmetic choices at runtime and answers price lookups for them.
 * Designer-assigned arrays of paints, spoilers, exhausts and wheel skins are indexed by the same
 * int that each Set method takes and that getStorePrice reads. Paint recolors the body material,
 * and optionally an accessory material. Spoilers and exhausts switch child objects on and off, and
 * wheels swap the texture on a shared wheel material.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarAccesories : MonoBehaviour
{
    [Header("Materials")]
    [SerializeField]
    private Material _paintMaterial;
    [SerializeField]
    private Renderer _renderer;
    [SerializeField]
    private Renderer _renderer2;
    [SerializeField]
    private Material _wheelMaterial;
    [SerializeField]
    private Material _accesoryMaterial;

    [SerializeField]
    private Sprite _steeringWheel;

    [Header("Items")]
    [SerializeField]
    private CarAccesory[] _spoilers;

    [SerializeField]
    private CarAccesory[] _exhausts;

    [SerializeField]
    private CarPaint[] _paints;

    [SerializeField]
    private CarWheelSkin[] _wheels;


    private eCar _carType;

    [SerializeField]
    private eDashboardClass _dashboardType;

    public Material PaintMaterial
    {
        get
        {
            return _paintMaterial;
        }
    }

    public Sprite SteeringWheel
    {
        get
        {
            return _steeringWheel;
        }
    }

    public CarPaint[] Paints
    {
        get
        {
            return _paints;
        }
    }

    public CarWheelSkin[] Wheels
    {
        get
        {
            return _wheels;
        }
    }

    public CarAccesory[] Exhausts
    {
        get
        {
            return _exhausts;
        }
    }

    public CarAccesory[] Spoilers
    {
        get
        {
            return _spoilers;
        }
    }

    public eCar CarType
    {
        get
        {
            return _carType;
        }
    }

    public eDashboardClass DashboardType
    {
        get
        {
            return _dashboardType;
        }
    }

    void Awake()
    {
        // Throws if no CarController is on this GameObject; doing this in Awake has CarType filled
        // before Start methods read it.
        _carType = GetComponent<CarController>().CarType;
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void SetPaint(int pIndex)
    {
        SetPaint(pIndex, true);
    }

    public void SetPaint(int pIndex, bool accesory)
    {
        // With a body renderer set, the color goes onto that renderer's material instead of the
        // serialized one, and PaintMaterial returns that material from then on.
        if (_renderer != null)
            _paintMaterial = _renderer.material;
        // An index at or past the end leaves the color as it was; with 4 paints, index 4 changes
        // nothing.
        if (pIndex < _paints.Length)
            _paintMaterial.color = _paints[pIndex].Color;

        if (accesory)
        {
            if(_accesoryMaterial != null && pIndex < _paints.Length)
                _accesoryMaterial.color = _paints[pIndex].Color;
        }

        if (_renderer2 != null)
            _renderer2.material = _renderer.material;

    }

    public void SetSpoiler(int pIndex)
    {
        // Hides every spoiler first so only the chosen one stays visible; pIndex must be inside
        // the array or the indexing throws.
        foreach (CarAccesory spoiler in _spoilers)
        {
            spoiler.Accesory.SetActive(false);
        }
        if (_spoilers.Length > 0)
            _spoilers[pIndex].Accesory.SetActive(true);


    }

    public void SetExhaust(int pIndex)
    {
        foreach (CarAccesory exhaust in _exhausts)
        {
            exhaust.Accesory.SetActive(false);
        }
        if (_exhausts.Length > 0)
            _exhausts[pIndex].Accesory.SetActive(true);


    }

    public void SetWheel(int pIndex)
    {
        // Changing the shared material's texture switches every wheel using it at once; an empty
        // list leaves it untouched.
        if (_wheels.Length > 0)
            _wheelMaterial.mainTexture = _wheels[pIndex].Skin;

    }

    public StorePrice getStorePrice(eAccesory pAccesory, int pIndex)
    {
        // Returns the selected item's first StorePrice; any other kind, such as upgradeKit, falls
        // through and yields null.
        StorePrice price = null;
        switch (pAccesory)
        {
            case eAccesory.paint: price = _paints[pIndex].StorePrices[0]; break;
            case eAccesory.spoiler: price = _spoilers[pIndex].StorePrices[0]; break;
            case eAccesory.exhaust: price = _exhausts[pIndex].StorePrices[0]; break;
            case eAccesory.wheel: price = _wheels[pIndex].StorePrices[0]; break;

        }
        return price;
    }
}
