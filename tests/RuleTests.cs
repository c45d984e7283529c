// The rules, branches and error paths the jobs rest on: runEvent's guards, the chance scaling, the
// throttler, the spawners' give-back, cleanup after a wipe, fog roll-back, pong's setting and its
// win, the backward time jump and the item randomizer's seed.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using LethalChaos.EntropySystem.Util;
using LethalChaos.Example;
using TelvoNor;
using UnityEngine;
using Xunit;

namespace LethalChaos.Tests
{
    public class RuleTests : ChaosTest
    {
        [Theory]
        [InlineData("not hosting", "block: is not hosting")]
        [InlineData("no planet", "block: host is none")]
        [InlineData("all dead", "block: all players dead")]
        [InlineData("elevator up", "block: Elevator is up")]
        public void Outcomes_are_skipped_behind_the_guards(string state, string message)
        {
            // Each case breaks one guard of runEvent; free money from event 38 would raise the 100
            // credits, so an unchanged balance together with the guard's log line shows the
            // outcome was skipped.
            World.Only(38);
            World.Terminal.groupCredits = 100;
            if (state == "not hosting") GameNetworkManager.Instance.isHostingGame = false;
            if (state == "no planet") World.Manager.currentLevel = new SelectableLevel { PlanetName = "71 Gordion" };
            if (state == "all dead") World.Round.allPlayersDead = true;
            if (state == "elevator up") World.Manager.elevatorUp = true;
            Me.PlayerJumpedServerRpc();
            // The constructor resets hosting and lands again but never clears these two flags, so
            // they are put back here before the asserts.
            World.Round.allPlayersDead = World.Manager.elevatorUp = false;
            Assert.Equal(100, World.Terminal.groupCredits);
            Assert.True(Logged(message));
        }

        [Fact]
        public void Chaos_and_predictability_grow_with_the_days_and_ignore_negative_days()
        {
            // Worked: with 4 days, 0.6 + 0.5 × 4 = 2.6 and 0.5 + 0.25 × 4 = 1.5; at -3 days the
            // scaling adds nothing and both stay at their bases.
            World.Set("Scaling:Level of Chaos Scaling", "0.5");
            World.Set("Scaling:Outcome Predictability Scaling", "0.25");
            World.Round.gameStats.daysSpent = 4;
            World.Press("Generate new outcome set");
            Assert.Equal(0.6f + 2f, EntropyEngine.EventHookMultiplier, 4);
            Assert.Equal(0.5f + 1f, EntropyEngine.EventChanceMultiplier, 4);

            World.Round.gameStats.daysSpent = -3;
            World.Press("Generate new outcome set");
            Assert.Equal(0.6f, EntropyEngine.EventHookMultiplier, 4);
            Assert.Equal(0.5f, EntropyEngine.EventChanceMultiplier, 4);
        }

        [Fact]
        public void An_events_slider_scales_its_attach_and_trigger_chances()
        {
            // Both multipliers are raised to 5, yet a slider of 0 attaches no hook; at 10 every
            // available hook attaches and each chance stays within 0 to 100.
            EntropyEngine.EventHookMultiplier = 5f;
            EntropyEngine.EventChanceMultiplier = 5f;
            Plugin.e5.Value = 0f;
            Assert.Empty(new Event(5).hooksAttached);

            Plugin.e5.Value = 10f;
            var evt = new Event(5);
            Assert.Equal(evt.availableHooks, evt.hooksAttached);
            Assert.All(evt.hookChances, c => Assert.InRange(c, 0, 100));
            // runOutcome answers true for an attached hook and false for a name no event knows.
            Assert.True(evt.runOutcome("PlayerDeath"));
            Assert.False(evt.runOutcome("NoSuchHook"));
        }

        [Fact]
        public void The_throttle_softcap_lets_the_first_triggers_through_then_refuses_some()
        {
            var throttler = new EventThrottler();
            // The first four calls pass at the default slider and a fifth passes at 2; at 1, at
            // least one of the next 200 must be refused.
            for (int i = 0; i <= 3; i++) Assert.False(throttler.throttleGate(13, 2, 0f, 0f));
            Plugin.e13.Value = 2f;
            Assert.False(throttler.throttleGate(13, 2, 0f, 0f));
            Plugin.e13.Value = 1f;
            Assert.Contains(true, Enumerable.Range(0, 200).Select(_ => throttler.throttleGate(13, 2, 0f, 0f)));
        }

        [Fact]
        public void The_object_cap_refuses_only_events_that_weigh_objects()
        {
            // With an object cap of 2, two calls with 1 as the third argument pass and the third
            // such call is refused, while a call with 0 there still passes.
            World.Set("Advanced:Object Spawn Cap", "2");
            var throttler = new EventThrottler();
            Assert.False(throttler.throttleGate(7, 1000, 1f, 0f));
            Assert.False(throttler.throttleGate(7, 1000, 1f, 0f));
            Assert.True(throttler.throttleGate(7, 1000, 1f, 0f));
            Assert.False(throttler.throttleGate(13, 1000, 0f, 0f));
        }

        [Fact]
        public void A_spawn_that_finds_no_player_gives_its_throttle_count_back()
        {
            // A strike far off at (500, 0, 500) runs event 1, but no enemy appears, so the summon
            // count and the outside-enemy trigger total must be given back to 0.
            World.Only(1);
            int before = Enemies;
            World.Storm.LightningStrike(new Vector3(500, 0, 500), true);
            Assert.True(Logged("running event: 1"));
            Assert.Equal(before, Enemies);
            Assert.Equal(0f, EventThrottler.summons);
            Assert.Equal(0, EventThrottler.triggerTotals[(int)EventThrottler.EventTriggerTypes.EnemyOutside]);
        }

        [Fact]
        public void A_failed_position_try_keeps_the_ring_around_the_player()
        {
            var home = Me.transform.position;
            var (ana, bo) = (World.Round.allPlayerScripts[1].transform, World.Round.allPlayerScripts[2].transform);
            var (anaAt, boAt) = (ana.position, bo.position);
            // The other two stand in the middle of two of the four quadrants, so a try there fails.
            ana.position = home + new Vector3(21.5f, 0, 21.5f);
            bo.position = home - new Vector3(21.5f, 0, 21.5f);
            var nodes = World.Manager.outsideAINodes.Select(n => n.transform.position).ToList();
            // The finally block puts both players back, since the world is shared with the tests
            // that follow.
            try
            {
                // A result equal to an outside AI node is skipped; any other must lie 13 to 30
                // from home on both x and z, and the 21.5 above is (13 + 30) / 2.
                for (int i = 0; i < 30; i++)
                {
                    var p = entropyBlaster.safeRandomizedPositionFlex(Me.gameObject, 13, 30, 0);
                    if (nodes.Contains(p)) continue;
                    Assert.InRange(System.Math.Abs(p.x - home.x), 13f, 30f);
                    Assert.InRange(System.Math.Abs(p.z - home.z), 13f, 30f);
                }
            }
            finally
            {
                (ana.position, bo.position) = (anaAt, boAt);
            }
        }

        [Fact]
        public void A_web_spawned_above_the_ground_ends_at_the_same_height()
        {
            World.Only(31);
            var home = Me.transform.position;
            // The player is lifted 10 units before the jump; both web ends parsed from the log
            // line must have a y of 10.00, the second number in Vector3's two-decimal text.
            Me.transform.position = home + Vector3.up * 10;
            Me.PlayerJumpedServerRpc();
            Me.transform.position = home;
            var ends = Regex.Matches(Log.Single(l => l.Contains("web trap from")), @"\(([-\d.]+), ([-\d.]+), ([-\d.]+)\)");
            Assert.Equal("10.00", ends[0].Groups[2].Value);
            Assert.Equal("10.00", ends[1].Groups[2].Value);
        }

        [Fact]
        public void Interactables_are_each_used_on_a_coin_flip()
        {
            // Twenty new switches, each used on its own coin flip; requiring 1 to 19 to be used
            // fails only when all or none are, a chance of 2 in 2^20.
            var switches = Enumerable.Range(0, 20).Select(i => new GameObject("Switch" + i).AddComponent<InteractTrigger>()).ToList();
            entropyBlaster.triggerMostInteractables(Me.gameObject, true);
            foreach (var s in switches) Object.Destroy(s.gameObject);
            Assert.InRange(switches.Count(s => Log.Any(l => l.EndsWith("uses " + s.name))), 1, 19);
        }

        [Fact]
        public void After_25_seconds_unheld_spawned_props_go_and_held_ones_wait_for_a_wipe()
        {
            // Events 20, 27 and 28 leave two ladders, a boombox and a soccer ball; one ladder and
            // the other two items are then marked held.
            foreach (var id in new[] { 20, 27, 28 })
            {
                World.Only(id);
                Me.PlayerJumpedServerRpc();
            }
            var ladders = Object.FindObjectsOfType<ExtensionLadderItem>();
            var held = new GrabbableObject[] { ladders[1], Object.FindObjectOfType<BoomboxItem>(), Object.FindObjectOfType<SoccerBallProp>() };
            foreach (var item in held) item.isHeld = true;
            // A real 25.5 second wait passes the 25 second limit, then two ticks let removal run:
            // the unheld ladder is gone, and the three held items are exactly what is left queued
            // for destruction on failure.
            System.Threading.Thread.Sleep(25500);
            World.Tick(2);
            Assert.Equal(2, ladders.Length);
            Assert.False(ladders[0]);
            Assert.True(ladders[1]);
            Assert.Equal(held.Select(h => h.gameObject).OrderBy(g => g.name), EntityDestructionManager.destroyOnFail.OrderBy(g => g.name));

            // allPlayersDead is raised only around the revive and cleared before the tick, so the
            // revive is seen as following a wipe.
            World.Round.allPlayersDead = true;
            World.Round.ReviveDeadPlayers();
            World.Round.allPlayersDead = false;
            World.Tick(1);
            Assert.All(held, h => Assert.False(h));
        }

        [Fact]
        public void Reviving_destroys_the_fail_only_objects_only_after_a_wipe()
        {
            // Event 16 queues one quicksand object; an ordinary revive must leave it, and only a
            // revive after a wipe destroys it and empties the list.
            World.Only(16);
            Me.PlayerJumpedServerRpc();
            var quicksand = EntityDestructionManager.destroyOnFail.Single();
            World.Round.ReviveDeadPlayers();
            World.Tick(1);
            Assert.True(quicksand);

            World.Round.allPlayersDead = true;
            World.Round.ReviveDeadPlayers();
            World.Round.allPlayersDead = false;
            World.Tick(1);
            Assert.False(quicksand);
            Assert.Empty(EntityDestructionManager.destroyOnFail);
        }

        [Fact]
        public void Fog_turned_off_restores_the_moons_stored_fog()
        {
            // Fog is forced on, then the chance is set to 0 and the moon landed again, which must
            // switch the fog off and put its mean free path back to 400.
            World.Set("General:Random fog chance", "1");
            World.Press("Generate new outcome set");
            World.Land(0);
            World.Set("General:Random fog chance", "0");
            World.Press("Generate new outcome set");
            World.Land(0);
            var fog = GameObject.Find("TimeAndWeather").transform.Find("Foggy");
            Assert.False(fog.gameObject.activeSelf);
            Assert.Equal(400f, fog.GetComponent<UnityEngine.Rendering.HighDefinition.LocalVolumetricFog>().parameters.meanFreePath);
        }

        [Fact]
        public void Pong_does_not_start_when_not_allowed()
        {
            // With pong disallowed, event 29 starts no game and health stays at 100.
            World.Set("Other:Pong Allowed", "false");
            World.Only(29);
            Me.PlayerJumpedServerRpc();
            World.Tick();
            Assert.False(entropyBlaster.playingPong);
            Assert.Equal(100, Me.health);
        }

        [Fact]
        public void A_still_paddle_returns_the_ball_and_pong_is_won_with_no_damage_when_the_computer_misses()
        {
            // The scores are static, so they are read first and only the change is checked.
            int wins = Ball.Player1Score, losses = Ball.Player2Score;
            World.Only(29);
            Me.PlayerJumpedServerRpc();
            // At skill 0 the computer's paddle misses while the player's untouched paddle returns
            // the ball, so the player gains one point, the computer none, and no damage is dealt.
            GameObject.Find("Pong(Clone)").GetComponentInChildren<NPC>().skill = 0;
            World.Tick();
            Assert.False(entropyBlaster.playingPong);
            Assert.Equal((wins + 1, losses), (Ball.Player1Score, Ball.Player2Score));
            Assert.Equal(100, Me.health);
        }

        [Fact]
        public void The_backward_time_jump_moves_the_clock_back_10_minutes_but_not_before_the_day_starts()
        {
            World.Only(15);
            // From 300 the jump moves the clock to 290; from 105 the same move would cross the
            // day's start, so the clock is left at 105.
            World.Clock.globalTime = 300f;
            Me.PlayerJumpedServerRpc();
            Assert.Equal(290f, World.Clock.globalTime);

            World.Clock.globalTime = 105f;
            Me.PlayerJumpedServerRpc();
            Assert.Equal(105f, World.Clock.globalTime);
        }

        [Fact]
        public void The_item_randomizer_repeats_its_picks_for_the_same_seed()
        {
            // The same seed must give the same 20 picks, and every pick must index the first
            // moon's scrap list.
            var scrap = World.Moons[0].spawnableScrap;
            List<int> Picks(int seed)
            {
                var randomizer = new ItemSubsetRandomizer(scrap, seed);
                return Enumerable.Range(0, 20).Select(_ => randomizer.provideItemID()).ToList();
            }
            Assert.Equal(Picks(7), Picks(7));
            Assert.All(Picks(11), id => Assert.InRange(id, 0, scrap.Count - 1));
        }
    }
}
