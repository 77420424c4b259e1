/// <summary>
/// The upgrade kits as flags, so a car's fitted kits are kept in one number: the values are the
/// kit numbers of the weekend packs (1, 2, 4, 8).
/// </summary>
[System.Flags]
public enum eUpgradeIndex
{
	UpgradeSpeed = 1,
	UpgradeAcceleration = 2,
	UpgradeGrip = 4,
	UpgradeRace = 8,
	AllUpgrades = UpgradeSpeed | UpgradeAcceleration | UpgradeGrip | UpgradeRace
}
