/*
 * Catches clicks on the inventory backdrop and tells the inventory manager, found on the assigned
 * object in Awake, to drop whatever item is held.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InventoryBackground : MonoBehaviour, IPointerClickHandler
{
    [Header("Inventory manager")]
    public GameObject InventoryManager;
    private InventoryManager manager;

    public void Awake()
    {
        manager = InventoryManager.GetComponent<InventoryManager>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        manager.DropHeldItem();
    }
}
