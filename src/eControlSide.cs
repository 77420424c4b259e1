/// <summary>
/// Side of the screen that holds the steering controls.
/// </summary>
public enum eControlSide
{
    Right,
    Left
}
