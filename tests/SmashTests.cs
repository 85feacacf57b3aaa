using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The smash run (scene Smash). Screen pixels (3.84 to a world unit, centre 512,384): board cell
// (x, y) at 315 + 98.3x, 59 + 94.1y (5 columns, 6 rows); inventory slots 128,288 and 128,403;
// the character stands at 343,637 once the run has started.
public class SmashTests
{
    static void Script(params string[] lines)
    {
        new ScriptRunner(TextWriter.Null).Run(lines);
    }

    static SmashDirector Director { get { return Boot.Find<SmashDirector>(); } }
    static SmashInteractionController Run { get { return Boot.Find<SmashInteractionController>(); } }

    static string Cell(int x, int y)
    {
        return (int)System.Math.Round(315.4f + 98.3f * x) + " " + (int)System.Math.Round(58.6f + 94.08f * y);
    }

    // The drag that slides a row or a column of the board into a match of the type, or null.
    static string SlideFor(BlockType type)
    {
        TheGrid grid = Boot.Find<TheGrid>();
        MatchHelper helper = Boot.Find<MatchHelper>();
        for (int y = 0; y < grid.YSize; y++)
        {
            var row = Enumerable.Range(0, grid.XSize).Select(x => grid._gridArray[x, y]).ToList();
            foreach (int cells in new[] { 1, -1, 2, -2 })
            {
                if (helper.GetTentativeMatches(row, ScrollDirection.Horizontal, cells).Any(m => m.GetMatchType() == type))
                {
                    return "drag " + Cell(2, y) + " " + Cell(2 + cells, y);
                }
            }
        }
        for (int x = 0; x < grid.XSize; x++)
        {
            var column = Enumerable.Range(0, grid.YSize).Select(y => grid._gridArray[x, y]).ToList();
            foreach (int cells in new[] { 1, -1, 2, -2, 3 })
            {
                if (helper.GetTentativeMatches(column, ScrollDirection.Vertical, cells).Any(m => m.GetMatchType() == type))
                {
                    return "drag " + Cell(x, 2) + " " + Cell(x, 2 + cells);
                }
            }
        }
        return null;
    }

    static bool InputOn()
    {
        return Boot.Find<FingerInputManager>().currentInputEnableLevel == FingerInputManager.InputEnableLevel.All;
    }

    // Waits (half a second at a time, up to a limit) until a block stands in the corridor.
    static SmashComponent WaitForBlock(float limit = 30f)
    {
        for (float t = 0; t < limit && Run.availableSmashes.Count == 0; t += 0.5f)
        {
            Script("wait 0.5");
        }
        return Run.GetClosestSmashable();
    }

    [Fact]
    public void TheRunStartsMovesAndAfterTheGraceSpawnsABlockOfATypeTheBoardCanMatch()
    {
        Boot.Fresh("Smash");
        var spawned = new List<KeyValuePair<SmashComponent, List<BlockType>>>();
        Script("seed 8", "wait 0.1"); // its board can make one match only, of rings
        Boot.Find<EventPublisher>().RoomComponentSpawned += (s, e) => spawned.Add(new KeyValuePair<SmashComponent, List<BlockType>>(
            (SmashComponent)e.TheValue, Boot.Find<MatchHelper>().GetPotentialMatches().Select(p => p.activeObject.breaky.BlockType).ToList()));
        Transform rooms = GameObject.Find("Rooms").transform;

        Script("wait 2");
        Assert.False(Run.moving);
        Assert.Equal(0f, rooms.position.x);

        Script("wait 3");
        Assert.True(Run.moving);
        Assert.True(Boot.Find<InGameCharacter>().HasOfficiallyStarted);
        Assert.Equal(Boot.Find<InGameCharacter>().homePosition, Boot.Find<InGameCharacter>().transform.position);
        Assert.True(rooms.position.x < 0f);
        Assert.Equal("100%", Boot.Find<SpeedCounter>()._speedMesh.text);

        WaitForBlock();
        SmashComponent block = spawned[0].Key;
        Assert.Contains(block.smashType, spawned[0].Value);
        Assert.Equal(3, block.tiles.Count);
        Assert.All(block.tiles, tile => Assert.Equal(block.smashType, tile.BlockType));
        Assert.All(block.tiles, tile => Assert.False(tile.collider.enabled));
        // Spots lie 64 apart from -32 along the rooms; the first three pass in grace.
        Assert.True((block.transform.position.x - rooms.position.x + 32f) / 64f >= 2.9f);
    }

    [Fact]
    public void AMatchOfABlocksTypeBreaksItAndSpeedsTheRunACollisionSlowsIt()
    {
        Boot.Fresh("Smash");
        Script("seed 1");
        SmashComponent block = WaitForBlock();
        Script(SlideFor(block.smashType), "wait 1");

        Assert.True(block == null);
        Assert.Empty(Run.availableSmashes);
        Assert.Equal(33f, Director.currentSpeed);
        Assert.Equal("110%", Boot.Find<SpeedCounter>()._speedMesh.text);

        block = WaitForBlock();
        for (float t = 0; t < 30f && block != null; t += 0.1f)
        {
            Script("wait 0.1");
        }
        Assert.Equal(33f * 0.6f, Director.currentSpeed, 3);
        Assert.Equal("66%", Boot.Find<SpeedCounter>()._speedMesh.text);
        Assert.Equal(0, Director.smashesSinceCharge);

        block = WaitForBlock();
        for (float t = 0; t < 30f && block != null; t += 0.1f)
        {
            Script("wait 0.1");
        }
        Assert.Equal(15f, Director.currentSpeed);
    }

    [Fact]
    public void EveryFourthSmashLeavesAChargeBarThatTapsFillIntoHulkTimeWhereCollisionsSmash()
    {
        Boot.Fresh("Smash");
        Script("seed 1");
        for (float t = 0; t < 200f && Run.currentChargeBar == null; t += 0.5f)
        {
            SmashComponent block = Run.GetClosestSmashable();
            string slide = block != null && InputOn() ? SlideFor(block.smashType) : null;
            Script(slide ?? "wait 0.5");
        }
        ChargeBar bar = Run.currentChargeBar;
        Assert.NotNull(bar);
        Assert.Equal(0, Director.smashesSinceCharge);
        Script("wait 1");
        Assert.Equal(Locator.ChargeBarPosition(), bar.transform.position);
        Assert.Equal(6, bar.trackTiles.Count);
        Assert.All(bar.trackTiles, tile => Assert.Equal(Color.gray, tile.spriteComponent.color));

        float speed = Director.currentSpeed;
        Script("tap " + Cell(0, 0), "tap " + Cell(1, 2), "tap " + Cell(4, 5), "tap " + Cell(2, 3), "tap " + Cell(3, 1));
        Assert.Equal(5, bar.ticks);
        Assert.Equal(0f, Director.timeInHulkRemaining);
        Script("tap " + Cell(2, 2));
        Assert.True(Director.timeInHulkRemaining > 7.9f);
        Assert.Equal(Color.white, bar.trackTiles[5].spriteComponent.color);

        int hulkBreaks = 0;
        Boot.Find<EventPublisher>().RoomComponentComplete += (s, e) => hulkBreaks += e.ComponentCompleted is SmashComponent ? 1 : 0;
        Transform rooms = GameObject.Find("Rooms").transform;
        float x = rooms.position.x;
        Script("wait 0.5");
        Assert.True(bar == null);
        Assert.Equal(-speed * 2f * 1.5f * 0.5f, rooms.position.x - x, 1);
        for (float t = 0; t < 30f && Director.timeInHulkRemaining > 0f; t += 0.1f)
        {
            Script("wait 0.1");
        }
        Assert.True(hulkBreaks > 0);
        Assert.Equal(speed, Director.currentSpeed);
        x = rooms.position.x;
        Script("wait 0.5");
        Assert.Equal(-speed * 1.5f * 0.5f, rooms.position.x - x, 1);
    }

    [Fact]
    public void ThrownDamageBreaksTheNearestBlockFoodBoostsLockpicksAreRefusedScrollsTransformTiles()
    {
        Boot.Fresh("Smash");
        Database db = Boot.Find<Database>();
        Boot.Find<Player>().CurrentInventory.AddRange(new[] { "Throwing Axe", "Bread" }.Select(n => db.AllInventoryItems.Find(i => i.ItemName == n)));
        Script("seed 1");
        SmashComponent block = WaitForBlock();
        Script("tap 128 288", "wait 0.5");
        Assert.True(block == null);
        Assert.Equal(30f, Director.currentSpeed);

        Script("tap 128 403", "wait 0.1");
        Assert.Equal(35f, Director.currentSpeed);
        Assert.Equal("117%", Boot.Find<SpeedCounter>()._speedMesh.text);
        Assert.All(Boot.Find<InventoryController>().slots, slot => Assert.Null(slot.ContainedItem));

        Player player = Boot.Find<Player>();
        player.CurrentInventory.AddRange(new[] { "Lockpick", "Scroll of Blades" }.Select(n => db.AllInventoryItems.Find(i => i.ItemName == n)));
        SerialisationHelper.SavePlayer(player.Serialize());
        Boot.Again("Smash");
        Script("wait 3", "tap 128 288", "wait 0.1");
        Assert.NotNull(Boot.Find<InvalidNotifier>());
        Assert.Single(Object.FindObjectsOfType(typeof(InventoryItem)));

        TheGrid grid = Boot.Find<TheGrid>();
        int swords = grid._gridArray.Cast<GridObject>().Count(t => t.breaky.BlockType == BlockType.Sword);
        int boots = grid._gridArray.Cast<GridObject>().Count(t => t.breaky.BlockType == BlockType.Boots);
        Assert.True(boots > 0);
        Script("tap 128 403", "wait " + (0.3f * boots + 0.5f));
        Assert.Equal(0, grid._gridArray.Cast<GridObject>().Count(t => t.breaky.BlockType == BlockType.Boots));
        Assert.Equal(swords + boots, grid._gridArray.Cast<GridObject>().Count(t => t.breaky.BlockType == BlockType.Sword));
    }
}
