/*
 * Turns game messages into achievement unlocks and leaderboard scores for the games service and
 * analytics. Start subscribes one handler per message type, and OnDestroy removes the same
 * handlers. Each handler only sets a pending flag. Update adds frame time to a timer, and about
 * every five seconds ReportAchievements sends each pending flag and then clears it. The exitIngame
 * message bypasses the timer: it reports achievements at once and then pushes the leaderboard
 * scores.
 */
using UnityEngine;
using System;
/**
 * Manage all the achievements related stuff.
 * **/
public class AchievementsManager : MonoBehaviour
{
    bool _unlockAchievementDrift10000;
    bool _swimmingCar;
    bool _firstMission;    
    bool _noDamageMission;
    bool _crashIACars20;    
    bool _destroyCar;
    float _CheckAchievementsTimer;

    void Start()
    {
        _CheckAchievementsTimer = 0;
        _unlockAchievementDrift10000 = false;
        _swimmingCar = false;
        _firstMission = false;        
        _noDamageMission = false;
        _crashIACars20 = false;        
        _destroyCar = false;
        // The explicit Action<int> wrapper selects the overload that carries the drift amount.
        GameMessenger.AddListener(GameMessageType.drift, new Action<int>(onDrift));
        GameMessenger.AddListener(GameMessageType.swimmingCar, onSwimmingCar);
        GameMessenger.AddListener(GameMessageType.firstMission, onFirstMission);        
        GameMessenger.AddListener(GameMessageType.noDamageMission, onNoDamageMission);
        GameMessenger.AddListener(GameMessageType.crashIACars20, onCrashIACars20);        
        GameMessenger.AddListener(GameMessageType.destroyCar, onDestroyCar);
        GameMessenger.AddListener(GameMessageType.exitIngame, onExitIngame);
    }

    void OnDestroy()
    {
        // A new delegate built from the same instance method compares equal to the one added in
        // Start, so this removal matches that subscription.
        GameMessenger.RemoveListener(GameMessageType.drift, new Action<int>(onDrift));
        GameMessenger.RemoveListener(GameMessageType.swimmingCar, onSwimmingCar);
        GameMessenger.RemoveListener(GameMessageType.firstMission, onFirstMission);        
        GameMessenger.RemoveListener(GameMessageType.noDamageMission, onNoDamageMission);
        GameMessenger.RemoveListener(GameMessageType.crashIACars20, onCrashIACars20);        
        GameMessenger.RemoveListener(GameMessageType.destroyCar, onDestroyCar);
        GameMessenger.RemoveListener(GameMessageType.exitIngame, onExitIngame);
    }

    void Update()
    {
        CheckTimerAchievements();
    }

    /**
     * Send the achievements that have been done.
     * **/
    void ReportAchievements()
    {        
        if (_unlockAchievementDrift10000)
        {            
            AnalyticsUtils.SendUnlockAchievement("driftking");            
            GooglePlayServicesHandler.Instance.Achievements.UnlockingAchievement(Common.IDAchievement_DriftKing);
        }
        // Flags are cleared after each report, so an event that fires again later triggers another
        // unlock call on a later cycle.
        _unlockAchievementDrift10000 = false;

        if (_swimmingCar)
        {            
            AnalyticsUtils.SendUnlockAchievement("drowned");            
            GooglePlayServicesHandler.Instance.Achievements.UnlockingAchievement(Common.IDAchievement_Drowned);
            _swimmingCar = false;
        }
        if (_firstMission)
        {                        
            AnalyticsUtils.SendUnlockAchievement("firstmission");            
            GooglePlayServicesHandler.Instance.Achievements.UnlockingAchievement(Common.IDAchievement_FirstMission);
        }
        _firstMission = false;        
        if (_noDamageMission)
        {            
            AnalyticsUtils.SendUnlockAchievement("flawlessmission");            
            GooglePlayServicesHandler.Instance.Achievements.UnlockingAchievement(Common.IDAchievement_FlawlessMission);
        }
        _noDamageMission = false;
        if (_crashIACars20)
        {            
            AnalyticsUtils.SendUnlockAchievement("carsmasher");            
            GooglePlayServicesHandler.Instance.Achievements.UnlockingAchievement(Common.IDAchievement_CarSmasher);
        }
        _crashIACars20 = false;
        if (_destroyCar)
        {            
            AnalyticsUtils.SendUnlockAchievement("carwreck");            
            GooglePlayServicesHandler.Instance.Achievements.UnlockingAchievement(Common.IDAchievement_CarWreck);
        }
        _destroyCar = false;
    }


    void CheckTimerAchievements()
    {
        _CheckAchievementsTimer += Time.deltaTime;

        // Strictly greater than 5, so at 0.02 s per frame the report fires after about 251 frames.
        // Resetting to zero drops any overshoot, so intervals run slightly over five seconds.
        if (_CheckAchievementsTimer > 5)
        {
            _CheckAchievementsTimer = 0;
            ReportAchievements();
        }
    }


    void onNoDamageMission()
    {
        _noDamageMission = true;
    }

    void onSwimmingCar()
    {
        _swimmingCar = true;
    }

    void onFirstMission()
    {
        _firstMission = true;
    }

    void onDrift(int pAmount)
    {
        // Only a single drift above 10000 counts: 10000 does not, 10001 does, and amounts are not
        // summed across drifts.
        if (pAmount > 10000)
        {
            _unlockAchievementDrift10000 = true;
        }
    }

    void onCrashIACars20()
    {
        _crashIACars20 = true;
    }

    void onDestroyCar()
    {
        _destroyCar = true;
    }
  

    void onExitIngame()
    {
        // The periodic timer is not reset here, so its next tick may find every flag already
        // cleared and send nothing.
        ReportAchievements();
        ReportLeaderboards();
    }

    void ReportLeaderboards()
    {
        // Each leaderboard report builds a new Scores instance, and getScore is read twice from
        // it.
        Scores scores = new Scores();
        AnalyticsUtils.SendScore(scores.getScore());
        GooglePlayServicesHandler.Instance.ReportScore(scores.getScore(), Common.IDLeaderBoard_Score);
        GooglePlayServicesHandler.Instance.ReportScore(scores.getBestdrift(), Common.IDLeaderBoard_BestDrift);
        GooglePlayServicesHandler.Instance.ReportScore(scores.getDistance(), Common.IDLeaderBoard_Distance);
    }
}
