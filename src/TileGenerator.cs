using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Makes the board's tiles: rolled from a level's roll chart, or, while the tutorial's tile
// list lasts, taken from it in order. tileList names block types (Sword, Ring, Key, Item,
// Boots, Stone, Wood, Wild) separated by spaces, commas or line breaks; the board takes them
// column by column from the left, each column bottom to top, then refills the same way.
public class TileGenerator : MonoBehaviour
{
    public string tileList;

    private string parsedList;
    private Queue<BlockType> listedTiles = new Queue<BlockType>();

    public GridObject CreateNewTile(Dictionary<float, InactiveGridObject> rollChart)
    {
        InactiveBreakyTile template = NextListedTile() ?? Roll(rollChart);
        BreakyTile breaky = ObjectBroker.Get().TilePool.GetFromPool();
        breaky.InitialiseTo(template, ObjectBroker.Get().EventPublisher);
        return breaky.GetComponent<GridObject>();
    }

    public InactiveBreakyTile GetByBreakyType(BlockType blockType)
    {
        return ObjectBroker.Get().Database.AllBreakyTiles.First(tile => tile.blockType == blockType);
    }

    private InactiveBreakyTile Roll(Dictionary<float, InactiveGridObject> rollChart)
    {
        float roll = UnityEngine.Random.Range(0f, rollChart.Keys.Max());
        foreach (KeyValuePair<float, InactiveGridObject> entry in rollChart.OrderBy(entry => entry.Key))
        {
            if (roll <= entry.Key)
            {
                return (InactiveBreakyTile)entry.Value;
            }
        }
        return (InactiveBreakyTile)rollChart.OrderBy(entry => entry.Key).Last().Value;
    }

    private InactiveBreakyTile NextListedTile()
    {
        if (tileList != parsedList)
        {
            parsedList = tileList;
            listedTiles.Clear();
            if (!string.IsNullOrEmpty(tileList))
            {
                foreach (string name in tileList.Split(new[] { ' ', ',', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    listedTiles.Enqueue((BlockType)Enum.Parse(typeof(BlockType), name, true));
                }
            }
        }
        if (listedTiles.Count == 0)
        {
            return null;
        }
        return GetByBreakyType(listedTiles.Dequeue());
    }
}
