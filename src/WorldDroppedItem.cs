/*
 * Pickup lying in the world that holds an item and a quantity and shows the item's world sprite.
 * When a Player-tagged collider enters its trigger, a server RPC adds the stack to that player's
 * inventory. The pickup despawns if everything fit and otherwise keeps the leftover amount.
 */
using Unity.Netcode;
using UnityEngine;

public class WorldDroppedItem : NetworkBehaviour
{
    private Item item;
    private int quantity;
    private SpriteRenderer image;

    public void SetItem(Item item, int quantity)
    {
        this.item = item;
        this.quantity = quantity;

        image = GetComponent<SpriteRenderer>();
        image.sprite = item.worldIcon;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player")) return;

        var netObj = collision.GetComponent<NetworkObject>();
        if (netObj != null)
        {
            RequestPickupServerRpc(netObj.OwnerClientId);
        }
    }

    [ServerRpc(RequireOwnership = false)]
    private void RequestPickupServerRpc(ulong playerId)
    {
        // Unknown or disconnected player ids are ignored.
        if (!NetworkManager.Singleton.ConnectedClients.TryGetValue(playerId, out var client))
            return;

        var playerInventory = client.PlayerObject.GetComponent<PlayerInventory>();
        // Add's return value is treated as the amount that did not fit.
        var remaining = playerInventory.InventoryManager.Add(item, quantity);

        if (remaining == 0)
        {
            NetworkObject.Despawn(true);
        }
        else
        {
            quantity = remaining;
        }
    }
}
