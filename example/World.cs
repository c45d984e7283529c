// The example host's stand-in world: what BepInEx and the game do for LethalChaos, and no more. It
// loads the plug-in as BepInEx would, builds a ship, two moons with a dungeon, players, enemies and
// scrap, and plays the game's part of landing, ending a round and a team wipe.
using System;
using System.Linq;
using BepInEx;
using BepInEx.Configuration;
using GameNetcodeStuff;
using LethalConfig;
using LethalConfig.ConfigItems;
using StandIn;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering.HighDefinition;

namespace LethalChaos.Example
{
    public static class World
    {
        /// <summary>
        /// Set once by Load and read by every other method and by Program; Load must run first.
        /// </summary>
        public static Plugin Plugin;
        public static StartOfRound Round;
        public static RoundManager Manager;
        public static TimeOfDay Clock;
        public static StormyWeather Storm;
        public static Terminal Terminal;
        public static SelectableLevel[] Moons;
        public static MenuManager Menu;
        public static ShipTeleporter Teleporter;

        /// <summary>
        /// Player 0, Host, set in Load.
        /// </summary>
        public static PlayerControllerB Local => Round.localPlayerController;

        /// <summary>Starts the game with the plug-in loaded; its settings live in configFolder.</summary>
        public static void Load(string configFolder)
        {
            // Set before the plug-in component is added below, so the plug-in finds its settings
            // in this folder.
            Paths.ConfigPath = configFolder;
            var network = new GameObject("NetworkManager");
            network.AddComponent<NetworkManager>();
            network.AddComponent<GameNetworkManager>();
            // Adding the component starts the plug-in; the loop after it then copies the prefabs
            // registered with LethalLib into the network manager, so it must come after this line.
            Plugin = new GameObject("BepInEx_Manager").AddComponent<Plugin>();
            foreach (var prefab in LethalLib.Modules.NetworkPrefabs.Registered) NetworkManager.Singleton.NetworkPrefabs.Add(prefab);

            // Each levelID equals the moon's index here, which Land relies on when it seeds its
            // Random from the ID; Rend is the stormy one.
            Moons = new[] { Moon("41 Experimentation", 0, LevelWeatherType.None), Moon("85 Rend", 1, LevelWeatherType.Stormy) };

            // The game's other loaded prefabs that outcomes clone.
            Enemy<SandWormAI>("Earth Leviathan");
            Enemy<RedLocustBees>("Circuit Bees");
            Enemy<TestEnemy>("Capsule");
            // Registered only as prefabs, without an EnemyType or level entry.
            foreach (var type in new[] { typeof(ExtensionLadderItem), typeof(BoomboxItem), typeof(SoccerBallProp), typeof(VehicleController) })
                Frames.Prefab(type.Name, typeof(NetworkObject), type);

            var weather = new GameObject("TimeAndWeather");
            Clock = weather.AddComponent<TimeOfDay>();
            foreach (var name in new[] { "DustClouds", "Rainy", "Stormy", "Foggy", "Flooded", "Eclipsed" })
            {
                var child = new GameObject(name);
                child.transform.SetParent(weather.transform);
                // The weather children start inactive; Storm is kept for the "lightning" action,
                // and Foggy gets a fog volume.
                child.SetActive(false);
                if (name == "Stormy") Storm = child.AddComponent<StormyWeather>();
                if (name == "Foggy") child.AddComponent<LocalVolumetricFog>();
            }

            var ship = new GameObject("HangarShip");
            // The ship stays inactive while its components are added and their fields set, and is
            // activated only afterwards, so the components see the button audio and credits when
            // they wake; StartOfRound below is built the same way.
            ship.SetActive(false);
            Teleporter = ship.AddComponent<ShipTeleporter>();
            Teleporter.buttonAudio = ship.AddComponent<AudioSource>();
            Teleporter.buttonAudio.clip = new AudioClip { name = "ShipTeleporterButton" };
            Terminal = ship.AddComponent<Terminal>();
            Terminal.groupCredits = 60;
            new GameObject("LightSwitch").AddComponent<InteractTrigger>().transform.SetParent(ship.transform);
            ship.SetActive(true);

            var hud = new GameObject("Systems");
            hud.AddComponent<HUDManager>();
            hud.AddComponent<SoundManager>();
            new GameObject("HudBaseRotation").transform.SetParent(hud.transform);

            var round = new GameObject("StartOfRound");
            round.SetActive(false);
            Round = round.AddComponent<StartOfRound>();
            Round.shipAmbianceAudio = round.AddComponent<AudioSource>();
            Round.shipDoorAudioSource = round.AddComponent<AudioSource>();
            Round.shipCreakSFX = new[] { new AudioClip { name = "ShipCreak" } };
            Round.suckedIntoSpaceSFX = new AudioClip { name = "SuckedIntoSpace" };
            // Host and Ana stand outside; Bo is at y -200, near the inside nodes, and is marked
            // inside the factory.
            Round.allPlayerScripts = new[] { Player("Host", new Vector3(5, 0, 5), false), Player("Ana", new Vector3(8, 0, 3), false), Player("Bo", new Vector3(0, -200, 60), true) };
            Round.localPlayerController = Round.allPlayerScripts[0];
            Manager = round.AddComponent<RoundManager>();
            Manager.dungeonGenerator = round.AddComponent<DunGen.RuntimeDungeon>();
            Manager.quicksandPrefab = Frames.Prefab("Quicksand");
            Manager.mapPropsContainer = new GameObject("MapPropsContainer") { tag = "MapPropsContainer" };
            new GameObject("OutOfBoundsTrigger");
            Manager.currentLevel = Moons[0]; // the ship starts orbiting the first moon
            // Outside node x sits at (x, 0, x/2), so 12 gives (12, 0, 6); inside node x sits at
            // (x, -200, 60 + x), so 8 gives (8, -200, 68).
            Manager.outsideAINodes = new[] { 12, 20, -15, 30 }.Select(x => Node(new Vector3(x, 0, x / 2f))).ToArray();
            Manager.insideAINodes = new[] { 8, -12, 18, -25 }.Select(x => Node(new Vector3(x, -200, 60 + x))).ToArray();
            round.SetActive(true);
            // One frame runs so the new objects start before the first action.
            Frames.Tick();
        }

        /// <summary>
        /// Land depends on this layout: at least one scrap item, two outside enemies and one inside
        /// enemy.
        /// </summary>
        static SelectableLevel Moon(string planet, int id, LevelWeatherType weather)
        {
            var moon = new SelectableLevel { name = planet, PlanetName = planet, levelID = id, currentWeather = weather };
            foreach (var (name, min, max) in new[] { ("Large axle", 36, 56), ("Magnifying glass", 44, 60), ("Cash register", 80, 160) })
            {
                var item = new Item { name = name, itemName = name, minValue = min, maxValue = max, spawnPrefab = Frames.Prefab(name, typeof(NetworkObject), typeof(GrabbableObject)) };
                // Each scrap prefab's GrabbableObject points back to its Item.
                item.spawnPrefab.GetComponent<GrabbableObject>().itemProperties = item;
                moon.spawnableScrap.Add(new SpawnableItemWithRarity { spawnableItem = item, rarity = 20 });
            }
            moon.Enemies.Add(Enemy<HoarderBugAI>("Hoarding bug"));
            moon.Enemies.Add(Enemy<SandSpiderAI>("Bunker Spider"));
            moon.OutsideEnemies.Add(Enemy<MouthDogAI>("MouthDog"));
            moon.OutsideEnemies.Add(Enemy<ForestGiantAI>("ForestGiant"));
            moon.spawnableMapObjects = new[]
            {
                new SpawnableMapObject { prefabToSpawn = Frames.Prefab("Landmine", typeof(NetworkObject), typeof(Landmine)) },
                new SpawnableMapObject { prefabToSpawn = Frames.Prefab("TurretContainer", typeof(NetworkObject), typeof(Turret)) },
            };
            return moon;
        }

        /// <summary>
        /// The prefab gets the enemy component T, whose enemyType is linked back to the new type;
        /// every enemy gets rarity 30.
        /// </summary>
        static SpawnableEnemyWithRarity Enemy<T>(string name) where T : EnemyAI
        {
            var type = new EnemyType { name = name, enemyName = name, enemyPrefab = Frames.Prefab(name, typeof(NetworkObject), typeof(NavMeshAgent), typeof(T)) };
            type.enemyPrefab.GetComponent<EnemyAI>().enemyType = type;
            return new SpawnableEnemyWithRarity { enemyType = type, rarity = 30 };
        }

        static PlayerControllerB Player(string name, Vector3 position, bool inside)
        {
            var go = new GameObject(name) { tag = "Player" };
            go.transform.position = position;
            go.AddComponent<Rigidbody>();
            // The network object is spawned before the player controller is added to it.
            go.AddComponent<NetworkObject>().Spawn();
            var player = go.AddComponent<PlayerControllerB>();
            player.playerUsername = name;
            player.isInsideFactory = inside;
            return player;
        }

        static GameObject Node(Vector3 position)
        {
            var node = new GameObject("AINode");
            node.transform.position = position;
            return node;
        }

        static GameObject Spawn(GameObject prefab, Vector3 position)
        {
            var go = UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);
            // Each clone is spawned on the network, so Summary counts it as an object.
            go.GetComponent<NetworkObject>().Spawn(true);
            return go;
        }

        /// <summary>Lands on a moon as the game does: loads the level, generates its dungeon, scrap and enemies.</summary>
        public static void Land(int moon)
        {
            // moon must be an index into Moons, 0 or 1.
            var level = Moons[moon];
            Manager.LoadNewLevel(level.levelID, level);
            // Seeded by the level ID, so a given moon gets the same scrap values on every landing.
            var random = new System.Random(level.levelID);
            // Reset so the total counts only this landing; runEvent returns early while this total
            // is zero, so outcomes can run only after a landing with scrap.
            Manager.totalScrapValueInLevel = 0;
            for (int i = 0; i < 4; i++)
            {
                // Four pieces for three items: i = 3 wraps back to item 0, and piece i sits on
                // inside node i.
                var item = level.spawnableScrap[i % level.spawnableScrap.Count].spawnableItem;
                var scrap = Spawn(item.spawnPrefab, Manager.insideAINodes[i].transform.position).GetComponent<GrabbableObject>();
                // The upper bound is exclusive, so a Large axle is worth 36 to 55.
                scrap.SetScrapValue(random.Next(item.minValue, item.maxValue));
                Manager.totalScrapValueInLevel += scrap.scrapValue;
                Manager.spawnedSyncedObjects.Add(scrap.gameObject);
            }
            // MouthDog goes to outside node 3, ForestGiant to outside node 2, and the Hoarding bug
            // to inside node 3; the "dog" and "giant" actions find these.
            foreach (var (enemy, node) in new[] { (level.OutsideEnemies[0], Manager.outsideAINodes[3]), (level.OutsideEnemies[1], Manager.outsideAINodes[2]), (level.Enemies[0], Manager.insideAINodes[3]) })
                Manager.SpawnedEnemies.Add(Spawn(enemy.enemyType.enemyPrefab, node.transform.position).GetComponent<EnemyAI>());
            // Two barrel props at the first two inside nodes, listed with the round's synced
            // objects.
            foreach (var node in Manager.insideAINodes.Take(2))
            {
                var prop = new GameObject("SpawnSyncedObject").AddComponent<SpawnSyncedObject>();
                prop.spawnPrefab = Frames.Prefab("Barrel", typeof(NetworkObject));
                prop.transform.position = node.transform.position;
                Manager.spawnedSyncedObjects.Add(prop.gameObject);
            }
            // Placed at inside node 0, for the "unlock" action.
            var door = new GameObject("DoorLock").AddComponent<DoorLock>();
            door.transform.position = Manager.insideAINodes[0].transform.position;
            Manager.spawnedSyncedObjects.Add(door.gameObject);
            // Called only after every object above exists, as the last step of landing.
            Manager.FinishGeneratingLevel();
            Manager.FinishGeneratingNewLevelClientRpc();
        }

        /// <summary>The ship leaves: the game despawns the round's props, revives the crew and counts the day.</summary>
        public static void EndRound()
        {
            Manager.DespawnPropsAtEndOfRound();
            Round.ReviveDeadPlayers();
            Round.allPlayersDead = false;
            // The day count grows by one per round; LaunchEngine scales its chance multipliers by
            // it.
            Round.gameStats.daysSpent++;
        }

        /// <summary>The whole crew dies, and the game ends the round.</summary>
        public static void Wipe()
        {
            foreach (var p in Round.allPlayerScripts) p.KillPlayer(Vector3.zero, true, CauseOfDeath.Unknown);
            // Every player is killed first, so the despawn below runs with all players dead.
            Manager.DespawnPropsAtEndOfRound(true);
            Round.ReviveDeadPlayers();
            Round.allPlayersDead = false;
            Round.gameStats.daysSpent++;
        }

        /// <summary>Opens the main menu, whose music the plug-in may swap.</summary>
        public static void OpenMenu()
        {
            // Any earlier menu is destroyed, so only one exists; the new one stays inactive until
            // its music is set.
            if (Menu) UnityEngine.Object.Destroy(Menu.gameObject);
            var go = new GameObject("MenuManager");
            go.SetActive(false);
            Menu = go.AddComponent<MenuManager>();
            Menu.menuMusic = new AudioClip { name = "MenuMusic" };
            go.SetActive(true);
        }

        /// <summary>Sets a setting as the in-game menu would, by "Section:Key" and its text value.</summary>
        public static void Set(string sectionAndKey, string value)
        {
            // Split at the first colon and trimmed on both sides: "General : Chaos" gives section
            // "General" and key "Chaos"; the value is passed as typed.
            var colon = sectionAndKey.IndexOf(':');
            Plugin.Config[sectionAndKey.Substring(0, colon).Trim(), sectionAndKey.Substring(colon + 1).Trim()].SetSerializedValue(value);
        }

        /// <summary>Presses a settings-menu button by its name or its text.</summary>
        public static void Press(string name) =>
            LethalConfigManager.Items.OfType<GenericButtonConfigItem>()
                .First(b => b.Name.Equals(name, StringComparison.OrdinalIgnoreCase) || b.ButtonText.Equals(name, StringComparison.OrdinalIgnoreCase)).Press();

        /// <summary>
        /// Leaves only one outcome in play, through the settings a player has: that event's
        /// frequency at its maximum and every other at 0, chaos and predictability at their
        /// maximum; then Generate New Seed.
        /// </summary>
        public static void Only(int eventId)
        {
            // Each event's multiplier field is set: the chosen one to 10 and all others to 0, so
            // in the Event constructor the others get an attach chance of 5 × multiplier × 0 = 0,
            // and no draw falls under it.
            for (int i = 0; i < TelvoNor.EntropyHost.eventTotal; i++)
                ((ConfigEntry<float>)typeof(Plugin).GetField("e" + i).GetValue(null)).Value = i == eventId ? 10f : 0f;
            Plugin.levelOfChaos.Value = 5f;
            Plugin.randomOutcomeMultiplier.Value = 5f;
            // The Event constructor reads these settings, so they take effect only once hosts are
            // built again.
            Press("Generate new outcome set");
        }

        /// <summary>Plays frames, then waits out running coroutines (such as a download) for up to 30 seconds.</summary>
        public static void Tick(int frames = 60)
        {
            // The frames play first, then single frames with 10 ms pauses while coroutines run,
            // for up to 30 seconds.
            Frames.Tick(frames);
            var until = DateTime.UtcNow.AddSeconds(30);
            while (Frames.Busy && DateTime.UtcNow < until)
            {
                System.Threading.Thread.Sleep(10);
                Frames.Tick();
            }
        }

        public static string Summary()
        {
            var enemies = UnityEngine.Object.FindObjectsOfType<EnemyAI>().Count(e => !e.isEnemyDead);
            // Players and enemies are left out, so this counts scrap, props and other spawned
            // network objects.
            var objects = UnityEngine.Object.FindObjectsOfType<NetworkObject>().Count(o => !o.GetComponent<PlayerControllerB>() && !o.GetComponent<EnemyAI>());
            // Each player shows either "dead" or their health.
            var players = string.Join(", ", Round.allPlayerScripts.Select(p => $"{p.playerUsername} {(p.isPlayerDead ? "dead" : p.health.ToString())}"));
            return $"-- players: {players} | enemies {enemies} | objects {objects} | credits {Terminal.groupCredits} | moon {Manager.currentLevel?.PlanetName ?? "none"} | menu music {(Menu ? Menu.menuMusic?.name : "-")} | teleporter {Teleporter.buttonAudio.clip?.name}";
        }
    }
}
