// Stand-in for the analytics and remote-config service SDK (namespaces Firebase.Analytics, Firebase.RemoteConfig).
// Analytics events and user properties are written to standard output. Remote config: a fetch completes at once
// and the values served are the defaults that the game itself sets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name, value;
        public Parameter(string parameterName, string parameterValue) { name = parameterName; value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) : this(parameterName, parameterValue.ToString(CultureInfo.InvariantCulture)) { }
    }

    public static class FirebaseAnalytics
    {
        public const string EventPostScore = "post_score";
        public const string EventSelectContent = "select_content";
        public const string EventSpendVirtualCurrency = "spend_virtual_currency";
        public const string EventTutorialBegin = "tutorial_begin";
        public const string EventTutorialComplete = "tutorial_complete";
        public const string EventUnlockAchievement = "unlock_achievement";
        public const string ParameterAchievementId = "achievement_id";
        public const string ParameterCharacter = "character";
        public const string ParameterContentType = "content_type";
        public const string ParameterItemName = "item_name";
        public const string ParameterScore = "score";
        public const string ParameterValue = "value";
        public const string ParameterVirtualCurrencyName = "virtual_currency_name";

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Console.WriteLine("[Analytics] event " + name + string.Concat(parameters.Select(p => " " + p.name + "=" + p.value)));
        }

        public static void SetUserProperty(string name, string property)
        {
            Console.WriteLine("[Analytics] user property " + name + "=" + property);
        }
    }
}

namespace Firebase.RemoteConfig
{
    public class ConfigValue
    {
        readonly string value;
        internal ConfigValue(string value) { this.value = value ?? ""; }
        public string StringValue => value;
        public long LongValue => long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : 0;
        public bool BooleanValue => value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
    }

    public static class FirebaseRemoteConfig
    {
        static readonly Dictionary<string, string> defaults = new Dictionary<string, string>();

        public static void SetDefaults(IDictionary<string, object> values)
        {
            foreach (var kv in values) defaults[kv.Key] = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
        }

        public static Task FetchAsync() => Task.CompletedTask;
        /// <summary>
        /// Always true here; the real ActivateFetched returns false when no fetched config is
        /// waiting to be activated.
        /// </summary>
        public static bool ActivateFetched() => true;

        public static ConfigValue GetValue(string key) => new ConfigValue(defaults.TryGetValue(key, out var v) ? v : "");
    }
}
