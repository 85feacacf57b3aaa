/*
 * Holds the spawn weight for each breakable tile kind in a level, along with its type, objectives
 * and rank, and turns those weights into a cumulative roll chart. GetDefault picks one of two
 * fixed weight tables depending on whether the rank index is 1, then hands the table to Create.
 * Create builds the chart straight away, so a Level made through Create always has both maps
 * filled.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level: ScriptableObject
{
	/// <summary>
	/// Weight for each tile kind, read by GenerateRollChart, so it must be set before that runs.
	/// Keys come from TileGenerator.GetByBreakyType, so if two block types return the same object,
	/// Add throws on the duplicate key.
	/// </summary>
	public Dictionary<InactiveGridObject, float> _breakyDistribution;
	public Dictionary<InactiveGridObject, float> BreakyDistribution 
	{
		get
		{ 
			return _breakyDistribution;
		}
	}

	public LevelType LevelType;
	public List<Objective> levelObjectives;
	public Rank levelRank;

	public static Level GetDefault(TileGenerator tileGenerator, List<Objective> objectives, Rank startRank)
	{
		Dictionary<InactiveGridObject, float> newMobList;
		// Rank index 1 uses lower tool and pickaxe weights and an almost-zero Wild weight. This
		// table adds up to 0.7741, while the other table adds up to 1.061.
		if (startRank.RankIndex == 1)
		{
			// Create a level with no mob array.
			newMobList = new Dictionary<InactiveGridObject, float>();
			
			// Add the main weapons.
			newMobList.Add(tileGenerator.GetByBreakyType(BlockType.Sword), 0.187f);
			newMobList.Add(tileGenerator.GetByBreakyType(BlockType.Ring), 0.187f);
			
			// Add the tools.
			newMobList.Add(tileGenerator.GetByBreakyType(BlockType.Key), 0.08f);
			newMobList.Add(tileGenerator.GetByBreakyType(BlockType.Item), 0.08f);
			newMobList.Add(tileGenerator.GetByBreakyType(BlockType.Boots), 0.08f);

			// Add the pickaxes
			newMobList.Add(tileGenerator.GetByBreakyType(BlockType.Stone), 0.08f);
			newMobList.Add(tileGenerator.GetByBreakyType(BlockType.Wood), 0.08f);

			// Add the 'None'
			newMobList.Add(tileGenerator.GetByBreakyType(BlockType.Wild), 0.0001f);

			return Level.Create(newMobList, LevelType.StandardQuesting, objectives, startRank);
		}
		else
		{
			// Create a level with no mob array.
			newMobList = new Dictionary<InactiveGridObject, float>();
			
			// Add the main weapons.
			newMobList.Add(tileGenerator.GetByBreakyType(BlockType.Sword), 0.187f);
			newMobList.Add(tileGenerator.GetByBreakyType(BlockType.Ring), 0.187f);
			
			// Add the tools.
			newMobList.Add(tileGenerator.GetByBreakyType(BlockType.Key), 0.187f);
			newMobList.Add(tileGenerator.GetByBreakyType(BlockType.Item), 0.122f);
			newMobList.Add(tileGenerator.GetByBreakyType(BlockType.Boots), 0.102f);
			
			// Add the pickaxes
			newMobList.Add(tileGenerator.GetByBreakyType(BlockType.Stone), 0.112f);
			newMobList.Add(tileGenerator.GetByBreakyType(BlockType.Wood), 0.112f);

			// Add the 'None'
			newMobList.Add(tileGenerator.GetByBreakyType(BlockType.Wild), 0.052f);

			return Level.Create(newMobList, LevelType.StandardQuesting, objectives, startRank);
		}
	}

	public static Level Create(Dictionary<InactiveGridObject, float> newLevelMobs, LevelType newLevelType, List<Objective> newObjectives, Rank newRank)
	{
		// ScriptableObjects are created through CreateInstance rather than new. The distribution
		// is assigned before GenerateRollChart because that method iterates _breakyDistribution
		// and would throw on null.
		Level newInstance = ScriptableObject.CreateInstance<Level>();
		
		newInstance._breakyDistribution = newLevelMobs;
		newInstance.GenerateRollChart();
		newInstance.LevelType = newLevelType;
		newInstance.levelObjectives = newObjectives;
		newInstance.levelRank = newRank;
		
		return newInstance;
	}
	
	/// <summary>
	/// Keys are running totals of the weights, so each entry's key minus the previous key equals
	/// that entry's weight.
	/// </summary>
	public Dictionary<float, InactiveGridObject> _rollChart;
	public Dictionary<float, InactiveGridObject> GetRollChart()
	{
		return this._rollChart;
	}
	
	private void GenerateRollChart()
	{
		Dictionary<float, InactiveGridObject> rollChart = new Dictionary<float, InactiveGridObject>();
		float cumulativeChance = 0f;
		foreach (KeyValuePair<InactiveGridObject, float> breakyChance in this._breakyDistribution)
		{
			// Example with the rank 1 table, in enumeration order: Sword gets key 0.187, Ring
			// 0.374 and Key 0.454. A zero weight would repeat the previous total, and Add would
			// throw on the duplicate float key.
			cumulativeChance += breakyChance.Value;
			rollChart.Add(cumulativeChance, breakyChance.Key);
		}
		this._rollChart = rollChart;
	}
}
