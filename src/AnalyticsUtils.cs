/*
 * Sends gameplay and menu events to analytics through FirebaseAnalyticsManager, using PlayerPrefs
 * flags and counters so one-off events go out only once across sessions. Callers set the static
 * modeSelected string, which decides between numbered mission events and the tutorial or free-ride
 * paths. mission5 and isMission5Restarted carry the tutorial retry state from SendMissionLose to
 * SendTutorialStepSkip. Tutorial progress is one stored integer, and each tutorial method advances
 * it only when it sees its own step number, so steps must be reported in order. Several methods
 * search the scene for a MissionManager, so one must be loaded.
 */
using UnityEngine;
using Firebase.Analytics;

public static class AnalyticsUtils
{
    /// <summary>
    /// Reads the next tutorial step due to be reported, from the same key the tutorial methods
    /// advance.
    /// </summary>
    public static int currentTutorialStep
    {
        get
        {
            return PlayerPrefs.GetInt("tutorial_step_analytics", 0);
        }
    }

    public static string modeSelected = string.Empty;
    public static string mission5 = string.Empty;
    public static bool isMission5Restarted;

    public static void CheckSendModeSelected()
    {
        if (string.IsNullOrEmpty(modeSelected))
        {
            return;
        }

        // Only in the first session: the first mode chosen logs "first_selection_mode" and the
        // next logs "play_again". A flag keeps each of these to a single send.
        if (PlayerPrefs.GetInt("session_counter", 0) == 1)
        {
            if (PlayerPrefs.GetInt("is_first_mode_selected", 0) != 1)
            {
                FirebaseAnalyticsManager.Instance.LogEvent("first_selection_mode", "mode", modeSelected);
                PlayerPrefs.SetInt("is_first_mode_selected", 1);
            }
            else
            {
                if (PlayerPrefs.GetInt("is_second_mode_selection", 0) != 1)
                {
                    FirebaseAnalyticsManager.Instance.LogEvent("play_again", "mode", modeSelected);
                    PlayerPrefs.SetInt("is_second_mode_selection", 1);
                }
            }
        }

        // Logged on every call with a mode set, in any session.
        FirebaseAnalyticsManager.Instance.LogEvent("mode_selection", "mode", modeSelected);
    }

    public static void SenddoubleCrosspomorionShown()
    {
        FirebaseAnalyticsManager.Instance.LogEvent("bx_splash_shown");
    }

    public static void SendDoubleCrosspromotionClicked(string gameName)
    {
        FirebaseAnalyticsManager.Instance.LogEvent("bx_splash_clicked", "game_clicked", gameName);
    }

    public static void SendAppStarted()
    {
        FirebaseAnalyticsManager.Instance.LogEvent("app_started");
    }

    public static void SendTutorialBegin()
    {
        // Step 0 means the tutorial was never started. Storing 1 makes later calls do nothing and
        // lets SendTutotialStep(1) fire next, and Save writes the value out at once.
        if (PlayerPrefs.GetInt("tutorial_step_analytics", 0) == 0)
        {
            FirebaseAnalyticsManager.Instance.LogEvent(FirebaseAnalytics.EventTutorialBegin);
            PlayerPrefs.SetInt("tutorial_step_analytics", 1);
            PlayerPrefs.Save();
        }
    }

    public static void SendTutorialCompleted()
    {
        // Fires only after step 10 has been reported, which leaves 11 stored. Storing 12 then
        // blocks any repeat.
        if (PlayerPrefs.GetInt("tutorial_step_analytics", 0) == 11)
        {
            FirebaseAnalyticsManager.Instance.LogEvent(FirebaseAnalytics.EventTutorialComplete);
            PlayerPrefs.SetInt("tutorial_step_analytics", PlayerPrefs.GetInt("tutorial_step_analytics", 0) + 1);
            PlayerPrefs.Save();
        }
    }

    public static void SendTutotialStep(int number)
    {
        // Fires only for the step that is due. With 3 stored, SendTutotialStep(3) logs
        // "tutorial_step_03" and stores 4; calling it again with 3, or calling it with 7, logs
        // nothing.
        if (PlayerPrefs.GetInt("tutorial_step_analytics", 0) == number)
        {
            FirebaseAnalyticsManager.Instance.LogEvent(string.Format("tutorial_step_{0}", number.ToString("00")));
            PlayerPrefs.SetInt("tutorial_step_analytics", number + 1);
            PlayerPrefs.Save();
        }
    }

    public static void SendTutorialStepSkip()
    {
        // The stored value is the next step due, so subtracting one gives the last step reported:
        // 6 stored gives 5. The stored value is not changed here.
        int number = PlayerPrefs.GetInt("tutorial_step_analytics", 0) - 1;

        if (number != 5)
        {
            FirebaseAnalyticsManager.Instance.LogEvent(string.Format("tutorial_step_{0}_skipped", number.ToString("00")));
        }
        else
        {
            string key = "tutorial_step_{0}_skipped";

            // If mission 5 has been restarted (isMission5Restarted, set in SendMissionLose), the
            // step 5 skip is logged under the "_bis" name instead.
            if (isMission5Restarted)
                key = "tutorial_step_{0}_skipped_bis";

            FirebaseAnalyticsManager.Instance.LogEvent(string.Format(key, number.ToString("00")));
        }

        // Both events are logged whichever step was skipped, so a skip is also counted as tutorial
        // completion.
        FirebaseAnalyticsManager.Instance.LogEvent("tutorial_skipped");
        FirebaseAnalyticsManager.Instance.LogEvent(FirebaseAnalytics.EventTutorialComplete);
    }

    public static void SendSpendVirtualCurrency(string id, string currencyId, float price)
    {
        // Purchases of the golf car are not reported. Currency "coin1" is reported as silver and
        // any other id as gold. The price is truncated, so 12.9 is sent as 12.
        if (id != eCar.carGolf.ToString())
        {
            FirebaseAnalyticsManager.Instance.LogEvent(
                FirebaseAnalytics.EventSpendVirtualCurrency,
                new Parameter(FirebaseAnalytics.ParameterItemName, id),
                new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, currencyId == "coin1" ? "SILVER COINS" : "GOLD COINS"),
                new Parameter(FirebaseAnalytics.ParameterValue, (int)price));
        }
    }

    public static void SendSpendVirtualCurrencyCar(string range)
    {
        FirebaseAnalyticsManager.Instance.LogEvent(FirebaseAnalytics.EventSpendVirtualCurrency, new Parameter("cars_purchased", range));
    }

    public static void SendUnlockAchievement(string achievementId)
    {
        // Each achievement gets its own flag key, e.g. id "abc" gives "is_sended_abc", so each
        // achievement is logged at most once per install.
        string key = string.Format("is_sended_{0}", achievementId);
        if (PlayerPrefs.GetInt(key, 0) != 1)
        {
            FirebaseAnalyticsManager.Instance.LogEvent(FirebaseAnalytics.EventUnlockAchievement, FirebaseAnalytics.ParameterAchievementId, achievementId);
            PlayerPrefs.SetInt(key, 1);
        }
    }

    public static void SendScore(int score)
    {
        // Only a new best is sent. With 500 stored, a score of 450 is ignored, while 650 is sent
        // and becomes the new mark.
        if (score > PlayerPrefs.GetInt("last_score_sended_analytics", 0))
        {
            FirebaseAnalyticsManager.Instance.LogEvent(
                FirebaseAnalytics.EventPostScore,
                new Parameter(FirebaseAnalytics.ParameterScore, score),
                new Parameter(FirebaseAnalytics.ParameterCharacter, Configuration.Instance.Car.getCar().ToString()));

            PlayerPrefs.SetInt("last_score_sended_analytics", score);
        }
    }

    public static void CheckAllMissionCompleted()
    {
        // The flag is checked first, so the scene search is skipped once the event has been sent.
        // While the flag is unset, a MissionManager must be in the scene.
        if (PlayerPrefs.GetInt("send_all_mission_completed", 0) != 1)
        {
            MissionManager missionManager = Object.FindObjectOfType<MissionManager>();

            if (missionManager.IsAllMissionComplete())
            {
                FirebaseAnalyticsManager.Instance.LogEvent("all_levels_completed");
                PlayerPrefs.SetInt("send_all_mission_completed", 1);
            }
        }
    }

    #region missions

    public static void SendMissionInitialized()
    {
        // Free ride, random and tutorial modes send no numbered mission event. Other modes log a
        // label such as "{mode} - 003" for MissionInfo.Number 2: the number plus one, padded to
        // three digits.
        if (modeSelected != "freeride" && modeSelected != "random" && modeSelected != "tutorial")
        {
            MissionManager missionManager = Object.FindObjectOfType<MissionManager>();
                
            FirebaseAnalyticsManager.Instance.LogEvent(
                "missions",
                "initialized",
                string.Format("{0} - {1}", modeSelected, (missionManager.MissionInfo.Number + 1).ToString("000")));
        }
        else if (modeSelected == "tutorial" && PlayerPrefs.GetInt("tutorial_step_analytics", 0) == 5)
        {
            // In tutorial mode, starting the mission while step 5 is due also reports that step.
            SendTutotialStep(5);
        }
    }

    /// <summary>
    /// Static, so it resets only when the app process restarts, not when a scene loads.
    /// </summary>
    private static bool IsFirstShowMenu = true;

    public static void ShowMainMenu()
    {
        // "first_main_menu" goes out only on the first menu display of the first session.
        // "app_loaded" goes out once per app run.
        if (PlayerPrefs.GetInt("session_counter", 0) == 1 &&
            IsFirstShowMenu)
        {
            FirebaseAnalyticsManager.Instance.LogEvent("first_main_menu");
        }

        if (IsFirstShowMenu)
        {
            IsFirstShowMenu = false;
            FirebaseAnalyticsManager.Instance.LogEvent("app_loaded");
        }
    }

    public static void SendMissionLose()
    {
        if (modeSelected != "freeride" && modeSelected != "random" && modeSelected != "tutorial")
        {
            MissionManager missionManager = Object.FindObjectOfType<MissionManager>();

            FirebaseAnalyticsManager.Instance.LogEvent(
                "missions",
                "lose",
                string.Format("{0} - {1}", modeSelected, (missionManager.MissionInfo.Number + 1).ToString("000")));
        }
        else if (modeSelected == "tutorial")
        {
            // When mission5 holds "restart", the loss is logged as a restart. Clearing mission5
            // makes the next loss log as a failure, and isMission5Restarted stays set for
            // SendTutorialStepSkip.
            if (mission5 == "restart")
            {
                FirebaseAnalyticsManager.Instance.LogEvent("tutorial_step_05_restarted");
                mission5 = string.Empty;
                isMission5Restarted = true;
            }
            else
            {
                FirebaseAnalyticsManager.Instance.LogEvent("tutorial_step_05_failed");
            }
        }
    }

    public static void SendMissionCompleted()
    {
        // Uses the same mode filter as SendMissionInitialized, so tutorial, free ride and random
        // completions log nothing here.
        if (modeSelected != "freeride" && modeSelected != "random" && modeSelected != "tutorial")
        {
            MissionManager missionManager = Object.FindObjectOfType<MissionManager>();

            FirebaseAnalyticsManager.Instance.LogEvent(
                "missions",
                "completed",
                string.Format("{0} - {1}", modeSelected, (missionManager.MissionInfo.Number + 1).ToString("000")));
        }
    }

    public static void SendNewMissionCompleted()
    {
        // Every completion is counted persistently, but an event goes out only when a new block of
        // ten begins.
        int totalMissionsComplete = PlayerPrefs.GetInt("TotalMissionsComplete", 0);
        totalMissionsComplete++;
        Debug.Log("TotalMissionsComplete " + totalMissionsComplete);
        PlayerPrefs.SetInt("TotalMissionsComplete", totalMissionsComplete);

        bool okSend = false;
        string bracket = string.Empty;
        // For example, the 11th completion sends "11-20". Counts above 91 match no branch and send
        // nothing.
        if (totalMissionsComplete == 1)
        {
            okSend = true;
            bracket = "1-10";
        }
        else if (totalMissionsComplete == 11)
        {
            okSend = true;
            bracket = "11-20";
        }
        else if (totalMissionsComplete == 21)
        {
            okSend = true;
            bracket = "21-30";
        }
        else if (totalMissionsComplete == 31)
        {
            okSend = true;
            bracket = "31-40";
        }
        else if (totalMissionsComplete == 41)
        {
            okSend = true;
            bracket = "41-50";
        }
        else if (totalMissionsComplete == 51)
        {
            okSend = true;
            bracket = "51-60";
        }
        else if (totalMissionsComplete == 61)
        {
            okSend = true;
            bracket = "61-70";
        }
        else if (totalMissionsComplete == 71)
        {
            okSend = true;
            bracket = "71-80";
        }
        else if (totalMissionsComplete == 81)
        {
            okSend = true;
            bracket = "81-90";
        }
        else if (totalMissionsComplete == 91)
        {
            okSend = true;
            bracket = "91-100";
        }

        if (okSend)
            FirebaseAnalyticsManager.Instance.LogEvent(
                "missions_completed",
                new Parameter("Brackets", bracket));
    }
    #endregion

    public static void SendSharePressed()
    {
        FirebaseAnalyticsManager.Instance.LogEvent("share_pressed");
    }

    public static void SendLeaderboardPressed()
    {
        FirebaseAnalyticsManager.Instance.LogEvent("leaderboard_pressed");
    }

    public static void SendAchievementPressed()
    {
        FirebaseAnalyticsManager.Instance.LogEvent("achievement_pressed");
    }

    public static void SendGaragePressed()
    {
        FirebaseAnalyticsManager.Instance.LogEvent("garage_pressed");
    }

    public static void SendMissionSelectorPressed()
    {
        FirebaseAnalyticsManager.Instance.LogEvent("missions_selector_pressed");
    }

    public static void SendShopPressed()
    {
        FirebaseAnalyticsManager.Instance.LogEvent("shop_pressed");
    }

    public static void SendAdReward()
    {
        FirebaseAnalyticsManager.Instance.LogEvent("ad_reward_all");
    }

    #region freeride
    /// <summary>
    /// Pairs the initialized and finished events: each is sent only from the matching state, so
    /// repeated calls do not send them twice.
    /// </summary>
    public static bool isFreeRide = false;
    public static float freerideTimeStarted = 0f;

    public static void SendFreeRideInitialized()
    {
        if (modeSelected == "freeride" && !isFreeRide)
        {
            isFreeRide = true;
            FirebaseAnalyticsManager.Instance.LogEvent("freeride", "initialized", 1);
            // realtimeSinceStartup keeps running when timeScale is 0, so paused time counts toward
            // the session length.
            freerideTimeStarted = Time.realtimeSinceStartup;
        }
    }

    public static void SendFreeRideFinished(int gameNumber)
    {
        if (modeSelected == "freeride" && isFreeRide)
        {
            isFreeRide = false;
            // For example, starting at 100.0 and finishing at 163.7 sends time_played 63.
            float ellapsed = Time.realtimeSinceStartup - freerideTimeStarted;
            FirebaseAnalyticsManager.Instance.LogEvent(
                "freeride",
                new Parameter("finished", 1),
                new Parameter("time_played", (int)ellapsed),
                new Parameter("games_played", gameNumber));
        }
    }

    public static void SendFreeRideTimePlayed(float pValue)
    {
        // The total is kept as a float across sessions, in whatever unit the callers pass.
        float timePlayed = PlayerPrefs.GetFloat("FreerideTimePlayed", 0) + pValue;
        PlayerPrefs.SetFloat("FreerideTimePlayed", timePlayed);

        bool okSend = false;
        string bracket = string.Empty;
        // The chain sends at most one bracket per call, the lowest one not yet sent. A first call
        // adding 15 sends only "1-10", and "11-20" waits for the next call. Each bracket's flag
        // keeps it to a single send.
        if (timePlayed > 1 && PlayerPrefs.GetInt("SendFreerideTimePlayed1", 0) == 0)
        {
            okSend = true;
            bracket = "1-10";
            PlayerPrefs.SetInt("SendFreerideTimePlayed1", 1);
        }
        else if (timePlayed > 11 && PlayerPrefs.GetInt("SendFreerideTimePlayed2", 0) == 0)
        {
            okSend = true;
            bracket = "11-20";
            PlayerPrefs.SetInt("SendFreerideTimePlayed2", 1);
        }
        else if (timePlayed > 21 && PlayerPrefs.GetInt("SendFreerideTimePlayed3", 0) == 0)
        {
            okSend = true;
            bracket = "21-35";
            PlayerPrefs.SetInt("SendFreerideTimePlayed3", 1);
        }
        else if (timePlayed > 36 && PlayerPrefs.GetInt("SendFreerideTimePlayed4", 0) == 0)
        {
            okSend = true;
            bracket = "36-55";
            PlayerPrefs.SetInt("SendFreerideTimePlayed4", 1);
        }
        else if (timePlayed > 56 && PlayerPrefs.GetInt("SendFreerideTimePlayed5", 0) == 0)
        {
            okSend = true;
            bracket = "56-80";
            PlayerPrefs.SetInt("SendFreerideTimePlayed5", 1);
        }
        else if (timePlayed > 81 && PlayerPrefs.GetInt("SendFreerideTimePlayed6", 0) == 0)
        {
            okSend = true;
            bracket = "81-110";
            PlayerPrefs.SetInt("SendFreerideTimePlayed6", 1);
        }
        else if (timePlayed > 111 && PlayerPrefs.GetInt("SendFreerideTimePlayed7", 0) == 0)
        {
            okSend = true;
            bracket = "111-140";
            PlayerPrefs.SetInt("SendFreerideTimePlayed7", 1);
        }
        else if (timePlayed > 141 && PlayerPrefs.GetInt("SendFreerideTimePlayed8", 0) == 0)
        {
            okSend = true;
            bracket = "141-170";
            PlayerPrefs.SetInt("SendFreerideTimePlayed8", 1);
        }
        else if (timePlayed > 171 && PlayerPrefs.GetInt("SendFreerideTimePlayed9", 0) == 0)
        {
            okSend = true;
            bracket = "171-199";
            PlayerPrefs.SetInt("SendFreerideTimePlayed9", 1);
        }
        else if (timePlayed > 200 && PlayerPrefs.GetInt("SendFreerideTimePlayed10", 0) == 0)
        {
            okSend = true;
            bracket = "200";
            PlayerPrefs.SetInt("SendFreerideTimePlayed10", 1);
        }

        if (okSend)
            FirebaseAnalyticsManager.Instance.LogEvent("free_ride_played", new Parameter("time_played", bracket));
    }
    #endregion

    public static void CheckSendCarSelectContent()
    {
        // Compares with the last car reported, which is stored in PlayerPrefs, so choosing the
        // same car again sends nothing, even in a new session.
        string car = Configuration.Instance.Car.getCar().ToString();
        string lastSend = PlayerPrefs.GetString("last_car_sended_analytics", string.Empty);

        if (lastSend != car)
        {
            lastSend = car;

            FirebaseAnalyticsManager.Instance.LogEvent(
                FirebaseAnalytics.EventSelectContent,
                new Parameter(FirebaseAnalytics.ParameterItemName, car),
                new Parameter(FirebaseAnalytics.ParameterContentType, "Cars"));

            PlayerPrefs.SetString("last_car_sended_analytics", lastSend);
        }
    }

    public static void CheckSendInitGame()
    {
        // Only in the first session. It logs whether GDPR consent is needed, then reads the remote
        // "experiment_id" (default "default"), sets it as the experiment id and also logs it as an
        // event name. Last, it sets the default controls as user properties.
        if (PlayerPrefs.GetInt("session_counter", 0) == 1)
        {
            FirebaseAnalyticsManager.Instance.LogEvent(BxAds.GetInstance().shouldConsent() ? "GDPR_shown" : "GDPR_not_shown");

            // send Experiment id
            string experimentId = BxAds.GetInstance().GetStringProperty("experiment_id", "default");
            FirebaseAnalyticsManager.Instance.SetExperimentId(experimentId);

            // send group in which the user is
            FirebaseAnalyticsManager.Instance.LogEvent(experimentId);

            FirebaseAnalyticsManager.Instance.LogEvent("load_started");
            SendControlSelection("buttons");
            SendControlPosition("direction_speed");
        }
    }

    public static void SendControlPosition(string name)
    {
        FirebaseAnalytics.SetUserProperty("Controls_Selection_Pos", name);
    }

    public static void SendControlSelection(string name)
    {
        FirebaseAnalytics.SetUserProperty("Controls_Selection", name);
    }
}
