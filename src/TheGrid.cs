using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The board: XSize columns by YSize rows of tiles, cell (0,0) at the bottom left. The
// defaults fill LineScroller's wrap bounds exactly (x -64..64, y -97..50).
public class TheGrid : MonoBehaviour
{
    public int XSize = 5;
    public int YSize = 6;
    public Vector2 _cellSize = new Vector2(25.6f, 24.5f);
    public Vector3 _bottomLeft = new Vector3(-51.2f, -84.75f, 0f);
    public float fallSpeed = 240f;

    public GridObject[,] _gridArray;

    public TileGenerator tileGenerator;
    private Level _currentLevel;

    private int tilesStillFalling;
    private List<GridObject> refilledTiles;
    private Action<List<GridObject>> refillCallback;

    public void LoadForLevel(Level level)
    {
        _currentLevel = level;
        _gridArray = new GridObject[XSize, YSize];
        if (tileGenerator == null)
        {
            tileGenerator = this.GetObjectOfType<TileGenerator>();
        }
    }

    public Vector3 CellPosition(int x, int y)
    {
        return _bottomLeft + new Vector3(x * _cellSize.x, y * _cellSize.y, 0f);
    }

    // Would this tile, put at (x, y), make a line of three with the tiles already placed?
    public bool WouldCreateMatch(GridObject tile, int x, int y)
    {
        List<GridObject> row = new List<GridObject>();
        for (int i = 0; i < XSize; i++)
        {
            row.Add(i == x ? tile : _gridArray[i, y]);
        }
        List<GridObject> column = new List<GridObject>();
        for (int j = 0; j < YSize; j++)
        {
            column.Add(j == y ? tile : _gridArray[x, j]);
        }
        return MatchHelper.FindRuns(row).Any(run => run.Contains(tile))
            || MatchHelper.FindRuns(column).Any(run => run.Contains(tile));
    }

    public void AddAtPosition(GridObject tile, int x, int y)
    {
        _gridArray[x, y] = tile;
        tile.CurrentX = x;
        tile.CurrentY = y;
        tile.transform.parent = null;
        tile.transform.position = CellPosition(x, y);
    }

    public void RemoveTile(GridObject tile)
    {
        if (_gridArray[tile.CurrentX, tile.CurrentY] == tile)
        {
            _gridArray[tile.CurrentX, tile.CurrentY] = null;
        }
    }

    // Drops the tiles of each dirty column onto the gaps below them, fills the top from the
    // level's roll chart, and once everything has landed hands over every tile that moved.
    public void RefillColumns(Dictionary<int, bool> dirtyColumns, Action<List<GridObject>> callback)
    {
        List<GridObject> moved = new List<GridObject>();
        foreach (KeyValuePair<int, bool> column in dirtyColumns)
        {
            if (!column.Value)
            {
                continue;
            }
            int x = column.Key;
            int landing = 0;
            for (int y = 0; y < YSize; y++)
            {
                GridObject tile = _gridArray[x, y];
                if (tile == null)
                {
                    continue;
                }
                if (y != landing)
                {
                    _gridArray[x, landing] = tile;
                    _gridArray[x, y] = null;
                    tile.CurrentY = landing;
                    moved.Add(tile);
                }
                landing++;
            }
            for (int y = landing; y < YSize; y++)
            {
                GridObject tile = tileGenerator.CreateNewTile(_currentLevel.GetRollChart());
                tile.transform.position = CellPosition(x, YSize + (y - landing));
                _gridArray[x, y] = tile;
                tile.CurrentX = x;
                tile.CurrentY = y;
                moved.Add(tile);
            }
        }

        if (moved.Count == 0)
        {
            callback(moved);
            return;
        }

        refilledTiles = moved;
        refillCallback = callback;
        tilesStillFalling = moved.Count;
        foreach (GridObject tile in moved)
        {
            iTween.MoveTo(tile.gameObject, iTween.Hash(
                "position", CellPosition(tile.CurrentX, tile.CurrentY),
                "speed", fallSpeed,
                "easetype", iTween.EaseType.easeInQuad,
                "oncomplete", "TileLanded",
                "oncompletetarget", gameObject
                ));
        }
    }

    public void TileLanded()
    {
        tilesStillFalling--;
        if (tilesStillFalling > 0)
        {
            return;
        }
        List<GridObject> landed = refilledTiles;
        refilledTiles = null;
        refillCallback(landed);
    }

    // How ready the board is to fight: slides that would match swords or rings.
    internal int GetFightablePreference()
    {
        return CountPotentials(BlockType.Sword, BlockType.Ring);
    }

    // How ready the board is to unlock: slides that would match keys.
    internal int GetUnlockablePreference()
    {
        return CountPotentials(BlockType.Key);
    }

    private int CountPotentials(params BlockType[] types)
    {
        MatchHelper helper = this.GetObjectOfType<MatchHelper>();
        return helper.GetPotentialMatches().Count(p => types.Contains(p.activeObject.breaky.BlockType));
    }
}
