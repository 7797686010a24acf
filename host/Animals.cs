// The host's stand-in for the garage scene and the player animals' assets: the Garage scene, each
// animal's skeleton prefab, its skeleton config and its look, built from blank placeholders.
using Animals;
using Animals.Animations;
using Animals.Camera;
using Animals.Damages;
using Animals.PlayerInput;
using Animals.Skeletons;
using States;
using UnityEngine;
using UnityEngine.SceneManagement;
using VisualisationsLoader = Cars.Skeletons.VisualisationsLoader;

namespace Host
{
    /// <summary>
    /// Register has to run before Fill, because Fill hands the MainScene the infos array that
    /// Register builds; with the order reversed, playerAnimalInfos would be set to null.
    /// </summary>
    public static class AnimalAssets
    {
        // Skeleton config name, look and size of each player animal; the first is owned from the start.
        static readonly string[] NAMES = { "Fox", "Bear" };
        /// <summary>
        /// SIZES is paired with NAMES by index, so the two arrays must stay the same length.
        /// Register loops to NAMES.Length and reads SIZES[i] on each pass.
        /// </summary>
        static readonly VisualisationsLoader.Size[] SIZES = { VisualisationsLoader.Size.SMALL, VisualisationsLoader.Size.MEDIUM };

        // The clips the animation code plays by name, with the state of the node that holds each.
        static readonly string[] CLIPS = { "Idle01", "Run", "Jump", "Dash", "Attack", "Hit Left", "Hit Right", "Hit Front", "Hit Back", "Springbok", "Rest" };
        /// <summary>
        /// Only the first five clips get a named state. Config gives clip index 5 onward ("Hit
        /// Left" through "Rest") the SPECIAL state, so reordering CLIPS changes which clip plays in
        /// which state.
        /// </summary>
        static readonly AnimalAnimationController.AnimalState[] STATES =
        {
            AnimalAnimationController.AnimalState.IDLE, AnimalAnimationController.AnimalState.MOVEMENT,
            AnimalAnimationController.AnimalState.JUMP, AnimalAnimationController.AnimalState.DASH,
            AnimalAnimationController.AnimalState.ATTACK
        };

        static PlayerAnimalsManager.PlayerAnimalInfo[] infos;

        public static void Register()
        {
            SceneManager.Register("Garage", BuildGarage);
            infos = new PlayerAnimalsManager.PlayerAnimalInfo[NAMES.Length];
            for (int i = 0; i < NAMES.Length; i++)
            {
                // Each animal gets its own clip objects. The same array goes to both Config and
                // Look, so the config's animation nodes and the look's Animation component hold
                // the same clip instances.
                AnimationClip[] clips = new AnimationClip[CLIPS.Length];
                for (int c = 0; c < clips.Length; c++)
                {
                    clips[c] = new AnimationClip { name = CLIPS[c], length = 1f };
                }
                // The path ends in the same name that Skeleton writes into skeletonConfigName.
                // AnimalSkeleton.Prepare copies that name onto the Animal, which is how the animal
                // finds this config.
                Resources.Register("Animals/SkeletonsConfigs/" + NAMES[i], new AnimalCommonConfigScriptableObject { commonConfig = Config(clips) });
                // The enum's name forms the folder, for example "Visualisations/MEDIUM/Bear". The
                // info below names the same look by visualisationPrefabName and visualisationSize.
                Resources.Register("Visualisations/" + SIZES[i] + "/" + NAMES[i], Look(NAMES[i], clips));
                infos[i] = new PlayerAnimalsManager.PlayerAnimalInfo
                {
                    skeleton = Skeleton(NAMES[i]),
                    visualisationPrefabName = NAMES[i],
                    visualisationSize = SIZES[i],
                    upgradesConfig = new Animals.Upgrades.UpgradesConfig()
                };
            }
        }

        /// <summary>
        /// What the MainScene's inspector holds: the animals, the garage camera and the level's steering buttons.
        /// </summary>
        public static void Fill(GameObject mainScene)
        {
            // Passing true lets the lookup find the manager even while its object is inactive.
            mainScene.GetComponentInChildren<PlayerAnimalsManager>(true).playerAnimalInfos = infos;
            // The steering buttons start hidden: only the chosen steering mode shows its controls.
            GameplayStateConnector level = mainScene.GetComponentInChildren<GameplayStateConnector>(true);
            level.steeringButtonLeft.gameObject.SetActive(false);
            level.steeringButtonRight.gameObject.SetActive(false);
            // Values for the garage's orbiting camera. Angle speeds are in degrees, so a manual
            // drag turns the camera 90 degrees per unit of input time.
            mainScene.GetComponentInChildren<GarageState>(true).cameraConfig = new GarageCamera.GarageCameraConfig
            {
                xAngle = 20f, startYAngle = 0f, distance = 6f, lookAtOffset = Vector3.up,
                cameraAutoAngleSpeed = 10f, cameraAutoSmoothSpeed = 5f, cameraManualAngleSpeed = 90f, cameraManualSmoothSpeed = 10f,
                steadyAfterTouchDuration = 1f, steadyAfterTouchSmoothDuration = 1f
            };
        }

        static void BuildGarage()
        {
            GameObject garage = new GameObject("GarageParent");
            // The garage holds only an empty pivot at the origin.
            Scenes.Child(garage, "carPivot").transform.position = new Vector3(0f, 0f, 0f);
        }

        static AnimalCommonConfig Config(AnimationClip[] clips)
        {
            // Serialized gives every null serializable class, array and list field an empty
            // instance, the way a loaded asset would have them. The lines below then overwrite the
            // fields that matter.
            AnimalCommonConfig config = Inspector.Serialized(new AnimalCommonConfig { runForce = 20f });
            // PreparePhysicalUpgrades interpolates between this config and the best one by upgrade
            // level. For example, controlability 1 gives 25 + (45 - 25) / 3 ≈ 31.7 degrees of
            // steering, and level 3 gives the full 45.
            config.worstPhysicsConfig = new SkeletonPhysicsConfiguration { maxSteerAngle = 25f, dashMultiplier = 1.5f, jumpForce = 8f };
            config.bestPhysicsConfig = new SkeletonPhysicsConfiguration { maxSteerAngle = 45f, dashMultiplier = 3f, jumpForce = 14f };
            config.skidmarkPrefab = Engine.MarkAsset(new GameObject("Skidmark"));
            config.skidmarkPrefab.AddComponent<ParticleSystem>();
            config.cameraRaycastLayerMask = LayerMask.GetMask("Default");
            // The animal starts on "Idle01", the first clip, so idle has to stay at index 0 of
            // CLIPS.
            config.initialAnimationClipName = CLIPS[0];
            config.animations = new AnimationNode[clips.Length];
            for (int c = 0; c < clips.Length; c++)
            {
                // Each node is serialized so that its transitions and other lists start empty
                // rather than null. Only idle and run get real transitions below.
                config.animations[c] = Inspector.Serialized(new AnimationNode
                {
                    clip = clips[c],
                    state = c < STATES.Length ? STATES[c] : AnimalAnimationController.AnimalState.SPECIAL
                });
            }
            // Idle and run take over from each other by speed.
            config.animations[0].transitions = new[] { Transition(clips[1], 1f, 1000f) };
            // With these ranges, the two nodes switch between idle and run as speed crosses 1.
            config.animations[1].transitions = new[] { Transition(clips[0], 0f, 1f) };
            return config;
        }

        static Transition Transition(AnimationClip to, float speedFrom, float speedTo)
        {
            return new Transition
            {
                animationClip = to,
                requirements = new Requirements { speedGreaterThan = speedFrom, speedLesserThan = speedTo }
            };
        }

        static GameObject Look(string name, AnimationClip[] clips)
        {
            GameObject look = new GameObject(name);
            Animation animation = look.AddComponent<Animation>();
            foreach (AnimationClip clip in clips)
            {
                animation.AddClip(clip, clip.name);
            }
            Scenes.Child(look, "Body").AddComponent<SkinnedMeshRenderer>();
            return look;
        }

        /// <summary>
        /// The skeleton prefab: the root names the skeleton config, its child "Animal" carries the
        /// player animal's components.
        /// </summary>
        static AnimalSkeleton Skeleton(string name)
        {
            GameObject root = new GameObject(name + "Skeleton");
            // The root stays inactive until every component has been added and filled, so no
            // component wakes up with empty fields.
            root.SetActive(false);
            root.AddComponent<AnimalSkeleton>().skeletonConfigName = name;
            GameObject animal = Scenes.Child(root, "Animal");
            Rigidbody body = animal.AddComponent<Rigidbody>();
            // A heavy body, so that collisions and forces move the animal only moderately.
            body.mass = 100f;
            // The ground's friction, which the engine's physics would give.
            body.drag = 0.5f;
            animal.AddComponent<Collider>();
            animal.AddComponent<Animal>();
            animal.AddComponent<AnimalPlayerInput>();
            animal.AddComponent<AnimalCamera>();
            animal.AddComponent<AnimalAnimationController>();
            animal.AddComponent<AnimalSpecialMove>().sombrero = Engine.MarkAsset(new GameObject("Sombrero"));
            Scenes.Child(animal, "sombrero spot");
            animal.AddComponent<AnimalTimedEffects>();
            // The two flame points are children of the animal, so they follow it as it moves.
            animal.AddComponent<AnimalFlameEffects>().flameThrowers = new[] { Scenes.Child(animal, "FlameLeft").transform, Scenes.Child(animal, "FlameRight").transform };
            AudioSource dashSource = Scenes.Child(animal, "DashSound").AddComponent<AudioSource>();
            // A loop that the dash behaviour fades in and out; silent until the first dash.
            dashSource.clip = new AudioClip { name = "DASH_LOOP" };
            dashSource.playOnAwake = false;
            dashSource.volume = 0f;
            // The dash behaviour receives the source directly rather than looking it up.
            animal.AddComponent<AnimalDashingSoundBehaviour>().dashSource = dashSource;
            animal.AddComponent<AnimalCollision>();
            // Every component on the animal, including Rigidbody and Collider, has its
            // serializable fields filled. The root's AnimalSkeleton is left as set above.
            foreach (Component component in animal.GetComponents<Component>())
            {
                Inspector.Serialized(component);
            }
            // The whole skeleton becomes an asset that spawns are cloned from, and it is activated
            // only once it is complete.
            Engine.MarkAsset(root);
            root.SetActive(true);
            // Register stores this component in the animal's info as the skeleton that gets
            // spawned.
            return root.GetComponent<AnimalSkeleton>();
        }
    }
}
