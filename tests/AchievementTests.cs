using System.IO;
using UnityEngine;
using Xunit;

// Achievements: the Socialite the Initialiser makes, on the Steam stand-in. The world map is the
// quiet scene they run in; the run's and the town's watchers are built here as their scenes hold them.
public class AchievementTests
{
    static Socialite Start()
    {
        Boot.Fresh("WorldMap");
        return Boot.Find<Socialite>();
    }

    static int Steam(Socialite socialite, string name)
    {
        return socialite.impl.DownloadAchievements()[name].PercentProgress;
    }

    [Fact]
    public void ConnectingReconcilesSavedProgressWithSteamBothWays()
    {
        Socialite socialite = Start();
        EngineHost.RunFor(1f);
        socialite.ReportAchievement("Vibranium", 100);
        PlayerPrefs.DeleteAll(); // the save is reset; Steam keeps what it was told

        Boot.Again("WorldMap");
        socialite = Boot.Find<Socialite>();
        SerialisationHelper.SetAchievementProgress("Excalibur", 100);
        EngineHost.Step();
        Assert.False(socialite.connected);
        Assert.Equal(0, SerialisationHelper.GetAcheivementProgress("Vibranium"));

        EngineHost.RunFor(1f);

        Assert.True(socialite.connected);
        Assert.Equal(100, Steam(socialite, "Excalibur"));
        Assert.Equal(100, SerialisationHelper.GetAcheivementProgress("Vibranium"));
    }

    [Fact]
    public void RunEventsReportAndSaveTheirAchievements()
    {
        Socialite socialite = Start();
        EngineHost.RunFor(1f);
        var run = new GameObject("Run");
        run.AddComponent<ObjectBroker>();
        EventPublisher publisher = run.AddComponent<EventPublisher>();
        run.AddComponent<InGameAcheivementWatcher>();
        EngineHost.Step();
        Database database = Boot.Find<Database>();

        publisher.FireTwoHundredDamageWithOneAttack();
        publisher.FireChain(9);
        Assert.Equal(100, SerialisationHelper.GetAcheivementProgress("Big Hitter"));
        Assert.Equal(100, Steam(socialite, "Big Hitter"));
        Assert.Equal(0, SerialisationHelper.GetAcheivementProgress("Totally meant that"));
        publisher.FireChain(10);
        Assert.Equal(100, Steam(socialite, "Totally meant that"));

        publisher.FireMobKilled(database._allRoomMobs.Find(mob => mob.MobName == "White Dragon"));
        publisher.FireMobKilled(database._allRoomMobs.Find(mob => mob.MobName == "Red Dragon"));
        Assert.Equal(0, Steam(socialite, "Fus Do Rah"));
        publisher.FireMobKilled(database._allRoomMobs.Find(mob => mob.MobName == "Black Dragon"));
        Assert.Equal(100, Steam(socialite, "Fus Do Rah"));
        Assert.Equal(100, SerialisationHelper.GetAcheivementProgress("Fus Do Rah"));
        Assert.True(SerialisationHelper.GetDoorOpen());
    }

    [Fact]
    public void TownWatcherReportsARepairMadeBeforeSteamAnswered()
    {
        Socialite socialite = Start();
        SerialisationHelper.SetBuildingLevel(OverworldActioner.Buildings[0], 1);
        var town = new GameObject("Town");
        town.AddComponent<ObjectBroker>();
        town.AddComponent<OverworldAchievementWatcher>();
        EngineHost.Step();
        Assert.False(socialite.connected);

        EngineHost.RunFor(1.5f);

        Assert.Equal(100, Steam(socialite, "Spot of DIY"));
        Assert.Equal(100, SerialisationHelper.GetAcheivementProgress("Spot of DIY"));
        Assert.Equal(0, Steam(socialite, "Home Improved"));
        Assert.Equal(0, Steam(socialite, "Excalibur"));
    }

    [Fact]
    public void BracketKeyResetsSteamButNotTheSave()
    {
        Socialite socialite = Start();
        EngineHost.RunFor(1f);
        socialite.ReportAchievement("Drinking Problem", 100);
        Assert.Equal(100, Steam(socialite, "Drinking Problem"));

        new ScriptRunner(TextWriter.Null).Run(new[] { "key ]" });

        Assert.Equal(0, Steam(socialite, "Drinking Problem"));
        Assert.Equal(100, SerialisationHelper.GetAcheivementProgress("Drinking Problem"));
    }
}
