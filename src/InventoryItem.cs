/*
 * Inventory UI icon for one item stack, supporting drag-and-drop and click-to-carry.
 * InitialiseItem binds it to an Item and to the InventoryManager, which every click handler then
 * calls. Clicks first select the slot the icon sits in. They then go to shift-click, left-click or
 * right-click handling, or, when the manager is already holding an item, place that item into this
 * slot. While held via StartHold the icon follows the mouse each frame until StopHold.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using Unity.Netcode;

public class InventoryItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
    [Header("UI")]
    public Image image;
    public Text quantityShow;
    public int quantity = 1;

    [Header("Data")]
    public Item item;

    [HideInInspector] public Transform parentAfterDrag;
    [HideInInspector] public InventorySlot originSlot;
    public bool IsHolding { get; private set; } = false;
    private InventoryManager InventoryManager;

    private CanvasGroup canvasGroup;

    private void Awake()
    {
        // A CanvasGroup is added if absent, since dragging and holding both toggle its
        // blocksRaycasts.
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
    }

    private void Update()
    {
        if (IsHolding == true)
        {
            transform.position = Input.mousePosition;
        }
    }

    public void InitialiseItem(Item item, InventoryManager manager)
    {
        this.InventoryManager = manager;
        this.item = item;
        image = GetComponent<Image>();
        image.sprite = item.icon;
    }

    public void RefreshCount()
    {
        if (quantityShow != null)
        {
            quantityShow.text = quantity.ToString();
            // The count label hides at zero or below.
            quantityShow.gameObject.SetActive(quantity > 0);
        }
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        // All three drag handlers ignore right-button drags and drags while the icon is being
        // carried.
        if (IsHolding == true || eventData.button == PointerEventData.InputButton.Right) return;
        // Turning off raycast blocking lets pointer events reach whatever lies under the dragged
        // icon.
        canvasGroup.blocksRaycasts = false;
        parentAfterDrag = transform.parent;
        // Reparenting to the canvas lifts the icon out of its slot's layout while it is dragged.
        transform.SetParent(transform.GetComponentInParent<Canvas>().transform);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (IsHolding == true || eventData.button == PointerEventData.InputButton.Right) return;
        transform.position = Input.mousePosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (IsHolding == true || eventData.button == PointerEventData.InputButton.Right) return;
        canvasGroup.blocksRaycasts = true;
        // Returns the icon to parentAfterDrag, which OnBeginDrag stored.
        transform.SetParent(parentAfterDrag);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Selecting the clicked slot happens first, for every button.
        ChangeSlot();

        if (eventData.button == PointerEventData.InputButton.Left)
        {
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                InventoryManager.HandleShiftClick(this);
                return;
            }
        }

        // Plain left clicks act only while the main inventory panel is shown; the right-click
        // branch below has no such check.
        if (eventData.button == PointerEventData.InputButton.Left && InventoryManager.mainParent.gameObject.activeSelf)
        {
            if (InventoryManager.IsHolding())
            {
                // The held item goes into the slot this icon currently sits in.
                InventorySlot targetSlot = transform.parent.GetComponent<InventorySlot>();
                InventoryManager.PlaceHeldItemInSlot(targetSlot);
            }
            else
            {
                InventoryManager.HandleLeftClick(this);
            }
        }

        else if (eventData.button == PointerEventData.InputButton.Right)
        {
            if (InventoryManager.IsHolding())
            {
                InventorySlot targetSlot = transform.parent.GetComponent<InventorySlot>();
                InventoryManager.PlaceHeldItemInSlot(targetSlot);
            }
            else
            {
                InventoryManager.HandleRightClick(this);
            }
        }
    }

    public void StartHold(InventorySlot origin = null)
    {
        originSlot = origin;
        IsHolding = true;
        canvasGroup.blocksRaycasts = false;
    }
    public void StopHold()
    {
        IsHolding = false;
        canvasGroup.blocksRaycasts = true;
        originSlot = null;
    }

    public void ChangeSlot()
    {

        // The null-conditional covers an icon with no parent.
        InventorySlot slot = transform.parent?.GetComponent<InventorySlot>();

        if (slot == null)
        {
            Debug.LogWarning("InventoryItem's parent is not an InventorySlot!");
            return;
        }

        if (InventoryManager == null || InventoryManager.InventorySlots == null)
        {
            Debug.LogWarning("InventoryManager or InventorySlots is null!");
            return;
        }

        // Array.IndexOf compares references, so the slot must be the very object stored in
        // InventorySlots.
        int slotIndex = Array.IndexOf(InventoryManager.InventorySlots, slot);
        if (slotIndex < 0)
        {
            Debug.LogWarning("Slot not found in InventorySlots array!");
            return;
        }

        InventoryManager.ChangeSelectedSlot(slotIndex);
    }
}
