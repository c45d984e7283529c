// One short test per job of the mod, each through the plug-in as the example host joins it.
using System.IO;
using System.Linq;
using LethalChaos.EntropySystem.Networking;
using LethalChaos.EntropySystem.Util;
using LethalChaos.Example;
using LethalConfig;
using LethalLib.Modules;
using TelvoNor;
using Unity.Netcode;
using UnityEngine;
using Xunit;

namespace LethalChaos.Tests
{
    public class JobTests : ChaosTest
    {
        [Fact]
        public void Awake_binds_settings_to_the_file_registers_the_host_and_adds_the_menu()
        {
            // Binding writes each bound setting's key into the file, and the cap captured at load
            // must be the 81 that ChaosTest seeded.
            var cfg = File.ReadAllText(Path.Combine(ConfigFolder, "LethalChaos.cfg"));
            Assert.Contains("Level of Chaos = ", cfg);
            Assert.Contains("Spawn Spore Lizard Fog = ", cfg);
            Assert.Contains("Monster Name = ", cfg);
            Assert.Contains("Free Healthcare (meds) Chance Multiplier = ", cfg);
            Assert.Equal(81f, ObjectCapAtLoad);
            // The host prefab must be queued with LethalLib and carry both a NetworkObject and a
            // LethalNet.
            Assert.Contains(Plugin.ChaosHostRef, NetworkPrefabs.Registered);
            Assert.NotNull(Plugin.ChaosHostRef.GetComponent<NetworkObject>());
            Assert.NotNull(Plugin.ChaosHostRef.GetComponent<LethalNet>());
            Assert.Contains(LethalConfigManager.Items, i => i.Name == "Generate new outcome set");
            Assert.NotNull(Plugin.controls.pongUp);
            // Four different action names show each pong key was bound as its own action.
            Assert.Equal(4, new[] { Plugin.controls.pongUp, Plugin.controls.pongUpAlt, Plugin.controls.pongDown, Plugin.controls.pongDownAlt }.Select(a => a.name).Distinct().Count());
            Assert.Contains(StartLog, l => l.Contains("Lethal Chaos is loaded!"));
        }

        [Fact]
        public void Landing_rolls_47_events_for_each_moon_and_spawns_the_chaos_host()
        {
            // The constructor already landed on moon 0, so this second landing adds a host for
            // moon 1 after it, and exactly 47 roll lines name that moon.
            World.Land(1);
            Assert.Equal(new[] { "41 Experimentation", "85 Rend" }, EntropyEngine.hosts.Select(h => h.planet));
            Assert.Equal(47, Log.Count(l => l.Contains("Data for ID: ") && l.EndsWith(":: 85 Rend")));
            Assert.True(Plugin.rpcCalls.IsSpawned);
            Assert.Same(Plugin.ChaosHost.GetComponent<LethalNet>(), Plugin.rpcCalls);

            // Pressing the menu button must replace the first moon's host with a new object, not
            // edit it in place.
            var before = EntropyEngine.hosts[0];
            World.Press("Generate new outcome set");
            Assert.NotSame(before, EntropyEngine.hosts[0]);
        }

        [Fact]
        public void A_hooked_action_runs_the_outcome_linked_to_it()
        {
            // With only event 21 left, a jump runs it for the first moon, and its outcome logs a
            // sound whose name starts with fart.
            World.Only(21);
            Me.PlayerJumpedServerRpc();
            Assert.True(Logged("running event: 21 to 41 Experimentation"));
            Assert.True(Logged("[Audio] 'fart"));
        }

        [Fact]
        public void Enemy_hooks_still_run_the_games_kill_and_web_trip()
        {
            // The hooked kill must still mark the dog dead, and after one tick the dog tests
            // false, as a destroyed engine object does.
            var dog = Object.FindObjectOfType<MouthDogAI>();
            dog.KillEnemy(true);
            World.Tick(1);
            Assert.True(dog.isEnemyDead);
            Assert.False(dog);

            // A spider made straight from the first moon's second enemy prefab; its web-trip hook
            // must still let the game log player 1 tripping web 2.
            var spider = Object.Instantiate(World.Moons[0].Enemies[1].enemyType.enemyPrefab).GetComponent<SandSpiderAI>();
            spider.PlayerTripWebServerRpc(2, 1);
            Object.Destroy(spider.gameObject);
            Assert.True(Logged("[Game] Ana trips web 2"));
        }

        [Fact]
        public void A_spawned_scrap_items_value_is_sent_to_the_clients()
        {
            // Event 9 leaves exactly one item queued for destruction on failure, and the log must
            // show the clients the same value the server holds.
            World.Only(9);
            Me.PlayerJumpedServerRpc();
            var item = EntityDestructionManager.destroyOnFail.Single().GetComponent<GrabbableObject>();
            Assert.True(Logged($"[Game] clients see {item.name} worth {item.scrapValue}"));
        }

        [Fact]
        public void Free_money_adds_a_tenth_of_the_bank_and_five()
        {
            // Worked: 300 credits plus a tenth, 30, plus 5 gives 335.
            World.Terminal.groupCredits = 300;
            World.Only(38);
            Me.PlayerJumpedServerRpc();
            Assert.Equal(335, World.Terminal.groupCredits);
        }

        [Fact]
        public void The_throttler_refuses_spawns_past_the_monster_cap()
        {
            // With a monster cap of 1, the first sprint spawns one enemy and the second is
            // refused, which the throttler logs with one summon counted.
            World.Set("Advanced:Monster Spawn Cap", "1");
            World.Only(1);
            int before = Enemies;
            Sprint();
            Sprint();
            Assert.Equal(before + 1, Enemies);
            Assert.True(Logged("Event throttled - id: 1 summons: 1"));
        }

        [Fact]
        public void Landing_applies_the_moons_modifiers()
        {
            // A fog chance of 1 makes fog certain; the set is regenerated and the moon landed
            // again, after which the mean free path must lie from 10 to 70 and the jump force must
            // be at least 12 but not 13.
            World.Set("General:Random fog chance", "1");
            World.Press("Generate new outcome set");
            World.Land(0);
            var fog = GameObject.Find("TimeAndWeather").transform.Find("Foggy");
            Assert.True(fog.gameObject.activeSelf);
            Assert.InRange(fog.GetComponent<UnityEngine.Rendering.HighDefinition.LocalVolumetricFog>().parameters.meanFreePath, 10f, 70f);
            Assert.True(Me.jumpForce >= 12f && Me.jumpForce != 13f);
        }

        [Fact]
        public void Round_end_destroys_the_spawned_and_resets_the_accumulators()
        {
            // Event 1's spawn scales the enemy spawn multiplier to 0.95; ending the round and
            // ticking once must destroy the spawn, empty the list and put the multiplier back to
            // 1.
            World.Only(1);
            Sprint();
            var spawned = EntityDestructionManager.destroyOnLeave.Single();
            Assert.Equal(0.95f, Accumulators.enemySpawnMult);
            World.EndRound();
            World.Tick(1);
            Assert.False(spawned);
            Assert.Empty(EntityDestructionManager.destroyOnLeave);
            Assert.Equal(1f, Accumulators.enemySpawnMult);
        }

        [Fact]
        public void Losing_pong_deals_90_damage()
        {
            World.Only(29);
            UnityEngine.InputSystem.Keyboard.Hold("I");
            Me.PlayerJumpedServerRpc();
            Assert.True(entropyBlaster.playingPong);
            World.Tick();
            Assert.Equal(10, Me.health);
            Assert.True(Logged("Pong Game lost"));
            Assert.False(entropyBlaster.playingPong);
            Assert.Null(GameObject.Find("Pong(Clone)"));
        }

        [Fact]
        public void Cleveland_Brown_swaps_the_menu_teleporter_and_giant_sounds()
        {
            World.Set("Cleveland Brown:What does this setting do?", "true");
            World.OpenMenu();
            Assert.Same(Plugin.clevelandBrownMusic, World.Menu.menuMusic);

            // The object is built inactive so buttonAudio is already set when activation runs the
            // component's start-up, and the swapped clip can be checked right after.
            var go = new GameObject("Teleporter");
            go.SetActive(false);
            var teleporter = go.AddComponent<ShipTeleporter>();
            teleporter.buttonAudio = go.AddComponent<AudioSource>();
            go.SetActive(true);
            Assert.Same(Plugin.clevelandTele, teleporter.buttonAudio.clip);

            // A noise near the player must make the giant play the one-shot named OP.
            Object.FindObjectOfType<ForestGiantAI>().ReactToNoise(5f, Me.transform.position);
            Assert.True(Logged("plays one shot 'OP'"));
        }

        [Fact]
        public void A_bad_YouTube_link_keeps_the_menu_music_and_logs()
        {
            // A tick lets the failed load finish; the menu keeps its clip named MenuMusic, and
            // both the loader failure and the fallback are logged.
            World.Set("Other:Custom Menu Music", "https://www.youtube.com/watch?v=bad");
            World.OpenMenu();
            World.Tick();
            Assert.Equal("MenuMusic", World.Menu.menuMusic.name);
            Assert.True(Logged("LChaos: AudioLoader failed"));
            Assert.True(Logged("custom menu music not loaded, keeping the current music."));
        }

        [Fact]
        public void A_spawn_request_with_a_wrong_password_is_refused()
        {
            // A password that does not match refuses the spawn and leaves the enemy count
            // unchanged.
            World.Set("Monster Spawner:Monster Name", "MouthDog");
            World.Set("Monster Spawner:Password", "guess");
            int before = Enemies;
            World.Press("Spawn monster");
            Assert.True(Logged("Spawn failed: Request not authorized."));
            Assert.Equal(before, Enemies);
        }
    }
}
