/*
 * Inventory item data built through Create, which fills in the level, names and effects.
 */
using System.Collections.Generic;
using UnityEngine;

public class InactiveInventoryItem : BaseLootItem
{
    public int ItemLevel;
    public string ItemName;
    public string SpriteName;

    public List<ItemEffect> effects;

    public static InactiveInventoryItem Create(int itemLevel, string itemName, string spriteName, List<ItemEffect> effects)
    {
        InactiveInventoryItem item = CreateInstance<InactiveInventoryItem>();
        item.ItemLevel = itemLevel;
        item.ItemName = itemName;
        item.SpriteName = spriteName;
        // The effects list is stored as given, so later changes the caller makes to it show up
        // here.
        item.effects = effects;
        return item;
    }
}
