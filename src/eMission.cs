/// <summary>
/// Kinds of play: free ride (0), the mission series chosen in the menu, and the free-ride
/// challenges started from an access point.
/// </summary>
public enum eMission
{
    freeride,
    arrive,
    checkpoints,
    park,
    truck,
    race,
    extreme,
    drift,
    velocity,
    bills,
    APM
}
