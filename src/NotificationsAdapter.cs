/*
 * Connects the game to a Java notifications service through JNI, turning C# calls into static Java
 * calls that add, update, remove and link notifications. The first instance's Awake keeps itself
 * across scene loads and becomes what GetInstance returns; later copies destroy themselves.
 * Initialize passes the current Unity activity to the Java init, schedules activation a tenth of a
 * second later, and records whether the launch came from a notification. Most calls also log, but
 * only in debug builds.
 */
using System;
using UnityEngine;

public class NotificationsAdapter : MonoBehaviour
{

	/// <summary>
	/// Set by the first Awake; until then GetInstance returns null.
	/// </summary>
	static NotificationsAdapter s_instance;
	private AndroidJavaObject notifications;
	private AndroidJavaClass playerClass;
	private AndroidJavaObject activity;
	string notificationsClassWrapperJNI = "com.bridadex.notifications.NotificationsServiceWrapper";
	/// <summary>
	/// Name ID of the notification that launched the app, or empty for a normal launch. Captured
	/// once in Initialize.
	/// </summary>
	private string openedNotificationId = String.Empty;

	public static NotificationsAdapter GetInstance()
	{
		return s_instance;
	}


	void Awake(){
		if (s_instance == null) {
			s_instance = this;
			// Unparent first, because DontDestroyOnLoad only applies to root objects.
			gameObject.transform.parent = null;
			DontDestroyOnLoad (gameObject);
			Initialize();
		} else {
			Destroy (gameObject); //prevent creation of another instance
		}
	}

	void Initialize(){
		// Every later method uses notifications or activity, so this setup has to finish before
		// any of them is called.
		notifications = new AndroidJavaClass(notificationsClassWrapperJNI);
		playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		notifications.CallStatic("init", activity);
		// Activation is delayed 0.1 seconds through Invoke rather than run during Awake.
		Invoke ("activate", 0.1f);
		openedNotificationId = applicationOpenedFromNotification ();  //check notification on first game open!
	}

	// Use this for initialization
	void Start () {

	}
		
	/// <summary>
	/// Returns the value captured at startup without reading the intent again.
	/// </summary>
	public string GameOpenedFromNotification(){
		return openedNotificationId;
	}

	public void activate(){
		setNotificationsServicesActive (true);
	}

	public bool isNotificationsServiceActive(){
		return notifications.CallStatic<bool>("isNotificationsServiceActive");
	}	

	public void setNotificationsServicesActive(bool active){
		notifications.CallStatic ("setNotificationsServicesActive", active);
		if (Debug.isDebugBuild) {
			Debug.Log ("Notifcations: setNotificationsServicesActive(" + active + ") called");
		}
	}

	/// <summary>
	/// Passes every argument unchanged and in this order to the Java addNotification; JNI picks the
	/// method by these argument types.
	/// </summary>
	public void addNotification(string nameID,string title, string message, string tickerText, bool exactTime, long timeToShow, int priority, int repeats, long repeatTime, string iconName, string soundName, long[] vibrationPattern, int color ){
		notifications.CallStatic ("addNotification", nameID, title, message, tickerText, exactTime, timeToShow, priority, repeats, repeatTime, iconName, soundName, vibrationPattern, color);
		if (Debug.isDebugBuild) {
			Debug.Log ("Notifcations: addNotification() called");
		}
	}

	/// <summary>
	/// Passes both name IDs and the minimum wait through unchanged to the Java side.
	/// </summary>
	public void addNotificationDependency(string notificationNameID, string dependsOnId, int minWaitTimeBetween){
		notifications.CallStatic ("addNotificationDependency", notificationNameID, dependsOnId, minWaitTimeBetween);
		if (Debug.isDebugBuild) {
			Debug.Log ("Notifcations: addNotificationDependency() called");
		}
	}

	/// <summary>
	/// Same arguments as addNotification but calls the Java updateNotification, and writes no debug
	/// log.
	/// </summary>
	public void updateNotification(string nameID,string title, string message, string tickerText, bool exactTime, long timeToShow, int priority, int repeats, long repeatTime, string iconName, string soundName, long[] vibrationPattern, int color ){
		notifications.CallStatic ("updateNotification", nameID, title, message, tickerText, exactTime, timeToShow, priority, repeats, repeatTime, iconName, soundName, vibrationPattern, color);
	}

	public void removeNotification(string nameID){
		notifications.CallStatic ("removeNotification", nameID);
	}
		
	public string getNotificationNameArgument(){
		return notifications.CallStatic<string>("getNotificationNameArgument");
	}

	public void removeNotificationDependency(string nameID,string dependendsOn){
		notifications.CallStatic ("removeNotificationDependency", nameID, dependendsOn);
		if (Debug.isDebugBuild) {
			Debug.Log ("Notifcations: removeNotification() called");
		}
	}

	/// <summary>
	/// The Java call runs in every build; only the logging is limited to debug builds.
	/// </summary>
	public void showNotificationsDebugInfo(){
		string result = "Notifcations: getNotificationsDebugInfo called: \n\n";
		result += notifications.CallStatic<string> ("getNotificationsDebugInfo");
		if (Debug.isDebugBuild) {
			Debug.Log (result);
		}
	}

	public void showDependenciesDebugInfo(){
		string result = "Notifcations: showDependenciesDebugInfo called: \n\n";
		result += notifications.CallStatic<string> ("getDependenciesDebugInfo");
		if (Debug.isDebugBuild) {
			Debug.Log (result);
		}
	}

	/// <summary>
	/// The log gets a header, but the caller receives only the raw string returned by Java.
	/// </summary>
	public string getScheduledNotifications(){
		string result = "Notifcations: getScheduledNotifications called: \n\n";
		string data = string.Empty;
		data = notifications.CallStatic<string> ("getScheduledNotifications");
		result += data;
		if (Debug.isDebugBuild) {
			Debug.Log (result);
		}

		return data;
	}

	//Returns the NameID of the notification that triggered the current Play application
	public string applicationOpenedFromNotification(){
		string result = String.Empty;
		string nameId = String.Empty;
		// The extra's key comes from the Java class rather than a literal. If the launch intent
		// carries that extra, its string value is returned as the name ID; otherwise the result is
		// empty.
		AndroidJavaObject intent = activity.Call<AndroidJavaObject> ("getIntent");
		string nameArgument = notifications.CallStatic<string> ("getNotificationNameArgument");
		if (intent.Call<bool> ("hasExtra", nameArgument)) {
			nameId = intent.Call<string> ("getStringExtra", nameArgument);
			result = "Game Opened by the User from " + nameId + " notification!";
		} else {
			nameId = string.Empty;
			result = "Game Opened by the User on normal Flow.";
		}
		if (Debug.isDebugBuild) {
			Debug.Log (result);
		}
		return nameId;
	}

}
