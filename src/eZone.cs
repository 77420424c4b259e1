/// <summary>
/// Districts of the city, where the secret gifts are hidden.
/// </summary>
public enum eZone
{
    port,
    nuclear,
    militaryBase,
    racetrack,
    hospital,
    park,
    cliff,
    urbanNorth,
    residentialNorth,
    urbanSouth,
    residentialSouth
}
