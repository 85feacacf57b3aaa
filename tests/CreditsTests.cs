using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The credits: the Endgame scene.
public class CreditsTests
{
    static void Script(params string[] lines)
    {
        new ScriptRunner(TextWriter.Null).Run(lines);
    }

    static string Shown(string header)
    {
        EndgameMessage message = Object.FindObjectsOfType(typeof(EndgameMessage)).Cast<EndgameMessage>()
            .FirstOrDefault(m => m.headerTextMesh.gameObject.active && m.headerTextMesh.text == header);
        return message == null ? null : message.valueTextMesh.text;
    }

    [Fact]
    public void MessagesComeOneByOneThenTheTapReturnsToTown()
    {
        Boot.Fresh("Endgame");
        SerialisationHelper.SetLifetimeStats("sMobsKilled=42;sChestsOpened=7;sTotalPoints=12345;");

        Script("wait 12");
        Assert.Equal("@PatDeveloper", Shown("Design, Art & Code"));
        Assert.Null(Shown("Time In Dungeon"));
        Assert.Equal(100, SerialisationHelper.GetAcheivementProgress("Freedom"));

        Script("wait 10", "tap 512 384");
        Assert.Equal("42", Shown("Monsters Killed"));
        Assert.Null(Shown("Chests Opened"));
        Assert.Equal("Endgame", Application.loadedLevelName);
        Assert.False(SerialisationHelper.GetCreditsWatched());

        Script("wait 100");
        Assert.Equal("7", Shown("Chests Opened"));
        Assert.Equal("12345", Shown("All time Score"));
        Assert.NotNull(Shown("Keep playing if"));
        Assert.True(SerialisationHelper.GetCreditsWatched());

        Script("tap 512 384");
        Assert.Equal("NewOverworldLandscape", Application.loadedLevelName);
    }

    [Fact]
    public void OnceWatchedTheCreditsCanBeLeftAtOnce()
    {
        Boot.Fresh("Endgame");
        SerialisationHelper.SetCreditsWatched(1);
        Boot.Again("Endgame");

        Script("wait 1", "tap 512 384");

        Assert.Equal("NewOverworldLandscape", Application.loadedLevelName);
    }
}
