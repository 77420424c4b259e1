// Stand-in for the Unity engine's social API (UnityEngine.Social and UnityEngine.SocialPlatforms). Social.Active is
// settable so a platform stand-in (the Google Play one) plugs in; until then a local platform with no signed-in user.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;
        public static ISocialPlatform Active { get => active ??= new Local(); set => active = value; }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string id, double progress, Action<bool> callback) => Active.ReportProgress(id, progress, callback);
        public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) => Active.LoadAchievementDescriptions(callback);

        class Local : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser => this;
            public bool authenticated => false;
            public string userName => "";
            public string id => "";
            public Texture2D image => null;
            public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
            public void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
            public void ReportProgress(string id, double progress, Action<bool> callback) => callback?.Invoke(false);
            public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) => callback?.Invoke(new IAchievementDescription[0]);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
    }
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        Texture2D image { get; }
    }
    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
    public interface IScore
    {
        string leaderboardID { get; set; }
        long value { get; set; }
        string userID { get; }
        DateTime date { get; }
        string formattedValue { get; }
        int rank { get; }
    }
    public interface IAchievementDescription
    {
        string id { get; set; }
        string title { get; }
        Texture2D image { get; }
        string achievedDescription { get; }
        string unachievedDescription { get; }
        bool hidden { get; }
        int points { get; }
    }
    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
    }
    public enum UserScope { Global, FriendsOnly }
    public enum TimeScope { Today, Week, AllTime }
    public struct Range
    {
        public int from, count;
        public Range(int fromValue, int valueCount) { from = fromValue; count = valueCount; }
    }
    public interface ILeaderboard
    {
        string id { get; set; }
        UserScope userScope { get; set; }
        Range range { get; set; }
        TimeScope timeScope { get; set; }
        IScore[] scores { get; }
    }
}
