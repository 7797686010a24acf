// The host's stand-in for the engine's scene files: builds the scenes the game loads from blank
// placeholders and the inspector values the game's code reads.
using System;
using System.Linq;
using System.Reflection;
using Common.Behaviours;
using Common.Managers;
using Common.Managers.States;
using Gameplay;
using Gameplay.Audio;
using GameUI;
using Maps;
using States;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Scenes
    {
        public const string SEE_OTHER_GAMES_ANDROID = "market://search?q=pub:OtherGames";
        public const string SEE_OTHER_GAMES_IOS = "itms-apps://search?term=OtherGames";
        public const string BUNDLE_IDENTIFIER = "com.othergames.citygame";

        public static void Register()
        {
            // The main scene is built on demand by BuildMainScene; the animal assets, city and
            // level register their own scenes.
            SceneManager.Register("MainScene", BuildMainScene);
            AnimalAssets.Register();
            City.Register();
            Level.Register();
        }

        /// <summary>
        /// An empty world with the game's start on one object, as the engine opens the first scene.
        /// </summary>
        public static void Boot()
        {
            // The engine is reset before any singleton is cleared or scene registered, so each
            // Boot starts from an empty world.
            Engine.Reset();
            // A new run of the game: its plain singletons start anew too.
            foreach (Type type in typeof(StartGame).Assembly.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>)))
            {
                // Each direct subclass of Singleton<> has its own closed base type with its own
                // static "instance" field, so every one is set to null separately; classes
                // deriving from such a subclass are not matched by this test.
                type.BaseType.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            }
            Register();
            // The game's start component goes on a fresh object in the empty world.
            new GameObject("StartGame").AddComponent<StartGame>();
        }

        static void BuildMainScene()
        {
            // Built under an inactive root, so that Awake sees the filled fields.
            GameObject root = new GameObject("MainScene");
            root.SetActive(false);

            GameObject managers = Child(root, "Managers");
            // One child per concrete Manager type, in full-name order, so the hierarchy is the
            // same on every run.
            foreach (Type type in GameTypes(typeof(Manager)))
            {
                Child(managers, type.Name).AddComponent(type);
            }
            Child(root, "DeveloperMode").AddComponent<DeveloperModeBehaviour>();

            // ClipsManager requires its EnumToClip, so adding it added one.
            EnumToClip clips = root.GetComponentInChildren<EnumToClip>(true);
            // UpdateEnum fills the pairs first; each one then gets a clip named after it, two
            // seconds long.
            clips.UpdateEnum();
            foreach (EnumToClip.NameAndClip pair in clips.pairs)
            {
                pair.clip = new AudioClip { name = pair.name, length = 2f };
            }

            CameraController cameraController = Child(root, "CameraController").AddComponent<CameraController>();
            cameraController.camera = Child(cameraController.gameObject, "Main Camera").AddComponent<Camera>();
            // Tags the camera as MainCamera.
            cameraController.camera.tag = "MainCamera";
            WeatherManager weather = root.GetComponentInChildren<WeatherManager>(true);
            weather.globalDirectionalLight = Child(root, "Directional Light").AddComponent<Light>();
            // Only DAY and GARAGE weather exist, each with a skybox material named after it; only
            // DAY has halos and lights.
            foreach (WeatherManager.WeatherType type in new[] { WeatherManager.WeatherType.DAY, WeatherManager.WeatherType.GARAGE })
            {
                weather.weatherInfos.Add(new WeatherManager.WeatherInfo { type = type, skyboxMaterial = new Material { name = type.ToString() }, hasHalosAndLights = type == WeatherManager.WeatherType.DAY });
            }

            GameObject canvas = Child(root, "Canvas");
            root.GetComponentInChildren<CanvasManager>(true).canvas = canvas.AddComponent<Canvas>();
            CommonUIManager commonUI = root.GetComponentInChildren<CommonUIManager>(true);
            commonUI.background = Child(canvas, "Background").AddComponent<BackgroundController>();
            commonUI.backgroundOverlay = Child(canvas, "BackgroundOverlay");
            commonUI.topBar = Child(canvas, "TopBar").AddComponent<TopBarController>();
            Inspector.Fill(commonUI.topBar);

            GameObject states = Child(canvas, "States");
            foreach (Type type in GameTypes(typeof(State)))
            {
                // Every concrete State type gets its own object under "States", in full-name
                // order, filled before its connector is hidden.
                State state = (State)Child(states, type.Name).AddComponent(type);
                Inspector.Fill(state);
                // A view stays hidden until its state starts.
                ((Component)type.GetField("connector").GetValue(state)).gameObject.SetActive(false);
            }
            TitleState title = root.GetComponentInChildren<TitleState>(true);
            // The three text values come from the constants at the top of this class.
            title.seeOtherGamesAndroid = SEE_OTHER_GAMES_ANDROID;
            title.seeOtherGamesIOS = SEE_OTHER_GAMES_IOS;
            root.GetComponentInChildren<RateUsState>(true).bundleIdentifier = BUNDLE_IDENTIFIER;
            ControlSettingsStateConnector controls = root.GetComponentInChildren<ControlSettingsStateConnector>(true);
            // Both scheme toggles share one group, so turning one on turns the other off.
            controls.scheme1Toggle.group = controls.toggleGroup;
            controls.scheme2Toggle.group = controls.toggleGroup;

            foreach (Manager manager in root.GetComponentsInChildren<Manager>(true))
            {
                // Managers are filled only after the state and UI fields above are in place.
                Inspector.Fill(manager);
            }
            AnimalAssets.Fill(root);
            Views.Fill(root);
            // Activation comes last, after AnimalAssets and Views have filled in the rest, so
            // every Awake runs on a finished hierarchy.
            root.SetActive(true);
        }

        static Type[] GameTypes(Type baseType)
        {
            // Returns every concrete, non-generic-definition type in the game's assembly
            // assignable to baseType, including baseType itself when concrete, sorted by full
            // name.
            return typeof(StartGame).Assembly.GetTypes()
                .Where(t => baseType.IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition)
                .OrderBy(t => t.FullName).ToArray();
        }

        public static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            // Passing false keeps the child's local transform instead of adjusting it to keep a
            // world position.
            child.transform.SetParent(parent.transform, false);
            return child;
        }
    }
}
