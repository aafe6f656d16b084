/*
 * Scene-wide item registry: the first instance sets the static Instance and indexes allItems by
 * itemCode, while later instances destroy themselves. Lookups return null for unknown codes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemDatabase : MonoBehaviour
{
    public static ItemDatabase Instance { get; private set; }

    [Header("All items")]
    public Item[] allItems;

    private Dictionary<string, Item> itemsByCode;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        itemsByCode = new Dictionary<string, Item>();
        foreach (var item in allItems)
        {
            // Duplicate codes overwrite each other, so the later array entry wins.
            itemsByCode[item.itemCode] = item;
        }
    }

    public Item GetItemByCode(string code)
    {
        itemsByCode.TryGetValue(code, out var item);
        return item;
    }
}
