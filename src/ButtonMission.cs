using UnityEngine;

/// <summary>
/// One mission of the list in the mission selection: shows its number, a lock while it is locked,
/// a tick once completed, and a highlight while selected.
/// </summary>
public class ButtonMission : MonoBehaviour
{
	[SerializeField]
	private TextMesh _textNumber;
	[SerializeField]
	private GameObject _locked;
	[SerializeField]
	private GameObject _completed;
	[SerializeField]
	private GameObject _selected;

	private int _number;
	private eMissionState _state;

	public int Number
	{
		get { return _number; }
	}

	public eMissionState State
	{
		get { return _state; }
	}

	public void setMission(eMission pType, int pNumber, eMissionState pState)
	{
		_number = pNumber;
		_state = pState;
		// Shown one-based: mission 0 is mission 1.
		_textNumber.text = (pNumber + 1).ToString();
		_locked.SetActive(pState == eMissionState.locked);
		_completed.SetActive(pState == eMissionState.completed);
	}

	public void buttonSelected(bool pValue)
	{
		_selected.SetActive(pValue);
	}
}
