/// <summary>
/// How the car is steered on screen.
/// </summary>
public enum eControls
{
    Arrows,
    SteeringWheel
}
