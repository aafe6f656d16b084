using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One cell of the hotbar or backpack. slotData holds its item and count, and any child
/// InventoryItem is what the player sees.
/// </summary>
public class InventorySlot : MonoBehaviour, IDropHandler, IPointerClickHandler
{
    
    public InventorySlotData slotData;
    public Color selected;
    public Color notSelected;
    public Image image;
    private InventoryManager InventoryManager;
    void Awake()
    {
        // An image not assigned in the Inspector is taken from this object; either way it starts
        // deselected.
        if (image == null)
        {
            Debug.Log(name);
            image = GetComponent<Image>();
            image.color = notSelected;
        }
        else
        {
            
            image.color = notSelected;
        }
        if (slotData == null)
        {
            slotData = new InventorySlotData();
        }

    }
    public void Initialise(InventoryManager inventoryManager)
    {
        InventoryManager = inventoryManager;
    }

    public void Select(int value)
    {
        image.color = selected;
    }
    public void Deselect()
    {
        image.color = notSelected;
    }
    public void OnDrop(PointerEventData eventData)
    {
        // Accepts a drag only into an empty slot. It clears the slot the item came from, records the
        // item and tells it where to settle through parentAfterDrag.
        if (transform.childCount == 0)
        {
            InventoryItem item = eventData.pointerDrag.GetComponent<InventoryItem>();
            if (item != null)
            {
                // Only a left drag of an item that is not held takes it out of its slot.
                if (!item.IsHolding && eventData.button != PointerEventData.InputButton.Right)
                {
                    item.parentAfterDrag.GetComponent<InventorySlot>().ClearSlot();
                }
                slotData.itemData = item.item;
                slotData.quantity = item.quantity;
                item.parentAfterDrag = transform;
            }
            else
            {
                Debug.LogWarning("Dropped object has no InventoryItem component!");
            }
        }
        
        
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // IndexOf gives -1 for a slot missing from InventorySlots, and ChangeSelectedSlot ignores
        // -1 with a warning.
        int index = Array.IndexOf(InventoryManager.InventorySlots, this);
        InventoryManager.ChangeSelectedSlot(index);

        if (eventData.button == PointerEventData.InputButton.Right)
        {
            

            if (InventoryManager.heldItem != null)
            {
                InventoryManager.PlaceHeldItemInSlot(this);
                return;
            }
            
        }
        if (eventData.button == PointerEventData.InputButton.Left)
        {


            if (InventoryManager.heldItem != null)
            {
                InventoryManager.PlaceHeldItemInSlot(this);
                return;
            }

        }
    }
    public void ClearSlot()
    {
        slotData.itemData = null;
        slotData.quantity = 0;

        
        // Destroys every child, including the item's visual. Destroy takes effect at the end of
        // the frame.
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }
}

public class InventorySlotData
{
    public Item itemData;
    public int quantity;
}
