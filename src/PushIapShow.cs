using UnityEngine;
using System;

/// <summary>
/// Timing of the in-app store push, kept in PlayerPrefs like StarterPackShow: the next time it
/// may show and the play counted since the last one.
/// </summary>
public class PushIapShow
{
	public DateTime getNextTime()
	{
		return Configuration.Instance.DateTimeParse(PlayerPrefs.GetString("NextIapPushTime", string.Empty));
	}

	public void setNextTime(int hours)
	{
		PlayerPrefs.SetString("NextIapPushTime", Configuration.Instance.DateTimeUnParse(DateTime.Now.AddHours(hours)));
	}

	public int getMissionFinished()
	{
		return PlayerPrefs.GetInt("IapPushMissionFinished", 0);
	}

	public void addMissionFinished()
	{
		PlayerPrefs.SetInt("IapPushMissionFinished", getMissionFinished() + 1);
	}

	public void resetMissionFinished()
	{
		PlayerPrefs.SetInt("IapPushMissionFinished", 0);
	}

	public int getMissionLost()
	{
		return PlayerPrefs.GetInt("IapPushMissionLost", 0);
	}

	public void addMissionLost()
	{
		PlayerPrefs.SetInt("IapPushMissionLost", getMissionLost() + 1);
	}

	public void resetMissionLost()
	{
		PlayerPrefs.SetInt("IapPushMissionLost", 0);
	}

	public int getFreerideTime()
	{
		return PlayerPrefs.GetInt("IapPushFreerideTime", 0);
	}

	public void addFreerideTime(int seconds)
	{
		PlayerPrefs.SetInt("IapPushFreerideTime", getFreerideTime() + seconds);
	}

	public void resetFreerideTime()
	{
		PlayerPrefs.SetInt("IapPushFreerideTime", 0);
	}
}
