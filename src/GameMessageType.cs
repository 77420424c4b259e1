/// <summary>
/// What the player did in the city, as sent through GameMessenger.
/// </summary>
public enum GameMessageType
{
    lamppost,
    crashedCar,
    pedestrian,
    radar,
    ramp,
    drift,
    hangTime,
    distance,
    over180,
    acceptramp,
    acceptradar,
    cancelramp,
    cancelradar,
    swimmingCar,
    firstMission,
    noDamageMission,
    crashIACars20,
    destroyCar,
    exitIngame
}
