// Stand-in for the game's own types that the mod reads and calls: plain state (players with health
// and position, enemies, scrap, credits, time of day, the current level). Each method the mod hooks
// runs the On.* hook chain around its own small body. The game itself is not rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;
using GameNetcodeStuff;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.AI;

public class GameNetworkManager : MonoBehaviour
{
    public static GameNetworkManager Instance;
    public bool isHostingGame = true;
    void Awake() => Instance = this;
}

public enum LevelWeatherType { None = -1, DustClouds, Rainy, Stormy, Foggy, Flooded, Eclipsed }

public class SpawnableItemWithRarity { public Item spawnableItem; public int rarity; }
public class SpawnableEnemyWithRarity { public EnemyType enemyType; public int rarity; }
public class SpawnableMapObject { public GameObject prefabToSpawn; }

public class SelectableLevel : ScriptableObject
{
    public string PlanetName = "None";
    public int levelID;
    public LevelWeatherType currentWeather = LevelWeatherType.None;
    public List<SpawnableItemWithRarity> spawnableScrap = new List<SpawnableItemWithRarity>();
    public List<SpawnableEnemyWithRarity> Enemies = new List<SpawnableEnemyWithRarity>();
    public List<SpawnableEnemyWithRarity> OutsideEnemies = new List<SpawnableEnemyWithRarity>();
    public List<SpawnableEnemyWithRarity> DaytimeEnemies = new List<SpawnableEnemyWithRarity>();
    public SpawnableMapObject[] spawnableMapObjects = new SpawnableMapObject[0];
}

public class Item : ScriptableObject
{
    public string itemName;
    public GameObject spawnPrefab;
    public int minValue, maxValue;
    public Vector3 restingRotation;
}

public class EnemyType : ScriptableObject
{
    public string enemyName;
    public GameObject enemyPrefab;
    public int numberSpawned;
}

public enum CauseOfDeath { Unknown, Bludgeoning, Gravity, Blast, Strangulation, Suffocation, Mauling, Gunshots, Crushing, Drowning, Abandoned, Electrocution, Kicking, Burning, Stabbing, Fan, Inertia, Snipped }

public enum ScreenShakeType { Small, Big, Long, VeryStrong }

public class EnemyAI : NetworkBehaviour
{
    public EnemyType enemyType;
    public NavMeshAgent agent;
    public int enemyHP = 3;
    public bool isEnemyDead;
    public bool isOutside;
    public Vector3 serverPosition => transform.position;

    protected virtual void Awake() { if (agent == null) agent = GetComponentInChildren<NavMeshAgent>(); }

    public void KillEnemy(bool destroy = false) => On.EnemyAI.Run_KillEnemy(this, destroy, (s, d) =>
    {
        s.isEnemyDead = true;
        Debug.Log($"[Game] {s.name} died");
        if (d) Destroy(s.gameObject);
    });

    public void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1) =>
        On.EnemyAI.Run_HitEnemy(this, force, playerWhoHit, playHitSFX, hitID, (s, f, p, sfx, id) =>
        {
            s.enemyHP -= f;
            if (s.enemyHP <= 0 && !s.isEnemyDead) s.KillEnemy();
        });
}

public class ForestGiantAI : EnemyAI
{
    public AudioSource giantBurningAudio;
    protected override void Awake()
    {
        base.Awake();
        if (giantBurningAudio == null) giantBurningAudio = GetComponent<AudioSource>() ?? gameObject.AddComponent<AudioSource>();
    }

    public void ReactToNoise(float distanceToNoise, Vector3 noisePosition) => On.ForestGiantAI.Run_ReactToNoise(this, distanceToNoise, noisePosition, (s, d, p) => { });
    public void ReachedNodeInSearch() => On.ForestGiantAI.Run_ReachedNodeInSearch(this, s => { });
    public void GrabPlayerServerRpc(int playerId) => On.ForestGiantAI.Run_GrabPlayerServerRpc(this, playerId, (s, id) =>
        s.BeginEatPlayer(StartOfRound.Instance.allPlayerScripts[id], s.transform.position, 0));
    public void BeginEatPlayer(PlayerControllerB playerBeingEaten, Vector3 enemyPosition, int enemyYRot) =>
        On.ForestGiantAI.Run_BeginEatPlayer(this, playerBeingEaten, enemyPosition, enemyYRot, (s, p, v, r) =>
            p.KillPlayer(Vector3.zero, true, CauseOfDeath.Crushing));
}

public class MouthDogAI : EnemyAI
{
    public void SearchForPreviouslyHeardSound() => On.MouthDogAI.Run_SearchForPreviouslyHeardSound(this, s => { });
    public void EnrageDogOnLocalClient(Vector3 targetPosition, float distanceToNoise, bool approximatePosition = true, bool fullyEnrage = false) =>
        On.MouthDogAI.Run_EnrageDogOnLocalClient(this, targetPosition, distanceToNoise, approximatePosition, fullyEnrage, (s, t, d, a, f) => { });
}

public class HoarderBugAI : EnemyAI
{
    public void DropItem(NetworkObject item, Vector3 targetFloorPosition, bool droppingInNest = true) =>
        On.HoarderBugAI.Run_DropItem(this, item, targetFloorPosition, droppingInNest, (s, i, p, n) => { if (i) i.transform.position = p; });
}

public class RedLocustBees : EnemyAI
{
    public void BeesZap() => On.RedLocustBees.Run_BeesZap(this, s => { });
}

public class DocileLocustBeesAI : EnemyAI
{
    public bool bugsLeave() => On.DocileLocustBeesAI.Run_bugsLeave(this, s => true);
}

public class SandSpiderAI : EnemyAI
{
    public void PlayerTripWebServerRpc(int trapID, int playerNum) => On.SandSpiderAI.Run_PlayerTripWebServerRpc(this, trapID, playerNum, (s, t, p) =>
        Debug.Log($"[Game] {StartOfRound.Instance.allPlayerScripts[p].playerUsername} trips web {t}"));
    public void SpawnWebTrapClientRpc(Vector3 startPosition, Vector3 endPosition) => Debug.Log($"[Game] web trap from {startPosition} to {endPosition}");
}

public class SandWormAI : EnemyAI
{
    public void EmergeServerRpc(int yVelocity) => Debug.Log($"[Game] {name} emerges");
}

public class TestEnemy : EnemyAI { }

public class Landmine : NetworkBehaviour
{
    public bool hasExploded;

    public void ExplodeMineServerRpc() => On.Landmine.Run_ExplodeMineServerRpc(this, s =>
    {
        s.hasExploded = true;
        SpawnExplosion(s.transform.position, true, 5.7f, 6f);
    });

    /// <summary>Kills players within killRange and hurts those within damageRange.</summary>
    public static void SpawnExplosion(Vector3 explosionPosition, bool spawnExplosionEffect = false, float killRange = 1f, float damageRange = 1f, int nonLethalDamage = 50, float physicsForce = 0f, GameObject overridePrefab = null, bool goThroughCar = false)
    {
        Debug.Log($"[Game] explosion at {explosionPosition}");
        foreach (var p in StartOfRound.Instance.allPlayerScripts.Where(p => !p.isPlayerDead))
        {
            float d = Vector3.Distance(p.transform.position, explosionPosition);
            if (d < killRange) p.KillPlayer(Vector3.zero, true, CauseOfDeath.Blast);
            else if (d < damageRange) p.DamagePlayer(nonLethalDamage, true, true, CauseOfDeath.Blast);
        }
    }
}

public class Turret : NetworkBehaviour
{
    public bool turretActive = true;
    public void ToggleTurretEnabled(bool enabled) => On.Turret.Run_ToggleTurretEnabled(this, enabled, (s, e) => s.turretActive = e);
}

public class DoorLock : NetworkBehaviour
{
    public bool isLocked = true;
    public void UnlockDoor() => On.DoorLock.Run_UnlockDoor(this, s => s.isLocked = false);
}

public class StormyWeather : MonoBehaviour
{
    public void LightningStrike(Vector3 strikePosition, bool useTargetedObject) =>
        On.StormyWeather.Run_LightningStrike(this, strikePosition, useTargetedObject, (s, p, t) =>
        {
            Debug.Log($"[Game] lightning strikes {p}");
            Landmine.SpawnExplosion(p, true, 2.4f, 5f);
        });
}

public class GrabbableObject : NetworkBehaviour
{
    public Item itemProperties;
    public Transform parentObject;
    public Vector3 targetFloorPosition;
    public float fallTime;
    public int scrapValue;
    public bool hasBeenHeld, isHeld, isInShipRoom;
    public bool isInFactory = true;

    public virtual void Start() { }
    public void SetScrapValue(int setValueTo) => scrapValue = setValueTo;
    public virtual void ItemActivate(bool used, bool buttonDown = true) { }
    public void UseItemOnClient(bool buttonDown = true) => ItemActivate(true, buttonDown);

    public void GrabServerRpc(NetworkObjectReference grabbedObject) => On.GrabbableObject.Run_GrabServerRpc(this, s => s.isHeld = s.hasBeenHeld = true);
    public void ChargeBatteries() => On.GrabbableObject.Run_ChargeBatteries(this, s => Debug.Log($"[Game] {s.name} charged"));
}

public class ExtensionLadderItem : GrabbableObject { }
public class BoomboxItem : GrabbableObject { }
public class SoccerBallProp : GrabbableObject { }

public class StunGrenadeItem : GrabbableObject
{
    /// <summary>
    /// Only logs here; unlike the game's grenade, it stuns and flashes no player or enemy.
    /// </summary>
    public static void StunExplosion(Vector3 explosionPosition, bool affectAudio, float flashSeverityMultiplier = 1f, float enemyStunTime = 7.5f, float flashSeverityDistanceRolloff = 1f, bool isHeldItem = false, PlayerControllerB playerHeldBy = null, PlayerControllerB playerThrownBy = null, float addToFlashSeverity = 0f) =>
        Debug.Log($"[Game] stun flash at {explosionPosition}");
}

public class VehicleController : NetworkBehaviour { public bool hasBeenSpawned; }
public class SpawnSyncedObject : MonoBehaviour { public GameObject spawnPrefab; }

public class InteractTrigger : MonoBehaviour
{
    public void Interact(Transform playerTransform) => Debug.Log($"[Game] {playerTransform.name} uses {name}");
}

public class Terminal : NetworkBehaviour { public int groupCredits; }

public class SoundManager : NetworkBehaviour
{
    public static SoundManager Instance;
    public AudioClip[] syncedAudioClips = new AudioClip[0];
    void Awake() => Instance = this;
    public void PlayAudio1AtPositionClientRpc(Vector3 audioPosition, int clipIndex) => Debug.Log($"[Audio] synced clip {clipIndex} at {audioPosition}");
}

public class HUDManager : NetworkBehaviour
{
    public static HUDManager Instance;
    void Awake() => Instance = this;

    public void DisplayTip(string headerText, string bodyText, bool isWarning = false, bool useSave = false, string prefsKey = "LC_Tip1") =>
        Debug.Log($"[HUD] {headerText}: {bodyText}");
    public void RadiationWarningHUD() => Debug.Log("[HUD] radiation warning");
    public void ShakeCamera(ScreenShakeType shakeType) => Debug.Log($"[HUD] camera shake {shakeType}");
}

public class MenuManager : MonoBehaviour
{
    public AudioClip menuMusic;
    void Awake() => On.MenuManager.Run_Awake(this, s => { });
}

public class ShipTeleporter : NetworkBehaviour
{
    public AudioSource buttonAudio;
    void Awake() => On.ShipTeleporter.Run_Awake(this, s => { });
}

public class MeteorShowers : MonoBehaviour
{
    public bool meteorsEnabled;
    public void SetStartMeteorShower() { meteorsEnabled = true; Debug.Log("[Game] meteor shower starts"); }
}

public class TimeOfDay : NetworkBehaviour
{
    public static TimeOfDay Instance;
    public float globalTime = 100f;
    public float globalTimeAtEndOfDay = 1080f;
    public float globalTimeSpeedMultiplier = 1f;
    public bool currentDayTimeStarted;
    public int profitQuota = 130;
    public MeteorShowers MeteorWeather;

    void Awake() { Instance = this; if (MeteorWeather == null) MeteorWeather = gameObject.AddComponent<MeteorShowers>(); }
    void Update() { if (currentDayTimeStarted) MoveGlobalTime(); }

    public void MoveGlobalTime() => On.TimeOfDay.Run_MoveGlobalTime(this, s =>
        s.globalTime = Math.Clamp(s.globalTime + Time.deltaTime * s.globalTimeSpeedMultiplier, 0f, s.globalTimeAtEndOfDay));
    public void SetNewProfitQuota() => On.TimeOfDay.Run_SetNewProfitQuota(this, s => s.profitQuota += 100);
}

public class EndOfGameStats { public int daysSpent; }

public class StartOfRound : NetworkBehaviour
{
    public static StartOfRound Instance;
    public EndOfGameStats gameStats = new EndOfGameStats();
    public bool allPlayersDead, suckingPlayersOutOfShip;
    public PlayerControllerB[] allPlayerScripts = new PlayerControllerB[0];
    public PlayerControllerB localPlayerController;
    public AudioSource shipAmbianceAudio, shipDoorAudioSource;
    public AudioClip suckedIntoSpaceSFX, airPressureSFX;
    public AudioClip[] shipCreakSFX = new AudioClip[0];

    void Awake() => Instance = this;

    public void ReviveDeadPlayers() => On.StartOfRound.Run_ReviveDeadPlayers(this, s =>
    {
        foreach (var p in s.allPlayerScripts) { p.isPlayerDead = false; p.health = 100; }
    });
}

public class RoundManager : NetworkBehaviour
{
    public static RoundManager Instance;
    public SelectableLevel currentLevel;
    public GameObject[] insideAINodes = new GameObject[0], outsideAINodes = new GameObject[0];
    public bool elevatorUp;
    public float totalScrapValueInLevel;
    public float scrapValueMultiplier = 1f;
    public StartOfRound playersManager;
    public DunGen.RuntimeDungeon dungeonGenerator;
    public List<EnemyAI> SpawnedEnemies = new List<EnemyAI>();
    public List<GameObject> spawnedSyncedObjects = new List<GameObject>();
    public GameObject mapPropsContainer;
    public GameObject quicksandPrefab;

    void Awake() => Instance = this;
    void Start() => On.RoundManager.Run_Start(this, s => { if (s.playersManager == null) s.playersManager = StartOfRound.Instance; });

    public void FlickerLights(bool flickerFlashlights = false, bool disableFlashlights = false) => Debug.Log("[Game] the lights flicker");
    public void SyncScrapValuesClientRpc(NetworkObjectReference[] spawnedScrap, int[] allScrapValue)
    {
        for (int i = 0; i < spawnedScrap.Length; i++)
            foreach (var item in FindObjectsOfType<GrabbableObject>().Where(g => g.NetworkObjectId == spawnedScrap[i].NetworkObjectId))
            {
                item.SetScrapValue(allScrapValue[i]);
                Debug.Log($"[Game] clients see {item.name} worth {allScrapValue[i]}");
            }
    }
    public void LightningStrikeClientRpc(Vector3 strikePosition) => FindObjectOfType<StormyWeather>().LightningStrike(strikePosition, true);

    public static void PlayRandomClip(AudioSource audioSource, AudioClip[] clipsArray, bool randomize = true, float oneShotVolume = 1f, int audibleNoiseID = 0, int maxIndex = 1000)
    {
        if (clipsArray.Length > 0) audioSource.PlayOneShot(clipsArray[randomize ? UnityEngine.Random.Range(0, clipsArray.Length) : 0]);
    }

    public void LoadNewLevel(int randomSeed, SelectableLevel newLevel) => On.RoundManager.Run_LoadNewLevel(this, randomSeed, newLevel, (s, seed, level) =>
    {
        s.currentLevel = level;
        Debug.Log($"[Game] landing on {level.PlanetName}");
    });
    public void FinishGeneratingLevel() => On.RoundManager.Run_FinishGeneratingLevel(this, s => { });
    public void FinishGeneratingNewLevelClientRpc() => On.RoundManager.Run_FinishGeneratingNewLevelClientRpc(this, s => { });

    public void DespawnPropsAtEndOfRound(bool despawnAllItems = false) => On.RoundManager.Run_DespawnPropsAtEndOfRound(this, despawnAllItems, (s, all) =>
    {
        foreach (var e in s.SpawnedEnemies) if (e) Destroy(e.gameObject);
        foreach (var o in s.spawnedSyncedObjects) if (o) Destroy(o);
        foreach (var item in FindObjectsOfType<GrabbableObject>()) if (all || !item.isInShipRoom) Destroy(item.gameObject);
        s.SpawnedEnemies.Clear();
        s.spawnedSyncedObjects.Clear();
    });
}

namespace DunGen
{
    public class RuntimeDungeon : MonoBehaviour { }
}

namespace GameNetcodeStuff
{
    public class PlayerControllerB : NetworkBehaviour
    {
        public string playerUsername = "Player";
        public ulong playerClientId, actualClientId;
        public int health = 100;
        public bool isPlayerDead, isInsideFactory, isSprinting, isCrouching, isUnderwater;
        public float drunkness, drunknessSpeed;
        public float movementSpeed = 4.6f, jumpForce = 13f, grabDistance = 3f;
        public int currentItemSlot;
        public Rigidbody playerRigidbody;

        void Awake() { if (playerRigidbody == null) playerRigidbody = GetComponent<Rigidbody>(); }

        public void DamagePlayer(int damageNumber, bool hasDamageSFX = true, bool callRPC = true, CauseOfDeath causeOfDeath = CauseOfDeath.Unknown, int deathAnimation = 0, bool fallDamage = false, Vector3 force = default)
        {
            if (isPlayerDead) return;
            health = Math.Clamp(health - damageNumber, 0, 100);
            Debug.Log($"[Game] {playerUsername} takes {damageNumber} damage ({causeOfDeath}), health {health}");
            if (health <= 0) KillPlayer(force, true, causeOfDeath);
            if (callRPC) DamagePlayerServerRpc(damageNumber, health);
        }

        public void KillPlayer(Vector3 bodyVelocity, bool spawnBody = true, CauseOfDeath causeOfDeath = CauseOfDeath.Unknown, int deathAnimation = 0, Vector3 positionOffset = default)
        {
            if (isPlayerDead) return;
            isPlayerDead = true;
            health = 0;
            Debug.Log($"[Game] {playerUsername} died ({causeOfDeath})");
            var round = StartOfRound.Instance;
            if (round && round.allPlayerScripts.All(p => p.isPlayerDead)) round.allPlayersDead = true;
        }

        /// <summary>
        /// In Netcode for GameObjects a ServerRpc called on a client is sent to the server and runs
        /// there; in this stub it runs the hook chain in place, as every ServerRpc and ClientRpc
        /// here runs its body locally.
        /// </summary>
        public void DamagePlayerServerRpc(int damageNumber, int newHealthAmount) =>
            On.GameNetcodeStuff.PlayerControllerB.Run_DamagePlayerServerRpc(this, damageNumber, newHealthAmount, (s, d, n) => { });
        public void PlayerJumpedServerRpc() => On.GameNetcodeStuff.PlayerControllerB.Run_PlayerJumpedServerRpc(this, s => { });
        public void Crouch(bool crouch) => On.GameNetcodeStuff.PlayerControllerB.Run_Crouch(this, crouch, (s, c) => s.isCrouching = c);
        public void TeleportPlayer(Vector3 pos, bool withRotation = false, float rot = 0f, bool allowInteractTrigger = false, bool enableController = true) =>
            On.GameNetcodeStuff.PlayerControllerB.Run_TeleportPlayer(this, pos, withRotation, rot, allowInteractTrigger, enableController, (s, p, w, r, a, e) => s.transform.position = p);
        public void SwitchItemSlotsServerRpc(bool forward) =>
            On.GameNetcodeStuff.PlayerControllerB.Run_SwitchItemSlotsServerRpc(this, forward, (s, f) => s.currentItemSlot = (s.currentItemSlot + (f ? 1 : 3)) % 4);
        public void PlayFootstepSound() => On.GameNetcodeStuff.PlayerControllerB.Run_PlayFootstepSound(this, s => { });
        public void SetFaceUnderwaterServerRpc() => On.GameNetcodeStuff.PlayerControllerB.Run_SetFaceUnderwaterServerRpc(this, s => s.isUnderwater = true);
    }
}
