using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The dungeon run in WideTestbed: started directly it is a Squire run (LevelLoader's AllRanks[1]);
// the tutorial is a Peasant run, started with the town's LevelDescriptorToken.
public class RunTests
{
    static void Script(params string[] lines)
    {
        new ScriptRunner(TextWriter.Null).Run(lines);
    }

    static InteractionController StartRun(int seed = 1, float seconds = 8f)
    {
        Boot.Fresh("WideTestbed");
        UnityEngine.Random.seed = seed;
        EngineHost.RunFor(seconds);
        return Boot.Find<InteractionController>();
    }

    static string Screen(Component thing)
    {
        Vector3 at = Camera.main.WorldToScreenPoint(thing.transform.position);
        return (int)at.x + " " + (int)at.y;
    }

    // Lays the board's bottom row (the rest holds no line) and slides it one cell right.
    static void MatchBottomRow(string row)
    {
        Layout("RKWBT", "TSIKW", "BWRWK", "KIKRW", "RBSWK", row);
        Script("drag 315 59 413 59", "wait 2");
    }

    static void Layout(params string[] rows)
    {
        TheGrid grid = Boot.Find<TheGrid>();
        var tiles = ObjectBroker.Get().Database.AllBreakyTiles;
        for (int y = 0; y < 6; y++)
            for (int x = 0; x < 5; x++)
            {
                BlockType type = new Dictionary<char, BlockType> { { 'S', BlockType.Sword }, { 'R', BlockType.Ring }, { 'K', BlockType.Key }, { 'I', BlockType.Item }, { 'B', BlockType.Boots }, { 'T', BlockType.Stone }, { 'W', BlockType.Wood } }[rows[5 - y][x]];
                grid._gridArray[x, y].breaky.ChangeToType(tiles.First(t => t.blockType == type));
            }
    }

    static InactiveInventoryItem Item(string name)
    {
        return ObjectBroker.Get().Database._allInventoryItems.First(i => i.ItemName == name);
    }

    // Kills what the character is engaged with until it stands at a chest.
    static RoomChest RunToAChest(InteractionController interaction)
    {
        for (int i = 0; i < 30 && !(interaction.currentlyEngagedComponent is RoomChest); i++)
        {
            var mob = interaction.currentlyEngagedComponent as RoomMob;
            if (mob != null) mob.currentHealth = 0;
            var door = interaction.currentlyEngagedComponent as RoomDoor;
            if (door != null) door.NotifyKey(10);
            EngineHost.RunFor(2f);
            ObjectBroker.Get().StandardGameDirectorOnlyCallIfYouAreSure.currentProgress = 60f;
        }
        return (RoomChest)interaction.currentlyEngagedComponent;
    }

    [Fact]
    public void TheCharacterRunsHomeRoomsScrollInAndItStopsAtTheFirstComponent()
    {
        InteractionController interaction = StartRun(1, 1f);
        InGameCharacter character = Boot.Find<InGameCharacter>();
        Assert.True(character.transform.position.x < 0);
        RoomController rooms = Boot.Find<RoomController>();
        float roomX = rooms._nextRoom.transform.position.x;

        EngineHost.RunFor(2f);
        Assert.True(character.HasOfficiallyStarted);
        Assert.True(interaction.moving);
        Assert.True(rooms._nextRoom.transform.position.x < roomX);

        for (int i = 0; i < 40 && interaction.currentlyEngagedComponent == null; i++) EngineHost.RunFor(0.5f);
        RoomComponent engaged = interaction.currentlyEngagedComponent;
        Assert.NotNull(engaged);
        Assert.Contains(engaged, interaction.availableComponents);
        Assert.NotNull(engaged.transform.parent.GetComponent<Room>());
        Assert.False(interaction.moving);
        Assert.Equal("Stand", character.animationComponent.CurrentSprite.name);
        float gap = engaged.transform.position.x - character.transform.position.x;
        EngineHost.RunFor(1f);
        Assert.Equal(gap, engaged.transform.position.x - character.transform.position.x, 0);
    }

    [Fact]
    public void SwordsAndStavesHurtTheMobItHitsBackAndDiesForExperienceAndScore()
    {
        InteractionController interaction = StartRun();
        RoomMob mob = Assert.IsType<RoomMob>(interaction.currentlyEngagedComponent);
        GameDirector director = Boot.Find<GameDirector>();
        Player player = ObjectBroker.Get().ThePlayer;
        var results = new List<string>();
        ObjectBroker.Get().EventPublisher.AttackResult += (o, e) => results.Add((e.PlayerAttack ? "player " : "mob ") + e.DamageAmount + "/" + e.absorbed);
        int health = mob.currentHealth;

        MatchBottomRow("SSKWS");
        Assert.True(mob.currentHealth < health);
        Assert.StartsWith("player ", results[0]);
        Assert.True(mob.healthBar.gameObject.active);
        Assert.True(mob.healthBar._healthSprite.scale.x < 16f);
        health = mob.currentHealth;
        MatchBottomRow("RRKWR");
        Assert.True(mob.currentHealth < health);

        mob.TakeDamage(1, AttackSource.Staff, AttackSpecialEffect.Freeze, MatchSource.BoardMovement, false);
        Assert.True(mob.freezeTime > 0);
        Assert.Equal(Color.blue, mob.mobSprite.color);
        mob.freezeTime = 0;
        mob.TakeDamage(1, AttackSource.Staff, AttackSpecialEffect.Poison, MatchSource.BoardMovement, false);
        health = mob.currentHealth;
        EngineHost.RunFor(2f);
        Assert.True(mob.currentHealth < health);

        // It strikes back: a melee lunge, then the shield takes what it can.
        results.Clear();
        director.currentShieldValue = 0;
        float progress = director.currentProgress;
        mob.AttackAnimationComplete();
        Assert.StartsWith("mob ", results[0]);
        Assert.True(director.currentProgress < progress);

        int exp = player.Experience;
        int score = Boot.Find<ScoreTracker>().mobKillScore;
        ItemRoller roller = Boot.Find<ItemRoller>();
        roller.currentRolls = roller.maxRollsBeforeFind; // a find is sure, and starts the count again
        mob.currentHealth = 1;
        MatchBottomRow("SSKWS");
        Assert.True(mob.Handled);
        Assert.Equal(0, roller.currentRolls);
        Assert.True(player.Experience > exp);
        Assert.True(Boot.Find<ScoreTracker>().mobKillScore > score);
        Assert.Equal(mob._baseMob.DeadSprite, mob.mobSprite.CurrentSprite.name);
        Assert.DoesNotContain(mob, interaction.availableComponents);
        Assert.NotSame(mob, interaction.currentlyEngagedComponent);
    }

    [Fact]
    public void ARangedMobShootsArrowsThatHurtOnArrival()
    {
        InteractionController interaction = StartRun();
        RoomMob mob = (RoomMob)interaction.currentlyEngagedComponent;
        mob._baseMob = ObjectBroker.Get().Database._allRoomMobs.First(m => m.IsRanged);
        GameDirector director = Boot.Find<GameDirector>();
        director.currentShieldValue = 4;
        var hits = 0;
        ObjectBroker.Get().EventPublisher.ProjectileHit += (o, e) => hits++;

        mob.DoAttack();
        Assert.NotNull(Boot.Find<Projectile>());
        Assert.Equal(4, director.currentShieldValue);
        EngineHost.RunFor(1f);
        Assert.Equal(1, hits);
        Assert.Null(Boot.Find<Projectile>());
        Assert.True(director.currentShieldValue < 4);
    }

    [Fact]
    public void KeysAndALockpickOpenAChestForItsLoot()
    {
        InteractionController interaction = StartRun();
        RoomChest chest = RunToAChest(interaction);
        var loot = new List<string>();
        ObjectBroker.Get().EventPublisher.ResourceCollected += (o, e) => loot.Add(e.resourceType.ToString());
        ObjectBroker.Get().EventPublisher.ItemFound += (o, e) => loot.Add(e.Item.ItemName);
        Assert.NotNull(chest.myLockDisplay);
        int locks = chest.locksLeft;

        MatchBottomRow("KKSWK");
        Assert.Equal(locks - 1, chest.locksLeft);

        ObjectBroker.Get().EventPublisher.FireItemFound(chest.transform.position, Item("Lockpick"));
        EngineHost.RunFor(2f);
        Script("tap " + Screen(Boot.Find<InventorySlot>()), "wait 1.5");
        Assert.True(chest.Handled);
        Assert.Equal("Room_ChestOpen", chest.chestSprite.CurrentSprite.name);
        Assert.NotEmpty(loot);
    }

    [Fact]
    public void FoundItemsFlyToASlotAndATapUsesThem()
    {
        InteractionController interaction = StartRun();
        RoomMob mob = (RoomMob)interaction.currentlyEngagedComponent;
        var publisher = ObjectBroker.Get().EventPublisher;
        InventoryController inventory = Boot.Find<InventoryController>();
        InventorySlot first = inventory.slots[0];

        publisher.FireItemFound(mob.transform.position, Item("Lockpick"));
        EngineHost.RunFor(2f);
        Script("tap " + Screen(first));
        Assert.NotNull(Boot.Find<InvalidNotifier>());
        Assert.Null(first.ContainedItem);

        TheGrid grid = Boot.Find<TheGrid>();
        int boots = grid._gridArray.Cast<GridObject>().Count(t => t.breaky.BlockType == BlockType.Boots);
        int swords = grid._gridArray.Cast<GridObject>().Count(t => t.breaky.BlockType == BlockType.Sword);
        publisher.FireItemFound(mob.transform.position, Item("Scroll of Blades"));
        EngineHost.RunFor(2f);
        Script("tap " + Screen(first), "wait 3");
        Assert.Equal(0, grid._gridArray.Cast<GridObject>().Count(t => t.breaky.BlockType == BlockType.Boots));
        Assert.Equal(swords + boots, grid._gridArray.Cast<GridObject>().Count(t => t.breaky.BlockType == BlockType.Sword));

        GameDirector director = Boot.Find<GameDirector>();
        director.currentProgress = 40f;
        publisher.FireItemFound(mob.transform.position, Item("Bread"));
        EngineHost.RunFor(2f);
        Script("tap " + Screen(first));
        Assert.True(director.currentProgress > 40f);

        publisher.FireItemFound(mob.transform.position, Item("Throwing Axe"));
        EngineHost.RunFor(0.5f);
        Assert.False(first.ItemAvailable);
        EngineHost.RunFor(1.5f);
        Assert.True(first.ItemAvailable);
        Assert.Equal("Item_Axe", first.ContainedItem.itemSprite.CurrentSprite.name);
        int health = mob.currentHealth;
        Script("tap " + Screen(first), "wait 1");
        Assert.Null(first.ContainedItem);
        Assert.True(mob.currentHealth < health);
    }

    [Fact]
    public void EnergyDrainsMatchesBoostItAndAtZeroTheLevelEndsAndOkGoesToTown()
    {
        InteractionController interaction = StartRun();
        GameDirector director = Boot.Find<GameDirector>();
        Assert.NotNull(Boot.Find<RewardTicker>());
        float progress = director.currentProgress;
        EngineHost.RunFor(2f);
        Assert.True(director.currentProgress < progress);
        progress = director.currentProgress;
        director.BoostTime(8, false);
        Assert.Equal(progress + 2f, director.currentProgress, 3);

        ObjectBroker.Get().EventPublisher.FireItemFound(interaction.transform.position, Item("Bread"));
        EngineHost.RunFor(2f);
        director.currentProgress = 0.5f;
        director._scoreTracker.AddOtherScore(5000);
        EngineHost.RunFor(4f);
        Assert.True(director.levelComplete);
        Assert.True(Boot.Find<RoomController>().SpeedModifier > 10f); // the scroll sped up until the popup
        LevelCompleteNotification end = Boot.Find<LevelCompleteNotification>();
        Assert.NotNull(end);
        int score = director._scoreTracker.CurrentScore;
        Assert.Equal(string.Format("{0:00000000}", score), end._scoreMesh.text);
        Assert.Equal(3, end.thisPanels.Count);
        Assert.Equal(score, SerialisationHelper.Get().GetTopScore());
        Assert.NotNull(Boot.Find<LevelScoreToken>());
        Assert.Contains(ObjectBroker.Get().Database.AllObjectives, o => o.ObjectiveName == "Apprentice" && o._isComplete);
        Assert.True(ObjectBroker.Get().Database.AllRanks[1].Attained);

        Script("tap " + Screen(end._OKButton), "wait 1");
        Assert.Equal("NewOverworldLandscape", Application.loadedLevelName);
        Assert.EndsWith("Inventory=Bread", SerialisationHelper.GetPlayerString());
    }

    [Fact]
    public void AfterAMinuteBossesComeAndAfterTheNextARankUpRoom()
    {
        StartRun();
        GameDirector director = Boot.Find<GameDirector>();
        RoomGenerator generator = Boot.Find<RoomGenerator>();
        director.TimeInStage = 61f;
        EngineHost.Step();
        Assert.Equal(0.65f, generator.desiredSpawnToNoSpawnRatio, 3);
        Assert.Equal(0, generator.spawnsSinceBossSpawns);
        Assert.Equal("Squire", director.CurrentLevelRank.RankName);

        director.TimeInStage = 61f;
        EngineHost.Step();
        Assert.Equal("Adventurer", director.CurrentLevelRank.RankName);
        Assert.Equal(0.5f, generator.desiredSpawnToNoSpawnRatio, 3);
        Assert.Equal("RankUpRoom(Clone)", generator.GetNewRoom().name);
    }

    [Fact]
    public void TheTutorialRunUsesThePayloadsTilesAndRoomsAndItsPopupsPauseTheRun()
    {
        Boot.Fresh("WorldMap");
        Script("wait 0.5", "tap 282 461", "wait 3");
        Assert.Equal("testbed", Application.loadedLevelName);
        TheGrid grid = Boot.Find<TheGrid>();
        Assert.Equal(BlockType.Ring, grid._gridArray[0, 1].breaky.BlockType);
        Assert.Equal(BlockType.Wood, grid._gridArray[4, 5].breaky.BlockType);
        Assert.StartsWith("TutorialRoom1", Boot.Find<RoomController>()._nextRoom.name);

        for (int i = 0; i < 40 && Time.timeScale != 0f; i++) EngineHost.RunFor(0.25f);
        Assert.Equal(0f, Time.timeScale);
        TutorialTrigger trigger = Boot.Find<TutorialTrigger>();
        EngineHost.RunFor(1f);
        // Only the character's two colliders (it carries the Rigidbody) raise the pop-up, to its one spot.
        Assert.Equal(36f, trigger.tutorialObject.transform.position.y, 1);
        Script("tap " + Screen(trigger.tutorialDismiss), "wait 1");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheShieldAbsorbsWhatItCanAndTheRestCostsProgress()
    {
        StartRun();
        GameDirector director = Boot.Find<GameDirector>();
        var publisher = ObjectBroker.Get().EventPublisher;
        var results = new List<string>();
        publisher.AttackResult += (o, e) => results.Add(e.DamageAmount + "/" + e.absorbed);
        float modifier = ObjectBroker.Get().ThePlayer.Armour.GetDamageModifier();
        int hit = Mathf.Max(1, (int)System.Math.Round(6 * modifier));

        director.currentShieldValue = 20;
        float progress = director.currentProgress;
        publisher.FireMobAttack(6);
        Assert.Equal(20 - hit, director.currentShieldValue);
        Assert.Equal(progress, director.currentProgress, 3);
        Assert.Equal("0/" + hit, results[0]);

        director.currentShieldValue = 1;
        publisher.FireMobAttack(6);
        Assert.Equal(0, director.currentShieldValue);
        Assert.Equal((hit - 1) + "/1", results[1]);
        Assert.Equal(progress - (hit - 1) * director.damageMultiplier, director.currentProgress, 3);

        director.UpdateShield(100);
        Assert.Equal(ObjectBroker.Get().ThePlayer.Shield.GetMaxShields(ObjectBroker.Get().BattlefieldFilter), director.currentShieldValue);
        director.currentProgress = 99f;
        director.BoostTime(20, false);
        Assert.Equal(100f, director.currentProgress);
    }

    [Fact]
    public void TheGeneratorSpawnsWhatTheBoardIsReadyFor()
    {
        StartRun();
        RoomGenerator generator = Boot.Find<RoomGenerator>();
        Room room = Boot.Find<RoomController>()._nextPlusOneRoom;
        generator.desiredSpawnToNoSpawnRatio = 100f;
        generator.mobBias = generator.unlockableBias = 0;
        var spawned = new List<string>();
        ObjectBroker.Get().EventPublisher.RoomComponentSpawned += (o, e) => spawned.Add(e.TheValue is RoomMob ? "mob" : "chest");

        // Slides that match swords, none that match keys: a mob, until the mobs so far outweigh it.
        Layout("RIWBT", "TSIWB", "BWRWI", "WITRW", "RBSWT", "SSTWS");
        int fight = Boot.Find<TheGrid>().GetFightablePreference();
        Assert.True(fight > 0);
        Assert.Equal(0, Boot.Find<TheGrid>().GetUnlockablePreference());
        generator.JustInTimeSpawn(room.transform.position, room);
        Assert.Equal(1, generator.mobBias);
        generator.mobBias = fight + 1;
        generator.JustInTimeSpawn(room.transform.position, room);
        Assert.Equal(new[] { "mob", "chest" }, spawned);
        Assert.Equal(3, generator.unlockableBias);
        Assert.Equal(0, generator.mobBias);
        Assert.All(room.GetComponentsInChildren<RoomComponent>(), c => Assert.Same(room.transform, c.transform.parent));

        // Five of the kind preferred in a row, then one of the other anyway.
        foreach (int bias in new[] { 0, fight + 1 })
        {
            spawned.Clear();
            for (int i = 0; i < 6; i++)
            {
                generator.mobBias = bias;
                generator.unlockableBias = 0;
                generator.JustInTimeSpawn(room.transform.position, room);
            }
            Assert.Equal(bias == 0 ? "mob mob mob mob mob chest" : "chest chest chest chest chest mob", string.Join(" ", spawned));
        }
    }

    [Fact]
    public void ChestsAndDoorsCountTheirLocks()
    {
        StartRun();
        RoomGenerator generator = Boot.Find<RoomGenerator>();
        RoomChest chest = (RoomChest)Object.Instantiate(generator.roomChestPrefab);
        RoomDoor door = (RoomDoor)Object.Instantiate(generator.roomDoorPrefab);
        chest.transform.position = door.transform.position = new Vector3(0, 200, 0);
        EngineHost.Step();
        chest.locks = 4;
        chest.Activate();
        door.locks = 3;
        door.Activate();

        chest.NotifyMatch(BlockType.Sword, 5, MatchSource.BoardMovement);
        chest.NotifyMatch(BlockType.Key, 3, MatchSource.BoardMovement);
        chest.NotifyMatch(BlockType.Key, 4, MatchSource.BoardMovement);
        Assert.Equal(4, chest.locksLeft);
        EngineHost.RunFor(0.3f);
        Assert.Equal(1, chest.locksLeft);
        Assert.Equal(1, chest.unlockActionsTaken);
        chest.NotifyKey(2);
        Assert.Equal(0, chest.locksLeft);
        Assert.True(chest.Handled);

        door.NotifyMatch(BlockType.Key, 4, MatchSource.BoardMovement);
        Assert.Equal(1, door.locksLeft);
        Assert.False(door.Handled);
        door.NotifyMatch(BlockType.Ring, 5, MatchSource.BoardMovement);
        door.NotifyMatch(BlockType.Key, 5, MatchSource.BoardMovement);
        Assert.Equal(0, door.locksLeft);
        Assert.True(door.Handled);
        Assert.Equal("RoomDoor_Open", door.doorSprite.CurrentSprite.name);
    }
}
