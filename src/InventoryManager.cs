/*
 * Keeps a set of inventory slots in step, where each slot has a slotData record and a child
 * InventoryItem object. Add fills matching stacks before empty slots, and shift-click moves a
 * stack between the main and toolbar groups. Left and right clicks lift all or half of a stack
 * into one held item, placed at the mouse position on the canvas. The click handlers refuse to
 * lift a second item while heldItem is set, and PlaceHeldItemInSlot puts the held item down,
 * stacks it or swaps it. Number keys and the scroll wheel pick the selected slot, and DropHeldItem
 * asks the owning PlayerInventory's server call to spawn the held stack in the world before
 * destroying it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventoryManager : MonoBehaviour
{
    /// <summary>
    /// Parents of the two slot groups; HandleShiftClick compares a slot's parent with toolbarParent
    /// to choose the other group as its target.
    /// </summary>
    public Transform mainParent;
    public Transform toolbarParent;
    /// <summary>
    /// Overwritten in Awake with the root of this object's hierarchy.
    /// </summary>
    public Transform playerTransform;
    /// <summary>
    /// Add searches slots in this array's order, and an index into this array is the selected-slot
    /// index.
    /// </summary>
    public InventorySlot[] InventorySlots;
    /// <summary>
    /// Item prefab instantiated for items spawned into slots and for held items; it needs an
    /// InventoryItem component and a RectTransform.
    /// </summary>
    public GameObject Prefab;

    public Item newitem;
    public Item newitem2;

    /// <summary>
    /// The single item lifted out of a slot, or null when nothing is held.
    /// </summary>
    public InventoryItem heldItem;
    /// <summary>
    /// Width and height in canvas units given to a held item's RectTransform.
    /// </summary>
    public const int heldItemResolution = 96;

    /// <summary>
    /// Set through SetPlayerInventory; DropHeldItem does nothing while it is null.
    /// </summary>
    PlayerInventory owner;

    /// <summary>
    /// Stays -1 until Start selects slot 0; the scroll wheel steps from this value.
    /// </summary>
    private int selectedSlot = -1;
    /// <summary>
    /// Gives each slot a reference back to this manager so that clicks on a slot can reach it.
    /// </summary>
    private void Awake()
    {
        foreach (InventorySlot slot in InventorySlots)
        {
            slot.Initialise(this);

        }
        playerTransform = transform.root;
    }

    private void Start()
    {
        // Each call adds one unit, so newitem forms a single stack of 4 when its maxStack is at
        // least 4 and otherwise spills into further empty slots.
        Add(newitem, 1);
        Add(newitem, 1);
        Add(newitem, 1);
        Add(newitem, 1);
        Add(newitem2, 1);
        Add(newitem2, 1);
        Add(newitem2, 1);
        Add(newitem2, 1);

        ChangeSelectedSlot(0);
    }

    private void Update()
    {
        ChangeSlot();
    }
    public void SetPlayerInventory(PlayerInventory player)
    {
        owner = player;
    }
    public bool IsHolding()
    {
        return heldItem != null;
    }
    /// <summary>
    /// Out-of-range indices only log a warning, so keys or scroll values beyond the slot count
    /// leave the selection unchanged.
    /// </summary>
    public void ChangeSelectedSlot(int newValue)
    {
        if (InventorySlots == null || InventorySlots.Length == 0)
            return;

        if (newValue < 0 || newValue >= InventorySlots.Length)
        {
            Debug.LogWarning($"Invalid slot index: {newValue}");
            return;
        }

        // deselect all
        foreach (InventorySlot slot in InventorySlots)
        {
            // Clearing every highlight first leaves the new slot as the only one shown as
            // selected.
            slot.Deselect();
        }

        // select new one
        InventorySlots[newValue].Select(newValue);
        selectedSlot = newValue;
    }
    #region Normal add
    /// <summary>
    /// Returns the number of units that did not fit, or 0 when all were placed. The first pass tops
    /// up stacks with the same itemCode, and the second fills empty slots with at most maxStack
    /// each. Example: maxStack 10 and one slot holding 7; adding 5 puts 3 there and 2 in the first
    /// empty slot.
    /// </summary>
    public int Add(Item item, int quantity)
    {
        int remaining = quantity;

       
        foreach (InventorySlot slot in InventorySlots)
        {
            // A stack's count lives both in the child item and in slotData, so both are raised by
            // the same amount.
            InventoryItem existingItem = slot.GetComponentInChildren<InventoryItem>();
            if (existingItem != null && existingItem.item.itemCode == item.itemCode)
            {
                int availableSpace = existingItem.item.maxStack - existingItem.quantity;
                if (availableSpace > 0)
                {
                    int toAdd = Mathf.Min(availableSpace, remaining);
                    slot.slotData.quantity += toAdd;
                    existingItem.quantity += toAdd;
                    existingItem.RefreshCount();
                    remaining -= toAdd;

                    if (remaining <= 0)
                        return 0; // All added
                }
            }
        }

      
        foreach (InventorySlot slot in InventorySlots)
        {
            // An empty slot is judged by slotData.itemData here, not by whether it has a child.
            if (slot.slotData.itemData == null)
            {
                int stackAmount = Mathf.Min(item.maxStack, remaining);

                slot.slotData.itemData = item;
                slot.slotData.quantity = stackAmount;

                // The new child's quantity is set right after spawning so its displayed count
                // matches slotData.
                Spawn(item, slot);
                InventoryItem spawned = slot.GetComponentInChildren<InventoryItem>();
                if (spawned != null)
                {
                    spawned.quantity = stackAmount;
                    spawned.RefreshCount();
                }


                remaining -= stackAmount;

                if (remaining <= 0)
                    return 0; // All added
            }
        }

        // Reached only when both passes leave units over; the caller gets that leftover count.
        Debug.LogWarning($"Inventory full, could not add {remaining} of {item.itemName}");

        return remaining;
    }
    #endregion


    /// <summary>
    /// Toolbar items go to the main group and anything else goes to the toolbar. Matching stacks in
    /// the target are topped up first, and any rest moves the clicked object itself into the first
    /// empty target slot.
    /// </summary>
    public void HandleShiftClick(InventoryItem clickedItem)
    {
        if (clickedItem == null)

            return;

        // The item's parent is its slot, and that slot's parent is the group.
        Transform targetParent = clickedItem.transform.parent.parent == toolbarParent ? mainParent : toolbarParent;
        InventorySlot sourceSlot = clickedItem.transform.parent.GetComponent<InventorySlot>();
        // Counts down as units are placed; whatever is left at the end stays in the source slot.
        int remaining = clickedItem.quantity;

        //Priority stack
        foreach (Transform t in targetParent)
        {
            InventorySlot targetSlot = t.GetComponent<InventorySlot>();
            InventoryItem existing = targetSlot.GetComponentInChildren<InventoryItem>();

            if (existing != null && existing.item.itemCode == clickedItem.item.itemCode)
            {
                int space = existing.item.maxStack - existing.quantity;
                if (space > 0)
                {
                    int transfer = Mathf.Min(space, remaining);
                    targetSlot.slotData.quantity += transfer;
                    existing.quantity += transfer;
                    existing.RefreshCount();
                    remaining -= transfer;

                    if (remaining <= 0) break;
                }
            }
        }

       
        // The whole remainder goes into one empty slot with no maxStack cap, because the clicked
        // object carries it there.
        if (remaining > 0)
        {
            foreach (Transform t in targetParent)
            {
                InventorySlot targetSlot = t.GetComponent<InventorySlot>();
                if (targetSlot.slotData.itemData == null)
                {
                    targetSlot.slotData.itemData = clickedItem.item;
                    targetSlot.slotData.quantity = remaining;

                    clickedItem.transform.SetParent(targetSlot.transform);
                    clickedItem.transform.localPosition = Vector3.zero;
                    clickedItem.quantity = remaining;
                    clickedItem.RefreshCount();

                    remaining = 0;
                    break;
                }
            }
        }

        // A clicked object moved into an empty slot is no longer a child of the source slot, so
        // ClearSlot destroys it only when all its units were merged into other stacks.
        if (remaining <= 0)
        {
            sourceSlot.ClearSlot();
        }
        else
        {
            sourceSlot.slotData.quantity = remaining;
            clickedItem.quantity = remaining;
            clickedItem.RefreshCount();
        }

    }

    /// <summary>
    /// Lifts half of a stack, rounded down, into a new held item, while a stack of 1 is lifted
    /// whole. Example: 7 leaves 4 in the slot and holds 3, while 1 empties the slot and destroys
    /// its object.
    /// </summary>
    public void HandleRightClick(InventoryItem sourceItem)
    {
        if (sourceItem == null)
            return;

        if (IsHolding())
        {
            return;
        }

        InventorySlot sourceSlot = sourceItem.transform.parent.GetComponent<InventorySlot>();
        if (sourceSlot == null) return;

        Item itemData = sourceItem.item;
        int amountToTransfer = sourceItem.quantity > 1 ? sourceItem.quantity / 2 : 1;

        sourceSlot.slotData.quantity -= amountToTransfer;
        sourceItem.quantity -= amountToTransfer;

        if (sourceSlot.slotData.quantity <= 0)
        {
            sourceSlot.slotData.itemData = null;
            sourceSlot.slotData.quantity = 0;
            Destroy(sourceItem.gameObject);
        }
        else
        {
            sourceSlot.slotData.itemData = itemData;
            sourceSlot.slotData.quantity = sourceItem.quantity;
            sourceItem.RefreshCount();
        }

        // The held copy is created under the slot's canvas instead of under a slot, and it is
        // sized to heldItemResolution.
        Canvas canvas = sourceSlot.GetComponentInParent<Canvas>();
        GameObject heldObj = Instantiate(Prefab, canvas.transform);
        RectTransform rt = heldObj.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(heldItemResolution, heldItemResolution);

        InventoryItem newHeld = heldObj.GetComponent<InventoryItem>();
        newHeld.InitialiseItem(itemData, this);
        newHeld.quantity = amountToTransfer;
        newHeld.RefreshCount();

        Vector2 pos;
        // Converts the mouse's screen position to canvas-local coordinates so the held item
        // appears under the pointer.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, canvas.worldCamera, out pos);
        rt.localPosition = pos;
        // StartHold is given the slot the units came from.
        newHeld.StartHold(sourceSlot);

        heldItem = newHeld;
    }
    /// <summary>
    /// Lifts the whole stack: the slot's record is emptied, its object destroyed, and a fresh held
    /// item with the same item and count is created on the canvas.
    /// </summary>
    public void HandleLeftClick(InventoryItem sourceItem)
    {
        if (sourceItem == null)
            return;

        if (IsHolding())
        {
            return;
        }

        InventorySlot sourceSlot = sourceItem.transform.parent.GetComponent<InventorySlot>();
        if (sourceSlot == null) return;

        Item itemData = sourceItem.item;
        int amountToTransfer = sourceItem.quantity;
        // The slot quantity drops by the item's full count, which brings it to 0 whenever the
        // record and the object agree.
        sourceSlot.slotData.itemData = null;
        sourceSlot.slotData.quantity -= amountToTransfer;
        sourceItem.quantity -= amountToTransfer;

        Destroy(sourceItem.gameObject);

        Canvas canvas = sourceSlot.GetComponentInParent<Canvas>();
        GameObject heldObj = Instantiate(Prefab, canvas.transform);
        RectTransform rt = heldObj.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(heldItemResolution, heldItemResolution);

        InventoryItem newHeld = heldObj.GetComponent<InventoryItem>();
        newHeld.InitialiseItem(itemData, this);
        newHeld.quantity = amountToTransfer;
        newHeld.RefreshCount();

        Vector2 pos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, canvas.worldCamera, out pos);
        rt.localPosition = pos;
        newHeld.StartHold(sourceSlot);

        heldItem = newHeld;
    }
    /// <summary>
    /// Handles three cases. An empty slot takes the held item whole. A slot with the same itemCode
    /// is topped up to maxStack and any rest stays held. A slot with a different item lifts that
    /// item onto the canvas, and the previously held item settles into the slot.
    /// </summary>
    public void PlaceHeldItemInSlot(InventorySlot slot)
    {
        if (!IsHolding() || slot == null) return;
        InventoryItem held = heldItem;

        InventoryItem existing = slot.GetComponentInChildren<InventoryItem>();

       
        // An empty slot is judged here by the lack of a child item, unlike Add, which reads
        // slotData.
        if (existing == null)
        {
            slot.slotData.itemData = held.item;
            slot.slotData.quantity = held.quantity;

            held.transform.SetParent(slot.transform);
            held.transform.localPosition = Vector3.zero;
            held.StopHold();
            heldItem = null;
            return;
        }

        // Same item .. stack
        if (existing.item.itemCode == held.item.itemCode)
        {
            int space = existing.item.maxStack - existing.quantity;
            // Example: maxStack 10, the slot holds 8 and 5 are held, so 2 move and 3 stay held.
            int transfer = Mathf.Min(space, held.quantity);

            existing.quantity += transfer;
            existing.RefreshCount();

            slot.slotData.quantity += transfer;
            held.quantity -= transfer;

            if (held.quantity <= 0)
            {
                Destroy(held.gameObject);
                heldItem = null;
            }
            else
            {
                held.RefreshCount();
            }

            return;
        }

       
        // temp keeps the slot's current item so that it becomes the held one after the swap.
        InventoryItem temp = existing;


        if (existing.item.itemCode != held.item.itemCode)
        {
            temp = existing;

           
            var canvas = slot.GetComponentInParent<Canvas>();
            // The displaced item is moved onto the canvas at the pointer before the held item
            // takes its place.
            temp.transform.SetParent(canvas.transform);
            temp.StartHold(slot);

            
            Vector2 pos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, canvas.worldCamera, out pos);
            temp.GetComponent<RectTransform>().localPosition = pos;

            
            slot.slotData.itemData = held.item;
            slot.slotData.quantity = held.quantity;

            held.transform.SetParent(slot.transform);
            held.transform.localPosition = Vector3.zero;
            held.StopHold();

           
            heldItem = temp;
        }

       
        slot.slotData.itemData = held.item;
        slot.slotData.quantity = held.quantity;

        held.transform.SetParent(slot.transform);
        held.transform.localPosition = Vector3.zero;
        held.StopHold();

       
        heldItem = temp;
    }
    /// <summary>
    /// Creates the item object as a child of the slot; the slot's slotData is left to the caller.
    /// </summary>
    private void Spawn(Item item, InventorySlot slot)
    {
        GameObject itemObject = Instantiate(Prefab, slot.transform);
        InventoryItem inventoryItem = itemObject.GetComponent<InventoryItem>();
        inventoryItem.InitialiseItem(item, this);
    }

    /// <summary>
    /// Update calls this every frame. Keys 1 to 9 select slots 0 to 8, and any nonzero scroll delta
    /// steps one slot, wrapping between 0 and 8. Example: scrolling up from slot 8 gives 0, and
    /// scrolling down from 0 gives 8.
    /// </summary>
    public void ChangeSlot()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1)) ChangeSelectedSlot(0);
        else if (Input.GetKeyDown(KeyCode.Alpha2)) ChangeSelectedSlot(1);
        else if (Input.GetKeyDown(KeyCode.Alpha3)) ChangeSelectedSlot(2);
        else if (Input.GetKeyDown(KeyCode.Alpha4)) ChangeSelectedSlot(3);
        else if (Input.GetKeyDown(KeyCode.Alpha5)) ChangeSelectedSlot(4);
        else if (Input.GetKeyDown(KeyCode.Alpha6)) ChangeSelectedSlot(5);
        else if (Input.GetKeyDown(KeyCode.Alpha7)) ChangeSelectedSlot(6);
        else if (Input.GetKeyDown(KeyCode.Alpha8)) ChangeSelectedSlot(7);
        else if (Input.GetKeyDown(KeyCode.Alpha9)) ChangeSelectedSlot(8);

        // Mouse wheel input handling
        float scrollDelta = Input.mouseScrollDelta.y;
        if (scrollDelta != 0)
        {
            int newIndex = selectedSlot + (scrollDelta > 0 ? 1 : -1);
            if (newIndex > 8) newIndex = 0;
            else if (newIndex < 0) newIndex = 8;
            ChangeSelectedSlot(newIndex);
        }

    }
    /// <summary>
    /// Returns the selected slot's record itself, a class instance, indexed by the value last set
    /// through ChangeSelectedSlot.
    /// </summary>
    public InventorySlotData GetSelectedItem()
    {
        
        return InventorySlots[selectedSlot].slotData;
    }

    /// <summary>
    /// Only the owning client sends the drop request, but any instance with an owner set destroys
    /// its held object and clears heldItem. The drop lands within 1.5 units of the owner in the XY
    /// plane.
    /// </summary>
    public void DropHeldItem()
    {
        if (heldItem == null || owner == null)
            return;

        if (owner.IsOwner)
        {
            Vector2 rand = Random.insideUnitCircle * 1.5f;
            Vector3 dropPos = owner.transform.position + new Vector3(rand.x, rand.y, 0);
            // The server call gets the item code, count and position rather than the item object.
            owner.RequestDropServerRpc(heldItem.item.itemCode, heldItem.quantity, dropPos);
        }
   
        Destroy(heldItem.gameObject);
        heldItem = null;
    }
}
