/*
 * Keeps running totals of play statistics across levels and stores them as one text string through
 * SerialisationHelper. Each counter is an IntRef, so the same object sits both in a field and in
 * the key-to-counter dictionaries, and writing through a dictionary during loading updates the
 * field. Loading builds the dictionaries first and then parses the stored string. It runs from
 * Start when not yet loaded, and from Get when Get first assigns the instance. LogLevelEnd folds
 * in one level's tracker and saves right away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class LifetimeStats : MonoBehaviour
{
	#region String Constants

	/// <summary>
	/// These strings are the keys in the saved text. sHighestPoints has the text sFinalPoints and
	/// is paired with FinalPoints. Changing any key text would leave old saved keys unmatched, and
	/// Deserialise would then throw on them.
	/// </summary>
	public const string sMobsKilled="sMobsKilled";
	public const string sTotalMatches="sTotalMatches";
	public const string sTimeSpent="sTimeSpent";
	public const string sDoubleStrikes="sDoubleStrikes";
	public const string sTripleStrikes="sTripleStrikes";
	public const string sFourInARows="sFourInARows";
	public const string sFiveInARows="sFiveInARows";
	public const string sHighestChain="sHighestChain";
	public const string sHighestPoints="sFinalPoints";
	public const string sTotalPoints="sTotalPoints";
	public const string sGoldGained="sGoldGained";
	public const string sStoneGained="sStoneGained";
	public const string sWoodGained="sWoodGained";
	public const string sExpGained="sExpGained";
	public const string sScrollsUsed="sScrollsUsed";
	public const string sFoodUses="sFoodUses";
	public const string sBossMobsKilled="sBossMobsKilled";
	public const string sItemsUsed="sItemsUsed";
	public const string sChestsOpened="sChestsOpened";

	#endregion

	public IntRef MobsKilled = new IntRef();
	public IntRef TotalMatches = new IntRef();
	public IntRef TimeSpent = new IntRef();

	public IntRef DoubleStrikes = new IntRef();
	public IntRef TripleStrikes = new IntRef();
	public IntRef FourInARows = new IntRef ();
	public IntRef FiveInARows = new IntRef();
	public IntRef HighestChain = new IntRef();

	public IntRef FinalPoints = new IntRef();
	/// <summary>
	/// TotalPoints is a decimal rather than an IntRef, so it stays out of the dictionaries and is
	/// written and read under sTotalPoints by hand.
	/// </summary>
	public decimal TotalPoints = 0;

	public IntRef GoldGained = new IntRef();
	public IntRef StoneGained = new IntRef();
	public IntRef WoodGained = new IntRef();
	public IntRef ExpGained = new IntRef();

	public IntRef ScrollsUsed = new IntRef();
	public IntRef FoodUses = new IntRef();
	public IntRef BossMobsKilled = new IntRef();
	public IntRef ChestsOpened = new IntRef();
	public IntRef ItemsUsed = new IntRef();

	#region Maps for Serialisation

	/// <summary>
	/// Both maps hold the very IntRef objects stored in the fields and are filled by
	/// CreateDictionary. IntRef does not override equality, so ReferenceToSerialisation finds
	/// counters by object identity.
	/// </summary>
	public Dictionary<string, IntRef> SerialisationToReference;
	public Dictionary<IntRef, string> ReferenceToSerialisation;

	#endregion

	private bool loaded = false;

	public static LifetimeStats instance;

	public void Start()
	{
		// Load
		if (!loaded)
		{
			this.DoLoad();
		}
	}

	/// <summary>
	/// The dictionaries must exist before Deserialise runs, because it writes through
	/// SerialisationToReference. DontDestroyOnLoad keeps this object alive across scene loads.
	/// </summary>
	private void DoLoad()
	{
		loaded = true;
		this.CreateDictionary();
		this.Deserialise(SerialisationHelper.GetLifetimeStats());
		DontDestroyOnLoad(this);
	}

	public void LogLevelEnd(LevelStatTracker tracker)
	{
		this.MobsKilled.Value += tracker.MobsKilled;
		this.TotalMatches.Value += tracker.TotalMatches;
		this.TimeSpent.Value += tracker.TimeSpent;
		
		this.DoubleStrikes.Value += tracker.DoubleStrikes;
		this.TripleStrikes.Value += tracker.TripleStrikes;
		this.FourInARows.Value += tracker.FourInARows;
		this.FiveInARows.Value += tracker.FiveInARows;
		// The chain and points records keep the larger value instead of adding. For example, a
		// stored chain of 7 and a level chain of 5 stays 7, while TotalPoints still adds the
		// level's points.
		this.HighestChain.Value = Mathf.Max(this.HighestChain.Value, tracker.HighestChain);
		
		this.FinalPoints.Value = Mathf.Max(this.FinalPoints.Value, tracker.FinalPoints);
		this.TotalPoints += tracker.FinalPoints;

		// Gold combines both of the tracker's gold sources.
		this.GoldGained.Value += tracker.CorridorGold + tracker.ObjectiveGold;
		this.StoneGained.Value += tracker.StoneGained;
		this.WoodGained.Value += tracker.WoodGained;
		this.ExpGained.Value += tracker.ExpGained;

		this.ScrollsUsed.Value += tracker.ScrollsUsed;
		this.FoodUses.Value += tracker.FoodUses;
		this.BossMobsKilled.Value += tracker.BossMobsKilled;
		this.ChestsOpened.Value += tracker.ChestsOpened;
		this.ItemsUsed.Value += tracker.ItemsUsed;
		
		// The whole set is saved after every level end.
		SerialisationHelper.SetLifetimeStats (this.Serialise ());
	}

	public void Deserialise(string fromString)
	{
		// The text parsed here comes from SerialisationHelper.GetLifetimeStats(). An empty string
		// leaves every counter at its current value.
		string lifetimeStats = SerialisationHelper.GetLifetimeStats();
		
		if(lifetimeStats==string.Empty) 
			return;
		
		// The format is key=value pairs, each ending with ';', e.g.
		// 'sMobsKilled=12;sTotalPoints=3400;'. Empty pieces, such as the one after the last ';',
		// are dropped.
		string []pairs = lifetimeStats.Split(new char[]{';'}, StringSplitOptions.RemoveEmptyEntries);
		
		foreach(string pair in pairs)
		{
			string [] bitsAndPieces = pair.Split(new char[]{'='});
			string key = bitsAndPieces[0];
			string val = bitsAndPieces[1];
			
			if(key==sTotalPoints)
			{
				this.TotalPoints = Convert.ToDecimal(val);
			}
			else
			{
				// Any of these stops the load part way, leaving earlier pairs applied: an unknown
				// key throws KeyNotFoundException, a piece without '=' throws
				// IndexOutOfRangeException at bitsAndPieces[1], and non-numeric or too-large text
				// makes Convert throw.
				this.SerialisationToReference[key].Value = Convert.ToInt32(val);
			}
		}
	}
	
	public string Serialise()
	{
		StringBuilder stringBuilder = new StringBuilder();
		string assignmentCharacter = "=";
		string breakerCharacter = ";";
		
		foreach(KeyValuePair<string, IntRef> kv in this.SerialisationToReference)
		{
			// Every pair ends with ';', so the string ends with a separator, which Deserialise
			// discards through RemoveEmptyEntries.
			stringBuilder.Append(kv.Key + assignmentCharacter + kv.Value.Value + breakerCharacter);
		}

		stringBuilder.Append(sTotalPoints + assignmentCharacter + this.TotalPoints + breakerCharacter);
		
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Must run before Serialise or Deserialise. A new statistic needs a field, a key constant and
	/// an entry here, or it is neither saved nor loaded.
	/// </summary>
	public void CreateDictionary()
	{
		this.SerialisationToReference = new Dictionary<string, IntRef>()
		{
			{ sBossMobsKilled, this.BossMobsKilled },
			{ sChestsOpened, this.ChestsOpened },
			{ sDoubleStrikes, this.DoubleStrikes },
			{ sExpGained, this.ExpGained },
			{ sFiveInARows, this.FiveInARows },
			{ sFoodUses, this.FoodUses },
			{ sFourInARows, this.FourInARows },
			{ sGoldGained, this.GoldGained },
			{ sHighestChain, this.HighestChain },
			{ sHighestPoints, this.FinalPoints },
			{ sItemsUsed, this.ItemsUsed },
			{ sMobsKilled, this.MobsKilled },
			{ sScrollsUsed, this.ScrollsUsed },
			{ sStoneGained, this.StoneGained },
			{ sTimeSpent, this.TimeSpent },
			{ sTotalMatches, this.TotalMatches },
			{ sTripleStrikes, this.TripleStrikes },
			{ sWoodGained, this.WoodGained }
		};

		this.ReferenceToSerialisation = new Dictionary<IntRef, string>()
		{
			{ this.BossMobsKilled, sBossMobsKilled },
			{ this.ChestsOpened,  sChestsOpened},
			{ this.DoubleStrikes,  sDoubleStrikes},
			{ this.ExpGained,  sExpGained},
			{ this.FiveInARows,  sFiveInARows},
			{ this.FoodUses,  sFoodUses},
			{ this.FourInARows,  sFourInARows},
			{ this.GoldGained,  sGoldGained},
			{ this.HighestChain,  sHighestChain},
			{ this.FinalPoints,  sHighestPoints},
			{ this.ItemsUsed,  sItemsUsed},
			{ this.MobsKilled,  sMobsKilled},
			{ this.ScrollsUsed,  sScrollsUsed},
			{ this.StoneGained,  sStoneGained},
			{ this.TimeSpent,  sTimeSpent},
			{ this.TotalMatches,  sTotalMatches},
			{ this.TripleStrikes,  sTripleStrikes},
			{ this.WoodGained,  sWoodGained}
		};
	}

	public static LifetimeStats Get()
	{
		// FindObjectOfType returns null when no LifetimeStats is in the scene, and DoLoad would
		// then throw. Get calls DoLoad whenever it assigns instance, without checking loaded.
		if(instance == null)
		{
			LifetimeStats.instance = GameObject.FindObjectOfType(typeof(LifetimeStats)) as LifetimeStats;
			LifetimeStats.instance.DoLoad();
		}
		return LifetimeStats.instance;
	}
}

/// <summary>
/// Wraps an int so that fields and dictionaries can share and update one counter object.
/// </summary>
[Serializable]
public class IntRef
{
	[SerializeField]
	public int Value;
}
