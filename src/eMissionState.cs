/// <summary>
/// A mission is available once the one before it is completed.
/// </summary>
public enum eMissionState
{
    locked,
    available,
    completed
}
