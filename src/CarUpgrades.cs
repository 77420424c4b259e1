using UnityEngine;

/// <summary>
/// A car's top speed, acceleration and grip with its upgrade kits fitted, as the garage's stat bars
/// show them. Each kit adds _kitFactor of its base stat; the race kit adds it to all three.
/// </summary>
public class CarUpgrades : MonoBehaviour
{
	[SerializeField]
	private float _speed = 150f;
	[SerializeField]
	private float _acceleration = 5f;
	[SerializeField]
	private float _grip = 1f;
	[SerializeField]
	private float _kitFactor = 0.1f;

	/// <summary>
	/// Prices of the speed, acceleration, grip and race kits, in that order.
	/// </summary>
	[Header("Store")]
	[SerializeField]
	private StorePrice[] _storePrices = new StorePrice[] {
		new StorePrice(eCurrency.coin1, 5000), new StorePrice(eCurrency.coin1, 5000),
		new StorePrice(eCurrency.coin1, 5000), new StorePrice(eCurrency.coin2, 10) };

	private float _currentSpeed;
	private float _currentAcceleration;
	private float _currentGrip;

	public void CalcUpgrades(eUpgradeIndex pUpgrades)
	{
		float race = (pUpgrades & eUpgradeIndex.UpgradeRace) != 0 ? _kitFactor : 0f;
		_currentSpeed = _speed * (1f + race + ((pUpgrades & eUpgradeIndex.UpgradeSpeed) != 0 ? _kitFactor : 0f));
		_currentAcceleration = _acceleration * (1f + race + ((pUpgrades & eUpgradeIndex.UpgradeAcceleration) != 0 ? _kitFactor : 0f));
		_currentGrip = _grip * (1f + race + ((pUpgrades & eUpgradeIndex.UpgradeGrip) != 0 ? _kitFactor : 0f));
	}

	/// <summary>
	/// The car takes the stats of these kits.
	/// </summary>
	public void SetUpgrades(eUpgradeIndex pUpgrades)
	{
		CalcUpgrades(pUpgrades);
	}

	/// <summary>
	/// The fitted kits with pUpgrade added to pCurrent.
	/// </summary>
	public eUpgradeIndex SetUpgradeEquiped(eUpgradeIndex pUpgrade, eUpgradeIndex pCurrent)
	{
		return pCurrent | pUpgrade;
	}

	public StorePrice GetStorePrice(eUpgradeIndex pUpgrade)
	{
		switch (pUpgrade)
		{
			case eUpgradeIndex.UpgradeSpeed: return _storePrices[0];
			case eUpgradeIndex.UpgradeAcceleration: return _storePrices[1];
			case eUpgradeIndex.UpgradeGrip: return _storePrices[2];
			default: return _storePrices[3];
		}
	}

	public float GetSpeed()
	{
		return _currentSpeed;
	}

	public float GetAcceleration()
	{
		return _currentAcceleration;
	}

	public float GetGrip()
	{
		return _currentGrip;
	}
}
