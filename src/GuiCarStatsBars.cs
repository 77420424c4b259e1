/*
 * Fills the speed, acceleration and grip bars for one car, scaled against the best value any car
 * reaches fully upgraded. Start computes those maxima from every car prefab; SetCar then computes
 * the car's stats at the current, next and full upgrade levels and passes all four numbers to each
 * StatBar.
 */
using UnityEngine;

public class GuiCarStatsBars : MonoBehaviour {
    [SerializeField]
    private Material _speedMat;
    [SerializeField]
    private Material _accelerationMat;
    [SerializeField]
    private Material _gripMat;

    [SerializeField]
    private StatBar _speedBar;
    [SerializeField]
    private StatBar _accelerationBar;
    [SerializeField]
    private StatBar _gripBar;

    /// <summary>
    /// Start at 0 and only grow in SetMaxValues, so a SetCar before Start passes zeros as the
    /// maxima.
    /// </summary>
    private float _AllCarsMaxSpeed;
    private float _AllCarsMaxAcceleration;
    private float _AllCarsMaxGrip;

    private CarUpgrades _car;

	void Start () {
        SetMaxValues();
    }
	
	// Update is called once per frame
	void Update () {
	}
    
    private void SetMaxValues() {
        foreach (GameObject carPrefab in PrefabsList.Instance.getAllCars()) {
            CarUpgrades carUpgrades = carPrefab.GetComponent<CarUpgrades>();
            // The calculation runs on each prefab's own CarUpgrades component, at full upgrades.
            carUpgrades.CalcUpgrades(eUpgradeIndex.AllUpgrades);
            if (_AllCarsMaxSpeed < carUpgrades.GetSpeed())
                _AllCarsMaxSpeed = carUpgrades.GetSpeed();
            if (_AllCarsMaxAcceleration < carUpgrades.GetAcceleration())
                _AllCarsMaxAcceleration = carUpgrades.GetAcceleration();
            if (_AllCarsMaxGrip < carUpgrades.GetGrip())
                _AllCarsMaxGrip = carUpgrades.GetGrip();
        }
    }

    private void setLevels(eUpgradeIndex pCurrent, eUpgradeIndex pNext) {
        _car.CalcUpgrades(pCurrent);
        float _speedCurrent = _car.GetSpeed();
        float _accelerationCurrent = _car.GetAcceleration();
        float _gripCurrent = _car.GetGrip();

        _car.CalcUpgrades(pNext);
        float _speedNext = _car.GetSpeed();
        float _accelerationNext = _car.GetAcceleration();
        float _gripNext = _car.GetGrip();

        // After this call _car stays calculated at AllUpgrades, not at pCurrent.
        _car.CalcUpgrades(eUpgradeIndex.AllUpgrades);
        float _speedAll = _car.GetSpeed();
        float _accelerationAll = _car.GetAcceleration();
        float _gripAll = _car.GetGrip();
        
        _speedBar.SetValues(_speedCurrent, _speedNext, _speedAll, _AllCarsMaxSpeed);
        _accelerationBar.SetValues(_accelerationCurrent, _accelerationNext, _accelerationAll, _AllCarsMaxAcceleration);
        _gripBar.SetValues(_gripCurrent, _gripNext, _gripAll, _AllCarsMaxGrip);
    }

    public void SetCar(CarUpgrades pCar, eUpgradeIndex pCurrent, eUpgradeIndex pNext) {
        _car = pCar;
        setLevels(pCurrent, pNext);
    }
}
