using System.Collections.Generic;

/// <summary>
/// The driving inputs of each car, by car Id: the player's screen controls write them and the
/// car's CarController reads them (an AI driver writes its own car's).
/// </summary>
public class ControlsManager
{
	/// <summary>
	/// Pedals and wheel from 0 to 1 (steer -1 left to 1 right); gear "P" park, "R" reverse,
	/// "N" neutral, "D" drive.
	/// </summary>
	public class CarControls
	{
		public float throttleInput;
		public float brakeInput;
		public float steerInput;
		public string gearInput = "D";
	}

	private static ControlsManager s_instance = null;

	private Dictionary<string, CarControls> _controls = new Dictionary<string, CarControls>();

	public static ControlsManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new ControlsManager();
			}
			return s_instance;
		}
	}

	public void ClearControls()
	{
		_controls.Clear();
	}

	public CarControls CreateControl(string pId)
	{
		CarControls controls = new CarControls();
		_controls[pId] = controls;
		return controls;
	}

	/// <summary>
	/// Null when no controls were made for that car.
	/// </summary>
	public CarControls GetControls(string pId)
	{
		CarControls controls;
		return pId != null && _controls.TryGetValue(pId, out controls) ? controls : null;
	}
}
