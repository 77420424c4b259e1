using UnityEngine;

/// <summary>
/// Bills challenge: the bills are the children of _bills; each one the car drives through is picked
/// up once and pays 100 coins at the end.
/// </summary>
public class MissionBills : MonoBehaviour
{
	[SerializeField]
	private GameObject _bills;

	private int _billsCollected;

	public int getBillsCollected()
	{
		return _billsCollected;
	}

	public void Collect(Transform pBill)
	{
		if (_bills != null && pBill.parent == _bills.transform && pBill.gameObject.activeSelf)
		{
			pBill.gameObject.SetActive(false);
			_billsCollected++;
		}
	}
}
