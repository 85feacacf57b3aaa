using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The data file, the save, and the rules that read them, through the Database, Player and
// LifetimeStats that InitialScene makes.
public class DataTests
{
    static Database Db { get { return Boot.Find<Database>(); } }

    // A stat tracker as plain data (a prefab's component: no Awake, no events).
    static LevelStatTracker Tracker()
    {
        return EngineHost.CreatePrefab("Tracker").AddComponent<LevelStatTracker>();
    }

    static List<string> FilterNames(string prefix)
    {
        return typeof(BattlefieldFilter).GetFields(BindingFlags.NonPublic | BindingFlags.Static)
            .Where(f => f.IsLiteral && f.Name.StartsWith(prefix) && char.IsUpper(f.Name[prefix.Length]))
            .Select(f => (string)f.GetValue(null)).ToList();
    }

    [Fact]
    public void LoadsEverySectionAndTheSavedProgress()
    {
        string save = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        File.WriteAllText(save, "s\tOwnedPerks\tNinja|Mage\ns\tRanksUnlocked\t2|3\ns\tObjectivesStatus\t1|4\n");
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", save);
        // On a device whose locale writes decimals with a comma.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { Boot.Again(); EngineHost.RunFor(1f); }
        finally { CultureInfo.CurrentCulture = culture; }
        Database db = Db;
        InactiveRoomMob skeleton = db._allRoomMobs.First(m => m.MobName == "Skeleton");
        Assert.Equal(new[] { 6f, .8f, 1.2f }, new[] { skeleton.TimeBetweenAttacks, skeleton.PhysicalModifier, skeleton.MagicalModifier });

        Assert.All(FilterNames("p"), name => Assert.NotNull(db.GetPerk(name)));
        Assert.Equal(9, FilterNames("po").Count);
        Assert.All(FilterNames("po"), name => Assert.NotNull(db.GetPotion(name)));
        Assert.Equal(Enumerable.Range(1, 10), db.AllRanks.Select(r => r.RankIndex));
        Assert.All(db.AllRanks, r => Assert.True(r.RankMobs.Count > 1 && r._itemLoot.Count > 0 && r._goldLoot.Count > 0));
        Assert.Contains(db.AllRanks, r => r.RankRareMobs.Any(m => m.MobName == "Black Dragon"));
        foreach (string mob in new[] { "Treant", "White Dragon", "Red Dragon", "Black Dragon" })
            Assert.Contains(db._allRoomMobs, m => m.MobName == mob);
        Assert.NotEmpty(db.AllChestLoot);
        Type[] effects = { typeof(BoardTransformEffect), typeof(DamageEffect), typeof(UnlockEffect), typeof(FoodEffect), typeof(PotionItemEffect) };
        Assert.All(effects, kind => Assert.Contains(db.AllInventoryItems, item => item.effects.Any(e => e.GetType() == kind)));
        Assert.All(new IEnumerable<Upgrade>[] { db.WeaponMaterialUpgrades, db.WeaponTypeUpgrades, db.WeaponSharpnessUpgrades,
            db.ArmourMaterialUpgrades, db.ArmourTypeUpgrades, db.ArmourHardnessUpgrades, db.ShieldMaterialUpgrades,
            db.ShieldTypeUpgrades, db.ShieldSizeUpgrades, db.RingMaterialUpgrades, db.RingSettingUpgrades,
            db.RingDecorationUpgrades }, kind => Assert.True(kind.Count() > 2));
        Assert.All(new[] { db._blacksmithUpgradeLevels, db._jewelerUpgradeLevels, db._armourerUpgradeLevels,
            db.TrainerUpgradeLevels, db.ShieldmakerUpgradeLevels }, levels => Assert.NotEmpty(levels));
        Assert.NotEmpty(db.AllProTips);
        Assert.All(db.AllObjectives, o => { Assert.NotNull(o.AtRank); o.ObjectiveChallenge.GetValue(Tracker()); });

        Assert.True(db.GetPerk("Ninja").Aquired && db.GetPerk("Mage").Aquired);
        Assert.False(db.GetPerk("Lucky").Aquired);
        Assert.Equal(new[] { true, true, true, false }, db.AllRanks.Take(4).Select(r => r.Attained));
        Assert.Equal(new[] { 1, 4 }, db.AllObjectives.Where(o => o._isComplete).Select(o => o.ObjectiveIndex));
    }

    [Fact]
    public void ThePlayerSavedIsThePlayerLoaded()
    {
        Boot.Fresh();
        EngineHost.RunFor(1f);
        Player player = Boot.Find<Player>();
        Database db = Db;
        Assert.Same(db.WeaponTypeUpgrades[0], player.Weapon.WeaponType);
        Assert.Same(db.RingDecorationUpgrades[0], player.Ring.RingDecoration);

        player.AddResource(ResourceType.Gold, 120);
        player.AddResource(ResourceType.Wood, 30);
        player.AddResource(ResourceType.Stone, 7);
        player.AddResource(ResourceType.Experience, 55);
        player.RemoveMoney(20, 0, 2, 5);
        player.CurrentInventory.Add(db.AllInventoryItems.First(i => i.ItemName == "Bread"));
        player.CurrentInventory.Add(db.AllInventoryItems.First(i => i.ItemName == "Throwing Axe"));
        player.Weapon.Material = db.WeaponMaterialUpgrades[1];
        player.Shield.ShieldSize = db.ShieldSizeUpgrades[2];
        player.Save();
        string saved = player.Serialize();

        Boot.Again();
        EngineHost.RunFor(1f);
        Player loaded = Boot.Find<Player>();
        Assert.Equal("___Deserialised Player___", loaded.name);
        Assert.Equal(new[] { 100, 30, 5, 50 }, new[] { loaded.Gold, loaded.Wood, loaded.Stone, loaded.Experience });
        Assert.Equal(new[] { "Bread", "Throwing Axe" }, loaded.CurrentInventory.Select(i => i.ItemName));
        Assert.Same(Db.WeaponMaterialUpgrades[1], loaded.Weapon.Material);
        Assert.Same(Db.ShieldSizeUpgrades[2], loaded.Shield.ShieldSize);
        Assert.Equal(saved, loaded.Serialize());
    }

    [Fact]
    public void LifetimeStatsAddUpRunsAndSurviveARestart()
    {
        Boot.Fresh();
        EngineHost.RunFor(1f);
        LevelStatTracker first = Tracker();
        first.MobsKilled = 3; first.HighestChain = 4; first.FinalPoints = 900; first.CorridorGold = 10; first.ObjectiveGold = 5; first.WoodGained = 7;
        LevelStatTracker second = Tracker();
        second.MobsKilled = 2; second.HighestChain = 2; second.FinalPoints = 1500; second.CorridorGold = 15;
        LifetimeStats.Get().LogLevelEnd(first);
        LifetimeStats.Get().LogLevelEnd(second);

        Boot.Again();
        EngineHost.RunFor(1f);
        LifetimeStats stats = LifetimeStats.Get();
        Assert.Equal(new[] { 5, 4, 1500, 30, 7 }, new[] { stats.MobsKilled.Value, stats.HighestChain.Value,
            stats.FinalPoints.Value, stats.GoldGained.Value, stats.WoodGained.Value });
        Assert.Equal(2400m, stats.TotalPoints);
    }

    [Fact]
    public void ACompletedRankUnlockObjectiveOpensTheNextRankForGood()
    {
        Boot.Fresh();
        EngineHost.RunFor(1f);
        Database db = Db;
        Objective unlock = db.AllObjectives.First(o => o._isRankUnlock && o.AtRank.RankIndex == 1);
        LevelStatTracker tracker = Tracker();
        tracker.FinalPoints = unlock.ObjectiveChallenge.Target - 1;
        Assert.False(unlock.IsObjectiveComplete(tracker));
        tracker.FinalPoints = unlock.ObjectiveChallenge.Target;
        Assert.True(unlock.IsObjectiveComplete(tracker));
        Assert.False(db.AllRanks[1].Attained);

        db.SetObjectiveComplete(unlock);
        db.SetRankComplete(unlock.AtRank);
        Assert.Same(db.AllRanks[1], db.GetHighestAvailableRank());

        Boot.Again();
        EngineHost.RunFor(1f);
        db = Db;
        Assert.Equal(new[] { unlock.ObjectiveIndex }, db.AllObjectives.Where(o => o._isComplete).Select(o => o.ObjectiveIndex));
        Assert.Equal(new[] { true, true, false }, db.AllRanks.Take(3).Select(r => r.Attained));
        Assert.Same(db.AllRanks[1], db.GetHighestAvailableRank());
    }

    [Fact]
    public void RollLootPicksATableByPercentThenAnEntryByDropChance()
    {
        Boot.Fresh();
        Database db = Db;
        InactiveInventoryItem common = db.AllInventoryItems[0], rare = db.AllInventoryItems[1], never = db.AllInventoryItems[2];
        RoomChestLoot purse = db.AllChestLoot[0];
        Rank rank = Rank.Create(1, "Test", 1, 1, 1, 1, 1, db.AllRanks[0].RankMobs, db.AllRanks[0].RankRareMobs, "",
            new Dictionary<InactiveInventoryItem, int> { { common, 3 }, { never, 0 }, { rare, 1 } },
            new Dictionary<RoomChestLoot, int> { { purse, 1 } });
        UnityEngine.Random.seed = 7;

        List<BaseLootItem> items = Enumerable.Range(0, 4000).Select(i => rank.RollLoot(100, 0)).ToList();
        Assert.Equal(0, items.Count(l => l == null || l == never || l is RoomChestLoot));
        Assert.InRange(items.Count(l => l == common), 2800, 3200);

        List<BaseLootItem> loot = Enumerable.Range(0, 4000).Select(i => rank.RollLoot(0, 25)).ToList();
        Assert.Equal(0, loot.Count(l => l is InactiveInventoryItem));
        Assert.InRange(loot.Count(l => l == purse), 850, 1150);

        List<BaseLootItem> either = Enumerable.Range(0, 4000).Select(i => rank.RollLoot(50, 50)).ToList();
        Assert.DoesNotContain(null, either);
        Assert.InRange(either.Count(l => l == purse), 1850, 2150);
    }

    [Fact]
    public void RankMobsSansStrongestAndRankOrder()
    {
        Boot.Fresh();
        foreach (Rank rank in Db.AllRanks)
        {
            List<InactiveRoomMob> weaker = rank.GetRankMobsSansStrongest();
            Assert.Equal(rank.RankMobs.Count - 1, weaker.Count);
            Assert.True(weaker.Max(m => m.HitPoints) <= rank.RankMobs.Max(m => m.HitPoints));
            Assert.DoesNotContain(rank.RankMobs.OrderByDescending(m => m.HitPoints).First(), weaker);
        }
        Rank squire = Db.AllRanks[1], adventurer = Db.AllRanks[2];
        Assert.True(adventurer.IsAtLeast(squire) && squire.IsAtLeast(squire));
        Assert.False(squire.IsAtLeast(adventurer));
    }

    [Fact]
    public void AttackRollsFollowPerksAndPotions()
    {
        Boot.Fresh();
        EngineHost.RunFor(1f);
        Database db = Db;
        Player player = Boot.Find<Player>();
        BattlefieldFilter filter = EngineHost.CreatePrefab("Filter").AddComponent<BattlefieldFilter>();
        filter._theDatabase = db;
        player.Weapon.WeaponType = db.WeaponTypeUpgrades.Last();

        Func<Func<int>, int[]> rolls = roll => { UnityEngine.Random.seed = 5; return Enumerable.Range(0, 50).Select(i => roll()).ToArray(); };
        Func<Func<bool>, int> count = hit => { UnityEngine.Random.seed = 3; return Enumerable.Range(0, 4000).Count(i => hit()); };
        Func<int> crits = () => count(() => player.RollCriticalHit(filter) == AttackSpecialEffect.CriticalHit);
        Func<int> effects = () => count(() => player.RollSpecialEffect(filter) != AttackSpecialEffect.None);

        int[] sword = rolls(() => player.RollWeaponDamage(filter));
        int[] staff = rolls(() => player.RollStaffDamage(filter));
        Assert.All(staff, d => Assert.InRange(d, player.Ring.GetMinDamage(), player.Ring.GetMaxDamage()));
        Assert.InRange(crits(), 40, 120);            // 2% (Blunt)
        Assert.InRange(effects(), 140, 260);         // 5% (Oak)

        db.GetPerk("Ninja").Aquired = true;
        db.GetPerk("Mage").Aquired = true;
        Assert.InRange(crits(), 220, 340);           // +5
        Assert.InRange(effects(), 500, 700);         // +10
        Assert.Equal(sword, rolls(() => player.RollWeaponDamage(filter)));

        SerialisationHelper.SetPotionActive("Gambler's Brew", true);
        Assert.InRange(crits(), 1180, 1380);         // +25 more
        Assert.InRange(effects(), 1500, 1700);
        Assert.Equal(sword.Select(d => Convert.ToInt32(d * 0.75f)), rolls(() => player.RollWeaponDamage(filter)));
        Assert.Equal(staff, rolls(() => player.RollStaffDamage(filter)));
    }
}
