// The start of the game: does Unity's part. The scene table: for each scene the code loads, a build()
// that makes the root objects with the game's components that the code looks up there
// (FindObjectOfType, GameObject.Find, the X.Instance singletons, the cameras), and no more.
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    public static class Scenes
    {
        public const string First = "SceneInit";
        public const string LoadResources = "SceneLoadResources";

        /// <summary>The remote-config server BxServerStandalone reads (a setting; never the address in the code).</summary>
        public static string ConfigUrl;

        public static void Register()
        {
            EngineHost.RegisterScene(First, BuildInit);
            EngineHost.RegisterScene(LoadResources, BuildLoadResources);
            EngineHost.RegisterScene(eScene.SceneMenu.ToString(), BuildMenu);
            EngineHost.RegisterScene(eScene.SceneMissions.ToString(), BuildMissions);
            EngineHost.RegisterScene(eScene.SceneInGame.ToString(), BuildInGame);
        }

        /// <summary>A root object of the scene: the game's component of that name, its serialized fields set.</summary>
        static GameObject Place(string name, Transform parent = null)
        {
            return Prefabs.Part(parent != null ? parent.gameObject : null, name);
        }

        static GameObject MakeCamera(string name, Transform parent, string tag = "Untagged")
        {
            GameObject cam = new GameObject(name, typeof(Camera));
            cam.tag = tag;
            if (parent != null) cam.transform.SetParent(parent, false);
            return cam;
        }

        // The first scene: InitGame and the singletons that live through the whole game.
        static void BuildInit()
        {
            Place("InitGame");
            Prefabs.FillList(Place("PrefabsList").GetComponent<PrefabsList>());
            Place("GooglePlayServicesHandler");
            Place("FirebaseRemoteConfigManager");
            Place("NotificationsAdapter");
            Place("GuiManager");

            GameObject server = Place("BxServerStandalone");
            Prefabs.Set(server.GetComponent<BxServerStandalone>(), "_url", ConfigUrl);
            Object.DontDestroyOnLoad(server);
        }

        // Loads the resources: the "Main" object (kept across scenes) with what lives with it.
        static void BuildLoadResources()
        {
            GameObject main = Place("Main");
            Missions.Fill(main.AddComponent<MissionManager>());
            Place("SoundManager", main.transform);
            new GameObject("WeekendPackManager", typeof(Newtonsoft.Json.Linq.WeekendPackManager)).transform.SetParent(main.transform, false);
            GameObject gifts = Place("SecretsGiftsManager", main.transform);
            foreach (eZone zone in System.Enum.GetValues(typeof(eZone)))
            {
                GameObject gift = Place("SecretGift", gifts.transform);
                gift.name = "SecretGift_" + zone;
                gift.transform.position = new Vector3(100f * (int)zone - 500f, 0f, 40f * ((int)zone % 3) - 40f);
                Prefabs.Set(gift.GetComponent<SecretGift>(), "zone", zone);
            }
            Place("AchievementsManager", main.transform);
            Place("ResourcesLoader");
        }

        // The garage: the car's stand with its camera, the fade; GuiManager opens GuiCarSelection.
        static void BuildMenu()
        {
            GameObject stand = Place("GuiCarPosition");
            MakeCamera("CarCamera", stand.transform).AddComponent<DragMouseOrbit>();
            Place("FadeScreen");
        }

        // The mission selection: the fade; GuiManager opens GuiMissionSelection.
        static void BuildMissions()
        {
            Place("FadeScreen");
        }

        // The city: the game, the player's spawn point, the chase camera, the traffic, the mission
        // accesses, the free-ride challenges, the quests, the billboards' cross-promotion, the free ride's
        // rewarded-ad countdown and a speed camera.
        static void BuildInGame()
        {
            Place("Game");
            Place("PlayerSpawnPoint");
            MakeCamera("Main Camera", null, "MainCamera").AddComponent<CarCamerasController>();
            Place("FadeScreen");
            City(Place("SpawnPointHandler").GetComponent<SpawnPointHandler>());
            Place("IaCarList");
            Place("GPSWaypointsController");
            Place("QuestManager");
            Place("CartelerasManager");
            Place("GuiShowAds");
            GameObject access = Place("MissionsAccessController");
            int n = 0;
            foreach (Transform point in access.transform) point.position = new Vector3(60f * ++n, 0f, 120f);
            GameObject challenges = Place("MissionsFreeRideManager");
            n = 0;
            foreach (string challenge in new[] { "AccessMissionDrift", "AccessMissionVelocity", "AccessMissionBills", "AccessMissionFootball" })
            {
                GameObject point = Place(challenge, challenges.transform);
                point.transform.position = new Vector3(-60f * ++n, 0f, 120f);
                point.AddComponent<BoxCollider>().isTrigger = true;
            }
            GameObject radar = Place("RadarController", Place("SpeedRadarController").transform);
            radar.transform.position = new Vector3(1.3f, 0f, 300f);
            Prefabs.Set(radar.GetComponent<RadarController>(), "_reward", 1000);
            radar.AddComponent<BoxCollider>().isTrigger = true;
        }

        static T Make<T>(string name, Vector3 position, Transform parent = null) where T : Component
        {
            GameObject go = new GameObject(name, typeof(T));
            go.transform.SetParent(parent, false);
            go.transform.position = position;
            return go.GetComponent<T>();
        }

        // What lives in the city: a traffic route up the east lane and down the west lane of the road
        // (a spawn point at each end), a pedestrian walking the pavement ahead of the start, a ship
        // sailing round three buoys off the coast, a football pitch, the sun.
        static void City(SpawnPointHandler spawns)
        {
            Transform route = new GameObject("TrafficRoute").transform;
            Vector3[] corners = { new Vector3(5f, 0f, 0f), new Vector3(5f, 0f, 600f), new Vector3(-5f, 0f, 600f), new Vector3(-5f, 0f, 0f) };
            for (int i = 0; i < corners.Length; i++) Make<WayPoint>("WayPoint" + i, corners[i], route);
            SpawnPoint north = Make<SpawnPoint>("SpawnPointNorth", corners[0]), south = Make<SpawnPoint>("SpawnPointSouth", corners[2]);
            Prefabs.Set(north, "_StartFromThis", route.GetChild(0).GetComponent<WayPoint>());
            Prefabs.Set(south, "_StartFromThis", route.GetChild(2).GetComponent<WayPoint>());
            Prefabs.Set(south, "_Direction", CardinalDirection.South);
            Prefabs.Set(spawns, "_SpawnPoints", new[] { north, south });

            GameObject walker = Place("People", Place("PeopleSpawner", Place("PeopleController").transform).transform);
            walker.transform.position = new Vector3(9f, 0f, 110f);
            walker.transform.Find("_limitLeft").position = new Vector3(9f, 0f, 100f);
            walker.transform.Find("_limitRight").position = new Vector3(9f, 0f, 125f);

            ShipsController ships = Make<ShipsController>("ShipsController", Vector3.zero);
            Transform buoys = new GameObject("ShipsWaypoints").transform;
            Vector3[] sea = { new Vector3(-400f, 0f, 0f), new Vector3(-400f, 0f, 600f), new Vector3(-700f, 0f, 300f) };
            ShipsWaypoints[] w = new ShipsWaypoints[sea.Length];
            for (int i = 0; i < sea.Length; i++) w[i] = Make<ShipsWaypoints>("Buoy" + i, sea[i], buoys);
            for (int i = 0; i < sea.Length; i++) Prefabs.Set(w[i], "_nextWaypoint", w[(i + 1) % sea.Length]);
            Ships ship = Make<Ships>("Ship", sea[0]);
            ship.gameObject.AddComponent<MeshRenderer>();
            Prefabs.Set(ship, "_velocity", 10f);
            Prefabs.Set(ships, "_ships", new[] { ship });
            Prefabs.Set(ships, "_waypointsContainer", buoys.gameObject);

            // The football pitch beside the football access point: two goals, the side lines and the ball.
            Football pitch = Make<Football>("Football", new Vector3(-240f, 0f, 200f));
            Prefabs.Set(pitch, "_explosionPrefab", EngineHost.MakePrefab("Explosion"));
            Prefabs.Set(Make<Goals>("GoalTwo", new Vector3(-240f, 0f, 240f), pitch.transform), "_goal", Goals.eGoal.Two);
            Make<Goals>("GoalOne", new Vector3(-240f, 0f, 160f), pitch.transform);
            Make<FootballLateral>("SideLines", new Vector3(-240f, 0f, 200f), pitch.transform);
            Rigidbody ball = Make<Rigidbody>("Ball", new Vector3(-240f, 0f, 200f), pitch.transform);
            ball.gameObject.tag = "Ball";

            DayTime sun = Make<DayTime>("Sun", Vector3.zero);
            Prefabs.Set(sun, "_TimeToAdvance", 1f);
            Prefabs.Set(sun, "_AdvanceFactor", 1f);
        }
    }
}
