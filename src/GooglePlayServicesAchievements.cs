using System;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

/// <summary>
/// The game's Google Play achievements: unlocks them, lists their descriptions and reads one back.
/// </summary>
public class GooglePlayServicesAchievements
{
    public void UnlockingAchievement(string pId)
    {
        PlayGamesPlatform.Instance.UnlockAchievement(pId, (success) => { });
    }

    public void ShowAchievementsDescriptions(Action<IAchievementDescription[]> pCallback)
    {
        PlayGamesPlatform.Instance.LoadAchievementDescriptions(pCallback);
    }

    /// <summary>
    /// Null when the service has no achievement with that id.
    /// </summary>
    public Achievement getAchievement(string pId)
    {
        return PlayGamesPlatform.Instance.GetAchievement(pId);
    }
}
