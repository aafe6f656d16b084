// Stand-in for Netcode for GameObjects' NetworkObject: spawning here, no replication.
using System.Linq;
using UnityEngine;

namespace Unity.Netcode
{
    public class NetworkObject : MonoBehaviour
    {
        public ulong OwnerClientId { get; private set; }

        public bool IsSpawned { get; private set; }

        public void Spawn()
        {
            SpawnAsPlayerObject(0);
        }

        /// <summary>
        /// No server or listening check is made here; Netcode's spawn calls throw unless a
        /// listening server makes them.
        /// </summary>
        public void SpawnAsPlayerObject(ulong clientId)
        {
            OwnerClientId = clientId;
            IsSpawned = true;
            foreach (NetworkBehaviour behaviour in gameObject.components.OfType<NetworkBehaviour>().ToArray())
            {
                behaviour.OnNetworkSpawn();
            }
        }

        public void Despawn(bool destroy = true)
        {
            IsSpawned = false;
            if (destroy)
            {
                Destroy(gameObject);
            }
        }
    }
}
