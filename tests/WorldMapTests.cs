using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The world map: the map at the screen's centre, the Peasant point at (282,461), the Squire
// point at (742,307); 3.84 screen pixels to a world unit.
public class WorldMapTests
{
    static void Script(params string[] lines)
    {
        new ScriptRunner(TextWriter.Null).Run(lines);
    }

    [Fact]
    public void ADragOnTheMapPansItButNotOneStartedOnAPoint()
    {
        Boot.Fresh("WorldMap");
        Transform map = Boot.Find<Pannable>().transform;

        Script("wait 0.5", "drag 600 600 696 552");
        Assert.Equal(25f, map.position.x, 3);
        Assert.Equal(-12.5f, map.position.y, 3);

        Script("drag 378 437 500 437");
        Assert.Equal(25f, map.position.x, 3);

        // Panned right until the screen's left edge is bare: a drag begun there pans nothing.
        Script("drag 100 300 868 300", "drag 100 300 200 300");
        Assert.Equal(225f, map.position.x, 3);
    }

    [Fact]
    public void ATapOnALevelPointKeepsItsTokenAndLoadsTestbedAtItsRank()
    {
        Boot.Fresh("WorldMap");

        Script("wait 0.5", "tap 742 307", "wait 0.5");

        Assert.Equal("testbed", Application.loadedLevelName);
        LevelDescriptorToken token = Boot.Find<LevelDescriptorToken>();
        Assert.Equal("Squire", token._actual.LevelRank.RankName);
        Assert.Equal(new[] { 4, 5, 6 }, token._actual.LevelObjectives.Select(o => o.ObjectiveIndex));
        Assert.IsType<InactiveInventoryItem>(token._actual.LevelRank.RollLoot(100, 0));
    }
}
