// Stand-in for MonoMod's generated On.* hooks: each event holds handlers of hook_X(orig, self, ...);
// the stand-in game method of the same name runs them around its own body (orig = that body),
// the handler added last outermost.
using System;
using UnityEngine;
using Unity.Netcode;
using StandIn;
using P = GameNetcodeStuff.PlayerControllerB;

namespace StandIn
{
    internal static class Hook
    {
        /// <summary>
        /// Builds the chain fresh on each call from the event's current handlers, so adding or
        /// removing one takes effect at the next call. With handlers A then B added, o becomes A
        /// over body, then B over that. Calling it runs B, B's orig runs A, and A's orig runs body.
        /// With no handlers the event is null and body is returned unchanged.
        /// </summary>
        internal static TOrig Chain<TOrig, THook>(THook hooks, TOrig body, Func<THook, TOrig, TOrig> wrap) where THook : Delegate
        {
            var o = body;
            if (hooks != null) foreach (THook h in hooks.GetInvocationList()) o = wrap(h, o);
            return o;
        }
    }
}

namespace On
{
    /// <summary>
    /// Only the methods declared in these classes have events here. MonoMod's HookGen emits an On
    /// event for each method of a hooked type, so a handler for any other method would not compile
    /// against this stub.
    /// </summary>
    public static class MenuManager
    {
        public delegate void orig_Awake(global::MenuManager self);
        public delegate void hook_Awake(orig_Awake orig, global::MenuManager self);
        public static event hook_Awake Awake;
        internal static void Run_Awake(global::MenuManager self, orig_Awake body) => Hook.Chain(Awake, body, (h, o) => s => h(o, s))(self);
    }

    public static class ShipTeleporter
    {
        public delegate void orig_Awake(global::ShipTeleporter self);
        public delegate void hook_Awake(orig_Awake orig, global::ShipTeleporter self);
        public static event hook_Awake Awake;
        internal static void Run_Awake(global::ShipTeleporter self, orig_Awake body) => Hook.Chain(Awake, body, (h, o) => s => h(o, s))(self);
    }

    public static class ForestGiantAI
    {
        public delegate void orig_ReactToNoise(global::ForestGiantAI self, float distanceToNoise, Vector3 noisePosition);
        public delegate void hook_ReactToNoise(orig_ReactToNoise orig, global::ForestGiantAI self, float distanceToNoise, Vector3 noisePosition);
        public static event hook_ReactToNoise ReactToNoise;
        internal static void Run_ReactToNoise(global::ForestGiantAI self, float d, Vector3 p, orig_ReactToNoise body) => Hook.Chain(ReactToNoise, body, (h, o) => (s, a, b) => h(o, s, a, b))(self, d, p);

        public delegate void orig_ReachedNodeInSearch(global::ForestGiantAI self);
        public delegate void hook_ReachedNodeInSearch(orig_ReachedNodeInSearch orig, global::ForestGiantAI self);
        public static event hook_ReachedNodeInSearch ReachedNodeInSearch;
        internal static void Run_ReachedNodeInSearch(global::ForestGiantAI self, orig_ReachedNodeInSearch body) => Hook.Chain(ReachedNodeInSearch, body, (h, o) => s => h(o, s))(self);

        public delegate void orig_BeginEatPlayer(global::ForestGiantAI self, P playerBeingEaten, Vector3 enemyPosition, int enemyYRot);
        public delegate void hook_BeginEatPlayer(orig_BeginEatPlayer orig, global::ForestGiantAI self, P playerBeingEaten, Vector3 enemyPosition, int enemyYRot);
        public static event hook_BeginEatPlayer BeginEatPlayer;
        internal static void Run_BeginEatPlayer(global::ForestGiantAI self, P p, Vector3 v, int r, orig_BeginEatPlayer body) => Hook.Chain(BeginEatPlayer, body, (h, o) => (s, a, b, c) => h(o, s, a, b, c))(self, p, v, r);

        public delegate void orig_GrabPlayerServerRpc(global::ForestGiantAI self, int playerId);
        public delegate void hook_GrabPlayerServerRpc(orig_GrabPlayerServerRpc orig, global::ForestGiantAI self, int playerId);
        public static event hook_GrabPlayerServerRpc GrabPlayerServerRpc;
        internal static void Run_GrabPlayerServerRpc(global::ForestGiantAI self, int id, orig_GrabPlayerServerRpc body) => Hook.Chain(GrabPlayerServerRpc, body, (h, o) => (s, a) => h(o, s, a))(self, id);
    }

    public static class StartOfRound
    {
        public delegate void orig_ReviveDeadPlayers(global::StartOfRound self);
        public delegate void hook_ReviveDeadPlayers(orig_ReviveDeadPlayers orig, global::StartOfRound self);
        public static event hook_ReviveDeadPlayers ReviveDeadPlayers;
        internal static void Run_ReviveDeadPlayers(global::StartOfRound self, orig_ReviveDeadPlayers body) => Hook.Chain(ReviveDeadPlayers, body, (h, o) => s => h(o, s))(self);
    }

    public static class RoundManager
    {
        public delegate void orig_DespawnPropsAtEndOfRound(global::RoundManager self, bool despawnAllItems);
        public delegate void hook_DespawnPropsAtEndOfRound(orig_DespawnPropsAtEndOfRound orig, global::RoundManager self, bool despawnAllItems);
        public static event hook_DespawnPropsAtEndOfRound DespawnPropsAtEndOfRound;
        internal static void Run_DespawnPropsAtEndOfRound(global::RoundManager self, bool all, orig_DespawnPropsAtEndOfRound body) => Hook.Chain(DespawnPropsAtEndOfRound, body, (h, o) => (s, a) => h(o, s, a))(self, all);

        public delegate void orig_LoadNewLevel(global::RoundManager self, int randomSeed, SelectableLevel newLevel);
        public delegate void hook_LoadNewLevel(orig_LoadNewLevel orig, global::RoundManager self, int randomSeed, SelectableLevel newLevel);
        public static event hook_LoadNewLevel LoadNewLevel;
        internal static void Run_LoadNewLevel(global::RoundManager self, int seed, SelectableLevel level, orig_LoadNewLevel body) => Hook.Chain(LoadNewLevel, body, (h, o) => (s, a, b) => h(o, s, a, b))(self, seed, level);

        public delegate void orig_FinishGeneratingNewLevelClientRpc(global::RoundManager self);
        public delegate void hook_FinishGeneratingNewLevelClientRpc(orig_FinishGeneratingNewLevelClientRpc orig, global::RoundManager self);
        public static event hook_FinishGeneratingNewLevelClientRpc FinishGeneratingNewLevelClientRpc;
        internal static void Run_FinishGeneratingNewLevelClientRpc(global::RoundManager self, orig_FinishGeneratingNewLevelClientRpc body) => Hook.Chain(FinishGeneratingNewLevelClientRpc, body, (h, o) => s => h(o, s))(self);

        public delegate void orig_FinishGeneratingLevel(global::RoundManager self);
        public delegate void hook_FinishGeneratingLevel(orig_FinishGeneratingLevel orig, global::RoundManager self);
        public static event hook_FinishGeneratingLevel FinishGeneratingLevel;
        internal static void Run_FinishGeneratingLevel(global::RoundManager self, orig_FinishGeneratingLevel body) => Hook.Chain(FinishGeneratingLevel, body, (h, o) => s => h(o, s))(self);

        public delegate void orig_Start(global::RoundManager self);
        public delegate void hook_Start(orig_Start orig, global::RoundManager self);
        public static event hook_Start Start;
        internal static void Run_Start(global::RoundManager self, orig_Start body) => Hook.Chain(Start, body, (h, o) => s => h(o, s))(self);
    }

    public static class TimeOfDay
    {
        public delegate void orig_SetNewProfitQuota(global::TimeOfDay self);
        public delegate void hook_SetNewProfitQuota(orig_SetNewProfitQuota orig, global::TimeOfDay self);
        public static event hook_SetNewProfitQuota SetNewProfitQuota;
        internal static void Run_SetNewProfitQuota(global::TimeOfDay self, orig_SetNewProfitQuota body) => Hook.Chain(SetNewProfitQuota, body, (h, o) => s => h(o, s))(self);

        public delegate void orig_MoveGlobalTime(global::TimeOfDay self);
        public delegate void hook_MoveGlobalTime(orig_MoveGlobalTime orig, global::TimeOfDay self);
        public static event hook_MoveGlobalTime MoveGlobalTime;
        internal static void Run_MoveGlobalTime(global::TimeOfDay self, orig_MoveGlobalTime body) => Hook.Chain(MoveGlobalTime, body, (h, o) => s => h(o, s))(self);
    }

    public static class DoorLock
    {
        public delegate void orig_UnlockDoor(global::DoorLock self);
        public delegate void hook_UnlockDoor(orig_UnlockDoor orig, global::DoorLock self);
        public static event hook_UnlockDoor UnlockDoor;
        internal static void Run_UnlockDoor(global::DoorLock self, orig_UnlockDoor body) => Hook.Chain(UnlockDoor, body, (h, o) => s => h(o, s))(self);
    }

    public static class EnemyAI
    {
        public delegate void orig_KillEnemy(global::EnemyAI self, bool destroy);
        public delegate void hook_KillEnemy(orig_KillEnemy orig, global::EnemyAI self, bool destroy);
        public static event hook_KillEnemy KillEnemy;
        internal static void Run_KillEnemy(global::EnemyAI self, bool destroy, orig_KillEnemy body) => Hook.Chain(KillEnemy, body, (h, o) => (s, a) => h(o, s, a))(self, destroy);

        public delegate void orig_HitEnemy(global::EnemyAI self, int force, P playerWhoHit, bool playHitSFX, int hitID);
        public delegate void hook_HitEnemy(orig_HitEnemy orig, global::EnemyAI self, int force, P playerWhoHit, bool playHitSFX, int hitID);
        public static event hook_HitEnemy HitEnemy;
        internal static void Run_HitEnemy(global::EnemyAI self, int f, P p, bool sfx, int id, orig_HitEnemy body) => Hook.Chain(HitEnemy, body, (h, o) => (s, a, b, c, d) => h(o, s, a, b, c, d))(self, f, p, sfx, id);
    }

    public static class MouthDogAI
    {
        public delegate void orig_SearchForPreviouslyHeardSound(global::MouthDogAI self);
        public delegate void hook_SearchForPreviouslyHeardSound(orig_SearchForPreviouslyHeardSound orig, global::MouthDogAI self);
        public static event hook_SearchForPreviouslyHeardSound SearchForPreviouslyHeardSound;
        internal static void Run_SearchForPreviouslyHeardSound(global::MouthDogAI self, orig_SearchForPreviouslyHeardSound body) => Hook.Chain(SearchForPreviouslyHeardSound, body, (h, o) => s => h(o, s))(self);

        public delegate void orig_EnrageDogOnLocalClient(global::MouthDogAI self, Vector3 targetPosition, float distanceToNoise, bool approximatePosition, bool fullyEnrage);
        public delegate void hook_EnrageDogOnLocalClient(orig_EnrageDogOnLocalClient orig, global::MouthDogAI self, Vector3 targetPosition, float distanceToNoise, bool approximatePosition, bool fullyEnrage);
        public static event hook_EnrageDogOnLocalClient EnrageDogOnLocalClient;
        internal static void Run_EnrageDogOnLocalClient(global::MouthDogAI self, Vector3 t, float d, bool a, bool f, orig_EnrageDogOnLocalClient body) => Hook.Chain(EnrageDogOnLocalClient, body, (h, o) => (s, w, x, y, z) => h(o, s, w, x, y, z))(self, t, d, a, f);
    }

    public static class HoarderBugAI
    {
        public delegate void orig_DropItem(global::HoarderBugAI self, NetworkObject item, Vector3 targetFloorPosition, bool droppingInNest);
        public delegate void hook_DropItem(orig_DropItem orig, global::HoarderBugAI self, NetworkObject item, Vector3 targetFloorPosition, bool droppingInNest);
        public static event hook_DropItem DropItem;
        internal static void Run_DropItem(global::HoarderBugAI self, NetworkObject i, Vector3 p, bool n, orig_DropItem body) => Hook.Chain(DropItem, body, (h, o) => (s, a, b, c) => h(o, s, a, b, c))(self, i, p, n);
    }

    public static class RedLocustBees
    {
        public delegate void orig_BeesZap(global::RedLocustBees self);
        public delegate void hook_BeesZap(orig_BeesZap orig, global::RedLocustBees self);
        public static event hook_BeesZap BeesZap;
        internal static void Run_BeesZap(global::RedLocustBees self, orig_BeesZap body) => Hook.Chain(BeesZap, body, (h, o) => s => h(o, s))(self);
    }

    public static class DocileLocustBeesAI
    {
        public delegate bool orig_bugsLeave(global::DocileLocustBeesAI self);
        public delegate bool hook_bugsLeave(orig_bugsLeave orig, global::DocileLocustBeesAI self);
        public static event hook_bugsLeave bugsLeave;
        /// <summary>
        /// The result is whatever the outermost handler returns. A handler that never calls orig
        /// decides the bool without the body's fixed true.
        /// </summary>
        internal static bool Run_bugsLeave(global::DocileLocustBeesAI self, orig_bugsLeave body) => Hook.Chain(bugsLeave, body, (h, o) => s => h(o, s))(self);
    }

    public static class Landmine
    {
        public delegate void orig_ExplodeMineServerRpc(global::Landmine self);
        public delegate void hook_ExplodeMineServerRpc(orig_ExplodeMineServerRpc orig, global::Landmine self);
        public static event hook_ExplodeMineServerRpc ExplodeMineServerRpc;
        internal static void Run_ExplodeMineServerRpc(global::Landmine self, orig_ExplodeMineServerRpc body) => Hook.Chain(ExplodeMineServerRpc, body, (h, o) => s => h(o, s))(self);
    }

    public static class Turret
    {
        public delegate void orig_ToggleTurretEnabled(global::Turret self, bool enabled);
        public delegate void hook_ToggleTurretEnabled(orig_ToggleTurretEnabled orig, global::Turret self, bool enabled);
        public static event hook_ToggleTurretEnabled ToggleTurretEnabled;
        internal static void Run_ToggleTurretEnabled(global::Turret self, bool e, orig_ToggleTurretEnabled body) => Hook.Chain(ToggleTurretEnabled, body, (h, o) => (s, a) => h(o, s, a))(self, e);
    }

    public static class SandSpiderAI
    {
        public delegate void orig_PlayerTripWebServerRpc(global::SandSpiderAI self, int trapID, int playerNum);
        public delegate void hook_PlayerTripWebServerRpc(orig_PlayerTripWebServerRpc orig, global::SandSpiderAI self, int trapID, int playerNum);
        public static event hook_PlayerTripWebServerRpc PlayerTripWebServerRpc;
        internal static void Run_PlayerTripWebServerRpc(global::SandSpiderAI self, int t, int p, orig_PlayerTripWebServerRpc body) => Hook.Chain(PlayerTripWebServerRpc, body, (h, o) => (s, a, b) => h(o, s, a, b))(self, t, p);
    }

    public static class GrabbableObject
    {
        public delegate void orig_GrabServerRpc(global::GrabbableObject self);
        public delegate void hook_GrabServerRpc(orig_GrabServerRpc orig, global::GrabbableObject self);
        public static event hook_GrabServerRpc GrabServerRpc;
        internal static void Run_GrabServerRpc(global::GrabbableObject self, orig_GrabServerRpc body) => Hook.Chain(GrabServerRpc, body, (h, o) => s => h(o, s))(self);

        public delegate void orig_ChargeBatteries(global::GrabbableObject self);
        public delegate void hook_ChargeBatteries(orig_ChargeBatteries orig, global::GrabbableObject self);
        public static event hook_ChargeBatteries ChargeBatteries;
        internal static void Run_ChargeBatteries(global::GrabbableObject self, orig_ChargeBatteries body) => Hook.Chain(ChargeBatteries, body, (h, o) => s => h(o, s))(self);
    }

    public static class StormyWeather
    {
        public delegate void orig_LightningStrike(global::StormyWeather self, Vector3 strikePosition, bool useTargetedObject);
        public delegate void hook_LightningStrike(orig_LightningStrike orig, global::StormyWeather self, Vector3 strikePosition, bool useTargetedObject);
        public static event hook_LightningStrike LightningStrike;
        internal static void Run_LightningStrike(global::StormyWeather self, Vector3 p, bool t, orig_LightningStrike body) => Hook.Chain(LightningStrike, body, (h, o) => (s, a, b) => h(o, s, a, b))(self, p, t);
    }
}

namespace On.GameNetcodeStuff
{
    public static class PlayerControllerB
    {
        public delegate void orig_DamagePlayerServerRpc(P self, int damageNumber, int newHealthAmount);
        public delegate void hook_DamagePlayerServerRpc(orig_DamagePlayerServerRpc orig, P self, int damageNumber, int newHealthAmount);
        public static event hook_DamagePlayerServerRpc DamagePlayerServerRpc;
        internal static void Run_DamagePlayerServerRpc(P self, int d, int n, orig_DamagePlayerServerRpc body) => Hook.Chain(DamagePlayerServerRpc, body, (h, o) => (s, a, b) => h(o, s, a, b))(self, d, n);

        public delegate void orig_PlayerJumpedServerRpc(P self);
        public delegate void hook_PlayerJumpedServerRpc(orig_PlayerJumpedServerRpc orig, P self);
        public static event hook_PlayerJumpedServerRpc PlayerJumpedServerRpc;
        internal static void Run_PlayerJumpedServerRpc(P self, orig_PlayerJumpedServerRpc body) => Hook.Chain(PlayerJumpedServerRpc, body, (h, o) => s => h(o, s))(self);

        public delegate void orig_Crouch(P self, bool crouch);
        public delegate void hook_Crouch(orig_Crouch orig, P self, bool crouch);
        public static event hook_Crouch Crouch;
        internal static void Run_Crouch(P self, bool c, orig_Crouch body) => Hook.Chain(Crouch, body, (h, o) => (s, a) => h(o, s, a))(self, c);

        public delegate void orig_TeleportPlayer(P self, Vector3 pos, bool withRotation, float rot, bool allowInteractTrigger, bool enableController);
        public delegate void hook_TeleportPlayer(orig_TeleportPlayer orig, P self, Vector3 pos, bool withRotation, float rot, bool allowInteractTrigger, bool enableController);
        public static event hook_TeleportPlayer TeleportPlayer;
        internal static void Run_TeleportPlayer(P self, Vector3 p, bool w, float r, bool a, bool e, orig_TeleportPlayer body) => Hook.Chain(TeleportPlayer, body, (h, o) => (s, v, x, y, z, q) => h(o, s, v, x, y, z, q))(self, p, w, r, a, e);

        public delegate void orig_SwitchItemSlotsServerRpc(P self, bool forward);
        public delegate void hook_SwitchItemSlotsServerRpc(orig_SwitchItemSlotsServerRpc orig, P self, bool forward);
        public static event hook_SwitchItemSlotsServerRpc SwitchItemSlotsServerRpc;
        internal static void Run_SwitchItemSlotsServerRpc(P self, bool f, orig_SwitchItemSlotsServerRpc body) => Hook.Chain(SwitchItemSlotsServerRpc, body, (h, o) => (s, a) => h(o, s, a))(self, f);

        public delegate void orig_PlayFootstepSound(P self);
        public delegate void hook_PlayFootstepSound(orig_PlayFootstepSound orig, P self);
        public static event hook_PlayFootstepSound PlayFootstepSound;
        internal static void Run_PlayFootstepSound(P self, orig_PlayFootstepSound body) => Hook.Chain(PlayFootstepSound, body, (h, o) => s => h(o, s))(self);

        public delegate void orig_SetFaceUnderwaterServerRpc(P self);
        public delegate void hook_SetFaceUnderwaterServerRpc(orig_SetFaceUnderwaterServerRpc orig, P self);
        public static event hook_SetFaceUnderwaterServerRpc SetFaceUnderwaterServerRpc;
        internal static void Run_SetFaceUnderwaterServerRpc(P self, orig_SetFaceUnderwaterServerRpc body) => Hook.Chain(SetFaceUnderwaterServerRpc, body, (h, o) => s => h(o, s))(self);
    }
}
