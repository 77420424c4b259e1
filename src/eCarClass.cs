/// <summary>
/// A car's class, from the slowest to the fastest; extreme missions need class A or S.
/// </summary>
public enum eCarClass
{
	D,
	C,
	B,
	A,
	S
}
