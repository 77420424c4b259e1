/// <summary>
/// A weekend pack holds one car with upgrades or two cars; the remote config numbers them from 1.
/// </summary>
public enum eWeekendPackType
{
	SingleCar,
	DoubleCar
}
