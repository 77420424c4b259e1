/*
 * Marks a drift mission entry point with a spinning marker. A "Car" entering the trigger opens the
 * free-ride mission access GUI set to this mission number and the drift type. Leaving closes it by
 * name.
 */
using UnityEngine;

public class AccessMissionDrift : MonoBehaviour {

	#region Private Properties
	[SerializeField]
	private int _missionNumber;
	[SerializeField]
	private GameObject _point;
    #endregion

    #region Methods Unity
    // Use this for initialization
    void Start () {	
	}


	// Update is called once per frame
	void Update () {
		// Rotates 3 degrees per frame around Y, so the speed depends on frame rate.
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

    #region OnTrigger
    void OnTriggerEnter (Collider pCollider)
	{
		if (pCollider.gameObject.tag == "Car")
		{
			GameObject lGuiAccess = GuiManager.Instance.AddGui("GuiAccessMissionFreeride");
			// The mission type passed here is drift; the number comes from the serialized field or
			// setMissionNumber.
			lGuiAccess.GetComponent<GuiAccessMissionFreeride>().setMission(_missionNumber, eMission.drift);
		}
	}

	void OnTriggerExit (Collider pCollider)
	{
		if (pCollider.gameObject.tag == "Car")
		{
			GuiManager.Instance.DestroyGui("GuiAccessMissionFreeride");
     	}
	}
    #endregion
}
