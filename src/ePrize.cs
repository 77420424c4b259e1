/// <summary>
/// Medal of a finished mission; in races the value is the finishing place.
/// </summary>
public enum ePrize
{
    unranked = 0,
    gold = 1,
    silver = 2,
    bronze = 3
}
