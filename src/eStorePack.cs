/// <summary>
/// The store's packs; each name is its product id (WeekendOfferOne is the weekend offer's button,
/// whatever its product). Saved as its number (the starter pack pushed), so new packs go at the end.
/// </summary>
public enum eStorePack
{
	PackrewardedGold,
	PackrewardedSilver,
	SilverPack1,
	SilverPack2,
	SilverPack3,
	SilverPack4,
	SilverPack5,
	SilverPack6,
	GoldPack1,
	GoldPack2,
	GoldPack3,
	GoldPack4,
	GoldPack5,
	GoldPack6,
	StarterPack,
	StarterPack2,
	BundleVehicles,
	WeekendOfferOne
}
