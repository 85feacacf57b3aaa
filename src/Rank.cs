using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Rank : ScriptableObject
{
	public int RankIndex;
	public string RankName;
	public int ScoreModifier;
	public int CollectionRate;
	public int WaveDelay;
	public int EnemyLevel;
	public int CorridorReward;
	public string RankSprite;
	public bool Attained;

	public List<InactiveRoomMob> _rankMobs;
	public List<InactiveRoomMob> _rankRareMobs;
	public Dictionary<InactiveInventoryItem, int> _itemLoot;
	public Dictionary<RoomChestLoot, int> _goldLoot;

	public List<InactiveRoomMob> RankMobs { get { return _rankMobs; } }
	public List<InactiveRoomMob> RankRareMobs { get { return _rankRareMobs; } }

	public static Rank Create(int rankIndex, string rankName, int scoreModifier, int collectionRate, int waveDelay, int enemyLevel, int corridorReward,
	                          List<InactiveRoomMob> mobs, List<InactiveRoomMob> rareMobs, string rankSprite,
	                          Dictionary<InactiveInventoryItem, int> itemLoot, Dictionary<RoomChestLoot, int> goldLoot)
	{
		Rank me = CreateInstance<Rank>();
		me.RankIndex = rankIndex;
		me.RankName = rankName;
		me.ScoreModifier = scoreModifier;
		me.CollectionRate = collectionRate;
		me.WaveDelay = waveDelay;
		me.EnemyLevel = enemyLevel;
		me.CorridorReward = corridorReward;
		me._rankMobs = mobs;
		me._rankRareMobs = rareMobs;
		me.RankSprite = rankSprite;
		me._itemLoot = itemLoot;
		me._goldLoot = goldLoot;
		return me;
	}

	// The rank's common mobs without its toughest one (the one with the most hit points).
	public List<InactiveRoomMob> GetRankMobsSansStrongest()
	{
		InactiveRoomMob strongest = _rankMobs.OrderByDescending(mob => mob.HitPoints).First();
		return _rankMobs.Where(mob => mob != strongest).ToList();
	}

	public bool IsAtLeast(Rank other)
	{
		return RankIndex >= other.RankIndex;
	}

	// One roll out of 100: below itemPercent gives an inventory item, the next lootPercent
	// gives gold loot, the rest nothing. Within each table the drop chances are weights.
	public BaseLootItem RollLoot(int itemPercent, int lootPercent)
	{
		int roll = Random.Range(0, 100);
		if (roll < itemPercent)
		{
			return RollFrom(_itemLoot);
		}
		if (roll < itemPercent + lootPercent)
		{
			return RollFrom(_goldLoot);
		}
		return null;
	}

	private static T RollFrom<T>(Dictionary<T, int> table) where T : BaseLootItem
	{
		int roll = Random.Range(0, table.Values.Sum());
		foreach (KeyValuePair<T, int> entry in table)
		{
			roll -= entry.Value;
			if (roll < 0)
			{
				return entry.Key;
			}
		}
		return null;
	}
}
