using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The town (NewOverworldLandscape). Screen spots (3.84 pixels to a world unit, centre 512,384):
// bed 90,154; Blacksmith 243,154; Armourer 397,154; Trainer 704,422; Puzzled 858,422; Dungeon 934,154.
// A building's screen: repair/upgrade 166,691; close 954,710; first upgrade panel 742,538; first offer
// row 512,595; the confirmation's Upgrade button 397,269.
public class TownTests
{
    const string TownScene = "NewOverworldLandscape";

    static void Script(params string[] lines)
    {
        new ScriptRunner(TextWriter.Null).Run(lines);
    }

    // Past the title, the character woken and walked to a building or the door.
    static void WakeAndGo(string spot)
    {
        Script("wait 0.5", "tap 512 600", "wait 1.2", "tap 90 154", "wait 1", "tap " + spot, "wait 6");
    }

    static OverworldGui Screen()
    {
        return Boot.Find<OverworldActioner>().currentGui;
    }

    [Fact]
    public void TheFirstVisitTypesClickToBeginAClickFadesItAndShowsTheHintsLaterVisitsSkipIt()
    {
        Boot.Fresh(TownScene);
        var display = Boot.Find<InitialDisplay>();

        Script("wait 3");
        Assert.Equal("Click To Begin", display.beingInstruction.text);
        Assert.Equal(0f, display.notifiers[0].GetComponent<tk2dSprite>().color.a);

        Script("tap 512 600", "wait 2");
        Assert.Equal(0f, display.beingInstruction.color.a);
        Assert.True(display.notifiers.All(n => n.GetComponent<tk2dSprite>().color.a > 0.9f));
        Assert.True(OverworldJukebox.Get().musicSource.isPlaying);

        Boot.Again(TownScene);
        Script("wait 0.1");
        Assert.Null(Boot.Find<InitialDisplay>());
        Assert.True(OverworldJukebox.Get().musicSource.isPlaying);
    }

    [Fact]
    public void ATapWakesTheCharacterWhoWalksThePathfindersRouteWithEachEdgesAnimationAndActsAtTheEnd()
    {
        Boot.Fresh(TownScene);
        var character = Boot.Find<OverworldCharacter>();
        Script("wait 0.5", "tap 512 600", "wait 1.2", "tap 90 154");
        Assert.Equal("Jump", character.animationComponent.CurrentSprite.name);
        Assert.Null(GameObject.Find("WakeUpTrigger"));

        Script("wait 1.7");
        Assert.Equal("Where am I?", Boot.Find<SpeechItem>().speechMesh.text);

        Script("tap 704 422");
        Assert.Equal(new[] { "Blacksmith", "Armourer", "Crossroads", "LadderTop", "Trainer" }, character.NodeRoute.Select(p => p.name));
        var shown = new List<string>();
        for (int frame = 0; frame < 600 && Screen() == null; frame++)
        {
            EngineHost.Step();
            string sprite = character.animationComponent.CurrentSprite.name;
            if (shown.Count == 0 || shown[shown.Count - 1] != sprite) shown.Add(sprite);
        }
        Assert.Equal(new[] { "Run", "Climb", "Run", "Stand" }, shown);
        Assert.Equal("Trainer", Screen().titleMesh.text);

        Boot.Again(TownScene);
        Script("wait 0.5", "tap 90 154", "wait 3");
        Assert.Null(Boot.Find<SpeechItem>());
    }

    [Fact]
    public void ANewTargetMidWalkTurnsTheCharacterBackAlongItsEdge()
    {
        Boot.Fresh(TownScene);
        var character = Boot.Find<OverworldCharacter>();
        Script("wait 0.5", "tap 512 600", "wait 1.2", "tap 90 154", "wait 1", "tap 397 154", "wait 0.9");
        Assert.Equal("Armourer", character.currentTarget.name);
        Assert.InRange(character.transform.position.x, -70f, -30f);

        Script("tap 243 154", "wait 2");
        Assert.Equal(-70f, character.transform.position.x);
        Assert.Equal("Blacksmith", Screen().titleMesh.text);
    }

    [Fact]
    public void TwoTapsWhileAsleepKeepTheBedAsTheStartAndTheWokenCharacterWalksToTheSecondBuilding()
    {
        Boot.Fresh(TownScene);
        var character = Boot.Find<OverworldCharacter>();
        Script("wait 0.5", "tap 512 600", "wait 1.2", "tap 704 422", "wait 0.3", "tap 243 422", "wait 0.3");
        Assert.Equal("Bed", character.currentNavPoint.name);

        Script("tap 90 154", "wait 6");
        Assert.Equal("Shieldmaker", character.currentNavPoint.name);
        Assert.Equal("Shieldmaker", Screen().titleMesh.text);
    }

    [Fact]
    public void AKitBuildingIsRepairedThroughTheConfirmationThenSellsThePartShownOnItsPanel()
    {
        Boot.Fresh(TownScene);
        var player = Boot.Find<Player>();
        player.AddResource(ResourceType.Gold, 300);
        player.AddResource(ResourceType.Wood, 100);
        player.AddResource(ResourceType.Stone, 100);
        WakeAndGo("243 154");
        Assert.Equal("Blunt Iron Dagger", Screen().informationPanel.itemName.text);
        Assert.Equal("Cannot Upgrade:\n    Building Level too Low", Screen().upgradePanels[0].upgradeDesciptionMesh.text);

        Script("tap 166 691", "wait 0.2");
        Assert.Equal("Repair the Blacksmith?", Boot.Find<UpgradeConfirmationGui>()._upgradeTextMesh.text);
        Boot.Find<UpgradeConfirmationGui>().cameraFadePrefab.fadeInTime = 0.1f;
        Script("tap 397 269", "wait 0.2");
        Assert.Equal(200, player.Gold);
        Assert.StartsWith("Gold=200;", SerialisationHelper.GetPlayerString());
        Assert.NotNull(Boot.Find<CameraFade>());
        Assert.Equal(0, SerialisationHelper.GetBuildingLevel("Blacksmith"));
        // Black from the fade-out's end (0.5s) until the fade-in starts after fullBlackDelay (0.2s).
        Script("wait 0.4");
        Assert.Equal(1f, Boot.Find<CameraFade>().planeSprite.color.a);

        Script("wait 1");
        Assert.Equal(1, SerialisationHelper.GetBuildingLevel("Blacksmith"));
        Assert.True(Screen() == null);
        Assert.Null(Boot.Find<UpgradeConfirmationGui>());

        Script("tap 243 154", "wait 0.2");
        Assert.Equal("Upgrade to Steel", Screen().upgradePanels[0].upgradeDesciptionMesh.text);
        Script("tap 742 538", "wait 0.2");
        Assert.Equal("Steel", player.Weapon.Material.UpgradeName);
        Assert.Equal(50, player.Gold);
        Assert.Contains("WeaponMaterial=Steel", SerialisationHelper.GetPlayerString());
        Assert.Equal("Blunt Steel Dagger", Screen().informationPanel.itemName.text);
    }

    [Fact]
    public void TheTrainerSellsThePerksItsLevelAllowsForExperience()
    {
        Boot.Fresh(TownScene);
        SerialisationHelper.SetBuildingLevel("Trainer", 1);
        var player = Boot.Find<Player>();
        player.AddResource(ResourceType.Experience, 150);
        WakeAndGo("704 422");
        FingerTappable[] rows = Screen().offerRows;
        Assert.Equal("Learned: Gain 10% more experience (100 exp)", rows[0].GetComponent<tk2dTextMesh>().text);
        Assert.True(rows.All(r => r.gameObject.active && r.collider.enabled));

        Script("tap 512 595", "wait 0.2");
        Assert.True(ObjectBroker.Get().Database.GetPerk("Learned").Aquired);
        Assert.Contains("Learned", SerialisationHelper.GetOwnedPerkNames());
        Assert.Equal(50, player.Experience);
        Assert.Contains("Experience=50;", SerialisationHelper.GetPlayerString());
        Assert.StartsWith("Lucky:", rows[0].GetComponent<tk2dTextMesh>().text);
        Assert.True(rows.Take(9).All(r => !r.collider.enabled));
        Assert.False(rows[9].gameObject.active);
    }

    [Fact]
    public void ABuiltAlchemistTurnsPotionsOnAndOffForTheNextRunButARuinedOneOffersNone()
    {
        Boot.Fresh(TownScene);
        WakeAndGo("858 422");
        Assert.True(Screen().offerRows.All(r => !r.gameObject.active));

        Script("tap 954 710");
        SerialisationHelper.SetBuildingLevel("Puzzled", 1);
        Script("tap 858 422", "wait 0.2");
        tk2dTextMesh row = Screen().offerRows[0].GetComponent<tk2dTextMesh>();
        Assert.Equal("Peasant's Tonic: Off", row.text);
        Assert.False(Screen().offerRows[1].gameObject.active);

        Script("tap 512 595", "wait 0.2");
        Assert.True(SerialisationHelper.IsPotionActive("Peasant's Tonic"));
        Assert.Equal("Peasant's Tonic: On", row.text);
        Script("tap 512 595", "wait 0.2");
        Assert.False(SerialisationHelper.IsPotionActive("Peasant's Tonic"));
    }

    [Fact]
    public void TheDoorKeepsATokenOfTheHighestRankAndItsOpenObjectivesLoadsTheRunAndTheRunComesBackHere()
    {
        Boot.Fresh(TownScene);
        Database database = ObjectBroker.Get().Database;
        database.SetRankComplete(database.AllRanks[0]);
        database.SetObjectiveComplete(database.AllObjectives[1]);
        SerialisationHelper.SetBuildingLevel("Puzzled", 1);
        SerialisationHelper.SetPotionActive("Peasant's Tonic", true);
        LevelTransition transitionPrefab = Boot.Find<OverworldActioner>().levelTransitionPrefab;

        Script("wait 0.5", "tap 512 600", "wait 1.2", "tap 90 154", "wait 1", "tap 934 154");
        for (int frame = 0; frame < 600 && Boot.Find<LevelTransition>() == null; frame++) EngineHost.Step();
        Assert.Contains(EngineHost.SceneObjects, o => o.name == "PotionText(Clone)" && o.GetComponent<tk2dTextMesh>().text == "Peasant's Tonic");

        Script("tap 934 154", "wait 0.5");
        Assert.Equal("WideTestbed", Application.loadedLevelName);
        Assert.Single(Object.FindObjectsOfType(typeof(LevelDescriptorToken)));
        LevelDescriptorToken token = Boot.Find<LevelDescriptorToken>();
        Assert.Equal("Squire", token._actual.LevelRank.RankName);
        Assert.Equal(new[] { 1, 3, 4 }, token._actual.LevelObjectives.Select(o => o.ObjectiveIndex));

        // The run's end, as LevelCompleteNotification's OK does it (the way down already cleared away).
        foreach (LevelTransition down in Object.FindObjectsOfType(typeof(LevelTransition))) Object.Destroy(down.gameObject);
        var back = (LevelTransition)Object.Instantiate(transitionPrefab);
        back.TransitionToLevelUp(TownScene);
        Script("wait 1");
        Assert.Equal(TownScene, Application.loadedLevelName);
        Assert.True(back == null);
        Assert.NotNull(Boot.Find<OverworldCharacter>());
    }

    [Fact]
    public void AnUpgradePanelOffersTheNextPartOnlyWithinTheBuildingsLevelAndWhatThePlayerCanAfford()
    {
        Boot.Fresh(TownScene);
        Script("wait 0.1");
        var player = Boot.Find<Player>();
        NavPoint smithy = GameObject.Find("Blacksmith").GetComponent<NavPoint>();
        System.Func<UpgradePanel> open = () =>
        {
            if (Screen() != null) Screen().CloseGui();
            Script("wait 0.1");
            Boot.Find<OverworldActioner>().Action(smithy);
            return Screen().upgradePanels[0];
        };

        UpgradePanel panel = open();
        Assert.Equal("Cannot Upgrade:\n    Building Level too Low", panel.upgradeDesciptionMesh.text);
        Assert.False(panel.collider.enabled);
        Assert.False(panel.costDisplay.gameObject.active);

        SerialisationHelper.SetBuildingLevel("Blacksmith", 1);
        panel = open();
        Assert.Equal("Upgrade to Steel", panel.upgradeDesciptionMesh.text);
        Assert.Equal(new Color(0.9f, 0f, 0f), panel.upgradeDesciptionMesh.color);
        Assert.False(panel.collider.enabled);

        player.AddResource(ResourceType.Gold, 142);
        player.AddResource(ResourceType.Wood, 38);
        player.AddResource(ResourceType.Stone, 19);
        ObjectBroker.Get().Database.SetPerkOwned(ObjectBroker.Get().Database.GetPerk("Blacksmith"));
        panel = open();
        Assert.True(panel.collider.enabled);
        Assert.Equal(new[] { "142", "38", "19", "0" }, panel.costDisplay.amountMeshes.Select(m => m.text));

        player.Weapon.Material = ObjectBroker.Get().Database.WeaponMaterialUpgrades.Last();
        panel = open();
        Assert.Equal("Cannot Upgrade:\nMaximum Level Reached", panel.upgradeDesciptionMesh.text);
        Assert.False(panel.collider.enabled);
    }
}
