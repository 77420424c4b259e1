/**
 *  Comunmente usadas.
 **/
public class Common
{
    /// <summary>
    /// Every value here is a const, so it is copied into each place that reads it at compile time.
    /// Changing one takes effect only after rebuilding the code that uses it.
    /// </summary>
    public const float cMargenVelocidadTransmision = 10;
    public const float cVeloToVeloKHM = 5.5f;
    public const int cCoin2ToCoin1factor = 1000;
    public const int cFinishedMissionsGPSLogin = 15;
    public const int cTimeGPSLogin = 6;
    public const int cMinSecondsShowRate = 300;
    public const int cMinMissionsShowRate = 10;
    public const int cTimeToTimeOut = 15;
    /// <summary>
    /// The two save paths share the SavedGames folder and both begin with a slash, so whatever base
    /// directory they are joined to holds both files side by side.
    /// </summary>
    public const string cSaveFile = "/SavedGames/carDrivingData.txt";
    public const string cEncSaveFile = "/SavedGames/carDrivingEncData.txt";

    //IDS GPS
    public const string IDLeaderBoard_Score = "YOUR_LEADERBOARD_SCORE_ID";
    /// <summary>
    /// AchievementsManager.ReportLeaderboards sends the score board first, then best drift and
    /// distance, taking each value from a newly built Scores instance. Only the score is also sent
    /// to analytics.
    /// </summary>
    public const string IDLeaderBoard_BestDrift = "YOUR_LEADERBOARD_BESTDRIFT_ID";
    public const string IDLeaderBoard_Distance = "YOUR_LEADERBOARD_DISTANCE_ID";
    /// <summary>
    /// ReportAchievements pairs each achievement ID with an analytics name: CarWreck with
    /// "carwreck" on destroyCar, and CarSmasher with "carsmasher" on crashIACars20. DriftKing goes
    /// with "driftking" when one drift exceeds 10000, and Drowned with "drowned" on swimmingCar.
    /// FirstMission and FlawlessMission follow on firstMission and noDamageMission.
    /// </summary>
    public const string IDAchievement_CarWreck = "YOUR_ACHIEVEMENT_CARWRECK_ID";
    public const string IDAchievement_CarSmasher = "YOUR_ACHIEVEMENT_CARSMASHER_ID";
    public const string IDAchievement_DriftKing = "YOUR_ACHIEVEMENT_DRIFTKING_ID";
    public const string IDAchievement_Drowned = "YOUR_ACHIEVEMENT_DROWNED_ID";
    public const string IDAchievement_FirstMission = "YOUR_ACHIEVEMENT_FIRSTMISSION_ID";
    public const string IDAchievement_FlawlessMission = "YOUR_ACHIEVEMENT_FLAWLESSMISSION_ID";

    //IDS QUESTS
    public const string IDQuest_ramp = "LocoPorLasRampas";
    /// <summary>
    /// IDQuest_ramp and IDQuest_highspeed hold descriptive values, while every other quest ID here
    /// equals its own constant name. Renaming one of those constants does not change its stored
    /// value.
    /// </summary>
    public const string IDQuest_5gear = "IDQuest_5gear";
    public const string IDQuest_drift = "IDQuest_drift";
    public const string IDQuest_pandemonium = "IDQuest_pandemonium";
    public const string IDQuest_furyroad = "IDQuest_furyroad";
    public const string IDQuest_highspeed = "ATodaVelocidad";
    public const string IDQuest_carmaggedon = "IDQuest_carmaggedon";
    public const string IDQuest_longride = "IDQuest_longride";
    public const string IDQuest_hanghigh = "IDQuest_hanghigh";

    //PACK NAMES
    public const string PackrewardedGoldName = "PackrewardedGold";
    public const string PackrewardedSilverName = "PackrewardedSilver";
    /// <summary>
    /// Pack names follow a prefix-plus-index pattern, SilverPack1 to SilverPack6 and GoldPack1 to
    /// GoldPack6, matching the six coin amounts and six ingot amounts declared below.
    /// </summary>
    public const string PackCoinsOneName = "SilverPack1";
    public const string PackCoinsTwoName = "SilverPack2";
    public const string PackCoinsThreeName = "SilverPack3";
    public const string PackCoinsFourName = "SilverPack4";
    public const string PackCoinsFiveName = "SilverPack5";
    public const string PackCoinsSixName = "SilverPack6";
    public const string PackIngotsOneName = "GoldPack1";
    public const string PackIngotsTwoName = "GoldPack2";
    public const string PackIngotsThreeName = "GoldPack3";
    public const string PackIngotsFourName = "GoldPack4";
    public const string PackIngotsFiveName = "GoldPack5";
    public const string PackIngotsSixName = "GoldPack6";
    public const string StarterPackOne = "StarterPack";
    public const string StarterPackTwo = "StarterPack2";
    public const string BundleVehicles = "BundleVehicles";
    public const string WeekendOfferOne = "WeekendOfferOne";
    public const string WeekendOfferTwo = "WeekendOfferTwo";
    public const string WeekendOfferThree = "WeekendOfferThree";
    public const string WeekendOfferFour = "WeekendOfferFour";

    //CONSTANT GIFTS
    public const string ConstantGiftR = "R";
    /// <summary>
    /// This one is a char rather than a string like ConstantGiftR, so it compares against single
    /// characters.
    /// </summary>
    public const char ConstantGiftNumeral = '#';

    //IAP COINS
    public const int PackOneCoins = 20000;
    /// <summary>
    /// Coin amounts grow with the pack index; pack two gives five times pack one, 100000 against
    /// 20000.
    /// </summary>
    public const int PackTwoCoins = 100000;
    public const int PackThreeCoins = 210000;
    public const int PackFourCoins = 440000;
    public const int PackFiveCoins = 1500000;
    public const int PackSixCoins = 2400000;

    //IAP INGOTS
    public const int PackOneIngots = 15;
    public const int PackTwoIngots = 45;
    public const int PackThreeIngots = 75;
    public const int PackFourIngots = 150;
    public const int PackFiveIngots = 300;
    public const int PackSixIngots = 80000;

    //IAP REWARDED
    public const int PackrewardedGold = 1;
    public const int PackrewardedSilver = 2000;

    //TUTORIAL
    public const string keyTutorialFinished = "TutorialFinishedAndroid";
   
    //STARTERPACK 1
    public const eCar StarterPackCar = eCar.carSubaru;
    public const int StarterPackExhaust = 7;
    public const int StarterPackSpoiler = 3;
    public const int StarterPackWheel = 2;
    public const int StarterPackPaint = 4;
    public const int StarterPackSilverCoins = 30000;
    public const int StarterPackGoldCoins = 10;

    //STARTERPACK 2
    public const eCar StarterPackTwoCar = eCar.carTransAm;
    public const int StarterPackTwoExhaust = 2;
    public const int StarterPackTwoSpoiler = 1;
    public const int StarterPackTwoWheel = 2;
    public const int StarterPackTwoPaint = 0;
    public const int StarterPackTwoSilverCoins = 50000;
    public const int StarterPackTwoGoldCoins = 30;
    public const int TimeToNextStarterPackPush = 48; //horas

    //MISIONES
    public const int HoursToMissionsRotation = 6; //horas
    public const int HoursToGiftsRotation = 6; //horas
    public const int MaxMissionsFreerideActives = 5; //Maximo de las misiones disponibles en el Freeride    
    public const int MaxSecretGiftsActives = 3;
    public const int MissionVelocityTimeMultiplier = 150; //segundos
    public const int MissionBillsCoinsMultiplier = 100;

    //KEYS SAVE GAME
    public const string keyCar = "Car";
    /// <summary>
    /// The car customisation keys are short distinct codes that all start with C. Reading data
    /// already saved under them depends on these strings staying the same.
    /// </summary>
    public const string keyCarPaint = "CP";
    public const string keyCarSpoiler = "CS";
    public const string keyCarExhaust = "CE";
    public const string keyCarWheel = "CW";
    public const string keyCarUpgrade = "CU";
    public const string keyDifficult = "Difficult";
    public const string FirstAccessMission = "FirstAccessMission";    
    public const string keyLanguague = "Languague";
    public const string keyControls = "Controls";    
    public const string keyControlSide = "ControlSide";
    public const string keyIsRandom = "IsRandom";
    public const string keyLastGiftDate = "LastGiftDate";
    public const string keyLastGGPSSave = "LastGPSSave";
    public const string keyGPSPlayedTime = "GPSPlayedTime";
    public const string keyLastMissionFreerideDate = "LastMissionFreerideDate";
    public const string keyFilenameCloud = "FilenameSaved";  

    //URLS
    public const string urlRate = "https://play.google.com/store/apps/details?id=com.quaroteclimited.cardriving_t";

    //ANTIRADAR    
    public const int cVelocityRadar = 200;
    public const string keyTestNoFreerideSet = "TestNoFreerideSet";
    public const string keyTestNoFreeride = "TestNoFreeride";

    //INAPPINIT
    public const string keyTestInitNoAds = "InitNoAds";
    public const string googleAnalyticsID = "YOUR_GOOGLE_ANALYTICS_ID";    

    //NOTIFICATIONS
    public const string NotificationStarterPack = "NotificationStarterPack";
    /// <summary>
    /// Each notification key holds its own constant name as value, so the three keys stay distinct.
    /// </summary>
    public const string NotificationDailyGift = "NotificationDailyGift";
    public const string NotificationInactivity = "NotificationInactivity";
}
