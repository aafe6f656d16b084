/*
 * Asset describing one item kind: the code used to look it up, display text, UI and world sprites,
 * and stack limit.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "InventoryItem", menuName = "Inventory/Item")]
public class Item : ScriptableObject
{
    public string itemCode;
    public string itemName;
    [TextArea] public string description;

    public Sprite icon;
    public Sprite worldIcon;
    public int maxStack = 99;
}
