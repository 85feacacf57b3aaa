using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The board of the run (WideTestbed started directly: a Squire run with rolled tiles). Cell (x, y)
// sits at screen (315 + 98.3x, 59 + 94.1y); layouts are written top row first, one letter a tile:
// S sword, R ring, K key, I item, B boots, T stone, W wood, * wild.
public class BoardTests
{
    static void Script(params string[] lines)
    {
        new ScriptRunner(TextWriter.Null).Run(lines);
    }

    static TheGrid StartRun(int seed = 1)
    {
        Boot.Fresh("WideTestbed");
        UnityEngine.Random.seed = seed;
        EngineHost.RunFor(3f);
        return Boot.Find<TheGrid>();
    }

    static string Cell(TheGrid grid, int x, int y)
    {
        Vector3 at = Camera.main.WorldToScreenPoint(grid.CellPosition(x, y));
        return (int)Math.Round(at.x) + " " + (int)Math.Round(at.y);
    }

    const string Letters = "SRKIBTW*";
    static readonly BlockType[] Types = { BlockType.Sword, BlockType.Ring, BlockType.Key, BlockType.Item, BlockType.Boots, BlockType.Stone, BlockType.Wood, BlockType.Wild };

    static void Layout(TheGrid grid, params string[] rowsTopFirst)
    {
        var tiles = ObjectBroker.Get().Database.AllBreakyTiles;
        for (int y = 0; y < grid.YSize; y++)
            for (int x = 0; x < grid.XSize; x++)
            {
                BlockType type = Types[Letters.IndexOf(rowsTopFirst[grid.YSize - 1 - y][x])];
                grid._gridArray[x, y].breaky.ChangeToType(tiles.First(t => t.blockType == type));
            }
    }

    static string Rows(TheGrid grid)
    {
        return string.Join("/", Enumerable.Range(0, grid.YSize).Reverse().Select(y =>
            new string(Enumerable.Range(0, grid.XSize).Select(x => Letters[Array.IndexOf(Types, grid._gridArray[x, y].breaky.BlockType)]).ToArray())));
    }

    static int StandingMatches(TheGrid grid)
    {
        return Boot.Find<MatchHelper>().GetMatchesContaining(grid._gridArray.Cast<GridObject>().ToList()).tileMatches.Count;
    }

    static FingerInputManager.InputEnableLevel Input()
    {
        return Boot.Find<FingerInputManager>().currentInputEnableLevel;
    }

    // Steps until the input comes back, collecting the board notices shown meanwhile.
    static List<string> RunUntilInput()
    {
        var shown = new List<string>();
        for (int frame = 0; frame < 1200 && Input() != FingerInputManager.InputEnableLevel.All; frame++)
        {
            EngineHost.Step();
            foreach (BoardNotification note in UnityEngine.Object.FindObjectsOfType(typeof(BoardNotification)))
                if (!shown.Contains(note._text.text)) shown.Add(note._text.text);
        }
        return shown;
    }

    [Fact]
    public void TheStartBoardIsFullWithNoMatchNorWildcardAndTheTilesDropInBeforeInputReturns()
    {
        Boot.Fresh("WideTestbed");
        UnityEngine.Random.seed = 3;
        EngineHost.RunFor(0.5f);
        TheGrid grid = Boot.Find<TheGrid>();

        Assert.Equal(FingerInputManager.InputEnableLevel.None, Input());
        Assert.True(grid._gridArray[4, 5].transform.position.y > grid.CellPosition(4, 5).y + 50);

        EngineHost.RunFor(2f);
        Assert.Equal(FingerInputManager.InputEnableLevel.All, Input());
        for (int x = 0; x < 5; x++)
            for (int y = 0; y < 6; y++)
            {
                GridObject tile = grid._gridArray[x, y];
                Assert.Equal(grid.CellPosition(x, y), tile.transform.position);
                Assert.Equal(new[] { x, y }, new[] { tile.CurrentX, tile.CurrentY });
                Assert.NotEqual(BlockType.Wild, tile.breaky.BlockType);
            }
        Assert.Equal(0, StandingMatches(grid));
    }

    [Fact]
    public void ADragShowsTheMatchItWouldMakeAndReleaseBreaksRefillsAndChains()
    {
        TheGrid grid = StartRun();
        Layout(grid,
            "RKWBT",
            "TTTKW",
            "BBBWK",
            "KKKRW",
            "RRRWK",
            "SSKWS");
        var publisher = ObjectBroker.Get().EventPublisher;
        var matched = new List<string>();
        publisher.MatchPerformed += (o, e) => matched.Add(e.MatchedType + "x" + e.Amount);
        int scoreBefore = Boot.Find<ScoreTracker>().multiScore;

        // Row 0 one cell right (wrapping its last sword round to the front): three swords.
        FingerGestures.RaiseFingerDown(0, new Vector2(315, 59));
        FingerGestures.RaiseDragBegin(0, new Vector2(330, 59), new Vector2(315, 59));
        for (int i = 1; i <= 10; i++)
        {
            FingerGestures.RaiseDragMove(0, new Vector2(315 + 9.83f * i, 59), new Vector2(9.83f, 0));
            EngineHost.Step();
        }
        Assert.NotNull(Boot.Find<AlternateScroller>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(MatchVis)));
        FingerGestures.RaiseDragEnd(0, new Vector2(413, 59));
        EngineHost.Step();
        Assert.Equal(FingerInputManager.InputEnableLevel.None, Input());

        List<string> shown = RunUntilInput();

        Assert.Equal(new[] { "Swordx3", "Ringx3", "Keyx3", "Bootsx3", "Stonex3" }, matched.Take(5));
        Assert.Contains("Multi\r\nMatch!", shown);
        Assert.Contains("5-Chain!", shown);
        Assert.True(Boot.Find<ScoreTracker>().multiScore > scoreBefore);
        Assert.Null(Boot.Find<LineScroller>());
        Assert.Equal(0, StandingMatches(grid));
        for (int x = 0; x < 5; x++)
            for (int y = 0; y < 6; y++)
                Assert.Equal(new[] { x, y }, new[] { grid._gridArray[x, y].CurrentX, grid._gridArray[x, y].CurrentY });

        // A hit-stop asked for in the stick of one that stops time outright takes over, and time comes back.
        ShakeController shake = ObjectBroker.Get().ShakeController;
        shake.RequestStickyFriction(0f, 0.15f, 0.15f, 0.2f, 0.1f, 0.1f, 0.1f, 1.6f, 0.15f, 0.02f);
        EngineHost.Step();
        shake.RequestStickyFriction(0f, 0.15f, 0.15f, 0.2f, 0.1f, 0.1f, 0.1f, 1.6f, 0.15f, 0.02f);
        EngineHost.RunFor(2f);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ADragWithNoMatchSlidesHomeAndBreaksNothing()
    {
        TheGrid grid = StartRun();
        Layout(grid,
            "RKWBT",
            "TSIKW",
            "BWRWK",
            "KIKRW",
            "RBSWK",
            "SRKWI");
        string before = Rows(grid);
        int matches = 0;
        ObjectBroker.Get().EventPublisher.MatchPerformed += (o, e) => matches++;

        Script("drag " + Cell(grid, 2, 1) + " " + Cell(grid, 2, 3), "wait 2");

        Assert.Equal(0, matches);
        Assert.Equal(before, Rows(grid));
        Assert.Null(Boot.Find<LineScroller>());
        Assert.Equal(grid.CellPosition(2, 3), grid._gridArray[2, 3].transform.position);
        Assert.Equal(FingerInputManager.InputEnableLevel.All, Input());
    }

    [Fact]
    public void WhatAMatchDoesByTileType()
    {
        TheGrid grid = StartRun();
        var publisher = ObjectBroker.Get().EventPublisher;
        var player = ObjectBroker.Get().ThePlayer;
        var seen = new List<string>();
        publisher.ShieldBoost += (o, e) => seen.Add("shield " + e.TheValue);
        publisher.ResourceCollected += (o, e) => seen.Add(e.resourceType + " " + e.amount);
        publisher.BackpackPickup += (o, e) => seen.Add("backpack " + e.matchCount);
        publisher.LongMatch += (o, e) => seen.Add("long " + e.TheValue);
        publisher.FiveWithWildcard += (o, e) => seen.Add("five with wild");
        int wood = player.Wood;

        Layout(grid,
            "RKWBT",
            "TSIKW",
            "BWRWK",
            "KIKRW",
            "RBSWK",
            "WWKWW");
        Script("drag " + Cell(grid, 2, 0) + " " + Cell(grid, 4, 0));
        RunUntilInput();
        Assert.StartsWith("Wood ", seen[0]);
        Assert.Equal("long 4", seen[1]);
        Assert.True(player.Wood > wood);

        seen.Clear();
        Layout(grid,
            "RKWBT",
            "TSIKW",
            "BWSWK",
            "KIRRW",
            "RSBWK",
            "BBK*B");
        Script("drag " + Cell(grid, 2, 1) + " " + Cell(grid, 2, 0));
        RunUntilInput();
        Assert.Equal(new[] { "shield 3", "long 5", "five with wild" }, seen.Take(3));
        Assert.True(Boot.Find<GameDirector>().currentShieldValue > 0);
    }

    [Fact]
    public void ATapOnATileFiresBlockTappedAndOnAButtonRaisesItsTap()
    {
        TheGrid grid = StartRun();
        var tapped = new List<BlockType>();
        ObjectBroker.Get().EventPublisher.BlockTapped += (o, e) => tapped.Add(e.TheValue);
        FingerTappable slot = Boot.Find<InventorySlot>().GetComponent<FingerTappable>();
        int slotTaps = 0;
        slot.OnTap += (o, e) => slotTaps++;
        Vector3 slotAt = Camera.main.WorldToScreenPoint(slot.transform.position);

        Script("tap " + Cell(grid, 1, 2), "tap " + (int)slotAt.x + " " + (int)slotAt.y);

        Assert.Equal(new[] { grid._gridArray[1, 2].breaky.BlockType }, tapped);
        Assert.Equal(1, slotTaps);
    }

    static Match MatchOf(TheGrid grid, string row)
    {
        Layout(grid, "RKWBT", "TSIKW", "BWRWK", "KIKRW", "RBSWK", row);
        int length = row.TakeWhile(c => c == row[0]).Count();
        return new Match(Enumerable.Range(0, length).Select(x => grid._gridArray[x, 0]).ToList());
    }

    [Fact]
    public void MatchHelperFindsRowsColumnsWildcardRunsAndTheWrappedLine()
    {
        TheGrid grid = StartRun();
        MatchHelper helper = Boot.Find<MatchHelper>();
        Layout(grid,
            "RKWBT",
            "TSIKW",
            "BWIKR",
            "KIBT*",
            "TBKWR",
            "SSSKR");
        List<GridObject> all = grid._gridArray.Cast<GridObject>().ToList();
        List<Match> found = helper.GetMatchesContaining(all).tileMatches;
        Assert.Equal(new[] { "Sword 3 row", "Ring 4 column" }, found.Select(m =>
            m.GetMatchType() + " " + m.matchedTiles.Count + (m.matchedTiles[0].CurrentY == m.matchedTiles[1].CurrentY ? " row" : " column")));
        Assert.Empty(helper.GetMatchesContaining(new List<GridObject> { grid._gridArray[4, 5] }).tileMatches);

        // The scrolled line wraps: "SSKWS" moved on one cell reads "SSSKW".
        Layout(grid, "RKWBT", "TSIKW", "BWRWK", "KIKRW", "RBSWK", "SSKWS");
        List<GridObject> row = Enumerable.Range(0, 5).Select(x => grid._gridArray[x, 0]).ToList();
        Assert.Empty(helper.GetTentativeMatches(row, ScrollDirection.Horizontal, 0));
        List<Match> tentative = helper.GetTentativeMatches(row, ScrollDirection.Horizontal, 1);
        Assert.Equal(new[] { row[4], row[0], row[1] }, Assert.Single(tentative).matchedTiles);
        Assert.Contains(helper.GetPotentialMatches(), p => p.activeObject.breaky.BlockType == BlockType.Sword);
    }

    [Fact]
    public void TheGridChecksAPlacementRemovesOnlyItsOwnTileAndRefillsFromAbove()
    {
        TheGrid grid = StartRun();
        Layout(grid,
            "RKWBT",
            "TSIKW",
            "BWRWK",
            "KIKRW",
            "RBSWK",
            "SSKWI");
        GridObject sword = grid._gridArray[0, 0];
        GridObject key = grid._gridArray[2, 0];
        Assert.True(grid.WouldCreateMatch(sword, 2, 0));
        Assert.False(grid.WouldCreateMatch(key, 2, 0));
        Assert.True(grid.WouldCreateMatch(grid._gridArray[1, 3], 2, 3));

        GridObject above = grid._gridArray[2, 1];
        GridObject top = grid._gridArray[2, 5];
        grid.RemoveTile(key);
        Assert.Null(grid._gridArray[2, 0]);
        GridObject stale = grid._gridArray[1, 1];
        stale.CurrentY = 2;
        grid.RemoveTile(stale);
        Assert.NotNull(grid._gridArray[1, 2]);
        stale.CurrentY = 1;

        Boot.Find<TileGenerator>().tileList = "Boots";
        List<GridObject> landed = null;
        grid.RefillColumns(new Dictionary<int, bool> { { 2, true } }, tiles => landed = tiles);
        GridObject fresh = grid._gridArray[2, 5];
        Assert.Null(landed);
        EngineHost.RunFor(1.5f);

        Assert.Same(above, grid._gridArray[2, 0]);
        Assert.Same(top, grid._gridArray[2, 4]);
        Assert.Equal(BlockType.Boots, fresh.breaky.BlockType);
        Assert.Equal(6, landed.Count);
        Assert.Contains(fresh, landed);
        for (int y = 0; y < 6; y++)
        {
            Assert.Equal(y, grid._gridArray[2, y].CurrentY);
            Assert.Equal(grid.CellPosition(2, y), grid._gridArray[2, y].transform.position);
        }
    }

    [Fact]
    public void SkillManagerSendsEachMatchWhereItActs()
    {
        TheGrid grid = StartRun();
        EngineHost.RunFor(6f);
        Assert.IsType<RoomMob>(Boot.Find<InteractionController>().currentlyEngagedComponent);
        SkillManager skills = Boot.Find<SkillManager>();
        var publisher = ObjectBroker.Get().EventPublisher;
        var seen = new List<string>();
        publisher.PlayerAttackCommand += (o, e) => seen.Add(e.Source + " x" + e.Multiplier);
        publisher.ShieldBoost += (o, e) => seen.Add("shield " + e.TheValue);
        publisher.ResourceCollected += (o, e) => seen.Add(e.resourceType.ToString());
        publisher.BackpackPickup += (o, e) => seen.Add("backpack " + e.matchCount);
        publisher.LongMatch += (o, e) => seen.Add("long " + e.TheValue);

        skills.HandleMatch(MatchOf(grid, "SSSKW"), MatchSource.BoardMovement);
        skills.HandleMatch(MatchOf(grid, "RRRRK"), MatchSource.BoardMovement);
        skills.HandleMatch(MatchOf(grid, "BBBKW"), MatchSource.BoardMovement);
        skills.HandleMatch(MatchOf(grid, "WWWKS"), MatchSource.BoardMovement);
        skills.HandleMatch(MatchOf(grid, "TTTKS"), MatchSource.BoardMovement);
        skills.HandleMatch(MatchOf(grid, "IIIKS"), MatchSource.BoardMovement);
        skills.HandleMatch(MatchOf(grid, "KKKSW"), MatchSource.BoardMovement);

        Assert.Equal(new[] { "Sword x1", "Staff x2", "long 4", "shield 1", "Wood", "Stone", "backpack 3" }, seen);
    }
}
