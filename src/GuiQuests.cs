using UnityEngine;

/// <summary>
/// Lists the quests of BxQuestManager, one row each, one under the other. A row's claim button
/// claims that row's quest.
/// </summary>
public class GuiQuests : Gui
{
	[SerializeField]
	private QuestContainer _questContainer;

	[SerializeField]
	private GameObject _btnBack;

	void Start () {

		float yPos = 0.947f;

		foreach(Quest quest in BxQuestManager.Instance.Quests)
		{
			QuestContainer row = (QuestContainer) Instantiate(_questContainer,Vector3.zero,Quaternion.identity);
			row.transform.parent = this.transform;
			row.transform.localPosition = new Vector3(0,yPos,-1);

			row.setInformation(quest);

			yPos -= 1.6f;
		}
	}

	#region Gui Gesture
	protected override void pressButton(GameObject pButton){
		QuestContainer row = pButton.GetComponentInParent<QuestContainer>();
		if(pButton == _btnBack){
			Close();
		}
		else if(row != null && pButton == row.ButtonClaim){
			row.claimReward();
		}
	}
	#endregion
}
