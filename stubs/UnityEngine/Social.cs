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
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);

        class Local : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser => this;
            public bool authenticated => false;
            public string userName => "";
            public Texture2D image => null;
            public void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
    public interface IUserProfile
    {
        string userName { get; }
        Texture2D image { get; }
    }
    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
    }
    public interface IScore
    {
        long value { get; set; }
        string userID { get; }
        int rank { get; }
    }
    public interface IAchievementDescription
    {
        string id { get; set; }
        Texture2D image { get; }
        int points { get; }
    }
}
