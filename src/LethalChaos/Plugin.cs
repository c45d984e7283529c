/*
 * Sets up the mod when the plugin loads. It reads two asset bundles stored beside the DLL, copies
 * sounds, prefabs and a material into static fields, registers the host prefab with LethalLib's
 * network prefab list and runs every non-public method marked RuntimeInitializeOnLoadMethod. It
 * then copies the chaos settings into EntropyEngine and builds the engine. Every setting is a
 * static BepInEx ConfigEntry bound in bindVars or bindEvents, and each bound entry is also added
 * to the LethalConfig in-game menu. bindVars also installs MonoMod On hooks on the main menu, the
 * ship teleporter and the forest giant; these swap or add audio when the clevelandBrown or
 * customMenuMusic settings call for it. The public static fields can be read without a plugin
 * instance, but they stay null until Awake has run.
 */
using System;
using BepInEx;
using BepInEx.Configuration;
using TelvoNor;
using GameNetcodeStuff;
using Unity.Netcode;
using System.IO;
using System.Reflection;
using UnityEngine;
using Unity.Collections;
using LethalLib.Modules;
using LethalConfig;
using LethalConfig.ConfigItems;
using LethalConfig.ConfigItems.Options;
using On;
using LethalChaos.EntropySystem.MonsterSpawner;

namespace LethalChaos
{
    /// <summary>
    /// BepInEx finds this class through the attribute and calls Awake once when the plugin loads.
    /// The inherited Config property used throughout the class is this plugin's own config file,
    /// and it is keyed by the GUID given here.
    /// </summary>
    [BepInPlugin(PluginInfo.PLUGIN_GUID, PluginInfo.PLUGIN_NAME, PluginInfo.PLUGIN_VERSION)]
    public class Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// Set only inside the MenuManager.Awake hook, and only when the menu music was replaced,
        /// so it holds that menu instance; otherwise it stays null.
        /// </summary>
        MenuManager menuManager = null;
        /// <summary>
        /// Created once, at the very end of Awake, after the two EntropyEngine multipliers have
        /// been set from the config.
        /// </summary>
        EntropyEngine engine;

        //asset stuff
        public static class Assets
        {
            /// <summary>
            /// Bundle with the host prefab and most of the clips and the material; Awake loads
            /// almost every asset from it, so it must be loaded first.
            /// </summary>
            public static AssetBundle MainAssetBundle;
            /// <summary>
            /// Second bundle; Awake takes only missilePrefab, pufferCloud and pufferSound from it,
            /// so an asset name used with the wrong bundle gives null.
            /// </summary>
            public static AssetBundle PrefabAssetBundle;

            /// <summary>
            /// Must run before any LoadAsset call in Awake. Both bundle files are looked up by
            /// fixed names in the folder that holds the plugin DLL, so they have to be shipped next
            /// to it.
            /// </summary>
            public static void PopulateAssets()
            {
                // Location is the full path of the loaded plugin DLL, and GetDirectoryName removes
                // the file name. For example, a DLL at plugins/LethalChaos/LethalChaos.dll makes
                // the main bundle path plugins/LethalChaos/chaosbundle.
                var dllFolderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                MainAssetBundle = AssetBundle.LoadFromFile(Path.Combine(dllFolderPath, "chaosbundle"));
                PrefabAssetBundle = AssetBundle.LoadFromFile(Path.Combine(dllFolderPath, "lethalchaosprefabs"));
                // AssetBundle.LoadFromFile returns null when a file cannot be loaded. Only the
                // main bundle is checked, and the method just logs an error and returns, so Awake
                // carries on either way.
                if (MainAssetBundle == null)
                {
                    Debug.LogError("Failed to load custom assets.");
                }
            }
        }

        
        /// <summary>
        /// Holds the prefab asset loaded from the bundle, not a spawned object; Awake passes it to
        /// NetworkPrefabs.RegisterNetworkPrefab.
        /// </summary>
        public static GameObject ChaosHostRef;
        public static GameObject ChaosHost;
        public static LethalChaos.EntropySystem.Networking.LethalNet rpcCalls;

        /// <summary>
        /// The clip, prefab and material fields are static so they can be read without a plugin
        /// instance. Each one is filled by name in Awake, and Unity's LoadAsset returns null for a
        /// name missing from its bundle.
        /// </summary>
        public static AudioClip fard1;
        public static AudioClip fard2;
        public static AudioClip fard3;
        public static AudioClip burp1;
        public static AudioClip burp2;
        public static AudioClip burp3;
        public static AudioClip squish;
        public static GameObject Pong;
        public static GameObject Amogus;
        public static AudioClip mogusSound;
        public static AudioClip medkit;
        public static AudioClip expandSound;
        public static AudioClip blastNoise;
        public static GameObject pufferCloud;
        public static AudioClip pufferSound;
        public static AudioClip clevelandBrownMusic;
        public static AudioClip clevelandTele;
        public static AudioClip gangnamOP;
        public static AudioClip gangnamStyle;
        /// <summary>
        /// Material loaded from the main bundle under the name pickleMaterial.
        /// </summary>
        public static Material pickleMaterial;
        public static GameObject missilePrefab;

        /// <summary>
        /// Built once at the end of Awake and kept internal to this assembly.
        /// </summary>
        internal static InputMap controls;

        /// <summary>
        /// The config entry fields are null until bindVars runs, so reading .Value any earlier
        /// throws.
        /// </summary>
        public static ConfigEntry<float> levelOfChaos;
        public static ConfigEntry<float> fogChance;
        public static ConfigEntry<float> randomOutcomeMultiplier;
        public static ConfigEntry<float> maxMonsterCount;
        public static ConfigEntry<float> maxObjectCount;
        public static ConfigEntry<bool> allowPong;
        public static ConfigEntry<bool> clevelandBrown;
        public static ConfigEntry<string> customMenuMusic;

        /// <summary>
        /// Range -1 to 5 with a default of 0, set by the sliders in bindVars. The description says
        /// the value is added per day on top of the base setting.
        /// </summary>
        public static ConfigEntry<float> levelOfChaosScaling;
        public static ConfigEntry<float> outcomeMultScaling;

        /// <summary>
        /// Event multipliers e0 to e46, 47 entries in all. Each one is bound in bindEvents with a
        /// slider from 0 to 10 and a default of 1, and the number is the order they are bound in
        /// there.
        /// </summary>
        public static ConfigEntry<float> e0;
        public static ConfigEntry<float> e1;
        public static ConfigEntry<float> e2;
        public static ConfigEntry<float> e3;
        public static ConfigEntry<float> e4;
        public static ConfigEntry<float> e5;
        public static ConfigEntry<float> e6;
        public static ConfigEntry<float> e7;
        public static ConfigEntry<float> e8;
        public static ConfigEntry<float> e9;
        public static ConfigEntry<float> e10;
        public static ConfigEntry<float> e11;
        public static ConfigEntry<float> e12;
        public static ConfigEntry<float> e13;
        public static ConfigEntry<float> e14;
        public static ConfigEntry<float> e15;
        public static ConfigEntry<float> e16;
        public static ConfigEntry<float> e17;
        public static ConfigEntry<float> e18;
        public static ConfigEntry<float> e19;
        public static ConfigEntry<float> e20;
        public static ConfigEntry<float> e21;
        public static ConfigEntry<float> e22;
        public static ConfigEntry<float> e23;
        public static ConfigEntry<float> e24;
        public static ConfigEntry<float> e25;
        public static ConfigEntry<float> e26;
        public static ConfigEntry<float> e27;
        public static ConfigEntry<float> e28;
        public static ConfigEntry<float> e29;
        public static ConfigEntry<float> e30;
        public static ConfigEntry<float> e31;
        public static ConfigEntry<float> e32;
        public static ConfigEntry<float> e33;
        public static ConfigEntry<float> e34;
        public static ConfigEntry<float> e35;
        public static ConfigEntry<float> e36;
        public static ConfigEntry<float> e37;
        public static ConfigEntry<float> e38;
        public static ConfigEntry<float> e39;
        public static ConfigEntry<float> e40;
        public static ConfigEntry<float> e41;
        public static ConfigEntry<float> e42;
        public static ConfigEntry<float> e43;
        public static ConfigEntry<float> e44;
        public static ConfigEntry<float> e45;
        public static ConfigEntry<float> e46;

        

        /// <summary>
        /// The order is fixed. The bundles must load before any LoadAsset call, the config must be
        /// bound before levelOfChaos and randomOutcomeMultiplier are read further down, and the
        /// multipliers must be set before the engine is constructed.
        /// </summary>
        void Awake()
        {
            Debug.Log("Lethal Chaos: Loading Network Host...");
            // Every later LoadAsset call dereferences MainAssetBundle or PrefabAssetBundle, so
            // this must come first.
            Assets.PopulateAssets();
            // bindVars also installs the audio hooks. The hook lambdas read the static clip fields
            // only when the hook fires, so it does not matter that the clips are assigned after
            // this call.
            bindVars();

            // Each asset name has to match the name stored in the bundle exactly; a mismatch
            // leaves the field null with no error here.
            ChaosHostRef = Assets.MainAssetBundle.LoadAsset<GameObject>("ChaosHost");
            fard1 = Assets.MainAssetBundle.LoadAsset<AudioClip>("fart1");
            fard2 = Assets.MainAssetBundle.LoadAsset<AudioClip>("fart2");
            fard3 = Assets.MainAssetBundle.LoadAsset<AudioClip>("fart3");
            burp1 = Assets.MainAssetBundle.LoadAsset<AudioClip>("Burp1");
            burp2 = Assets.MainAssetBundle.LoadAsset<AudioClip>("Burp2");
            burp3 = Assets.MainAssetBundle.LoadAsset<AudioClip>("Burp3");
            squish = Assets.MainAssetBundle.LoadAsset<AudioClip>("squish");
            Pong = Assets.MainAssetBundle.LoadAsset<GameObject>("Pong");
            Amogus = Assets.MainAssetBundle.LoadAsset<GameObject>("Amogus");
            mogusSound = Assets.MainAssetBundle.LoadAsset<AudioClip>("mogus");
            medkit = Assets.MainAssetBundle.LoadAsset<AudioClip>("medkit");
            clevelandBrownMusic = Assets.MainAssetBundle.LoadAsset<AudioClip>("clevelandBrown");
            clevelandTele = Assets.MainAssetBundle.LoadAsset<AudioClip>("clevelandno");
            gangnamOP = Assets.MainAssetBundle.LoadAsset<AudioClip>("OP");
            gangnamStyle = Assets.MainAssetBundle.LoadAsset<AudioClip>("gangnamstyle");
            pickleMaterial = Assets.MainAssetBundle.LoadAsset<Material>("pickleMaterial");
            expandSound = Assets.MainAssetBundle.LoadAsset<AudioClip>("bigboi");
            // missilePrefab, pufferCloud and pufferSound come from PrefabAssetBundle; all other
            // assets in this block come from MainAssetBundle.
            missilePrefab = Assets.PrefabAssetBundle.LoadAsset<GameObject>("ChaosMissile");
            blastNoise = Assets.MainAssetBundle.LoadAsset<AudioClip>("ShotgunBlast");
            pufferCloud = Assets.PrefabAssetBundle.LoadAsset<GameObject>("Sporecloud");
            pufferSound = Assets.PrefabAssetBundle.LoadAsset<AudioClip>("PuffSFX");

            // Calls ToString on MainAssetBundle directly, so this line depends on the bundle
            // having loaded.
            Debug.Log("Lethal Chaos Asset Bundle: " + Assets.MainAssetBundle.ToString());
            // The null-conditional makes a missing host prefab log as an empty value instead of
            // throwing, so the log shows whether LoadAsset found it.
            Debug.Log("Lethal Chaos Host Obj: " + ChaosHostRef?.ToString());

            // Registering the host prefab while the plugin loads puts it in the network prefab
            // list before any game session is hosted or joined.
            NetworkPrefabs.RegisterNetworkPrefab(ChaosHostRef);

            Debug.Log("Lethal Chaos: Patching Network Methods...");

            // Collects the types of this plugin assembly so their initialiser methods can be found
            // and called below.
            Type[] types;
            try
            {
                types = Assembly.GetExecutingAssembly().GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // When some types cannot load, ReflectionTypeLoadException.Types still holds the
                // ones that did load, with null entries for the failures.
                Debug.LogWarning("Lethal Chaos: ReflectionTypeLoadException during GetTypes(), using partial type list. " + e.Message);
                types = e.Types;
            }
            foreach (var type in types)
            {
                // Skips the null entries that the partial type list from the catch block can
                // contain.
                if (type == null)
                {
                    continue;
                }
                // The flags cover only non-public methods, both static and instance, so a public
                // method with the attribute is not found by this loop.
                var methods = type.GetMethods(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
                foreach (var method in methods)
                {
                    // Passing false means only attributes declared on the method itself count, not
                    // ones inherited from a base definition.
                    var attributes =
                        method.GetCustomAttributes(typeof(RuntimeInitializeOnLoadMethodAttribute), false);
                    if (attributes.Length > 0)
                    {
                        // Each matching method is invoked with no target and no arguments,
                        // immediately, in the order GetTypes and GetMethods return them.
                        method.Invoke(null, null);
                    }
                }
            }
            Debug.Log("Lethal Chaos: Creating The Entropy Engine");
            // Copies the saved slider values into EntropyEngine's static multipliers before the
            // engine is created. Changing the sliders later has no effect on them until the
            // Generate New Seed button copies them again.
            EntropyEngine.EventHookMultiplier = levelOfChaos.Value;
            EntropyEngine.EventChanceMultiplier = randomOutcomeMultiplier.Value;
            // The only place in this file that constructs the engine; the menu button calls the
            // static LaunchEngine method instead.
            engine = new EntropyEngine();

            // Created after the engine, as the last setup step before the load message.
            controls = new InputMap();
            Logger.LogInfo($"Lethal Chaos is loaded!");
        }

        /// <summary>
        /// Binds the 47 per-event multipliers plus the clevelandBrown and customMenuMusic settings,
        /// and adds a menu item for each. It is called from the end of bindVars, so it runs exactly
        /// once, from Awake.
        /// </summary>
        public void bindEvents()
        {
            //Random Explosion Chance Multiplier
            e0 = Config.Bind<float>("Event Frequencies", "Random Explosion Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            // Every event entry sits in the Event Frequencies section with a default of 1, and its
            // slider runs from 0 to 10. Config.Bind returns the stored value when the section and
            // key already exist in the file, so the default applies only the first time. Renaming
            // a key string therefore creates a fresh entry and leaves the old saved value unused.
            var cc0 = new FloatSliderConfigItem(e0, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            // Adding the item is what makes the entry appear in the LethalConfig menu.
            // RequiresRestart false lets the slider write to the entry while the game is running.
            LethalConfigManager.AddConfigItem(cc0);

            //Spawn Outside Enemy Chance Multiplier
            e1 = Config.Bind<float>("Event Frequencies", "Spawn Outside Enemy Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc1 = new FloatSliderConfigItem(e1, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc1);

            //Spawn Trap Chance Multiplier
            e2 = Config.Bind<float>("Event Frequencies", "Spawn Trap Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc2 = new FloatSliderConfigItem(e2, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc2);

            //Spawn Turret Chance Multiplier
            e3 = Config.Bind<float>("Event Frequencies", "Spawn Turret Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc3 = new FloatSliderConfigItem(e3, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc3);

            //Spawn Mine Chance Multiplier
            e4 = Config.Bind<float>("Event Frequencies", "Spawn Mine Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            // Same pattern as cc0: the ConfigEntry holds the value and the slider item only
            // exposes it in the menu.
            var cc4 = new FloatSliderConfigItem(e4, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc4);

            //Spawn Inside Enemy Chance Multiplier
            e5 = Config.Bind<float>("Event Frequencies", "Spawn Inside Enemy Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc5 = new FloatSliderConfigItem(e5, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc5);

            //Spawn Hive Chance Multiplier
            e6 = Config.Bind<float>("Event Frequencies", "Spawn Hive Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc6 = new FloatSliderConfigItem(e6, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc6);

            //Spawn Random Prop Outside Chance Multiplier
            e7 = Config.Bind<float>("Event Frequencies", "Spawn Random Prop Outside Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc7 = new FloatSliderConfigItem(e7, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc7);

            //Spawn Random Prop Inside Chance Multiplier
            e8 = Config.Bind<float>("Event Frequencies", "Spawn Random Prop Inside Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc8 = new FloatSliderConfigItem(e8, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc8);

            //Spawn Random Item Chance Multiplier
            e9 = Config.Bind<float>("Event Frequencies", "Spawn Random Item Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc9 = new FloatSliderConfigItem(e9, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc9);

            //Teleport Player Chance Multiplier
            e10 = Config.Bind<float>("Event Frequencies", "Teleport Player Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            // The setting is read through e10.Value, so the slider's 0 to 10 range is the only
            // bound applied in this file.
            var cc10 = new FloatSliderConfigItem(e10, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc10);

            //Lightning Bolt Chance Multiplier
            e11 = Config.Bind<float>("Event Frequencies", "Lightning Bolt Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc11 = new FloatSliderConfigItem(e11, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc11);

            //Drunk Effect Chance Multiplier
            e12 = Config.Bind<float>("Event Frequencies", "Drunk Effect Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc12 = new FloatSliderConfigItem(e12, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc12);

            //Factory Light Flickering Chance Multiplier
            e13 = Config.Bind<float>("Event Frequencies", "Factory Light Flickering Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc13 = new FloatSliderConfigItem(e13, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc13);

            //Time Jump Forward Chance Multiplier
            e14 = Config.Bind<float>("Event Frequencies", "Time Jump Forward Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc14 = new FloatSliderConfigItem(e14, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc14);

            //Time Jump Backward Chance Multiplier
            e15 = Config.Bind<float>("Event Frequencies", "Time Jump Backward Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc15 = new FloatSliderConfigItem(e15, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc15);

            //Spawn Quicksand Chance Multiplier
            e16 = Config.Bind<float>("Event Frequencies", "Spawn Quicksand Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc16 = new FloatSliderConfigItem(e16, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc16);

            //Play Splash/Metal Hit Sound Chance Multiplier
            e17 = Config.Bind<float>("Event Frequencies", "Play Splash/Metal Hit Sound Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc17 = new FloatSliderConfigItem(e17, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc17);

            //Play Random Ship Sound Chance Multiplier
            e18 = Config.Bind<float>("Event Frequencies", "Play Random Ship Sound Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc18 = new FloatSliderConfigItem(e18, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc18);

            //Spawn Attacking Worm Chance Multiplier
            e19 = Config.Bind<float>("Event Frequencies", "Spawn Attacking Worm Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc19 = new FloatSliderConfigItem(e19, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc19);

            //Spawn Activated Ladder Chance Multiplier
            e20 = Config.Bind<float>("Event Frequencies", "Spawn Activated Ladder Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc20 = new FloatSliderConfigItem(e20, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc20);

            //Play FART Chance Multiplier
            e21 = Config.Bind<float>("Event Frequencies", "Fart Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            // Binds e21 under the key text Fart Chance Multiplier; the saved value is keyed by
            // that text, not by the comment above.
            var cc21 = new FloatSliderConfigItem(e21, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc21);

            //Play Flashbang Chance Multiplier
            e22 = Config.Bind<float>("Event Frequencies", "Flashbang Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc22 = new FloatSliderConfigItem(e22, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc22);

            //Play Glitch UI Chance Multiplier
            e23 = Config.Bind<float>("Event Frequencies", "Glitch UI Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc23 = new FloatSliderConfigItem(e23, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc23);

            //Play Shake Screen (Earthquake) Chance Multiplier
            e24 = Config.Bind<float>("Event Frequencies", "Shake Screen (Earthquake) Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc24 = new FloatSliderConfigItem(e24, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc24);

            //Launch Radiation Chance Multiplier
            e25 = Config.Bind<float>("Event Frequencies", "Radiation Warning Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc25 = new FloatSliderConfigItem(e25, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc25);

            //Spawn Glitchy Wrecked Car Chance Multiplier
            e26 = Config.Bind<float>("Event Frequencies", "Spawn Glitchy Car Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc26 = new FloatSliderConfigItem(e26, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc26);

            //Spawn Radio Chance Multiplier
            e27 = Config.Bind<float>("Event Frequencies", "Spawn Radio Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc27 = new FloatSliderConfigItem(e27, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc27);

            //Spawn Giant Soccer Ball Chance Multiplier
            e28 = Config.Bind<float>("Event Frequencies", "Spawn GIANT Soccerball Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc28 = new FloatSliderConfigItem(e28, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc28);

            //Play Pong Or Die Chance Multiplier
            e29 = Config.Bind<float>("Event Frequencies", "Play Pong or DIE Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            // This slider exists alongside the separate allowPong checkbox bound in bindVars.
            var cc29 = new FloatSliderConfigItem(e29, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc29);

            //Extra Event Chance Multiplier
            e30 = Config.Bind<float>("Event Frequencies", "Add Extra Event Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc30 = new FloatSliderConfigItem(e30, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc30);

            //Spawn Web on The Map Chance Multiplier
            e31 = Config.Bind<float>("Event Frequencies", "Spawn Web on Map Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc31 = new FloatSliderConfigItem(e31, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc31);

            //Burp Chance Multiplier
            e32 = Config.Bind<float>("Event Frequencies", "Burp Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc32 = new FloatSliderConfigItem(e32, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc32);

            //Mini Man (squish) Chance Multiplier
            e33 = Config.Bind<float>("Event Frequencies", "Mini Man (squish) Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc33 = new FloatSliderConfigItem(e33, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc33);

            //Among Us Jumpscare Chance Multiplier
            e34 = Config.Bind<float>("Event Frequencies", "Among Us Jumpscare Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc34 = new FloatSliderConfigItem(e34, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc34);

            //Free Healthcare (meds) Chance Multiplier
            e35 = Config.Bind<float>("Event Frequencies", "Free Healthcare (meds) Chance Multiplier", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc35 = new FloatSliderConfigItem(e35, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc35);

            //Spawn obunga Multiplier
            e36 = Config.Bind<float>("Event Frequencies", "Spawn obunga", 1, "Multiplier for this specific event to occur (and link to a moon) in game.");
            var cc36 = new FloatSliderConfigItem(e36, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc36);

            //Spawn meteorShower Multiplier
            e37 = Config.Bind<float>("Event Frequencies", "Meteor Shower", 1, "Multiplier for this specific event to occur (and link to a moon) in game (this can only occur one time per day).");
            // The description of e37 tells players this event can occur only once per day.
            // Otherwise the entry is bound like the others.
            var cc37 = new FloatSliderConfigItem(e37, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc37);

            //Free Money Frequency Multiplier
            e38 = Config.Bind<float>("Event Frequencies", "Free Money (10% of bank + 5)", 1, "Multiplier for this specific event to occur (and link to a moon) in game");
            // The key text itself contains the bank formula. Because the key identifies the saved
            // value, editing the text starts a new entry with the default of 1.
            var cc38 = new FloatSliderConfigItem(e38, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc38);

            //Picklify
            e39 = Config.Bind<float>("Event Frequencies", "Picklefy Nearby Textures", 1, "Multiplier for this specific event to occur (and link to a moon) in game");
            var cc39 = new FloatSliderConfigItem(e39, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc39);

            //Caseoh
            e40 = Config.Bind<float>("Event Frequencies", "Become Caseoh for some time (become big and slow down)", 1, "Multiplier for this specific event to occur (and link to a moon) in game");
            var cc40 = new FloatSliderConfigItem(e40, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc40);

            //Send random sound to random player from pool of all mods
            e41 = Config.Bind<float>("Event Frequencies", "Random sampled sound from ALL Mods and Vanilla", 1, "Multiplier for this specific event to occur (and link to a moon) in game");
            var cc41 = new FloatSliderConfigItem(e41, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc41);

            //Missle Silo
            e42 = Config.Bind<float>("Event Frequencies", "Missile Silo", 1, "Multiplier for this specific event to occur (and link to a moon) in game");
            var cc42 = new FloatSliderConfigItem(e42, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc42);

            //Vacuum Player
            e43 = Config.Bind<float>("Event Frequencies", "Player enters vacuum effect.", 1, "Multiplier for this specific event to occur (and link to a moon) in game");
            var cc43 = new FloatSliderConfigItem(e43, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc43);

            //WeatherControl
            e44 = Config.Bind<float>("Event Frequencies", "Random weather toggle (flood, fog, thunder, rain, eclipse, etc.)", 1, "Multiplier for this specific event to occur (and link to a moon) in game");
            var cc44 = new FloatSliderConfigItem(e44, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc44);

            //Stretch
            e45 = Config.Bind<float>("Event Frequencies", "Ship and Player STRETCHING", 1, "Multiplier for this specific event to occur (and link to a moon) in game");
            var cc45 = new FloatSliderConfigItem(e45, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc45);

            //Spore Lizard Fog
            e46 = Config.Bind<float>("Event Frequencies", "Spawn Spore Lizard Fog", 1, "Multiplier for this specific event to occur (and link to a moon) in game");
            var cc46 = new FloatSliderConfigItem(e46, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 10f
            });
            LethalConfigManager.AddConfigItem(cc46);

            //Cleveland Brown
            clevelandBrown = Config.Bind<bool>("Cleveland Brown", "What does this setting do?", false, "My name is cleveland brown, and I am proud to meet. Right back at my hometown. With my new family.");
            // A checkbox with no other options. The hooks in bindVars read clevelandBrown.Value
            // each time they fire, so toggling it changes behaviour on the next hooked call.
            var cc47 = new BoolCheckBoxConfigItem(clevelandBrown, new BoolCheckBoxOptions
            {
                RequiresRestart = false,
            });
            LethalConfigManager.AddConfigItem(cc47);

            //Custom Menu Music
            customMenuMusic = Config.Bind<string>("Other", "Custom Menu Music", "", "Enter a link from YT and it will become your own custom stored menu music.");
            // Default is an empty string. The MenuManager hook treats any value that is not blank
            // after Trim as a reason to replace the menu music.
            var cc48 = new TextInputFieldConfigItem(customMenuMusic, new TextInputFieldOptions
            {
                RequiresRestart = false,
            });
            LethalConfigManager.AddConfigItem(cc48);
        }

        /// <summary>
        /// Binds the general, scaling, fog, cap and pong settings, adds the seed button and their
        /// menu items, installs the MonoMod audio hooks, then calls bindEvents and passes the same
        /// Config to MonsterSpawnerConfig.Init. Awake calls it before the clips are loaded.
        /// </summary>
        public void bindVars()
        {
            // Default 0.6 with a slider from 0 to 5. Awake and the seed button copy it into
            // EntropyEngine.EventHookMultiplier.
            levelOfChaos = Config.Bind("General", "Level of Chaos", 0.6f, "Increases total outcomes linked to actions. Exponential \n (You will need to generate a new seed for this to take effect)");
            // Default 0.5 with a slider from 0.01 to 5. It is copied into
            // EntropyEngine.EventChanceMultiplier at the same points as levelOfChaos.
            randomOutcomeMultiplier = Config.Bind("General", "Outcome Predictability", 0.5f, "Overall increases the chance for individual outcomes to happen, making them predictable. Generally increases chaos. \n (You will need to generate a new seed for this to take effect)");

            // The slider item is built here, but it is added to the menu further down along with
            // the others.
            levelOfChaosScaling = Config.Bind("Scaling", "Level of Chaos Scaling", 0f, "The amount of additional chaos added per day of progression (adds to Level of Chaos setting)");
            //Level of Chaos Scaling
            var levelOfChaosScalingConfigItem = new FloatSliderConfigItem(levelOfChaosScaling, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = -1f,
                Max = 5f
            });
            // Uses the same -1 to 5 slider range and default of 0 as levelOfChaosScaling.
            outcomeMultScaling = Config.Bind("Scaling", "Outcome Predictability Scaling", 0f, "The amount of additional outcome multiplier chance added per day of progression (adds to Outcome Predictability setting)");
            //Outcome Mult
            var outcomeMultScalingConfigItem = new FloatSliderConfigItem(outcomeMultScaling, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = -1f,
                Max = 5f
            });

            // Default 0.2 with a slider from 0 to 1, so it is set as a fraction between 0 and 1.
            fogChance = Config.Bind("General", "Random fog chance", 0.2f, "Chance for a moon to have a random colored fog applied to it. The fog is unlikely to be worse than the fog you get from weather. \n (You will need to generate a new seed for this to take effect)");

            // Default 20. The number-input item built below sets no min or max, so any float typed
            // in is accepted.
            maxMonsterCount = Config.Bind("Advanced", "Monster Spawn Cap", 20f, "Max amount of monsters this mod can spawn per moon (some monsters are weighted higher than 1).");
            // Default 80, also edited through a number-input item with no range limits.
            maxObjectCount = Config.Bind("Advanced", "Object Spawn Cap", 80f, "Max amount of objects this mod can spawn per moon (some objects are weighted higher than 1).");

            // Default true. Its checkbox is built below as allowPongConfigItem.
            allowPong = Config.Bind("Other", "Pong Allowed", true, "If pong will show up as an event (client side).");


            // The button callback copies the current levelOfChaos and randomOutcomeMultiplier
            // values into EntropyEngine before calling LaunchEngine, so slider changes made since
            // load are the ones used. The copy must stay ahead of the launch call.
            LethalConfigManager.AddConfigItem(new GenericButtonConfigItem("General", "Generate new outcome set", "Restarts the mod, generating a completely new set of actions/outcomes for each moon.", "Generate New Seed", () => {
                EntropyEngine.EventHookMultiplier = levelOfChaos.Value;
                EntropyEngine.EventChanceMultiplier = randomOutcomeMultiplier.Value;
                EntropyEngine.LaunchEngine();
            }));

            // Matches fogChance's 0 to 1 range.
            var fogChanceConfigItem = new FloatSliderConfigItem(fogChance, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 1f
            });

            // Caps levelOfChaos at 5, with 0 as the lowest value.
            var levelOfChaosConfigItem = new FloatSliderConfigItem(levelOfChaos, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0f,
                Max = 5f
            });

            // A minimum of 0.01 keeps this slider from reaching 0, unlike the event sliders.
            var randomOutcomeMultiplierConfigItem = new FloatSliderConfigItem(randomOutcomeMultiplier, new FloatSliderOptions
            {
                RequiresRestart = false,
                Min = 0.01f,
                Max = 5f
            });

            // A number input rather than a slider, so the cap has no range enforced here.
            var maxMonsterCountConfigItem = new FloatInputFieldConfigItem(maxMonsterCount, new FloatInputFieldOptions
            {
                RequiresRestart = false,
            });

            // Same number-input form and lack of range as the monster cap.
            var maxObjectCountConfigItem = new FloatInputFieldConfigItem(maxObjectCount, new FloatInputFieldOptions
            {
                RequiresRestart = false,
            });

            // The checkbox item for allowPong.
            var allowPongConfigItem = new BoolCheckBoxConfigItem(allowPong, new BoolCheckBoxOptions
            {
                RequiresRestart = false,
            });

            // None of these items appear in the menu until they are added here; the seed button
            // was added earlier, when it was created.
            LethalConfigManager.AddConfigItem(levelOfChaosConfigItem);
            LethalConfigManager.AddConfigItem(randomOutcomeMultiplierConfigItem);
            LethalConfigManager.AddConfigItem(levelOfChaosScalingConfigItem);
            LethalConfigManager.AddConfigItem(outcomeMultScalingConfigItem);
            LethalConfigManager.AddConfigItem(fogChanceConfigItem);
            LethalConfigManager.AddConfigItem(maxMonsterCountConfigItem);
            LethalConfigManager.AddConfigItem(maxObjectCountConfigItem);
            LethalConfigManager.AddConfigItem(allowPongConfigItem);

            //have some fun with this bit of code i found out
            On.MenuManager.Awake += (orig, self) =>
            {
                // True when clevelandBrown is on or customMenuMusic holds any text that is not
                // just spaces. clevelandBrown assigns clevelandBrownMusic; a custom link is loaded
                // from YouTube and becomes the menu music once it is ready.
                if (clevelandBrown.Value || !customMenuMusic.Value.Trim().Equals(""))
                {
                    // Assigned before orig runs, so the game's own MenuManager.Awake already finds
                    // the replacement clip in menuMusic.
                    if (clevelandBrown.Value)
                    {
                        self.menuMusic = clevelandBrownMusic;
                    }
                    if (!customMenuMusic.Value.Trim().Equals(""))
                    {
                        // On error the menu keeps the music it has.
                        self.StartCoroutine(AudioLoader.LoadFromYouTube(customMenuMusic.Value.Trim(),
                            clip => self.menuMusic = clip,
                            error => Debug.LogWarning("Lethal Chaos: custom menu music not loaded, keeping the current music.")));
                    }
                    // Stores the menu instance only on this path, which is why menuManager stays null when
                    // the music is left alone.
                    menuManager = self;
                }
                // Calling orig runs the game's original Awake. Leaving it out would skip the
                // game's menu setup entirely.
                orig.Invoke(self);
            };

            // Replaces the teleporter button clip before the original Awake runs, and only while
            // clevelandBrown is on; teleporters created while it is off keep their own clip.
            On.ShipTeleporter.Awake += (orig, self) =>
            {
                if (clevelandBrown.Value)
                {
                    self.buttonAudio.clip = clevelandTele;
                }
                orig.Invoke(self);
            };

            // Plays gangnamOP once on giantBurningAudio each time the giant reacts to a noise,
            // then runs the original handler with the same arguments.
            On.ForestGiantAI.ReactToNoise += (orig, self, distanceToNoise, noisePosition) =>
            {
                if (clevelandBrown.Value)
                {
                    self.giantBurningAudio.PlayOneShot(gangnamOP);
                }
                orig.Invoke(self, distanceToNoise, noisePosition);
            };

            // Plays the same one-shot clip each time the giant reaches a node in its search, then
            // runs the original. PlayOneShot layers sounds, so repeated calls can overlap.
            On.ForestGiantAI.ReachedNodeInSearch += (orig, self) =>
            {
                if (clevelandBrown.Value)
                {
                    self.giantBurningAudio.PlayOneShot(gangnamOP);
                }
                orig.Invoke(self);
            };

            // Plays gangnamStyle when the giant begins eating a player, before the original method
            // runs with all three arguments passed through.
            On.ForestGiantAI.BeginEatPlayer += (orig, self, playerBeingEaten, enemyPosition, enemyYRot) =>
            {
                if (clevelandBrown.Value)
                {
                    self.giantBurningAudio.PlayOneShot(gangnamStyle);
                }
                orig.Invoke(self, playerBeingEaten, enemyPosition, enemyYRot);
            };

            // Binds the event sliders and menu entries after the hooks are installed. The last
            // step then passes the same Config file to MonsterSpawnerConfig.Init, so its entries
            // share this plugin's config file.
            bindEvents();

            //spawning and monsters
            MonsterSpawnerConfig.Init(Config);
        }
    }
}
