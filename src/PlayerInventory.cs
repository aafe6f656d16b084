/*
 * Gives each player its own inventory UI and handles item drops into the world. On network spawn,
 * only the owning instance creates the UI prefab under the player, finds its Inventory/Main panel
 * and binds the InventoryManager inside it back to this component. The E key toggles that panel
 * and freezes movement while it is open. Drops are requested through a server RPC that looks the
 * item up by code and spawns a world pickup.
 */
using Unity.Netcode;
using UnityEngine;

public class PlayerInventory : NetworkBehaviour
{
    [Header("References")]
    public GameObject InventoryUI;
    public GameObject WorldDroppedItemPrefab;

    private GameObject inventoryCanvasInstance;
    private GameObject inventoryMainUI;
    private bool isOpenInventory;

    private InventoryManager inventoryManager;
    public InventoryManager InventoryManager => inventoryManager;

    public override void OnNetworkSpawn()
    {
        // Non-owner copies keep no UI and a null InventoryManager.
        if (!IsOwner) return;

        inventoryCanvasInstance = Instantiate(InventoryUI, transform);
        var mainTransform = inventoryCanvasInstance.transform.Find("Inventory/Main");
        if (mainTransform != null)
        {
            inventoryMainUI = mainTransform.gameObject;
        }
        else
        {
            Debug.LogError("Main object not found in InventoryUI prefab.");
        }

        inventoryManager = inventoryCanvasInstance.GetComponentInChildren<InventoryManager>();
        inventoryManager.SetPlayerInventory(this);
    }

    private void Update()
    {
        if (!IsOwner) return;

        if (Input.GetKeyDown(KeyCode.E))
        {
            ToggleInventory();
        }
    }

    /// <summary>
    /// Any client may call this, not just the owner; the body runs on the server.
    /// </summary>
    [ServerRpc(RequireOwnership = false)]
    public void RequestDropServerRpc(string itemCode, int quantity, Vector3 position)
    {
        var item = ItemDatabase.Instance?.GetItemByCode(itemCode);
        if (item == null)
        {
            Debug.LogWarning("Item not found in database: " + itemCode);
            return;
        }

        GameObject droppedItemObject = Instantiate(WorldDroppedItemPrefab, position, Quaternion.identity);
        var netObj = droppedItemObject.GetComponent<NetworkObject>();
        if (netObj != null)
        {
            netObj.Spawn();
        }

        var droppedItem = droppedItemObject.GetComponent<WorldDroppedItem>();
        droppedItem.SetItem(item, quantity);
    }

    private void ToggleInventory()
    {
        // Toggling does nothing if the panel was not found at spawn.
        if (inventoryMainUI == null) return;

        isOpenInventory = !isOpenInventory;
        inventoryMainUI.SetActive(isOpenInventory);

        var playerMove = GetComponent<PlayerMovement>();
        if (playerMove != null)
            playerMove.enabled = !isOpenInventory;
    }
}
