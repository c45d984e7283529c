// Starts the example host: loads LethalChaos into the stand-in world, then runs one game action per
// line of standard input and prints the mod's log and a state summary after each.
using System;
using System.Linq;
using GameNetcodeStuff;
using LethalChaos.Example;
using UnityEngine;
using UnityEngine.InputSystem;

// Printed for any verb the switch does not match, and also for "set" without an equals sign or
// "only" without a non-negative number, because those cases have guards and otherwise fall to
// default.
const string Usage = "actions: menu | land [moon] | jump | hurt [n] | crouch | sprint | grab | switch | charge | underwater | unlock | teleport | lightning | clock | dog | giant | hit | kill | end | wipe | quota | press <button> | buttons | hold <key> | release <key> | set <Section:Key>=<value> | only <event> | tick [frames]";

// The first command-line argument, when given, names the settings folder; otherwise the relative
// folder BepInEx/config is used.
World.Load(args.Length > 0 ? args[0] : "BepInEx/config");
Console.WriteLine(World.Summary());
string line;
while ((line = Console.ReadLine()) != null)
{
    line = line.Trim();
    // Blank lines and lines starting with # are skipped before echo, action, frames and summary,
    // so a script fed on standard input can carry its own notes.
    if (line.Length == 0 || line.StartsWith("#")) continue;
    Console.WriteLine("> " + line);
    var space = line.IndexOf(' ');
    // The verb is the text before the first space, lower-cased, and rest is everything after it,
    // trimmed; "Hurt  25" gives verb "hurt" and rest "25".
    var verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
    var rest = space < 0 ? "" : line.Substring(space + 1).Trim();
    // -1 marks a missing or non-numeric argument: "hurt" alone deals 10, "hurt 25" deals 25, and
    // "land" alone lands on moon 0.
    int number = int.TryParse(rest, out var n) ? n : -1;
    PlayerControllerB me = World.Local;
    // Looked up before each action, so it is the first enemy still alive at that moment, or null
    // when none is alive.
    EnemyAI enemy = UnityEngine.Object.FindObjectsOfType<EnemyAI>().FirstOrDefault(e => !e.isEnemyDead);
    // Every action plays 60 frames afterwards unless "tick" chose another count.
    int frames = 60;
    // As the engine does with a throwing handler, a failing action is logged and play goes on.
    try
    {
        switch (verb)
        {
            case "menu": World.OpenMenu(); break;
            case "land": World.Land(Math.Max(number, 0)); break;
            case "jump": me.PlayerJumpedServerRpc(); break;
            case "hurt": me.DamagePlayer(number < 0 ? 10 : number); break;
            case "crouch": me.Crouch(!me.isCrouching); break;
            case "sprint": me.isSprinting = !me.isSprinting; me.PlayFootstepSound(); break;
            case "grab": UnityEngine.Object.FindObjectsOfType<GrabbableObject>().First(g => !g.isHeld).GrabServerRpc(default); break;
            case "switch": me.SwitchItemSlotsServerRpc(true); break;
            case "charge": UnityEngine.Object.FindObjectOfType<GrabbableObject>().ChargeBatteries(); break;
            case "underwater": me.SetFaceUnderwaterServerRpc(); break;
            case "unlock": UnityEngine.Object.FindObjectOfType<DoorLock>().UnlockDoor(); break;
            case "teleport": me.TeleportPlayer(new Vector3(0, 0, 0)); break;
            case "lightning": World.Storm.LightningStrike(me.transform.position + new Vector3(10, 0, 0), true); break;
            case "clock": World.Clock.MoveGlobalTime(); break;
            case "dog":
                var dog = UnityEngine.Object.FindObjectOfType<MouthDogAI>();
                dog.SearchForPreviouslyHeardSound();
                dog.EnrageDogOnLocalClient(me.transform.position, 5f);
                break;
            case "giant":
                var giant = UnityEngine.Object.FindObjectOfType<ForestGiantAI>();
                giant.ReactToNoise(10f, me.transform.position);
                giant.ReachedNodeInSearch();
                // Passes the index of the last living player; with all three alive that is 2.
                giant.GrabPlayerServerRpc(Array.FindLastIndex(World.Round.allPlayerScripts, p => !p.isPlayerDead));
                break;
            case "hit": enemy.HitEnemy(1, me); break;
            case "kill": enemy.KillEnemy(); break;
            case "end": World.EndRound(); break;
            case "wipe": World.Wipe(); break;
            case "quota": World.Clock.SetNewProfitQuota(); break;
            case "press": World.Press(rest); break;
            case "buttons":
                foreach (var b in LethalConfig.LethalConfigManager.Items.OfType<LethalConfig.ConfigItems.GenericButtonConfigItem>())
                    Console.WriteLine($"  {b.Section}: {b.Name} [{b.ButtonText}]");
                break;
            case "hold": Keyboard.Hold(rest); break;
            case "release": Keyboard.Release(rest); break;
            // The text is split at its first '=': "set General:Chaos=3" gives "General:Chaos" and
            // "3".
            case "set" when rest.Contains('='):
                World.Set(rest.Substring(0, rest.IndexOf('=')), rest.Substring(rest.IndexOf('=') + 1));
                break;
            case "only" when number >= 0: World.Only(number); break;
            // Only sets the frame count for this line; "tick" alone or "tick 0" plays 1 frame,
            // "tick 300" plays 300.
            case "tick": frames = Math.Max(number, 1); break;
            // continue skips the frames and summary below, so an unknown verb only prints the
            // usage.
            default: Console.WriteLine(Usage); continue;
        }
    }
    catch (Exception e) { Debug.LogException(e); }
    // Reached after a failed action too, so the frames play and a summary is printed either way.
    World.Tick(frames);
    Console.WriteLine(World.Summary());
}
