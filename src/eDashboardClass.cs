/// <summary>
/// The kind of dashboard a car's cockpit view uses.
/// </summary>
public enum eDashboardClass
{
	car,
	truck
}
