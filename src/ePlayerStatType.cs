/// <summary>
/// The player's spending kind from the sign-in service's stats; saved as its number.
/// </summary>
public enum ePlayerStatType
{
	uncategorized,
	noSpender,
	lowNPSpenders,
	highNPSpenders,
	churner
}
