using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Finds lines of three or more on TheGrid: the ones standing now, the ones a line being
// scrolled would make, and the ones a single slide could make.
public class MatchHelper : MonoBehaviour
{
    public TheGrid _grid;

    private TheGrid Grid
    {
        get
        {
            if (_grid == null)
            {
                _grid = this.GetObjectOfType<TheGrid>();
            }
            return _grid;
        }
    }

    // Matches on the board as it stands that hold at least one of the given tiles.
    internal MatchSet GetMatchesContaining(List<GridObject> eligible)
    {
        MatchSet set = new MatchSet();
        set.tileMatches = FindMatches(Grid._gridArray, eligible);
        return set;
    }

    // Matches the board would hold if the scrolled line's cells held these items, in order,
    // moved on by offset cells.
    internal List<Match> GetTentativeMatches(List<GridObject> items, ScrollDirection direction, int offset)
    {
        GridObject[,] board = (GridObject[,])Grid._gridArray.Clone();
        int count = items.Count;
        for (int k = 0; k < count; k++)
        {
            int along = ((k + offset) % count + count) % count;
            if (direction == ScrollDirection.Horizontal)
            {
                board[along, items[0].CurrentY] = items[k];
            }
            else
            {
                board[items[0].CurrentX, along] = items[k];
            }
        }
        return FindMatches(board, items);
    }

    // Every match that sliding one row or one column by some amount would make.
    internal List<PotentialMatch> GetPotentialMatches()
    {
        List<PotentialMatch> potentials = new List<PotentialMatch>();
        GridObject[,] grid = Grid._gridArray;
        int xSize = Grid.XSize;
        int ySize = Grid.YSize;

        for (int y = 0; y < ySize; y++)
        {
            List<GridObject> row = new List<GridObject>();
            for (int x = 0; x < xSize; x++)
            {
                row.Add(grid[x, y]);
            }
            for (int shift = 1; shift < xSize; shift++)
            {
                AddPotentials(potentials, row, ScrollDirection.Horizontal, shift, y);
            }
        }

        for (int x = 0; x < xSize; x++)
        {
            List<GridObject> column = new List<GridObject>();
            for (int y = 0; y < ySize; y++)
            {
                column.Add(grid[x, y]);
            }
            for (int shift = 1; shift < ySize; shift++)
            {
                AddPotentials(potentials, column, ScrollDirection.Vertical, shift, x);
            }
        }

        return potentials;
    }

    private void AddPotentials(List<PotentialMatch> potentials, List<GridObject> line, ScrollDirection direction, int shift, int lineIndex)
    {
        if (line.Any(tile => tile == null))
        {
            return;
        }
        GridObject[,] board = (GridObject[,])Grid._gridArray.Clone();
        int count = line.Count;
        for (int k = 0; k < count; k++)
        {
            int along = (k + shift) % count;
            if (direction == ScrollDirection.Horizontal)
            {
                board[along, lineIndex] = line[k];
            }
            else
            {
                board[lineIndex, along] = line[k];
            }
        }
        foreach (Match match in FindMatches(board, line))
        {
            BlockType type = match.GetMatchType();
            potentials.Add(new PotentialMatch(match.matchedTiles.First(tile => tile.breaky.BlockType == type)));
        }
    }

    // All runs of three or more, in rows and columns, that hold one of mustContain.
    private List<Match> FindMatches(GridObject[,] board, ICollection<GridObject> mustContain)
    {
        List<Match> matches = new List<Match>();
        int xSize = board.GetLength(0);
        int ySize = board.GetLength(1);

        for (int y = 0; y < ySize; y++)
        {
            List<GridObject> row = new List<GridObject>();
            for (int x = 0; x < xSize; x++)
            {
                row.Add(board[x, y]);
            }
            AddRuns(matches, row, mustContain);
        }

        for (int x = 0; x < xSize; x++)
        {
            List<GridObject> column = new List<GridObject>();
            for (int y = 0; y < ySize; y++)
            {
                column.Add(board[x, y]);
            }
            AddRuns(matches, column, mustContain);
        }

        return matches;
    }

    private static void AddRuns(List<Match> matches, List<GridObject> line, ICollection<GridObject> mustContain)
    {
        foreach (List<GridObject> run in FindRuns(line))
        {
            if (run.Any(tile => mustContain.Contains(tile)))
            {
                matches.Add(new Match(run));
            }
        }
    }

    // Longest runs of three or more along one line. A wildcard takes any type, so it can end
    // one run and start the next; a gap or an unmatchable tile breaks a run.
    internal static List<List<GridObject>> FindRuns(IList<GridObject> line)
    {
        List<List<GridObject>> runs = new List<List<GridObject>>();
        int lastEnd = -1;
        for (int start = 0; start < line.Count; start++)
        {
            if (!Matchable(line[start]))
            {
                continue;
            }
            BlockType runType = line[start].breaky.BlockType;
            int end = start;
            while (end + 1 < line.Count && Fits(line[end + 1], ref runType))
            {
                end++;
            }
            if (end - start + 1 >= 3 && end > lastEnd)
            {
                List<GridObject> run = new List<GridObject>();
                for (int i = start; i <= end; i++)
                {
                    run.Add(line[i]);
                }
                runs.Add(run);
                lastEnd = end;
            }
        }
        return runs;
    }

    private static bool Matchable(GridObject tile)
    {
        if (tile == null || tile.breaky == null)
        {
            return false;
        }
        BlockType type = tile.breaky.BlockType;
        return type != BlockType.Null && type != BlockType.Other;
    }

    private static bool Fits(GridObject tile, ref BlockType runType)
    {
        if (!Matchable(tile))
        {
            return false;
        }
        BlockType type = tile.breaky.BlockType;
        if (type == BlockType.Wild)
        {
            return true;
        }
        if (runType == BlockType.Wild)
        {
            runType = type;
            return true;
        }
        return type == runType;
    }
}
