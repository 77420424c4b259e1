/// <summary>
/// Heading of a spawn point or of the player's car: North is world +Z, East is +X.
/// </summary>
public enum CardinalDirection
{
    North,
    East,
    South,
    West
}
