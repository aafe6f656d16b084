/*
 * Sets up a networked player. Each instance clones its base stats into runtimeStats, and on
 * clients that do not own this player it disables the inventory, movement and mining components so
 * only the owner runs them.
 */
using Unity.Netcode;
using UnityEngine;

[RequireComponent(typeof(PlayerInventory))]
[RequireComponent(typeof(PlayerMovement))]
[RequireComponent(typeof(PlayerMining))]
public class PlayerController : NetworkBehaviour
{
    [Header("Base stat")]
    public EntityCore baseStats;

    [HideInInspector]
    public EntityCore runtimeStats;

    [Header("Top part animator")]
    public Animator topPart;
    [Header("Bottom part animator")]
    public Animator bottomPart;

    [Header("Rigid body 2D")]
    public Rigidbody2D rb;

    private void Awake()
    {
        // Instantiate gives this player its own stats object, so changes to runtimeStats do not
        // touch the shared baseStats asset.
        runtimeStats = Instantiate(baseStats);
        rb = GetComponent<Rigidbody2D>();
    }

    private void Start()
    {
        if (!IsOwner)
        {
            GetComponent<PlayerInventory>().enabled = false;
            GetComponent<PlayerMovement>().enabled = false;
            GetComponent<PlayerMining>().enabled = false;
        }
    }

}
