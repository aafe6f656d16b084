/*
 * Builds an ItemDatabase from two items made in code, loads its GameObject into the engine, and
 * checks that the static Instance finds each item by its itemCode and returns null for a code that
 * no item has. The assembly attribute below runs all tests of this assembly one after another.
 */
using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ItemDatabaseTests
{
    [Fact]
    public void FindsEachItemByItsCode()
    {
        var stone = ScriptableObject.CreateInstance<Item>();
        stone.itemCode = "stone";
        var wood = ScriptableObject.CreateInstance<Item>();
        wood.itemCode = "wood";
        var database = new GameObject("ItemDatabase").AddComponent<ItemDatabase>();
        database.allItems = new[] { stone, wood };
        Engine.Load(database.gameObject);

        Assert.Same(stone, ItemDatabase.Instance.GetItemByCode("stone"));
        Assert.Same(wood, ItemDatabase.Instance.GetItemByCode("wood"));
        Assert.Null(ItemDatabase.Instance.GetItemByCode("iron"));
    }
}
