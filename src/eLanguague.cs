/// <summary>
/// Languages of the texts file, one column each in this order; Max counts them.
/// </summary>
public enum eLanguague
{
    En,
    Es,
    Pt,
    Ru,
    It,
    Fr,
    De,
    Ar,
    Zh,
    Nl,
    Hi,
    Id,
    Ja,
    Ko,
    Pl,
    Th,
    Tr,
    Max
}
