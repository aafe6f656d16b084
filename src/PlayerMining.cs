/*
 * Player component that caches its PlayerController in Awake; its per-frame update does nothing.
 */
using Unity.Netcode;
using UnityEngine;

public class PlayerMining : NetworkBehaviour
{
    private PlayerController playerController;

    private void Awake()
    {
        playerController = GetComponent<PlayerController>();
    }

    private void Update()
    {
    }
}
