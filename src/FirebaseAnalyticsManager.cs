/*
 * Forwards the game's analytics events and its experiment to the Firebase Analytics SDK through
 * one shared instance made on first use. Each overload only wraps its name and value into
 * Parameter objects before the static call.
 */
using Firebase.Analytics;

/// <summary>
/// Sends the game's analytics events and the experiment the player is in.
/// </summary>
public class FirebaseAnalyticsManager
{
	private static FirebaseAnalyticsManager s_instance = null;

	public static FirebaseAnalyticsManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new FirebaseAnalyticsManager();
			}
			return s_instance;
		}
	}

	public void LogEvent(string pName)
	{
		FirebaseAnalytics.LogEvent(pName);
	}

	public void LogEvent(string pName, string pParameter, string pValue)
	{
		FirebaseAnalytics.LogEvent(pName, new Parameter(pParameter, pValue));
	}

	public void LogEvent(string pName, string pParameter, long pValue)
	{
		FirebaseAnalytics.LogEvent(pName, new Parameter(pParameter, pValue));
	}

	public void LogEvent(string pName, params Parameter[] pParameters)
	{
		FirebaseAnalytics.LogEvent(pName, pParameters);
	}

	public void SetExperimentId(string pExperimentId)
	{
		// Stores the experiment as the user property experiment_id, which the analytics service
		// attaches to the events logged after it.
		FirebaseAnalytics.SetUserProperty("experiment_id", pExperimentId);
	}
}
