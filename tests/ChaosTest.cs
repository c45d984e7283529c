// Shared start for the tests: the plug-in is loaded once into the example host's world, as the
// program does; each test then starts from a fresh landing on the first moon with default settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BepInEx.Configuration;
using GameNetcodeStuff;
using LethalChaos.EntropySystem.MonsterSpawner;
using LethalChaos.Example;
using StandIn;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LethalChaos.Tests
{
    /// <summary>
    /// Every test class shares one static world, so this collection and the assembly attribute keep
    /// all tests running one after another.
    /// </summary>
    [Collection("world")]
    public abstract class ChaosTest
    {
        public static readonly List<string> Log = new List<string>();
        /// <summary>
        /// A fresh folder for each run, so no config file left by an earlier run is read.
        /// </summary>
        public static readonly string ConfigFolder = Path.Combine(Path.GetTempPath(), "lethalchaos-tests-" + Guid.NewGuid().ToString("N"));
        public static readonly List<string> StartLog;
        public static readonly float ObjectCapAtLoad;

        static ChaosTest()
        {
            Directory.CreateDirectory(ConfigFolder);
            // Written before the plug-in loads; the cap is copied into ObjectCapAtLoad right after
            // loading, because each test's constructor puts every entry back to its default.
            File.WriteAllText(Path.Combine(ConfigFolder, "LethalChaos.cfg"), "[Advanced]\nObject Spawn Cap = 81\n");
            Frames.Output = line => { lock (Log) Log.Add(line); };
            World.Load(ConfigFolder);
            // A copy of the loading lines, since each test's constructor clears Log.
            StartLog = Log.ToList();
            ObjectCapAtLoad = Plugin.maxObjectCount.Value;
        }

        protected ChaosTest()
        {
            // A fixed seed makes the engine's rolls repeat from test to test.
            TelvoNor.EntropyEngine.rnd = new System.Random(1);
            // Every public static config entry of both classes goes back to its default, written
            // with the invariant culture so numbers such as 0.5 parse back the same way under any
            // locale.
            foreach (var owner in new[] { typeof(Plugin), typeof(MonsterSpawnerConfig) })
                foreach (var entry in owner.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).Select(f => f.GetValue(null)).OfType<ConfigEntryBase>())
                    entry.SetSerializedValue(Convert.ToString(entry.DefaultValue, System.Globalization.CultureInfo.InvariantCulture));
            Keyboard.ReleaseAll();
            Me.isSprinting = false;
            GameNetworkManager.Instance.isHostingGame = true;
            // The round is ended before day 0 is set and moon 0 is landed, and the log is cleared
            // last so assertions see only the test's own lines.
            World.EndRound();
            World.Round.gameStats.daysSpent = 0;
            World.Land(0);
            World.Tick();
            Log.Clear();
        }

        protected static PlayerControllerB Me => World.Local;
        protected static int Enemies => UnityEngine.Object.FindObjectsOfType<EnemyAI>().Count(e => !e.isEnemyDead);
        protected static bool Logged(string text) => Log.Any(l => l.Contains(text));

        /// <summary>
        /// Each call flips sprinting before a footstep, so calls alternate between sprinting and
        /// walking steps; the job tests use one call per trigger of event 1.
        /// </summary>
        protected static void Sprint()
        {
            Me.isSprinting = !Me.isSprinting;
            Me.PlayFootstepSound();
        }
    }
}
