/*
 * Marks a velocity mission entry point with a spinning marker. A "Car" entering the trigger opens
 * the free-ride mission access GUI for this mission number and the velocity type, keeping a
 * reference to it. On exit the GUI is closed by name.
 */
using UnityEngine;

public class AccessMissionVelocity : MonoBehaviour {

	#region Private Properties
	[SerializeField]
	private int _missionNumber;
	[SerializeField]
	private GameObject _point;
    /// <summary>
    /// Holds the GUI opened on the last car entry; the exit handler checks it before closing.
    /// </summary>
    private GameObject _guiAccess;
    #endregion

    #region Unity
    // Use this for initialization
    void Start () {	
	}


	// Update is called once per frame
	void Update () {
		_point.transform.Rotate(new Vector3(0,3,0));
	}
	#endregion

	#region Set /Get
	public void setMissionNumber(int pValue)
	{
		_missionNumber = pValue;
	}

	public int getMissionNumber()
	{
		return _missionNumber;
	}
	#endregion

	void OnTriggerEnter (Collider pCollider)
	{
		if (pCollider.gameObject.tag == "Car")
		{
			// The reference is stored so the exit handler closes the GUI only if this trigger
			// opened one.
			_guiAccess = GuiManager.Instance.AddGui("GuiAccessMissionFreeride");			
			_guiAccess.GetComponent<GuiAccessMissionFreeride>().setMission(_missionNumber, eMission.velocity);
		}
	}

	void OnTriggerExit (Collider pCollider)
	{
		if (pCollider.gameObject.tag == "Car")
		{
            GuiAccessMissionFreeride lGuiAccess = FindObjectOfType<GuiAccessMissionFreeride>();
			// Unity's object truth test is false when no GUI was opened or it has already been
			// destroyed.
			if (_guiAccess)
			{
				GuiManager.Instance.DestroyGui("GuiAccessMissionFreeride");
			}
     	}
	}
}
