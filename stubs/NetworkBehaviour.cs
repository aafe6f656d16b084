// Stand-in for Netcode for GameObjects' NetworkBehaviour, NetworkClient, NetworkConfig and
// ServerRpc: a ServerRpc method is an ordinary call that runs where it is called.
using System;
using UnityEngine;

namespace Unity.Netcode
{
    public abstract class NetworkBehaviour : MonoBehaviour
    {
        public NetworkObject NetworkObject => GetComponent<NetworkObject>();

        // Spawned and owned by the local client.
        public bool IsOwner => NetworkObject is { IsSpawned: true } networkObject && networkObject.OwnerClientId == NetworkManager.Singleton.LocalClientId;

        public bool IsServer => NetworkManager.Singleton.IsServer;

        public virtual void OnNetworkSpawn()
        {
        }
    }

    public class NetworkClient
    {
        public NetworkObject PlayerObject;
    }

    public class NetworkConfig
    {
        public GameObject PlayerPrefab;
    }

    public class ServerRpcAttribute : Attribute
    {
        public bool RequireOwnership { get; set; }
    }
}
