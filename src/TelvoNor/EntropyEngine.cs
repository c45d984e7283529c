/*
 * Builds a random table of outcomes for each moon, where each outcome is tied to some game hook
 * names with a percent chance, and runs the winning outcomes when a hook fires. LaunchEngine first
 * sets the chance multipliers from settings and days spent. It then creates one EntropyHost per
 * SelectableLevel found, and each host creates its Event objects, which roll their hooks and
 * chances from those multipliers at that moment, so the multipliers must be set first. A hook name
 * passed to a host's queueHook makes each matching Event roll through runOutcome, and each winner
 * goes to runEvent. runEvent checks game state and a per-outcome throttle, then calls the effect
 * and destroys the passed object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = System.Random;
using GameNetcodeStuff;
using LethalChaos;
using TelvoNor;
using LethalChaos.EntropySystem.Util;
using LethalChaos.EntropySystem.Hook_Sources;


namespace TelvoNor
{
    /// <summary>
    /// Static holder for the engine's settings, the per-moon hosts and the hook objects; creating
    /// an instance only runs Hooks, which stores new hook objects in the static fields.
    /// </summary>
    internal class EntropyEngine
    {
        /// <summary>
        /// Shared by every Event for its hook rolls and by each new EntropyHost for its
        /// item-randomizer seed, so they all draw from one sequence.
        /// </summary>
        public static Random rnd = new Random();

        /// <summary>
        /// When true, queueHook runs every event attached to a hook once any one of them wins its
        /// roll, rather than just the winner.
        /// </summary>
        public static bool SimultaneousOutcomes = false;

        /// <summary>
        /// Scales the chance that an Event attaches each hook; set by LaunchEngine and read by the
        /// Event constructor, so it only affects hosts built afterwards.
        /// </summary>
        public static float EventHookMultiplier = 1f;

        /// <summary>
        /// Scales each attached hook's trigger chance before that chance is capped at 100; set in
        /// LaunchEngine and read when Events are built.
        /// </summary>
        public static float EventChanceMultiplier = 1f;

        /// <summary>
        /// Added to each hook chance after the cap, so a nonzero value can push a chance above 100
        /// or below 0.
        /// </summary>
        public static float EventChanceOffset = 0f;

        public static EntropyHost entropyHost;

        /// <summary>
        /// Hook objects created by Hooks and held in these static fields.
        /// </summary>
        public static LightningHook lightninghook;
        public static ItemHooks itemhooks;
        public static PlayerHooks playerhooks;
        public static EnemyHooks enemyhooks;
        public static ClockHook clockhook;
        public static PlanetResetHook resetHooks;

        public static EntityDestructionManager destructionManager = new EntityDestructionManager();
        /// <summary>
        /// Only registers hooks; the hosts themselves come from LaunchEngine.
        /// </summary>
        public EntropyEngine()
        {
            Hooks();
        }

        //Hosts

        public static SelectableLevel[] moons = new SelectableLevel[0];
        /// <summary>
        /// Filled in the same order as moons, so hosts[i] belongs to moons[i]; getMoonHost relies
        /// on that pairing.
        /// </summary>
        public static List<EntropyHost> hosts = new List<EntropyHost>();

        /// <summary>
        /// Rebuilds every host, so all outcome tables and throttlers are rolled anew on each call.
        /// </summary>
        public static void LaunchEngine()
        {
            UnityEngine.Debug.Log("Lethal Chaos: Launching Entropy Engine...");

            // Old hosts are dropped so the list stays aligned with moons.
            hosts.Clear();

            // Negative day counts are clamped to zero before scaling.
            int count = Mathf.Max(0, StartOfRound.Instance.gameStats.daysSpent);
            UnityEngine.Debug.Log("LethalChaos: Chaos Engine day count: " + count);

            // Example: a chaos level of 1.0 and a scaling of 0.1 after 5 days give 1.0 + 0.5 =
            // 1.5, so each hook's attach chance rises from 5% to 7.5% before per-event settings.
            EventHookMultiplier = Plugin.levelOfChaos.Value + (Plugin.levelOfChaosScaling.Value * count);
            // Same linear growth for trigger chances; for example 1.0 + 0.2 × 3 days = 1.6.
            EventChanceMultiplier = Plugin.randomOutcomeMultiplier.Value + (Plugin.outcomeMultScaling.Value * count);
            UnityEngine.Debug.Log("EventHookMultiplier " + EventHookMultiplier);
            UnityEngine.Debug.Log("EventChanceMultiplier  " + EventChanceMultiplier);

            // The level list is looked up only while moons is empty and is reused on later
            // launches, which keeps the moon order the same across rebuilds.
            if (moons.Length == 0) { moons = (Resources.FindObjectsOfTypeAll(typeof(SelectableLevel))) as SelectableLevel[]; }

            // One host per level, each with its own randomly rolled events.
            for (int i = 0; i < moons.Length; i++)
            {
                hosts.Add(new EntropyHost(moons[i].PlanetName));
            }
        }

        /// <summary>
        /// Matches the loaded level by PlanetName against moons and returns the host at the same
        /// index.
        /// </summary>
        public static EntropyHost getMoonHost()
        {
            RoundManager rm = RoundManager.Instance;
            string currentPlanet = rm.currentLevel.PlanetName;

            for (int i = 0; i < moons.Length; i++)
            {
                if (currentPlanet.Equals(moons[i].PlanetName))
                {
                    return hosts[i];
                } 
            }

            // With no match, a new host named None is built; runEvent checks for that name and
            // stops, and this host's events are rolled afresh on every such call.
            UnityEngine.Debug.Log("Lethal Chaos: Failed to find planet. Returning None Planet.");

            return new EntropyHost("None");
        }

        /// <summary>
        /// Each hook object is created here; WorldModifiers registers its hooks through a static
        /// call.
        /// </summary>
        public void Hooks()
        {
            lightninghook = new LightningHook();
            itemhooks = new ItemHooks();
            playerhooks = new PlayerHooks();
            enemyhooks = new EnemyHooks();
            clockhook = new ClockHook();
            resetHooks = new PlanetResetHook();
            WorldModifiers.Hooks();
        }
    }

    /// <summary>
    /// One moon's outcome table: eventTotal Events, each able to trigger the effect whose number
    /// matches its eventID, plus a throttler, an item randomizer and world modifiers for that moon.
    /// </summary>
    public class EntropyHost
    {
        /// <summary>
        /// Number of outcome Events per host; eventIDs run from 0 to eventTotal − 1 and are matched
        /// against the cases in runEvent.
        /// </summary>
        public static int eventTotal = 47;
        private List<Event> events;
        /// <summary>
        /// Drawn once from the shared Random, so this host's item randomizer gets the same seed for
        /// the host's whole life.
        /// </summary>
        private int itemRandomizerSeed = EntropyEngine.rnd.Next();
        /// <summary>
        /// Built lazily by queueHook from the scrap list of the level loaded at that time.
        /// </summary>
        private ItemSubsetRandomizer itemRandomizer;
        public EventThrottler throttler = new EventThrottler();
        public string planet;
        public WorldModifiers modifiers = new WorldModifiers();
        /// <summary>Half-width of the square that out-of-bounds objects are scattered over.</summary>
        public int mapRadius = 300;

        /// <summary>
        /// Each Event rolls its hooks in its own constructor, using the engine multipliers current
        /// at this moment.
        /// </summary>
        public EntropyHost(string planet)
        {
            Debug.Log("Lethal Chaos: New Entropy Host Launched.");

            events = new List<Event>();

            for (int i = 0; i < eventTotal; i++)
            {
                Event evt = new Event(i);
                evt.printData(planet);
                this.planet = planet;
                events.Add(evt);
            }

            throttler = new EventThrottler();

        }
        
        /// <summary>
        /// Entry point for a fired hook: every event holding hookID rolls its chance, and each
        /// winner runs. Example: if events 3 and 9 both hold PlayerHurt and both win, outcome 3
        /// runs, then outcome 9.
        /// </summary>
        public void queueHook(string hookID, GameObject obj, bool isSelective, bool targetIsPlayer)
        {
            RoundManager rm = RoundManager.Instance;

            if (itemRandomizer == null)
            {
                Debug.Log("Lethal Chaos: Starting Up Subset Randomizers For This Planet");
                itemRandomizer = new ItemSubsetRandomizer(rm.currentLevel.spawnableScrap, itemRandomizerSeed);
            }

            for (int i = 0; i < events.Count; i++)
            {
                Event evt = events[i];
                if (evt.hooksAttached.Contains(hookID))
                {
                    // runOutcome uses the chance of the first matching entry in that event's
                    // lists.
                    bool shouldProceed = evt.runOutcome(hookID);
                    if (shouldProceed)
                    {
                        if (EntropyEngine.SimultaneousOutcomes) //If set in config, ALL valid outcomes will proceed in parallel.
                        {
                            // In this mode the first winning event starts one pass over all events
                            // holding the hook, and each such outcome runs once.
                            for (int j = 0; j < events.Count; j++)
                            {
                                Event evt2 = events[j];
                                if (evt2.hooksAttached.Contains(hookID))
                                {
                                    runEvent(evt2.eventID, obj, isSelective, targetIsPlayer);
                                }
                            }
                            return;
                        }
                        else
                        {
                            runEvent(events[i].eventID, obj, isSelective, targetIsPlayer);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Dispatches outcome number method after several game-state guards; obj is destroyed once
        /// the switch completes, while the early returns leave it in place.
        /// </summary>
        public void runEvent(int method, GameObject obj, bool isSelective, bool playerOrigin)
        {
            try
            {
                RoundManager rm = RoundManager.Instance;

                Debug.Log("running event: " + method + " to " + this.planet);
                // Only the hosting game runs outcomes.
                if (!GameNetworkManager.Instance.isHostingGame)
                {
                    Debug.Log("block: is not hosting... Returning...");
                    return;
                }

                // This looks up the moon loaded now rather than using this host.
                if (EntropyEngine.getMoonHost().planet.Equals("None"))
                {
                    Debug.Log("block: host is none. Returning...");
                    return;
                }
                
                // Also stops when the level reports a total scrap value of zero.
                if (rm.elevatorUp || rm.totalScrapValueInLevel == 0.0f)
                {
                    Debug.Log("block: Elevator is up. Returning...");
                    return;
                }

                if (rm.playersManager.allPlayersDead)
                {
                    Debug.Log("block: all players dead. Returning...");
                    return;
                }
                

                // Without a dungeon generator nothing is run.
                if (rm.dungeonGenerator == null)
                {
                    return;
                }
                    

                // Each case first asks the current moon's throttler through throttleGate, with the
                // case number as the first argument; a true result returns before the effect and
                // before obj is destroyed. Cases wrapped in isSelective only run when the caller
                // passes true, while the others run either way.
                switch (method)
                {
                    case 0: //LightningBolt
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(0, 15, 0f, 0f))
                                return;
                            entropyBlaster.bomb(obj, playerOrigin);
                        }
                        break;
                    case 1: //SpawnEnemyOutsideNear
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(1, 4, 0, 1))
                                return;
                            entropyBlaster.SpawnRandomOutsideEnemyNear(obj, playerOrigin);
                        }
                        break;
                    case 2: //SpawnHazardNear
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(2, 12, 0.3f, 0.7f))
                                return;
                            entropyBlaster.spawnRandomHazard(obj, playerOrigin);
                        }
                        break;
                    case 3: //Turret
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(3, 10, 0, 1))
                                return;
                            entropyBlaster.spawnTurret(obj, playerOrigin);
                        }
                        break;
                    case 4: //Mine
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(4, 40, 1, 0))
                                return;
                            entropyBlaster.spawnMine(obj, playerOrigin);
                        }
                        break;
                    case 5: //SpawnEnemyInsideNear
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(5, 4, 0, 1))
                                return;
                            entropyBlaster.SpawnRandomInsideEnemyNear(obj, playerOrigin);
                        }
                        break;
                    case 6: //SpawnHiveNear
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(6, 10, 0, 1))
                                return;
                            entropyBlaster.spawnHive(obj, playerOrigin);
                        }
                        break;
                    case 7: //SpawnPropOutside
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(7, 30, 1, 0))
                                return;
                            entropyBlaster.spawnRandomPropOutside(obj, playerOrigin);
                        }
                        break;
                    case 8: //SpawnProp
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(8, 30, 1, 0))
                                return;
                            entropyBlaster.spawnRandomPropInside(obj, playerOrigin);
                        }
                        break;
                    case 9: //SpawnItem
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(9, 10, 1, 0))
                                return;
                            // When reached through queueHook, itemRandomizer has already been built
                            // for this host.
                            entropyBlaster.spawnRandomItem(obj, itemRandomizer.provideItemID(), playerOrigin);
                        }
                        break;
                    case 10: //Teleporter
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(10, 10, 0f, 0f))
                                return;
                            entropyBlaster.teleportPlayer(obj, playerOrigin);
                        }
                        break;
                    case 11: //LightningBoltTargeted
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(11, 15, 0, 0))
                                return;
                            entropyBlaster.LBolt(obj, playerOrigin);
                        }
                        break;
                    case 12: //Drunk
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(12, 8, 0f, 0f))
                                return;
                            entropyBlaster.drunk(obj, playerOrigin);
                        }
                        break;
                    case 13: //Flicker
                        if (EntropyEngine.getMoonHost().throttler.throttleGate(13, 50, 0f, 0f))
                            return;
                        entropyBlaster.lightFlicker();
                        break;
                    case 14: //Vortex Jump Forward
                        if (EntropyEngine.getMoonHost().throttler.throttleGate(14, 1000, 0f, 0f))
                            return;
                        entropyBlaster.timeJumpForward();
                        break;
                    case 15: //Vortex Jump Backward
                        if (EntropyEngine.getMoonHost().throttler.throttleGate(15, 30, 0f, 0f))
                            return;
                        entropyBlaster.timeJumpBackward();
                        break;
                    case 16: //Quicksand
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(16, 15, 1, 0))
                                return;
                            entropyBlaster.qsand(obj, playerOrigin);
                        }
                        break;
                    case 17: //Play sound
                        if (EntropyEngine.getMoonHost().throttler.throttleGate(17, 15, 0f, 0f))
                            return;
                        entropyBlaster.playSoundInsane(obj, playerOrigin);
                        break;
                    case 18: //Indoor Jumpscare
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(18, 15, 0f, 0f))
                                return;
                            entropyBlaster.indoorJumpscare(obj, playerOrigin);
                        }
                        break;
                    case 19: //Worm from hell
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(19, 15, 0f, 0f))
                                return;
                            entropyBlaster.wormFromHell(obj, playerOrigin);
                        }
                        break;
                    case 20: //funnyLadder
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(20, 40, 0f, 0f))
                                return;
                            entropyBlaster.funnyLadder(obj, playerOrigin);
                        }
                        break;
                    case 21: //FART
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(21, 30, 0f, 0f))
                                return;
                            entropyBlaster.fard(obj, playerOrigin);
                        }
                        break;
                    case 22: //Shock Player
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(22, 10, 0f, 0f))
                                return;
                            entropyBlaster.stunPlayer(obj, playerOrigin);
                        }
                        break;
                    case 23: //GlitchHud
                        if (EntropyEngine.getMoonHost().throttler.throttleGate(23, 100, 0f, 0f))
                            return;
                        // HUD effects go out as client RPCs from the host.
                        Plugin.rpcCalls.glitchHudClientRpc();
                        break;
                    case 24: //SceenShake
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(24, 20, 0f, 0f))
                                return;
                            Plugin.rpcCalls.shakeScreenClientRpc();
                        }
                        break;
                    case 25: //RadiationWarningHud
                        if (EntropyEngine.getMoonHost().throttler.throttleGate(25, 10, 0f, 0f))
                            return;
                        Plugin.rpcCalls.radiationWarningHudClientRpc();
                        break;
                    case 26: //Car spawn
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(26, 10, 3f, 0f))
                                return;
                            entropyBlaster.spawnCar(obj, playerOrigin);
                        }
                        break;
                    case 27: //Funny Radio
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(27, 15, 1f, 0f))
                                return;
                            entropyBlaster.funnyRadio(obj, playerOrigin);
                        }
                        break;
                    case 28: //Big
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(28, 10, 0f, 0f))
                                return;
                            entropyBlaster.bigBalls(obj, playerOrigin);
                        }
                        break;
                    case 29: //Pong
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(29, 1, 0f, 0f))
                                return;
                            entropyBlaster.pong(obj, playerOrigin);
                        }
                        break;
                    case 30: //Give Client New Outcome (level of doom)
                        if (EntropyEngine.getMoonHost().throttler.throttleGate(30, 1, 0f, 0f))
                            return;
                        // The only case that hands this host itself to the effect.
                        entropyBlaster.newEventOfDoom(this);
                        break;
                    case 31: //Trapweb
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(31, 30, 1f, 0f))
                                return;
                            entropyBlaster.spawnWeb(obj, playerOrigin);
                        }
                        break;
                    case 32: //Burp
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(32, 30, 0f, 0f))
                                return;
                            entropyBlaster.burp(obj, playerOrigin);
                        }
                        break;
                    case 33: //Mini Man
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(33, 10, 0f, 0f))
                                return;
                            // miniMan and amogus get only obj; several later cases pass a fixed
                            // true in place of playerOrigin.
                            entropyBlaster.miniMan(obj);
                        }
                        break;
                    case 34: //amogus
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(34, 10, 0f, 0f))
                                return;
                            entropyBlaster.amogus(obj);
                        }
                        break;
                    case 35: //meds
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(35, 1, 0f, 0f))
                                return;
                            entropyBlaster.meds(obj, true);
                        }
                        break;
                    case 36: //obunga
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(36, 1, 0f, 3f))
                                return;
                            entropyBlaster.obunga(obj, true);
                        }
                        break;
                    case 37: //meteorShower
                        if (EntropyEngine.getMoonHost().throttler.throttleGate(37, 1, 0f, 0f))
                            return;
                        entropyBlaster.meteorShower();
                        break;
                    case 38: //bills
                        if (EntropyEngine.getMoonHost().throttler.throttleGate(38, 6, 0f, 0f))
                            return;
                        entropyBlaster.freeMoney();
                        break;
                    case 39: //picklefyNearbyTextures
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(39, 30, 0f, 0f))
                                return;
                            entropyBlaster.picklefyNearbyTextures(obj, true);
                        }
                        break;
                    case 40: //bigBoi
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(40, 9, 0f, 0f))
                                return;
                            entropyBlaster.bigBoi(obj, true);
                        }
                        break;
                    case 41: //completelyRandomAudioClip
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(41, 30, 0f, 0f))
                                return;
                            entropyBlaster.completelyRandomSound(obj, true);
                        }
                        break;
                    case 42: //missile
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(42, 12, 0f, 0f))
                                return;
                            entropyBlaster.missileSilo(obj, true);
                        }
                        break;
                    case 43: //spaceX
                        if (EntropyEngine.getMoonHost().throttler.throttleGate(43, 2, 0f, 0f))
                            return;
                        entropyBlaster.shipSuck();
                        break;
                    case 44: //weatherux
                        if (EntropyEngine.getMoonHost().throttler.throttleGate(44, 0, 0f, 0f))
                            return;
                        entropyBlaster.randomToggleWeather();
                        break;
                    case 45: //stretch
                        if (EntropyEngine.getMoonHost().throttler.throttleGate(45, 1, 0f, 0f))
                            return;
                        entropyBlaster.shipStreeeeeeeetch();
                        break;
                    case 46: //Spawn Puffer Cloud
                        if (isSelective)
                        {
                            if (EntropyEngine.getMoonHost().throttler.throttleGate(46, 20, 0f, 0f))
                                return;
                            entropyBlaster.pufferCloud(obj, true);
                        }
                        break;
                    
                }
                // Reached after any case that did not return, or after an unmatched method, so obj
                // is destroyed even when isSelective skipped the effect.
                UnityEngine.Object.Destroy(obj);
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so it does not reach queueHook or the
                // hook that fired.
                UnityEngine.Debug.LogError("Lethal Chaos: " + e.ToString());
                try { UnityEngine.Object.Destroy(obj); } catch (Exception) { } //Do the bare minimum to ensure the scrap item is destroyed if something is called while it still exists.
            }
        }

        /// <summary>
        /// Attaches one more random hook to one random event of this host. Its chance is 100 times
        /// three uniform draws times a fourth draw plus the hook's weight. Example: draws of 0.5,
        /// 0.5, 0.5 and 0.5 with weight 1.0 give 100 × 0.125 × 1.5 = 18.75. Unlike in the Event
        /// constructor, this chance skips the multipliers, the cap and the offset.
        /// </summary>
        public void addRandomOutcome()
        {
            // A fresh Random here, not the shared engine one.
            Random rnd = new Random();


            int randomID = rnd.Next(0, events.Count);

            Event evt = events[randomID];

            int eventMethodIndex = rnd.Next(0, evt.availableHooks.Length);
            // If the event already holds this hook, the new entry comes later in the list, and
            // runOutcome keeps reading the first entry's chance.
            evt.hooksAttached.Add(evt.availableHooks[eventMethodIndex]);

            double rd1 = rnd.NextDouble();
            double rd2 = rnd.NextDouble();
            double rd3 = rnd.NextDouble();
            double rd4 = rnd.NextDouble() + evt.implicitWeights[eventMethodIndex];
            evt.hookChances.Add(100 * rd1 * rd2 * rd3 * rd4);


        }



    }

    /// <summary>
    /// One outcome of a host: a list of hook names paired by index with trigger chances in
    /// hookChances.
    /// </summary>
    class Event
    {
        /// <summary>
        /// Also the outcome number that runEvent switches on.
        /// </summary>
        public int eventID;

        /// <summary>
        /// Hook names an event may attach; each index pairs with the same index in implicitWeights,
        /// so both arrays must keep the same order and length.
        /// </summary>
        public string[] availableHooks =
                {
                    "LightningBoltTargeted", //0
                    "GrabItem", //1
                    "PlayerHurt", //2
                    "PlayerLand", //3
                    "ChargeBatteries", //4
                    "Teleport", //5
                    "KillEnemy", //6
                    "HitEnemy", //7
                    "PlayerCrouch", //8
                    "ClockIn", //9
                    "ClockOut", //10
                    "SwitchItem", //11
                    "PlayerDeath", //12
                    "Sprint", //13
                    "DogInvestigate", //14
                    "DogRage", //15
                    "UnlockDoor", //16
                    "PlayerUnderWater", //17
                    "GiantEat", //18
                    "GiantGrab", //19
                    "BugDrop",
                    "BeeZap",
                    "LocustLeave",
                    "MineExplode",
                    "TurretOn",
                    "WebTrip"
                };

        /// <summary>
        /// Per-hook weight used as the weight factor in chances: with a draw of 0.4, GrabItem's 1.0
        /// gives 40, while PlayerDeath's 1000.0 gives 40000, which is capped to 100.
        /// </summary>
        public double[] implicitWeights =
        {
		/*(LightningBolt)*/ 2.0,
		/*(GrabItem)*/ 1.0, 
		/*(PlayerHurt)*/ 1.5, 
		/*(PlayerLand)*/ 1.1, 
		/*(ChargeBatteries)*/ 4.0,
		/*(Teleport)*/ 10.0,
		/*(KillEnemy)*/ 10.0,
		/*(HitEnemy)*/ 2.0, 
		/*(PlayerCrouch)*/ 2.0,
		/*(ClockIn)*/ 0.002,
		/*(ClockOut)*/ 0.002,
		/*(SwitchItem)*/ 1.0,
		/*(PlayerDeath)*/ 1000.0,
		/*(Sprint)*/ 1.0, 
		/*(DogInvestigate)*/ 1.5,
		/*(DogRage)*/ 4.0,
		/*(UnlockDoor)*/ 10.0,
		/*(PlayerUnderWater)*/ 1.4,
		/*(GiantEat)*/ 100.0,
		/*(GiantGrab)*/ 100.0,
        /*(Bug)*/ 1.0,
        /*(Bee)*/ 1.0,
        /*(Locust)*/ 1.4,
        /*(Mine)*/ 1000.0,
        /*(Turret)*/ 1.0,
        /*(Web)*/ 1000.0
		};



        /// <summary>
        /// Kept parallel: hookChances[k] is the percent chance for hooksAttached[k].
        /// </summary>
        public List<string> hooksAttached = new List<string>();
        public List<double> hookChances = new List<double>();

        /// <summary>
        /// Only when forceEvent is true does the constructor add one extra random hook to the event
        /// whose ID equals forceValue.
        /// </summary>
        private bool forceEvent = false;
        private int forceValue = 28;

        /// <summary>
        /// The shared engine Random, captured when the Event is built.
        /// </summary>
        Random rnd = EntropyEngine.rnd;

        /// <summary>
        /// Rolls each available hook on its own. Example: with both multipliers at 1 the start
        /// chance is 5, so each hook attaches when a draw from 0 to 100 falls under 5; a chaos
        /// multiplier of 2 with a per-event setting of 1.5 gives 15.
        /// </summary>
        public Event(int eventID)
        {
            this.eventID = eventID;

            double eventStartChance = 5;

            // If this throws, eventStartChance stays at 5.
            try { eventStartChance *= (EntropyEngine.EventHookMultiplier * Event.getUniqueMult(eventID)); } catch { UnityEngine.Debug.LogError("LethalChaos: error parsing EventHookMultiplier setting! Check to see if the setting is a decimal value!"); }

            //generate random hooks and outcomes
            for (int i = 0; i < availableHooks.Length; i++)
            {
                double chance = rnd.NextDouble()*100;

                if (chance < eventStartChance)
                {
                    hooksAttached.Add(availableHooks[i]);
                    double rd1 = rnd.NextDouble();
                    double weight = implicitWeights[i];
                    float mult = EntropyEngine.EventChanceMultiplier * Event.getUniqueMult(eventID);
                    float offset = EntropyEngine.EventChanceOffset;
                    // Chance = min(min(100 × rd1 × weight, 100) × mult, 100) + offset. Example:
                    // rd1 0.3 and weight 2.0 give 60, mult 1.5 gives 90, and offset 0 leaves 90.
                    // Mult is the global trigger multiplier times the same per-event setting used
                    // for attaching.
                    hookChances.Add(Math.Min(Math.Min(100 * rd1 * weight, 100) * mult,100) + offset);
                }
            }

            if (forceEvent && this.eventID == forceValue)
            {
                int id = 0;
                // The index comes from rounding a draw scaled by the array length and subtracting
                // one; an index outside the array throws, and the constructor returns without
                // adding a hook or chance.
                try { id = (int)Math.Round(rnd.NextDouble() * availableHooks.Length) - 1; hooksAttached.Add(availableHooks[id]); } catch { return; }

                
                double rd1 = rnd.NextDouble();
                double weight = implicitWeights[id];
                // This extra chance uses only the global multiplier, without the per-event
                // setting.
                float mult = EntropyEngine.EventChanceMultiplier;
                float offset = EntropyEngine.EventChanceOffset;
                hookChances.Add(Math.Min(Math.Min(100 * rd1 * weight, 100) * mult, 100) + offset);
            }
        }

        /// <summary>
        /// Reads the per-event multiplier from a public static field on Plugin named e plus the ID,
        /// for example e12 for event 12; a missing field, or one that is not a float config entry,
        /// logs an error and yields 1.
        /// </summary>
        public static float getUniqueMult(int eventID)
        {
            if (typeof(Plugin).GetField("e" + eventID.ToString()) != null)
            {
                var genericValue = typeof(Plugin).GetField("e" + eventID.ToString()).GetValue(null);

                if (genericValue is BepInEx.Configuration.ConfigEntry<float> floatValue)
                {
                    return floatValue.Value;
                }
            }

            UnityEngine.Debug.LogError("LethalChaos: getUniqueMult Failed. Event Distribution is not working properly!");
            return 1;
        }

        /// <summary>
        /// Rolls this event's trigger for hook: false if the hook is not attached, otherwise true
        /// when a draw from 0 to 100 is under its chance. Example: a chance of 18.75 and a draw of
        /// 0.15 give 15 &lt; 18.75, so it fires; a chance of 100 or more always fires, and 0 or
        /// less never does.
        /// </summary>
        public bool runOutcome(string hook)
        {
            int index = -1;
            for(int i = 0; i < this.hooksAttached.Count; i++)
            {
                if (this.hooksAttached[i].Equals(hook))
                {
                    index = i;
                    break; //we want the first instance of the hook. We don't that hook to possibly trigger an outcome multiple times.
                }
            }

            if (index == -1)
            {
                return false;
            }

            double outcomeChance = this.hookChances[index];

            return rnd.NextDouble() * 100 < outcomeChance;
        }

        /// <summary>
        /// Logs each attached hook with the chance at the same index.
        /// </summary>
        public void printData(string planet)
        {
            UnityEngine.Debug.Log("Data for ID: " + eventID + " :: " + planet);

            UnityEngine.Debug.Log("Hooks - ");
            for (int i = 0; i < hooksAttached.Count; i++)
            {
                UnityEngine.Debug.Log("-> " + hooksAttached[i] + "  -- Chance: " + hookChances[i]);
            }

            
        }
    }

    
}
