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

        static GameObject Camera(string name, Transform parent, string tag = "Untagged")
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
            Place("FirebaseAnalyticsManager");
            Place("NotificationsAdapter");
            Camera("GuiCamera", Place("GuiManager").transform);

            GameObject server = Place("BxServerStandalone");
            Prefabs.Set(server.GetComponent<BxServerStandalone>(), "_url", ConfigUrl);
            Object.DontDestroyOnLoad(server);
        }

        // Loads the resources: the "Main" object (kept across scenes) with what lives with it.
        static void BuildLoadResources()
        {
            GameObject main = Place("Main");
            main.AddComponent<MissionManager>();
            Place("SoundManager", main.transform);
            new GameObject("WeekendPackManager", typeof(Newtonsoft.Json.Linq.WeekendPackManager)).transform.SetParent(main.transform, false);
            Place("ResourcesLoader");
        }

        // The garage: the car's stand with its camera, the fade; GuiManager opens GuiCarSelection.
        static void BuildMenu()
        {
            GameObject stand = Place("GuiCarPosition");
            Camera("CarCamera", stand.transform).AddComponent<DragMouseOrbit>();
            Place("FadeScreen");
            Place("SecretsGiftsManager");
        }

        // The mission selection: the fade; GuiManager opens GuiMissionSelection.
        static void BuildMissions()
        {
            Place("FadeScreen");
        }

        static void BuildInGame()
        {
            Place("FadeScreen");
            Camera("Main Camera", null, "MainCamera");
        }
    }
}
