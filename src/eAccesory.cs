/// <summary>
/// The kinds of parts sold for each car in the garage.
/// </summary>
public enum eAccesory
{
	paint,
	spoiler,
	exhaust,
	wheel,
	upgradeKit
}
