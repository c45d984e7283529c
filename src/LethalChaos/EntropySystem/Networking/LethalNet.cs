/*
 * Carries the chaos mod's networked effects: server code invokes the ClientRpc methods here, and
 * each one applies its effect locally on every client, whether a sound, a HUD tip, changes to the
 * scale, speed or health of one player found by network object id, weather and fog changes, prefab
 * spawns or a time shift. Timed effects run in async void helpers that apply a change, wait a
 * random or given number of milliseconds with Task.Delay, then set fixed default values. The
 * instance publishes itself to Plugin.rpcCalls when it spawns on the network, and the static fog
 * maps keep per-planet fog values across calls. One ServerRpc lets any client ask the server to
 * spawn an enemy; it validates a password, the name, the moon and the position, and sends failures
 * back only to the requester.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BepInEx;
using GameNetcodeStuff;
using TelvoNor;
using LethalChaos.EntropySystem.PrefabScripts;
using LethalChaos.EntropySystem.Util;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.Rendering.HighDefinition;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = System.Random;
using UnityRandom = UnityEngine.Random;

namespace LethalChaos.EntropySystem.Networking
{
    #region Logic
    public class LethalNet : NetworkBehaviour
    {
        /// <summary>
        /// Fog albedo recorded per planet name the first time fog is enabled there, so the disable
        /// path can put the value back; static, so it is shared by every instance and kept between
        /// rounds.
        /// </summary>
        public static Dictionary<string, Color> albedoMap = new Dictionary<string, Color>();
        /// <summary>
        /// Fog mean free path per planet, filled and read the same way as albedoMap.
        /// </summary>
        public static Dictionary<string, float> meanMap = new Dictionary<string, float>();

        /// <summary>
        /// Compared ordinally with the password sent to spawnMonsterServerRpc; any other value is
        /// refused.
        /// </summary>
        private const string SpawnPassword = "<spawn-password>";

        // Overridden from NetworkBehaviour to add debug tracing for host/client
        public override void OnNetworkSpawn()
        {
            // The base call runs first, then the instance is stored in Plugin.rpcCalls so other
            // code can reach these RPCs through it.
            base.OnNetworkSpawn();
            Debug.Log($"[LethalNet] LethalNet has spawned on the network. IsHost={IsHost} IsServer={IsServer}");
            Plugin.rpcCalls = this;
        }

        #region BAD CODE

        /// <summary>
        /// Linear search of every player script for one whose NetworkObjectId (not client id)
        /// equals playerId; returns the first match, or null when none matches.
        /// </summary>
        public PlayerControllerB getPlayer(ulong playerId)
        {
            // Get reference to all players
            PlayerControllerB[] players = RoundManager.Instance.playersManager.allPlayerScripts; 

            foreach (PlayerControllerB player in players)
            {
                // Check player's id to see if it matches the id we passed in
                if (player.NetworkObjectId == playerId)
                {
                    return player;
                }
            }

            // Return null if we didn't find the player by their id
            return null;
        }
        #endregion


        [ClientRpc]
        public void lightFlickerClientRpc()
        {
            RoundManager.Instance.FlickerLights();
        }

        [ClientRpc]
        public void makePlayerDrunkClientRpc(ulong playerid)
        {
            // The null check means an id with no matching player does nothing here.
            PlayerControllerB player = getPlayer(playerid);
            if (player)
            {
                player.drunkness = 1f;
                player.drunknessSpeed = 0.4f;
            }
        }

        [ClientRpc]
        public void timeJumpForwardClientRpc()
        {
            GameObject GO = GameObject.Find("TimeAndWeather");
            TimeOfDay time = GO.GetComponent<TimeOfDay>();
            // Moves the clock only if the shifted time stays before the end of day: at globalTime
            // 500 with end 1000 it becomes 510, while at 995 the shifted 1005 is not below 1000
            // and nothing changes, tip included.
            if (time.globalTime + 10 < time.globalTimeAtEndOfDay)
            {
                time.globalTime = time.globalTime + 10;
                HUDManager.Instance.DisplayTip("WARNING", "Jumped time forward by 10 minutes");
            }
        }

        [ClientRpc]
        public void notifyObungaClientRpc()
        {
            GameObject GO = GameObject.Find("TimeAndWeather");
            TimeOfDay time = GO.GetComponent<TimeOfDay>();
            HUDManager.Instance.DisplayTip("LOOK OUT!", "Obunga Has Arrived", true);
        }

        [ClientRpc]
        public void notifyObungaLeftClientRpc()
        {
            GameObject GO = GameObject.Find("TimeAndWeather");
            TimeOfDay time = GO.GetComponent<TimeOfDay>();
            HUDManager.Instance.DisplayTip("Thank God.", "Obunga left this plane of existence", true);
        }

        [ClientRpc]
        public void newRandomEventWarningClientRpc(int outcomeCount)
        {
            // Exactly one gives the singular message; any other count is put in the text, so 3
            // shows "3 random outcomes added to planet".
            if (outcomeCount == 1)
            {
                HUDManager.Instance.DisplayTip("DANGER", "New random outcome added to planet", true);
            }
            else
            {
                HUDManager.Instance.DisplayTip("DANGER", outcomeCount + " random outcomes added to planet", true);
            }
        }

        [ClientRpc]
        public void timeJumpBackwardClientRpc()
        {
            GameObject GO = GameObject.Find("TimeAndWeather");
            TimeOfDay time = GO.GetComponent<TimeOfDay>();
            // Keeps globalTime at 100 or more: 150 becomes 140, while 105 would become 95 and is
            // left as is without a tip.
            if (time.globalTime - 10 >= 100)
            {
                time.globalTime = time.globalTime - 10;
                HUDManager.Instance.DisplayTip("WARNING", "Jumped time backward by 10 minutes");
            }
        }

        [ClientRpc]
        public void teleportPlayerClientRpc(ulong playerid, Vector3 position)
        {
            PlayerControllerB player = getPlayer(playerid);
            PlayerControllerB controller = player.GetComponent<PlayerControllerB>();

            // A zero vector means no move, so the rigidbody position is only set for a non-zero
            // target.
            if (position == Vector3.zero)
            {
            }
            else
            {
                controller.playerRigidbody.position = position;
            }
        }

        [ClientRpc]
        public void fardClientRpc(ulong playerid)
        {
            PlayerControllerB player = getPlayer(playerid);
            PlayerControllerB controller = player.GetComponent<PlayerControllerB>();

            // Picks one of the three clips at random and plays it at the player's current
            // position.
            int decision = EntropyEngine.rnd.Next(0,3);
            switch (decision)
            {
                case 0:
                    AudioSource.PlayClipAtPoint(Plugin.fard1, player.gameObject.transform.position, 1f);
                    break;
                case 1:
                    AudioSource.PlayClipAtPoint(Plugin.fard2, player.gameObject.transform.position, 1f);
                    break;
                case 2:
                    AudioSource.PlayClipAtPoint(Plugin.fard3, player.gameObject.transform.position, 1f);
                    break;
            }
        }

        [ClientRpc]
        public void burpClientRpc(ulong playerid)
        {
            PlayerControllerB player = getPlayer(playerid);
            PlayerControllerB controller = player.GetComponent<PlayerControllerB>();

            // Same random choice as fardClientRpc, among the three burp clips.
            int decision = EntropyEngine.rnd.Next(0, 3);
            switch (decision)
            {
                case 0:
                    AudioSource.PlayClipAtPoint(Plugin.burp1, player.gameObject.transform.position, 1f);
                    break;
                case 1:
                    AudioSource.PlayClipAtPoint(Plugin.burp2, player.gameObject.transform.position, 1f);
                    break;
                case 2:
                    AudioSource.PlayClipAtPoint(Plugin.burp3, player.gameObject.transform.position, 1f);
                    break;
            }
        }

        [ClientRpc]
        public void squishClientRpc(ulong playerid)
        {
            PlayerControllerB player = getPlayer(playerid);

            squishEffect(player);
        }

        [ClientRpc]
        public void expandClientRpc(ulong playerid)
        {
            PlayerControllerB player = getPlayer(playerid);

            expandEffect(player);
        }

        [ClientRpc]
        public void medsClientRpc(ulong playerid)
        {
            PlayerControllerB player = getPlayer(playerid);

            // The change is capped so health ends at no more than 100: at health 80, 80 + 30 = 110
            // reaches the cap, so (100 - 80) * -1 = -20 is passed; at health 50, -30 is passed and
            // health goes toward 80.
            if(player.health + 30 >= 100)
            {
                player.DamagePlayer((100 - player.health) * -1, true, true, CauseOfDeath.Unknown, 0, false, default(Vector3));
            }
            else
            {
                player.DamagePlayer(-30, true, true, CauseOfDeath.Unknown, 0, false, default(Vector3));
            }
            AudioSource.PlayClipAtPoint(Plugin.medkit, player.gameObject.transform.position, 1f);
        }

        /// <summary>
        /// Shrinks the player to 0.4 of its current scale and doubles speed, then after a random
        /// wait of 100 to 25000 ms sets speed to 4.6 and scale to 1.
        /// </summary>
        public async void squishEffect(PlayerControllerB player)
        {
            AudioSource.PlayClipAtPoint(Plugin.squish, player.gameObject.transform.position, 1f);
            player.transform.localScale *= 0.4f;
            player.movementSpeed *= 2f;
            await Task.Delay(EntropyEngine.rnd.Next(100, 25000));
            // The reset writes fixed values rather than the ones seen before the change, so if
            // other size or speed effects are still running, their changes are undone as well.
            player.movementSpeed = 4.6f; //defaults
            player.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        /// <summary>
        /// Scales the player up by 1.6 and divides speed by 1.4 (4.6 becomes about 3.29), then
        /// after 100 to 50000 ms sets the same fixed values as squishEffect.
        /// </summary>
        public async void expandEffect(PlayerControllerB player)
        {
            AudioSource.PlayClipAtPoint(Plugin.expandSound, player.gameObject.transform.position, 1f);
            player.transform.localScale *= 1.6f;
            player.movementSpeed /= 1.4f;
            await Task.Delay(EntropyEngine.rnd.Next(100, 50000));
            player.movementSpeed = 4.6f; //defaults
            player.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        [ClientRpc]
        public void stunClientRpc(ulong playerid)
        {
            PlayerControllerB player = getPlayer(playerid);
            PlayerControllerB controller = player.GetComponent<PlayerControllerB>();

            // The explosion is centred on the player's position, so it is mostly the target and
            // anyone near them who are caught in it.
            StunGrenadeItem.StunExplosion(player.transform.position, true);
        }

        [ClientRpc]
        public void randomSuitChangeClientRpc(ulong playerid)
        {
        }

        [ClientRpc]
        public void spawnEggExplosionClientRpc(Vector3 position)
        {
            // Raised one unit above the given point before the explosion is spawned.
            Landmine.SpawnExplosion(position + Vector3.up, true);
        }

        /// <summary>
        /// Sets jump force, speed and reach on every player object, then shows or hides the fog
        /// volume and sets its colour and density, then moves every object whose name contains
        /// "outofbounds" to a random point. It all runs in one try block, so an exception logs an
        /// error and skips the remaining steps, while the earlier ones stay applied.
        /// </summary>
        [ClientRpc]
        public void applyModifiersClientRpc(float jumpForce, float movementSpeed, float playerReach, bool fogEnabled, float meanFreePath, Color fogColor)
        {
            try
            {
                Debug.Log("jf = " + jumpForce);
                Debug.Log("ms = " + movementSpeed);
                Debug.Log("pr = " + playerReach);

                GameObject[] players = entropyBlaster.getPlayers();

                foreach (GameObject pNearby in players)
                {
                    PlayerControllerB player = pNearby.GetComponent<PlayerControllerB>();
                    player.jumpForce = jumpForce;
                    player.movementSpeed = movementSpeed;
                    player.grabDistance = playerReach;
                }

                GameObject TimeAndWeather = GameObject.Find("TimeAndWeather");
                GameObject FogHolder = TimeAndWeather.transform.Find("Foggy").gameObject;
                Debug.Log("fog GO: " + FogHolder.name + " - " + FogHolder.GetType() + " - " + FogHolder.ToString());
                LocalVolumetricFog fog = FogHolder.GetComponent<LocalVolumetricFog>();
                if (fogEnabled)
                {
                    Debug.Log("FogEnabled");
                    FogHolder.SetActive(true);
                    String planet = EntropyEngine.getMoonHost().planet;
                    // Values are stored only if the planet has no entry yet, so a second enabling
                    // does not overwrite the planet's first recorded fog values with changed ones.
                    if (!albedoMap.ContainsKey(planet))
                    {
                        albedoMap.Add(planet, fog.parameters.albedo);
                    }

                    if (!meanMap.ContainsKey(planet))
                    {
                        meanMap.Add(planet, fog.parameters.meanFreePath);
                    }
                    
                    fog.parameters.albedo = fogColor;
                    fog.parameters.meanFreePath = meanFreePath;
                }
                else
                {
                    Debug.Log("FogDisabled");
                    RoundManager round = RoundManager.Instance;
                    // The fog holder is hidden only when the level weather is not Foggy, so a
                    // naturally foggy moon keeps its fog volume.
                    if (round.currentLevel.currentWeather != LevelWeatherType.Foggy)
                    {
                        FogHolder.SetActive(false);
                    }
                    String planet = EntropyEngine.getMoonHost().planet;
                    if (albedoMap.ContainsKey(planet))
                    {
                        fog.parameters.albedo = albedoMap[planet];
                    } else if(albedoMap.Keys.Count > 0)
                    {
                        // roll back - set to another stored value
                        fog.parameters.albedo = albedoMap.First().Value;
                    }

                    if (meanMap.ContainsKey(planet))
                    {
                        fog.parameters.meanFreePath = meanMap[planet];
                    }
                    else if (meanMap.Keys.Count > 0)
                    {
                        // roll back - set to another stored value
                        fog.parameters.meanFreePath = meanMap.First().Value;
                    }
                }

                GameObject[] allObjects = FindObjectsOfType<GameObject>();
                foreach (GameObject GO in allObjects)
                {
                    if (GO.name.ToLower().Contains("outofbounds"))
                    {
                        // Horizontal coordinates are drawn between -mapRadius and mapRadius of the
                        // current moon and height between -100 and 2500.
                        GO.transform.position = new Vector3(EntropyEngine.rnd.Next(-EntropyEngine.getMoonHost().mapRadius, EntropyEngine.getMoonHost().mapRadius),
                                                            EntropyEngine.rnd.Next(-100, 2500),
                                                            EntropyEngine.rnd.Next(-EntropyEngine.getMoonHost().mapRadius, EntropyEngine.getMoonHost().mapRadius)
                                                            );
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Lethal Chaos: applyModifiers method failure -> " + e.ToString());
            }
        }

        [ClientRpc]
        public void glitchHudClientRpc()
        {
            glitch();
        }
        /// <summary>
        /// Tilts the HUD root by random Euler angles of 0 to 90 on each axis, then after 50 to
        /// 10000 ms sets its rotation back to identity; a failure such as a missing HUD object is
        /// only logged.
        /// </summary>
        public async void glitch()
        {
            try
            {
                GameObject UI = GameObject.Find("HudBaseRotation");
                UI.transform.rotation = Quaternion.Euler(EntropyEngine.rnd.Next(0, 90), EntropyEngine.rnd.Next(0, 90), EntropyEngine.rnd.Next(0, 90));
                await Task.Delay(EntropyEngine.rnd.Next(50, 10000));
                UI.transform.rotation = Quaternion.identity;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        [ClientRpc]
        public void radiationWarningHudClientRpc()
        {
            HUDManager.Instance.RadiationWarningHUD();
        }

        [ClientRpc]
        public void shakeScreenClientRpc()
        {
            HUDManager.Instance.ShakeCamera(ScreenShakeType.VeryStrong);
        }

        [ClientRpc]
        public void spawnExplosionClientRpc(Vector3 position)
        {
            // Raised one unit like spawnEggExplosionClientRpc, with the two extra radius arguments
            // passed to SpawnExplosion.
            Landmine.SpawnExplosion(position + Vector3.up, true, 5.7f, 6.4f);
        }

        [ClientRpc]
        public void lightningStrikeClientRpc(Vector3 position)
        {
            RoundManager roundManager = RoundManager.Instance;

            GameObject TimeAndWeatherGO = GameObject.Find("TimeAndWeather");
            GameObject StormyGO = null;

            // Scans direct children of TimeAndWeather by exact name; if several are named
            // "Stormy", the last one found is activated.
            for (int i = 0; i < TimeAndWeatherGO.transform.GetChildCount(); i++)
            {
                GameObject go = TimeAndWeatherGO.transform.GetChild(i).gameObject;
                if (go.name.Equals("Stormy") == true)
                {
                    Debug.Log("Lethal Chaos: Found Stormy!");
                    StormyGO = go;
                }
            }

            if (StormyGO != null)
            {
                StormyGO.SetActive(true);
            }
            else
            {
                Debug.LogError("Lethal Chaos: Failed to find Stormy Weather container (LBolt)!");
            }

            // This RPC runs on every client, but only the host calls the game's own lightning RPC,
            // so that call goes out once rather than once per client.
            if (roundManager.IsHost)
            {
                roundManager.LightningStrikeClientRpc(position);
            }
        }

        [ClientRpc]
        public void bigBallsClientRpc(ulong netid)
        {
            SoccerBallProp[] soccerBallProps = FindObjectsOfType<SoccerBallProp>();
            foreach (SoccerBallProp soccerBall in soccerBallProps)
            {
                // Only the soccer ball with this network object id is set to scale 2 on each axis.
                if (soccerBall.NetworkObjectId == netid)
                {
                    soccerBall.gameObject.transform.localScale = new Vector3(2f, 2f, 2f);
                }
            }
        }

        [ClientRpc]
        public void startPongGameClientRpc(ulong netid)
        {
            PlayerControllerB localPlayer = StartOfRound.Instance.localPlayerController;
            // Does nothing while a Pong game is already open or when the allowPong setting is off.
            if (entropyBlaster.playingPong)
            {
                return;
            }

            if (!Plugin.allowPong.Value)
            {
                return;
            }

            // Every client receives the RPC, but only the one whose local player has this network
            // object id opens the game.
            if (localPlayer.NetworkObjectId == netid)
            {
                Debug.Log("Lethal Chaos: Client RPC Pong trigger on " + netid);
                GameObject go = Plugin.Pong;
                Debug.Log(go);
                GameObject game = Instantiate(go, new Vector3(0, 0, 0), Quaternion.identity);
                game.GetComponent<CanvasScaler>().scaleFactor = 20;
                game.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
                // The ball is given the game root and the local player so it can act on them.
                game.transform.Find("Ball").GetComponent<Ball>().game = game;
                game.transform.Find("Ball").GetComponent<Ball>().playerTarget = localPlayer.GetComponent<PlayerControllerB>();
                // Set once the game is created, so further Pong or Amogus triggers are ignored
                // from then on.
                entropyBlaster.playingPong = true;
            }
            else
            {
                Debug.Log("Lethal Chaos: Client RPC Pong BLOCK trigger on " + netid);
            }
        }

        [ClientRpc]
        public void startAmogusClientRpc(ulong netid)
        {
            PlayerControllerB localPlayer = StartOfRound.Instance.localPlayerController;
            // Blocked while Pong is running, the same way startPongGameClientRpc is.
            if (entropyBlaster.playingPong)
            {
                return;
            }

            mogus(localPlayer, netid);
        }

        [ClientRpc]
        public void activateLadderClientRpc(ulong netid)
        {
            // FindObjectsOfTypeAll also returns inactive objects, so a ladder is found by network
            // id even if its GameObject is disabled.
            ExtensionLadderItem[] ladders = Resources.FindObjectsOfTypeAll<ExtensionLadderItem>();

            foreach (ExtensionLadderItem ladder in ladders)
            {
                if (ladder.NetworkObjectId == netid)
                {
                    ladder.ItemActivate(true, true);
                    ladder.UseItemOnClient();
                }
            }
        }

        [ClientRpc]
        public void picklefyClientRpc(Vector3 position)
        {
            {
                // Every collider within 10 units of the point is checked; any object with a
                // Renderer has each of its material slots set to the pickle material, and the slot
                // count stays the same.
                Collider[] hitColliders = Physics.OverlapSphere(position, 10);
                foreach (Collider hitCollider in hitColliders)
                {
                    GameObject go = hitCollider.gameObject;
                    Renderer renderer = go.GetComponent<Renderer>();
                    if (renderer != null)
                    {
                        int materialsLength = renderer.materials.Length;
                        Material[] materials = new Material[materialsLength];

                        for (int i = 0; i < materialsLength; i++)
                        {
                            materials[i] = Plugin.pickleMaterial;
                        }

                        renderer.materials = materials;
                    }
                }
            }
        }

        [ClientRpc]
        public void setCreditsClientRpc(int newGroupCreditsAmount)
        {
            HUDManager.Instance.ShakeCamera(ScreenShakeType.Small);
            // The amount shown is the new total minus the terminal's current credits, so this line
            // has to run before the assignment below: going from 60 to 100 shows "Added 40".
            int amount = newGroupCreditsAmount - FindObjectOfType<Terminal>().groupCredits;
            HUDManager.Instance.DisplayTip("Yipee!", "Added " + amount + " credits to your bank account");
            FindObjectOfType<Terminal>().groupCredits = newGroupCreditsAmount;
        }

        /// <summary>
        /// On the client whose local player has the given id, plays the sound and shows the overlay
        /// prefab for 1500 ms before destroying it; other clients only log.
        /// </summary>
        public async void mogus(PlayerControllerB player, ulong netid)
        {
            if (player.NetworkObjectId == netid)
            {
                Debug.Log("Lethal Chaos: Client RPC AMOGUS trigger on " + netid);
                AudioSource.PlayClipAtPoint(Plugin.mogusSound, player.gameObject.transform.position, 1f);
                GameObject go = Plugin.Amogus;
                Debug.Log(go);
                GameObject game = Instantiate(go, new Vector3(0, 0, 0), Quaternion.identity);
                game.GetComponent<CanvasScaler>().scaleFactor = 30;
                game.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
                await Task.Delay(1500);
                Destroy(game);
            }
            else
            {
                Debug.Log("Lethal Chaos: Client RPC amogus BLOCK trigger on " + netid);
            }
        }

        [ClientRpc]
        public void qsandClientRpc(Vector3 position)
        {
            RoundManager roundManager = RoundManager.Instance;
            // The hazard is parented to a new empty GameObject and registered with both
            // destruction lists, so the destruction manager removes it both on failure and on
            // leaving.
            GameObject hazard = Instantiate(roundManager.quicksandPrefab, position, Quaternion.identity, new GameObject().transform);
            Util.EntityDestructionManager.destroyOnFail.Add(hazard);
            Util.EntityDestructionManager.destroyOnLeave.Add(hazard);
        }

        [ClientRpc]
        public void completelyRandomSoundClientRpc(String name, Vector3 position)
        {
            // Searches every loaded AudioClip by exact name and plays each match at the position,
            // so clips sharing the name all play and a name with no match plays nothing.
            AudioClip[] soundArray = Resources.FindObjectsOfTypeAll<AudioClip>();
            foreach (AudioClip sound in soundArray)
            {
                if (sound.name.Equals(name))
                {
                    AudioSource.PlayClipAtPoint(sound, position);
                }
            }
        }

        [ClientRpc]
        public void makeMissileClientRpc(Vector3 pos, UnityEngine.Quaternion rotation)
        {
            GameObject missileObject = Instantiate(Plugin.missilePrefab, pos, rotation);
            CompanyMissile missile = missileObject.GetComponent<CompanyMissile>();
            // The missile is given speed 0.4 and warble 1.0 through its own setters.
            missile.setMissileSpeed(0.4f);
            missile.setMissileWarble(1.0f);
            AudioSource.PlayClipAtPoint(Plugin.blastNoise, pos);
            HUDManager.Instance.ShakeCamera(ScreenShakeType.Small);
        }

        [ClientRpc]
        public void startSuckClipClientRpc()
        {
            PlayerControllerB[] playerControllers = RoundManager.Instance.playersManager.allPlayerScripts;

            // At each player's position, plays whichever of the three ship clips are assigned,
            // then runs shipSuck once for everyone.
            for(int i = 0; i < playerControllers.Length; i++)
            {
                PlayerControllerB player = playerControllers[i];

                if (StartOfRound.Instance.suckedIntoSpaceSFX)
                {
                    AudioSource.PlayClipAtPoint(StartOfRound.Instance.suckedIntoSpaceSFX, player.gameObject.transform.position);
                }
                if (StartOfRound.Instance.airPressureSFX)
                {
                    AudioSource.PlayClipAtPoint(StartOfRound.Instance.airPressureSFX, player.gameObject.transform.position);
                }
                if (StartOfRound.Instance.shipDoorAudioSource.clip)
                {
                    AudioSource.PlayClipAtPoint(StartOfRound.Instance.shipDoorAudioSource.clip, player.gameObject.transform.position);
                }
            }

            shipSuck();
        }

        [ClientRpc]
        public void toggleWeatherClientRpc(string name)
        {
            GameObject GO = GameObject.Find("TimeAndWeather");
            TimeOfDay time = GO.GetComponent<TimeOfDay>();
            List<GameObject> list = new List<GameObject>();
            // Only direct children of TimeAndWeather are compared, ignoring case; each match is
            // flipped between active and inactive based on activeInHierarchy.
            foreach (Transform child in GO.transform)
            {
                GameObject childGO = child.gameObject;
                Debug.Log("ChildACT: " + childGO.name + " vs " + name);
                if (name.ToLower().Equals(childGO.name.ToLower()))
                {
                    Debug.Log("TOGGLING: " + childGO);

                    childGO.SetActive(!childGO.activeInHierarchy);
                }
            }
        }

        [ClientRpc]
        public void shipStretchClientRpc(int code, int time)
        {
            shipStretch(code, time);
        }

        /// <summary>
        /// Code 0, 1 or 2 sets the x, y or z scale of the ship to 2 and keeps the other two; for
        /// example, code 1 with time 3000 doubles the height for three seconds. Any other code
        /// changes nothing, but after the wait the scale is still set to 1 on all axes.
        /// </summary>
        public async void shipStretch(int code, int time)
        {
            Debug.Log("Lethal Chaos: stretch rpc code = " + code + " time = " + time);
            GameObject GO = GameObject.Find("HangarShip");

            if (GO)
            {
                float x = GO.transform.localScale.x;
                float y = GO.transform.localScale.y;
                float z = GO.transform.localScale.z;

                switch (code)
                {
                    case 0:
                        print("GO SET 0");
                        GO.transform.localScale = new Vector3(2f, y, z);
                        break;
                    case 1:
                        print("GO SET 1");
                        GO.transform.localScale = new Vector3(x, 2f, z);
                        break;
                    case 2:
                        print("GO SET 2");
                        GO.transform.localScale = new Vector3(x, y, 2f);
                        break;
                }
                await Task.Delay(time);
                GO.transform.localScale = new Vector3(1f, 1f, 1f); //defaults
            }
            else
            {
                Debug.LogError("Lethal Chaos: Can't find ship to stretch!");
            }
        }

        [ClientRpc]
        public void pufferClientRpc(Vector3 position)
        {
            // The cloud is parented to a new empty GameObject, and the sound plays at the same
            // point.
            GameObject panicCloud = Instantiate(Plugin.pufferCloud, position, Quaternion.identity, new GameObject().transform);
            AudioSource.PlayClipAtPoint(Plugin.pufferSound, position, 1f);
        }

        /// <summary>
        /// Sets the game's suckingPlayersOutOfShip flag for a random 50 to 1000 ms, then clears it;
        /// exceptions are ignored.
        /// </summary>
        public async void shipSuck()
        {
            try
            {
                StartOfRound.Instance.suckingPlayersOutOfShip = true;
                await Task.Delay(EntropyEngine.rnd.Next(50, 1000));
                StartOfRound.Instance.suckingPlayersOutOfShip = false;
            }
            catch (Exception)
            {

            }
        }

        [ClientRpc]
        public void queueRandomEnemyBoltClientRpc()
        {
            // Returns early if no enemies or no matching bolt item exist.
            EnemyAI[] enemies = FindObjectsOfType<EnemyAI>();
            if (enemies.Length == 0)
                return;
            // One enemy is picked at random, and every MeshFilter and SkinnedMeshRenderer under it
            // is given the bolt's mesh, so the enemy keeps its behaviour but is drawn as the bolt.
            EnemyAI enemy = enemies[EntropyEngine.rnd.Next(0, enemies.Length)];
            Debug.Log("enemy to convert: " + enemy);

            GrabbableObject bolt = getBolt();
            if (bolt == null)
                return;
            MeshFilter boltFilter = bolt.GetComponent<MeshFilter>();
            Debug.Log("bolt: " + bolt);
            Debug.Log("bolt filter: " + boltFilter);

            Debug.Log("Destroying Mesh Renderer and Filter...");
            Debug.Log("object = " + enemy);

            Debug.Log("Adding Filters");
            MeshFilter[] meshFilters = enemy.gameObject.GetComponentsInChildren<MeshFilter>();
            for (int i = 0; i < meshFilters.Length; i++)
            {
                MeshFilter meshFilter = meshFilters[i];
                Debug.Log("object filter: " + meshFilter);
                if (meshFilter != null)
                {
                    meshFilter.mesh = boltFilter.mesh;
                }
            }

            SkinnedMeshRenderer[] skinnedMeshRenderers = enemy.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < skinnedMeshRenderers.Length; i++)
            {
                SkinnedMeshRenderer skinnedMeshRenderer = skinnedMeshRenderers[i];
                Debug.Log("object skin filter: " + skinnedMeshRenderer);
                if (skinnedMeshRenderer != null)
                {
                    skinnedMeshRenderer.sharedMesh = boltFilter.mesh;
                }
            }
        }

        /// <summary>
        /// Returns the first grabbable item whose name contains both "bolt" and "big", ignoring
        /// case, or null if there is none.
        /// </summary>
        public GrabbableObject getBolt()
        {
            GrabbableObject[] scanObjects = FindObjectsOfType<GrabbableObject>();
            foreach (GrabbableObject scrap in scanObjects)
            {
                string name = scrap.itemProperties.itemName.ToLower();
                if (name.Contains("bolt") && name.Contains("big"))
                {
                    return scrap;
                }
            }
            return null;
        }

        #region Admin Spawn RPC

        /// <summary>
        /// RequireOwnership is false, so any client may call this. Checks run in order and each
        /// failure ends the call: server and spawned state, password, name, loaded moon, position
        /// and then prefab. Each failure except the first is reported only to the requesting
        /// client.
        /// </summary>
        [ServerRpc(RequireOwnership = false)]
        public void spawnMonsterServerRpc(
            string monsterName,
            Vector3 position,
            bool useRandomOutside,
            bool useRandomInside,
            string password,
            ServerRpcParams rpcParams = default)
        {
            // Returns silently, with no failure sent, when not running as a spawned server.
            if (!IsServer || !IsSpawned) return;

            ulong requester = rpcParams.Receive.SenderClientId;

            if (!string.Equals(password, SpawnPassword, StringComparison.Ordinal))
            {
                SendSpawnFailure(requester, "Request not authorized.");
                return;
            }

            monsterName = monsterName?.Trim();
            // After trimming, the name must have 1 to 64 characters; null becomes null and is
            // refused here.
            if (string.IsNullOrEmpty(monsterName) || monsterName.Length > 64)
            {
                SendSpawnFailure(requester, "Enter a monster name (up to 64 characters).");
                return;
            }

            Debug.Log($"[LethalNet] Spawn requested by client {requester}: '{monsterName}'.");

            RoundManager roundManager = RoundManager.Instance;
            if (roundManager == null || roundManager.currentLevel == null)
            {
                Debug.LogWarning("[LethalNet] Spawn blocked -- no moon loaded.");
                SendSpawnFailure(requester, "No moon loaded.");
                return;
            }

            Vector3 spawnPosition;
            // The random outside flag wins over the random inside flag, and the given position is
            // used only when neither is set.
            if (useRandomOutside)       spawnPosition = GetRandomOutsideNode(roundManager);
            else if (useRandomInside)   spawnPosition = GetRandomInsideNode(roundManager);
            else                        spawnPosition = position;

            // A zero vector is also what the node helpers return when no nodes exist, so it is
            // refused along with any NaN or infinite component.
            if (spawnPosition == Vector3.zero || float.IsNaN(spawnPosition.x) ||
                float.IsInfinity(spawnPosition.x) || float.IsNaN(spawnPosition.y) ||
                float.IsInfinity(spawnPosition.y) || float.IsNaN(spawnPosition.z) ||
                float.IsInfinity(spawnPosition.z))
            {
                Debug.LogWarning("[LethalNet] Spawn blocked -- no valid position.");
                SendSpawnFailure(requester, "Could not find a valid spawn position.");
                return;
            }

            GameObject prefab = FindEnemyPrefab(monsterName, roundManager);
            if (prefab == null)
            {
                Debug.LogWarning($"[LethalNet] No enemy matching '{monsterName}'.");
                SendSpawnFailure(requester, $"Enemy '{monsterName}' not found.");
                return;
            }

            try
            {
                GameObject go = Instantiate(prefab, spawnPosition, Quaternion.identity);
                // The NetworkObject may sit on the root or on a child; without one, the instance
                // is destroyed again before anything is spawned over the network.
                NetworkObject netObj = go.GetComponentInChildren<NetworkObject>();
                if (netObj == null)
                {
                    Debug.LogError("[LethalNet] Enemy prefab has no NetworkObject!");
                    Destroy(go);
                    SendSpawnFailure(requester, "Prefab missing NetworkObject.");
                    return;
                }

                // Spawn(true) makes the object be destroyed together with its scene.
                netObj.Spawn(true);

                EnemyAI enemyAI = go.GetComponent<EnemyAI>();
                if (enemyAI != null)
                {
                    // Registered in SpawnedEnemies and counted in numberSpawned for its enemy
                    // type, and added to destroyOnLeave so the destruction manager removes it when
                    // players leave.
                    roundManager.SpawnedEnemies.Add(enemyAI);
                    enemyAI.enemyType.numberSpawned++;
                }

                EntityDestructionManager.destroyOnLeave.Add(go);
                Debug.Log($"[LethalNet] Spawned '{monsterName}' at {spawnPosition}.");
            }
            catch (Exception e)
            {
                Debug.LogError($"[LethalNet] Spawn threw: {e}");
                SendSpawnFailure(requester, "Exception during spawn -- check logs.");
            }
        }

        /// <summary>
        /// Targets only the given client id, so the failure tip appears only for the requester.
        /// </summary>
        private void SendSpawnFailure(ulong targetClientId, string reason)
        {
            spawnFailClientRpc(reason, new ClientRpcParams
            {
                Send = new ClientRpcSendParams
                {
                    TargetClientIds = new[] { targetClientId }
                }
            });
        }

        [ClientRpc]
        private void spawnFailClientRpc(string reason, ClientRpcParams rpcParams = default)
        {
            // The null-conditional call skips the tip when no HUDManager instance exists.
            HUDManager.Instance?.DisplayTip("Monster Spawner", "Spawn failed: " + reason, true);
        }

        /// <summary>
        /// Matches by substring, ignoring case: first the current level's inside, outside and
        /// daytime enemy lists in that order, then every loaded EnemyType. The first name that
        /// contains the input wins, so a short input like "bug" returns the first listed enemy
        /// whose name contains it.
        /// </summary>
        private static GameObject FindEnemyPrefab(string name, RoundManager m)
        {
            string lower = name.Trim().ToLowerInvariant();

            List<SpawnableEnemyWithRarity> candidates = new List<SpawnableEnemyWithRarity>();
            if (m.currentLevel != null)
            {
                if (m.currentLevel.Enemies != null)         candidates.AddRange(m.currentLevel.Enemies);
                if (m.currentLevel.OutsideEnemies != null)  candidates.AddRange(m.currentLevel.OutsideEnemies);
                if (m.currentLevel.DaytimeEnemies != null)  candidates.AddRange(m.currentLevel.DaytimeEnemies);
            }

            foreach (SpawnableEnemyWithRarity sp in candidates)
            {
                if (sp?.enemyType == null) continue;
                if (sp.enemyType.enemyName.ToLowerInvariant().Contains(lower))
                    return sp.enemyType.enemyPrefab;
            }

            EnemyType[] all = Resources.FindObjectsOfTypeAll<EnemyType>();
            foreach (EnemyType et in all)
            {
                if (et == null || et.enemyPrefab == null) continue;
                if (et.enemyName.ToLowerInvariant().Contains(lower))
                    return et.enemyPrefab;
            }

            return null;
        }

        /// <summary>
        /// Returns the position of one inside AI node chosen at random (Range excludes its upper
        /// bound), or zero when there are none, which the spawner then refuses.
        /// </summary>
        private static Vector3 GetRandomInsideNode(RoundManager m)
        {
            if (m.insideAINodes == null || m.insideAINodes.Length == 0) return Vector3.zero;
            int index = UnityEngine.Random.Range(0, m.insideAINodes.Length);
            return m.insideAINodes[index].transform.position;
        }

        /// <summary>
        /// Same as GetRandomInsideNode, using the outside AI nodes.
        /// </summary>
        private static Vector3 GetRandomOutsideNode(RoundManager m)
        {
            if (m.outsideAINodes == null || m.outsideAINodes.Length == 0) return Vector3.zero;
            int index = UnityEngine.Random.Range(0, m.outsideAINodes.Length);
            return m.outsideAINodes[index].transform.position;
        }
        #endregion
    }
    #endregion
}
