/*
 * Counts per-level statistics. Start attaches one handler per EventPublisher event; each handler
 * increments a counter, adds the event's amount, or keeps a running maximum. _theEventPublisher
 * must be assigned before Start, while the director is fetched in Awake so that NotifyLevelEnd can
 * copy the final score and time from it. LevelCompleteNotification reads these fields to judge
 * objectives.
 */
using UnityEngine; 
using System;
using System.Collections.Generic;
public class LevelStatTracker : MonoBehaviour 
{ 

	public GameDirector _theDirector;
	public EventPublisher _theEventPublisher;
	
	public int MobsKilled;
	public int TotalMatches; 
	/// <summary>
	/// Set in NotifyLevelEnd from TotalTimeSpent by Convert.ToInt32, which rounds halves to even:
	/// 2.5 becomes 2 and 3.5 becomes 4.
	/// </summary>
	public int TimeSpent;
	public int DoubleStrikes;
	public int TripleStrikes;
	public int FourInARows;
	public int FiveInARows;
	public int HighestChain;
	/// <summary>
	/// Written both by NotifyLevelEnd and by LevelCompleteNotification, which stores the score it
	/// read.
	/// </summary>
	public int FinalPoints;
	/// <summary>
	/// Highest value reported by SpeedChanged.
	/// </summary>
	public int HighestSpeed;

	public int CorridorGold;
	public int ObjectiveGold;
	public int StoneGained;
	public int WoodGained;
	public int ExpGained;

	/// <summary>
	/// The counters from here to ItemsUnlockedByScroll each rise by one per matching publisher
	/// event.
	/// </summary>
	public int MobsKilledInOneHit;
	public int RangedMobsKilledWithOnlyWeapons;
	public int ArmouredMobsKilledWithOnlySpells;
	public int MobsKilledUsingOnlyOrbs;
	/// <summary>
	/// Counts items whose first effect is a DamageEffect from AttackSource.Sword.
	/// </summary>
	public int AxeUses;
	public int FoodUses;
	public int FoodsEatenJustInTime;

	public int FivesWithWildcards;
	public int ChestsUnlockedInOneAction;
	public int ChestsOpenedWithOnlyKey;
	public int BossMobsKilled;
	public int MobsKilledJustInTime;
	public int TripleStrikeByScrolls;
	public int ItemsUnlockedByScroll;


	public int ChestsOpened;
	public int MobsKilledWithScroll;
	public int MobsKilledWithPoision;

	public int BossesJumped;
	public int ChestsJumped;
	public int MobsJumped;

	public int SwordsMatched;
	/// <summary>
	/// Counts Ring blocks, while BackpacksMatched counts Item blocks.
	/// </summary>
	public int StavesMatched;
	public int BackpacksMatched;
	public int KeysMatched;
	public int StoneMatched;
	public int WoodMatched;
	public int BootsMatched;

	/// <summary>
	/// Overwritten by each event, not kept as a maximum.
	/// </summary>
	public int BestMatchesInTensconds;
	/// <summary>
	/// Filled by the completion handler, using a 5-second limit for mobs and 3 seconds for chests.
	/// </summary>
	public int RangedMobsKilledInTen;
	public int ArmouredMobsKilledInTen;
	public int ScrollsUsed;
	public int ItemsFound;
	public int ChestsOpenedInTen;

	/// <summary>
	/// Counts every completed room component, whether mob, chest or other.
	/// </summary>
	public int totalComponentsComplete;
	public int ItemsUsed;

	void Awake () 
	{
		_theDirector = ObjectBroker.Get().StandardGameDirectorOnlyCallIfYouAreSure;
	}
	
	void Start () 
	{
		_theEventPublisher.StoneGained +=	_theEventPublisher_StoneGained;
		_theEventPublisher.WoodGained +=	_theEventPublisher_WoodGained;
		_theEventPublisher.GoldGained +=	_theEventPublisher_GoldGained;
		_theEventPublisher.ExpGained +=  	_theEventPublisher_ExpGained;
		_theEventPublisher.LongMatch +=  	_theEventPublisher_LongMatch;
		_theEventPublisher.MultiMatchPerformed +=  	_theEventPublisher_MultiMatchPerformed;
		_theEventPublisher.MatchPerformed +=  	_theEventPublisher_MatchPerformed;
		_theEventPublisher.SpeedChanged +=  	_theEventPublisher_SpeedChanged;
		_theEventPublisher.ItemUsed +=  		_theEventPublisher_ItemUsed;
		_theEventPublisher.ChainPerformed +=  	_theEventPublisher_ChainPerformed;
     
		_theEventPublisher.MobKilledInOneHit +=	_theEventPublisher_MobKilledInOneHit;
		_theEventPublisher.RangedMobKilledUsingOnlySwordsAndAxes += _theEventPublisher_RangedMobKilledUsingOnlySwordsAndAxes;
		_theEventPublisher.ArmouredMobKilledWithOnlyOrbsAndStaves += _theEventPublisher_ArmouredMobKilledWithOnlyOrbsAndStaves;
		_theEventPublisher.MobKilledUsingOnlyOrbs += _theEventPublisher_MobKilledUsingOnlyOrbs;
		_theEventPublisher.FoodEatenJustInTime += _theEventPublisher_FoodEatenJustInTime;

		_theEventPublisher.FiveWithWildcard += _theEventPublisher_FiveWithWildcard;
		_theEventPublisher.ChestUnlockedWithOneAction += _theEventPublisher_ChestUnlockedWithOneAction;
		_theEventPublisher.ChestOpenedWithOnlyKey += _theEventPublisher_ChestOpenedWithOnlyKey;
		_theEventPublisher.BossMobKilled += _theEventPublisher_BossMobKilled;
		_theEventPublisher.MobKilledJustInTime += _theEventPublisher_MobKilledJustInTime;
		_theEventPublisher.TripleStrikeByScroll += _theEventPublisher_TripleStrikeByScroll;
		_theEventPublisher.ItemUnlockedByScroll += _theEventPublisher_ItemUnlockedByScroll;

		_theEventPublisher.RoomComponentComplete += _theEventPublisher_RoomComponentComplete;
		_theEventPublisher.RoomComponentJumped += _theEventPublisher_RoomComponentJumped;

		_theEventPublisher.BestMatchesInTenSeconds += _theEventPublisher_BestTenSecondTime;
		_theEventPublisher.ItemFound += _theEventPublisher_ItemFound;
		_theEventPublisher.MobKilledWithPoision +=  _theEventPublisher_MobKilledWithPoision;
		_theEventPublisher.MobKilledWithScroll +=  _theEventPublisher_MobKilledWithScroll;
	
	}

	void _theEventPublisher_MobKilledWithScroll (object sender, System.EventArgs e)
	{
		MobsKilledWithScroll++;
	}

	void _theEventPublisher_MobKilledWithPoision (object sender, System.EventArgs e)
	{
		MobsKilledWithPoision++;
	}

	void _theEventPublisher_ItemFound (object sender, ItemFoundEventArgs e)
	{
		ItemsFound ++;
	}

	void _theEventPublisher_BestTenSecondTime (object sender, EventArgs<int> e)
	{
		BestMatchesInTensconds = e.TheValue ;
	}

	/// <summary>
	/// Jumped mobs add to MobsJumped, and to BossesJumped if they are bosses; jumped chests add to
	/// ChestsJumped; other components count nothing.
	/// </summary>
	void _theEventPublisher_RoomComponentJumped(object sender, EventArgs<RoomComponent> e)
	{
		if(e.TheValue is RoomMob) { 
			MobsJumped ++;
			if( (e.TheValue as RoomMob)._baseMob.IsBoss)
			{
				BossesJumped ++;
			}
		}
		if(e.TheValue is RoomChest) { 
			ChestsJumped ++;
		}

	}

	/// <summary>
	/// Every completion counts toward totalComponentsComplete. For a mob finished in under 5
	/// seconds, ranged and armoured (PhysicalModifier below 0.99) are tested separately: a ranged
	/// mob with modifier 0.5 killed in 4.9 seconds raises both counters, and at 5.0 seconds
	/// neither.
	/// </summary>
	void _theEventPublisher_RoomComponentComplete(object sender, RoomComponentCompleteEventArgs e)
	{
		totalComponentsComplete ++;
		if(e.ComponentCompleted is RoomMob) {
			MobsKilled++;
			
			if(e.CompleteTime < 5f && (e.ComponentCompleted as RoomMob)._baseMob.IsRanged)
				RangedMobsKilledInTen++;
			
			if(e.CompleteTime < 5f && (e.ComponentCompleted as RoomMob)._baseMob.PhysicalModifier < 0.99f)
				ArmouredMobsKilledInTen++;
			
		}
		if(e.ComponentCompleted is RoomChest) {
			ChestsOpened++;
			
			// Strictly under 3 seconds, so 3.0 does not count.
			if(e.CompleteTime < 3f)
				ChestsOpenedInTen ++;
		}
		
	}

	/// <summary>
	/// Overwrites FinalPoints from the director's current score.
	/// </summary>
	public void NotifyLevelEnd()
	{ 
		FinalPoints = _theDirector._scoreTracker.CurrentScore;
		TimeSpent = Convert.ToInt32(_theDirector.TotalTimeSpent);
	}


	/// <summary>
	/// Only lengths 4 and 5 count; a match of 6 counts nothing.
	/// </summary>
	void _theEventPublisher_LongMatch(object sender, EventArgs<int> e)
	{ 
		if(e.TheValue == 4)
			FourInARows ++;
		if(e.TheValue == 5)
			FiveInARows ++;
	}
	void _theEventPublisher_ItemUnlockedByScroll(object sender, EventArgs e)
	{ 
		ItemsUnlockedByScroll ++;
	}

	void _theEventPublisher_TripleStrikeByScroll(object sender, EventArgs e)
	{ 
		TripleStrikeByScrolls ++;
	}

	void _theEventPublisher_MobKilledJustInTime(object sender, EventArgs e)
	{ 
		MobsKilledJustInTime++;
	}

	void _theEventPublisher_BossMobKilled(object sender, EventArgs e)
	{ 
		BossMobsKilled ++;
	}

	void _theEventPublisher_ChestOpenedWithOnlyKey(object sender, EventArgs e)
	{ 
		ChestsOpenedWithOnlyKey ++;
	}

	void _theEventPublisher_ChestUnlockedWithOneAction(object sender, EventArgs e)
	{ 
		ChestsUnlockedInOneAction ++;
	}

	void _theEventPublisher_FiveWithWildcard(object sender, EventArgs e)
	{ 
		FivesWithWildcards ++;
	}

	void _theEventPublisher_FoodEatenJustInTime(object sender, EventArgs e)
	{ 
		FoodsEatenJustInTime ++;
	}

	void _theEventPublisher_MobKilledUsingOnlyOrbs(object sender, EventArgs e)
	{
		MobsKilledUsingOnlyOrbs ++;
	}
	void _theEventPublisher_ArmouredMobKilledWithOnlyOrbsAndStaves(object sender, EventArgs e)
	{
		ArmouredMobsKilledWithOnlySpells ++;
	}
	void _theEventPublisher_RangedMobKilledUsingOnlySwordsAndAxes(object sender, EventArgs e)
	{
		RangedMobsKilledWithOnlyWeapons ++;
	}

	void _theEventPublisher_MobKilledInOneHit(object sender, EventArgs e)
	{ 
		MobsKilledInOneHit ++;
	}


	/// <summary>
	/// Keeps the largest value seen; since it starts at 0, negatives never register.
	/// </summary>
	void _theEventPublisher_ChainPerformed(object sender, EventArgs<int> e) 
	{ 
		HighestChain = Mathf.Max(HighestChain, e.TheValue);
	}

	/// <summary>
	/// Only the first effect is examined, so an item with no effects throws; the three checks are
	/// independent of each other.
	/// </summary>
	void _theEventPublisher_ItemUsed(object sender, EventArgs<InactiveInventoryItem> e)
	{ 
		ItemsUsed ++;

		if(e.TheValue.effects[0] is FoodEffect){
			FoodUses ++;
		}
		if((e.TheValue.effects[0] is DamageEffect) && ( (e.TheValue.effects[0] as DamageEffect).AttackType == AttackSource.Sword))
		{
			AxeUses ++;
		}

		if(e.TheValue.effects[0] is BoardTransformEffect) 
		{
			ScrollsUsed ++;
		}

	}

	void _theEventPublisher_SpeedChanged(object sender, EventArgs<int> e) 
	{ 
		HighestSpeed = Mathf.Max(HighestSpeed,e.TheValue);
	}


	/// <summary>
	/// TotalMatches counts events while the type counters add Amount, so a Sword match of 3 adds 1
	/// and 3; types not listed add only to the total.
	/// </summary>
	void _theEventPublisher_MatchPerformed(object sender, MatchPerformedEventArgs e)
	{
		TotalMatches ++;
		if(e.MatchedType == BlockType.Sword){
			SwordsMatched += e.Amount;
		}
		if(e.MatchedType == BlockType.Ring){
			StavesMatched += e.Amount;
		}
		if(e.MatchedType == BlockType.Key){
			KeysMatched += e.Amount;
		}
		if(e.MatchedType == BlockType.Wood){
			WoodMatched += e.Amount;			
		}
		if(e.MatchedType == BlockType.Stone){
			StoneMatched += e.Amount;			
		}
		if(e.MatchedType == BlockType.Item){
			BackpacksMatched += e.Amount;			
		}
		if(e.MatchedType == BlockType.Boots){
			BootsMatched += e.Amount;
		}
		
	}

	/// <summary>
	/// Only two- and three-way strikes count.
	/// </summary>
	void _theEventPublisher_MultiMatchPerformed(object sender, EventArgs<int> e)
	{

		if(e.TheValue == 2)
			DoubleStrikes ++;
		if(e.TheValue == 3)
			TripleStrikes ++;
	}

	/// <summary>
	/// The exp, wood and stone handlers add each event's amount.
	/// </summary>
	void _theEventPublisher_ExpGained(object sender, EventArgs<int> e) 
	{ 
		ExpGained += e.TheValue;
	}

	/// <summary>
	/// Objective rewards go to ObjectiveGold, and every other source goes to CorridorGold.
	/// </summary>
	void _theEventPublisher_GoldGained(object sender, EventArgs<KeyValuePair<RewardSource, int>> e)
	{ 
		if(e.TheValue.Key == RewardSource.Objective)
			ObjectiveGold += e.TheValue.Value;
		else 
			CorridorGold += e.TheValue.Value;
	}

	void _theEventPublisher_WoodGained(object sender, EventArgs<int> e)
	{ 
		WoodGained += e.TheValue;
	}

	void _theEventPublisher_StoneGained(object sender, EventArgs<int> e)
	{ 
		StoneGained += e.TheValue;
	}

	void OnDestroy()
	{ 
	}

}
