// Stand-in for the game-services platform SDK (namespaces GooglePlayGames, .BasicApi, .BasicApi.Multiplayer and
// .Native.PInvoke). Sign-in succeeds with one local player, "Player". Leaderboard scores, achievements, events
// and sign-in sessions are kept in files under the data folder (DataPath/gpgs/), so what the game reports it reads
// back. Real-time multiplayer is a plain room that holds only the local player. Callbacks arrive on the next frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using ServicesStandIn;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        internal const string PlayerId = "local-player";
        internal const string PlayerName = "Player";

        static PlayGamesPlatform instance;
        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();
        public static bool DebugLogEnabled { get; set; }

        // A start of the game makes its platform anew: nobody is signed in yet.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => instance = new PlayGamesPlatform();

        // Makes this the platform behind UnityEngine.Social.
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        readonly FileStore scores = new FileStore("gpgs/leaderboards.txt");
        readonly FileStore achievements = new FileStore("gpgs/achievements.txt");

        public ILocalUser localUser => user;
        public RealTimeClient RealTime { get; } = new RealTimeClient();
        public EventsClient Events { get; } = new EventsClient();

        internal static void Log(string what) { if (DebugLogEnabled) Debug.Log("[PlayGames] " + what); }

        public void Authenticate(Action<bool> callback) => user.Authenticate(callback);
        public bool IsAuthenticated() => user.authenticated;
        public string GetUserDisplayName() => user.authenticated ? PlayerName : "";

        public void SignOut()
        {
            user.signedIn = false;
            Log("signed out");
        }

        // Leaderboards keep the local player's best score.
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok && (scores.Get(board) == null || score > scores.GetLong(board))) scores.Set(board, score);
            Log("score " + score + " on " + board + (ok ? "" : " refused (signed out)"));
            Deferred.Post(() => callback?.Invoke(ok));
        }

        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            var data = new LeaderboardScoreData();
            // Gives at most the local player's own best score, always at rank 1, whatever the
            // start, collection and time span. The real call returns rows for other players too.
            if (user.authenticated && rowCount > 0 && scores.Get(leaderboardId) != null)
                data.Scores = new IScore[] { new Score { value = scores.GetLong(leaderboardId) } };
            Deferred.Post(() => callback?.Invoke(data));
        }

        public void LoadUsers(string[] userIds, Action<IUserProfile[]> callback)
        {
            IUserProfile[] found = userIds.Where(id => id == PlayerId).Select(id => (IUserProfile)user).ToArray();
            Deferred.Post(() => callback?.Invoke(found));
        }

        // Achievements keep their best progress in percent; 100 is unlocked.
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok && (achievements.Get(achievementID) == null || progress > achievements.GetDouble(achievementID)))
                achievements.Set(achievementID, progress);
            Log("achievement " + achievementID + " at " + progress + "%" + (ok ? "" : " refused (signed out)"));
            Deferred.Post(() => callback?.Invoke(ok));
        }

        public void UnlockAchievement(string achievementID, Action<bool> callback) => ReportProgress(achievementID, 100, callback);

        // The achievements known here are the ones the game has reported.
        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            IAchievementDescription[] all = achievements.Read().Keys.Select(id => (IAchievementDescription)new AchievementDescription { id = id }).ToArray();
            Deferred.Post(() => callback?.Invoke(all));
        }

        public Achievement GetAchievement(string achievementId)
        {
            if (achievements.Get(achievementId) == null) return null;
            return new Achievement { IsUnlocked = achievements.GetDouble(achievementId) >= 100 };
        }

        class Score : IScore
        {
            public long value { get; set; }
            public string userID => PlayerId;
            public int rank => 1;
        }

        class AchievementDescription : IAchievementDescription
        {
            public string id { get; set; }
            /// <summary>
            /// No image and 0 points here; the real descriptions carry the values set up for the
            /// game.
            /// </summary>
            public Texture2D image => null;
            public int points => 0;
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        internal bool signedIn;
        readonly FileStore sessions = new FileStore("gpgs/player.txt");

        public bool authenticated => signedIn;
        public string userName => signedIn ? PlayGamesPlatform.PlayerName : "";
        public Texture2D image => null;

        // Always succeeds; each sign-in counts one session.
        public void Authenticate(Action<bool> callback)
        {
            Deferred.Post(() =>
            {
                if (!signedIn)
                {
                    signedIn = true;
                    sessions.Set("sessions", sessions.GetLong("sessions") + 1);
                    sessions.Set("last", DateTime.Now.ToString("o", CultureInfo.InvariantCulture));
                    PlayGamesPlatform.Log("signed in as " + PlayGamesPlatform.PlayerName);
                }
                callback?.Invoke(true);
            });
        }

        // The local player's stats: its sign-ins; no purchases, so no spend.
        public void GetStats(Action<CommonStatusCodes, PlayerStats> callback)
        {
            // Only NumberOfSessions is filled. Purchases, session length, days since last played,
            // percentiles and spend probability stay 0. Churn and 28-day spend stay -1, so
            // HasChurnProbability and HasTotalSpendNext28Days are false, while the real service
            // fills these from its own records.
            var stats = new PlayerStats { NumberOfSessions = (int)sessions.GetLong("sessions") };
            Deferred.Post(() => callback(signedIn ? CommonStatusCodes.Success : CommonStatusCodes.SignInRequired, stats));
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes { Success, SuccessCached, SignInRequired }
    public enum LeaderboardStart { PlayerCentered }
    public enum LeaderboardCollection { Public }
    public enum LeaderboardTimeSpan { AllTime }

    public class LeaderboardScoreData
    {
        public IScore[] Scores { get; internal set; } = new IScore[0];
    }

    public class Achievement
    {
        public bool IsUnlocked { get; internal set; }
    }

    public class PlayerStats
    {
        public int NumberOfPurchases { get; internal set; }
        public float AvgSessonLength { get; internal set; }
        public int DaysSinceLastPlayed { get; internal set; }
        public int NumberOfSessions { get; internal set; }
        public float SessPercentile { get; internal set; }
        public float SpendPercentile { get; internal set; }
        public float SpendProbability { get; internal set; }
        public float ChurnProbability { get; internal set; } = -1;
        public float TotalSpendNext28Days { get; internal set; } = -1;
        public bool HasChurnProbability() => ChurnProbability >= 0;
        public bool HasTotalSpendNext28Days() => TotalSpendNext28Days >= 0;
    }

    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            readonly PlayGamesClientConfiguration config = new PlayGamesClientConfiguration();
            /// <summary>
            /// Changes nothing here, whereas the real builder turns on saved-game access in the
            /// configuration it builds.
            /// </summary>
            public Builder EnableSavedGames() { return this; }
            public PlayGamesClientConfiguration Build() => config;
        }
    }

    // Event counters, kept in DataPath/gpgs/events.txt.
    public class EventsClient
    {
        readonly FileStore events = new FileStore("gpgs/events.txt");
        internal EventsClient() { }

        public void IncrementEvent(string eventId, uint stepsToIncrement)
        {
            events.Set(eventId, events.GetLong(eventId) + stepsToIncrement);
            PlayGamesPlatform.Log("event " + eventId + " +" + stepsToIncrement);
        }
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public enum InvitationType { RealTime }

    public class Participant
    {
        internal Participant(string id) { ParticipantId = id; }
        public string ParticipantId { get; }
        public override string ToString() => ParticipantId;
    }

    public class Invitation
    {
        internal Invitation(string id, Participant inviter) { InvitationId = id; Inviter = inviter; }
        public InvitationType InvitationType => InvitationType.RealTime;
        public string InvitationId { get; }
        public Participant Inviter { get; }
    }

    public interface RealTimeMultiplayerListener
    {
        void OnRoomConnected(bool success);
        void OnLeftRoom();
    }

    // A room that only ever holds the local player: creating one connects at once with no peers, there are no
    // invitations to accept, and messages have nobody to reach. The room's creator is its inviter.
    public class RealTimeClient
    {
        readonly Participant self = new Participant(PlayGamesPlatform.PlayerId);
        RealTimeMultiplayerListener listener;
        internal RealTimeClient() { }

        static void Log(string what) => PlayGamesPlatform.Log("room: " + what);

        void Open(RealTimeMultiplayerListener l)
        {
            listener = l;
            Log("created with the local player only");
            Deferred.Post(() => l.OnRoomConnected(true));
        }

        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener l) => Open(l);
        public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener l) => Open(l);

        public void AcceptFromInbox(RealTimeMultiplayerListener l)
        {
            Log("inbox is empty");
            Deferred.Post(() => l.OnRoomConnected(false));
        }

        public void AcceptInvitation(string invitationId, RealTimeMultiplayerListener l)
        {
            Log("no invitation " + invitationId);
            Deferred.Post(() => l.OnRoomConnected(false));
        }

        /// <summary>
        /// Only logs; there is no pending invitation to decline.
        /// </summary>
        public void DeclineInvitation(string invitationId) => Log("declined " + invitationId);

        public void LeaveRoom()
        {
            var l = listener;
            listener = null;
            if (l != null) { Log("left"); Deferred.Post(() => l.OnLeftRoom()); }
        }

        public List<Participant> GetConnectedParticipants() => listener != null ? new List<Participant> { self } : new List<Participant>();
        public Participant GetSelf() => listener != null ? self : null;
        public Invitation GetInvitation() => listener != null ? new Invitation("room", self) : null;

        public void SendMessage(bool reliable, string participantId, byte[] data) => Log("message to " + participantId + ": nobody else in the room");
        public void SendMessageToAll(bool reliable, byte[] data) => Log("message to all: no peers");
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    // The native match handle the game keeps a field of; no match is ever made here.
    public class RealtimeManager { }
}
