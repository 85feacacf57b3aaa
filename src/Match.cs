using System.Collections.Generic;

// A line of three or more tiles of one type (wildcards stand in for any type).
public class Match
{
    public List<GridObject> matchedTiles;

    public Match(List<GridObject> tiles)
    {
        matchedTiles = tiles;
    }

    public BlockType GetMatchType()
    {
        foreach (GridObject tile in matchedTiles)
        {
            if (tile.breaky.BlockType != BlockType.Wild)
            {
                return tile.breaky.BlockType;
            }
        }
        return BlockType.Wild;
    }
}
