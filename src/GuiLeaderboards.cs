using UnityEngine;

/// <summary>
/// The leaderboards screen: the rows around the player of the score, best drift and distance
/// leaderboards, one line per player ("rank. name points"); Home closes it.
/// </summary>
public class GuiLeaderboards : Gui
{
	private const int cRows = 5;

	[SerializeField]
	private GameObject _btnHome;
	[SerializeField]
	private TextMesh _textScore;
	[SerializeField]
	private TextMesh _textBestDrift;
	[SerializeField]
	private TextMesh _textDistance;

	void Start()
	{
		_GuiCamera = GuiManager.Instance.GuiCamera;
		loadLeaderboard(Common.IDLeaderBoard_Score, _textScore);
		loadLeaderboard(Common.IDLeaderBoard_BestDrift, _textBestDrift);
		loadLeaderboard(Common.IDLeaderBoard_Distance, _textDistance);
	}

	private void loadLeaderboard(string pId, TextMesh pText)
	{
		GooglePlayServicesHandler.Instance.GetLeaderboardDescriptions(pId, cRows, (rows) =>
		{
			if (pText == null)
				return;
			pText.text = string.Empty;
			// Slots the leaderboard did not fill have no name.
			foreach (sLeaderboardUserInfo row in rows)
			{
				if (row.name != null)
					pText.text += row.rank + ". " + row.name + " " + Configuration.Instance.NumberToString(row.points, 0) + "\n";
			}
		});
	}

	protected override void pressButton(GameObject pButton)
	{
		if (pButton == _btnHome)
		{
			Close();
		}
	}
}
