// Stand-in for Unity Netcode for GameObjects and LethalLib's NetworkPrefabs. There is one machine:
// the host is server and client, so an Rpc method simply runs its body; Spawn gives an object its
// network id and calls OnNetworkSpawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Netcode
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ServerRpcAttribute : Attribute
    {
        public bool RequireOwnership = true;
    }

    public struct ServerRpcReceiveParams { public ulong SenderClientId; }
    public struct ServerRpcParams { public ServerRpcReceiveParams Receive; }
    public struct ClientRpcSendParams { public IReadOnlyList<ulong> TargetClientIds; }
    public struct ClientRpcParams { public ClientRpcSendParams Send; }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager Singleton { get; private set; }
        public bool IsHost = true;
        public bool IsServer = true;
        public bool IsListening = true;
        public ulong LocalClientId;
        public readonly List<GameObject> NetworkPrefabs = new List<GameObject>();
        internal ulong nextId = 1;

        void Awake() => Singleton = this;
    }

    public class NetworkObject : MonoBehaviour
    {
        public ulong NetworkObjectId { get; private set; }
        public bool IsSpawned { get; private set; }

        public void Spawn(bool destroyWithScene = false)
        {
            // Netcode refuses to spawn unless the manager is listening and is the server; this
            // stub checks neither flag.
            NetworkObjectId = NetworkManager.Singleton.nextId++;
            IsSpawned = true;
            foreach (var b in GetComponentsInChildren<NetworkBehaviour>()) b.OnNetworkSpawn();
        }

        public void Despawn(bool destroy = true)
        {
            IsSpawned = false;
            if (destroy) Destroy(gameObject);
        }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public NetworkManager NetworkManager => NetworkManager.Singleton;
        public NetworkObject NetworkObject => GetComponentInParent<NetworkObject>();
        public ulong NetworkObjectId => NetworkObject ? NetworkObject.NetworkObjectId : 0;
        public bool IsHost => NetworkManager && NetworkManager.IsHost;
        public bool IsServer => NetworkManager && NetworkManager.IsServer;
        public bool IsSpawned => NetworkObject && NetworkObject.IsSpawned;

        public virtual void OnNetworkSpawn() { }
    }

    public struct NetworkObjectReference
    {
        public ulong NetworkObjectId;
        /// <summary>
        /// Netcode throws when the object is null or not yet spawned; this stub accepts an
        /// unspawned object and records id 0.
        /// </summary>
        public static implicit operator NetworkObjectReference(NetworkObject o) => new NetworkObjectReference { NetworkObjectId = o.NetworkObjectId };
    }
}

namespace LethalLib.Modules
{
    public static class NetworkPrefabs
    {
        /// <summary>Prefabs waiting for the network manager; it takes them when it starts.</summary>
        public static readonly List<GameObject> Registered = new List<GameObject>();

        public static void RegisterNetworkPrefab(GameObject prefab)
        {
            if (prefab == null) throw new ArgumentNullException(nameof(prefab));
            if (!Registered.Contains(prefab)) Registered.Add(prefab);
        }
    }
}
