/*
 * Serves as a central hub of C# events that game systems subscribe to. Each Fire method wraps its
 * arguments in the matching EventArgs type and raises one event, so raisers and listeners need
 * only this component. Most Fire methods check for subscribers first and do nothing when there are
 * none; two of them also log that case. Senders vary: usually this publisher, but the player, a
 * GameDirector or null in some methods, so handlers should not assume the sender's type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventPublisher : MonoBehaviour
{
	#region Events

	/// <summary>
	/// Events in this region cover level end, incoming mob damage, stat refreshes, tiles, potions,
	/// swipes, combos and collected resources.
	/// </summary>
	public event EventHandler PlayerDismissedLevelEnd;


	public event EventHandler<EventArgs<int>> PlayerAttacked;

    public event EventHandler PlayerStatsUpdated;

    public event EventHandler<SpecialTileHandledEventArgs> SpecialTileHandled;

    public event EventHandler<PotionQuaffedEventArgs> PotionQuaffed;

    public event EventHandler<EventArgs<int>> SwipePerformed;

    public event EventHandler<ComboEndedArgs> ComboEnded;

    public event EventHandler<ResourceCollectedEventArgs> ResourceCollected;
    #endregion


    /// <summary>
    /// Each attack has a command event and a separate attack event, raised by different Fire
    /// methods but with the same argument type.
    /// </summary>
    public event EventHandler<AttackCommandEventArgs> PlayerAttackCommand;
    public event EventHandler<AttackCommandEventArgs> PlayerAttack;
    
    public event EventHandler<AttackCommandEventArgs> PlayerDirectAttackCommand;
    public event EventHandler<AttackCommandEventArgs> PlayerDirectAttack;

    /// <summary>
    /// Disable, GUI-only and enable input are raised with null EventArgs, so handlers must not read
    /// the args.
    /// </summary>
    public event EventHandler DisableInput;

    public event EventHandler SetGuiOnlyInput;

    public event EventHandler EnableInput;

    public event EventHandler<EventArgs<int>> ShieldBoost;

    public event EventHandler<BackpackPickupEventArgs> BackpackPickup;

    public event EventHandler TurnComplete;

    public event EventHandler<ItemFoundEventArgs> ItemFound;

    public event EventHandler<EventArgs<InactiveRoomMob>> ProjectileHit;

        public event EventHandler<EventArgs<FoodEffect>> FoodEaten;
        public event EventHandler<EventArgs<BlockType>> BlockTapped;

        public event EventHandler<AttackResultEventArgs> AttackResult;

        public event EventHandler RangedBlock;

        public event EventHandler<EventArgs<RoomChestLoot>> LootFound;

        public event System.EventHandler<EventArgs<int>> LongMatch;

        public event System.EventHandler<EventArgs<int>> MultiMatchPerformed;

        public event System.EventHandler<MatchPerformedEventArgs> MatchPerformed;
      
        public event EventHandler<EventArgs<int>> StoneGained;

        public event EventHandler<EventArgs<int>> WoodGained;

        public event EventHandler<EventArgs<KeyValuePair<RewardSource, int>>> GoldGained;

        public event EventHandler<EventArgs<int>> ExpGained;

        public event EventHandler<EventArgs<int>> ScoreGained;

        public event EventHandler<EventArgs<int>> SpeedChanged;

        public event EventHandler<EventArgs<InactiveInventoryItem>> ItemUsed;

        public event EventHandler<EventArgs<int>> ChainPerformed;


        /// <summary>
        /// Events from here through TwoHundredDamageWithOneAttack take no data. Their Fire methods
        /// pass null EventArgs.
        /// </summary>
        public event EventHandler MobKilledInOneHit;

        public event EventHandler RangedMobKilledUsingOnlySwordsAndAxes;

        public event EventHandler ArmouredMobKilledWithOnlyOrbsAndStaves;

        public event EventHandler MobKilledUsingOnlyOrbs;

        public event EventHandler FoodEatenJustInTime;

        public event EventHandler FiveWithWildcard;

        public event EventHandler ChestUnlockedWithOneAction;

        public event EventHandler ChestOpenedWithOnlyKey;

        public event EventHandler BossMobKilled;

        public event EventHandler MobKilledJustInTime;

        public event EventHandler TripleStrikeByScroll;

        public event EventHandler ItemUnlockedByScroll;


        public event EventHandler MobKilledWithScroll;


        public event EventHandler MobKilledWithPoision;

        public event EventHandler ScoredTenMilAtDungeonMaster;

        public event EventHandler ScoredTenMilAtExplorer;

        public event EventHandler ScoreTenMil;

        public event EventHandler<EventArgs<InactiveRoomMob>> MobKilled;

        public event EventHandler TreantKilled;

        public event EventHandler TenChain;

        public event EventHandler TenMilWithAllPotions;


        public event EventHandler TwoHundredDamageWithOneAttack;


        public event EventHandler<RoomComponentCompleteEventArgs> RoomComponentComplete;
        public event System.EventHandler<EventArgs<RoomComponent>> RoomComponentJumped;
        public event System.EventHandler<EventArgs<int>> BestMatchesInTenSeconds;

        public event System.EventHandler<EventArgs<RoomComponent>> RoomComponentSpawned;

    /// <summary>
    /// Raises RoomComponentSpawned with the spawned component, and only when it has subscribers.
    /// </summary>
    public void FireRoomComponentSpawned(RoomComponent spawned){
        if (RoomComponentSpawned != null)
        {
            RoomComponentSpawned(this, new EventArgs<RoomComponent>(spawned));
        }
    }

    #region Request Methods


    /// <summary>
    /// Unlike the quiet checks elsewhere, this method logs when there are no subscribers before
    /// returning.
    /// </summary>
    public void FirePlayerDismissedLevelEnd()
	{
		if(PlayerDismissedLevelEnd == null)
		{
			Debug.Log("No subcribers for FirePlayerDismissedLevelEnd");
			return;
		}

		PlayerDismissedLevelEnd(this, new EventArgs());
	}

    #endregion

    /// <summary>
    /// Raises PlayerAttacked with the damage amount, despite the method name, and logs when nobody
    /// listens.
    /// </summary>
    internal void FireMobAttack(int amount)
    {
        if (PlayerAttacked == null)
        {
            Debug.Log("No subcribers for FireMobAttack");
            return;
        }

        PlayerAttacked(this, new EventArgs<int>(amount));
    }

    internal void FirePlayerStatsUpdated(Player thePlayer)
    {
        if (PlayerStatsUpdated != null)
        {
            // The sender here is the player object rather than the publisher, and the args are
            // null, so handlers take the stats from the sender.
            PlayerStatsUpdated(thePlayer, null);
        }
    }

    internal void FireSpecialTileHandled(int x, int y)
    {
        if (SpecialTileHandled != null)
        {
            SpecialTileHandled(this, new SpecialTileHandledEventArgs(x, y));
        }
    }

    /// <summary>
    /// The potion effects list is passed as the same list instance inside PotionQuaffedEventArgs.
    /// </summary>
    internal void FirePotionQuaffed(List<KeyValuePair<PotionEffect,int>> effect)
    {
        if (PotionQuaffed != null)
        {
            PotionQuaffed(this, new PotionQuaffedEventArgs(effect));
        }
    }

    internal void FireSwipe()
    {

    }

    /// <summary>
    /// Carries three integers into ComboEndedArgs in the order base XP, percentage and amount.
    /// </summary>
    internal void FireComboEnded(int baseXP, int percentage, int amount)
    {
        if (ComboEnded != null)
                {
            ComboEnded(this, new ComboEndedArgs(baseXP, percentage, amount));
        }
    }

    internal void FireDisableInput()
    {
        if (DisableInput != null)
        {
            DisableInput(this, null);
        }
    }

    internal void FireEnableInput()
    {
        if (EnableInput != null)
        {
            EnableInput(this, null);
        }
    }

    internal void FireGuiOnlyInput()
    {
        if (SetGuiOnlyInput != null)
        {
            SetGuiOnlyInput(this, null);
        }
    }

    /// <summary>
    /// Forwards args the caller has already built. See ResourceCollectedEventArgs below, where the
    /// source defaults to Invariant.
    /// </summary>
    internal void FireResourceCollected(ResourceCollectedEventArgs resourceCollectedEventArgs)
    {
        if (ResourceCollected != null) 
        {
            ResourceCollected(this, resourceCollectedEventArgs);
        }
    }
    internal void FireTurnComplete()
    {
        if (TurnComplete != null)
        {
            TurnComplete(this, null);
        }
    }

    /// <summary>
    /// These four resource events are raised with the GameDirector as sender and with no subscriber
    /// check, so each needs at least one handler attached before it is fired.
    /// </summary>
    internal void FireWoodGained(GameDirector gameDirector, EventArgs<int> eventArgs)
    {
        WoodGained(gameDirector, eventArgs);
    }

    internal void FireStoneGained(GameDirector gameDirector, EventArgs<int> eventArgs)
    {
        StoneGained(gameDirector, eventArgs);
    }

    internal void FireGoldGained(GameDirector gameDirector, EventArgs<KeyValuePair<RewardSource, int>> eventArgs)
    {
        GoldGained(gameDirector, eventArgs);
    }

    internal void FireExpGained(GameDirector gameDirector, EventArgs<int> eventArgs)
    {
        ExpGained(gameDirector, eventArgs);
    }

    /// <summary>
    /// Score uses the same GameDirector sender as the resource events but checks for subscribers
    /// first.
    /// </summary>
    internal void FireScoreGained(GameDirector gameDirector, EventArgs<int> eventArgs)
    {
        if (ScoreGained != null)
        {
            ScoreGained(gameDirector, eventArgs);
        }
    }

    /// <summary>
    /// Despite its name, this raises SpeedChanged, the same event as FireSpeedChanged below. This
    /// method sends the GameDirector, while that one sends this publisher.
    /// </summary>
    internal void FireSpeedGained(GameDirector gameDirector, EventArgs<int> eventArgs)
    {
        if (SpeedChanged != null)
        {
            SpeedChanged(gameDirector, eventArgs);
        }
    }

    /// <summary>
    /// Builds a new AttackCommandEventArgs from source, modifier and match source. FirePlayerAttack
    /// below does the same for the PlayerAttack event.
    /// </summary>
    internal void FirePlayerAttackCommand(AttackSource source, int modifier, MatchSource mSource)
    {
        if (PlayerAttackCommand != null)
        {
            PlayerAttackCommand(this, new AttackCommandEventArgs(source,modifier, mSource));
        }
    }

    internal void FirePlayerAttack(AttackSource source, int modifier, MatchSource mSource)
    {
        if (PlayerAttack != null)
        {
            PlayerAttack(this, new AttackCommandEventArgs(source, modifier, mSource));
        }
    }

    /// <summary>
    /// Shield boost and backpack pickup are raised with a null sender.
    /// </summary>
    internal void FireShieldBoost(int amount)
    {
        if (ShieldBoost != null)
        {
            ShieldBoost(null, new EventArgs<int>(amount));
        }
    }
    public void FireBackpackPickup(Vector3 location, int amount)
    {
        if (BackpackPickup != null)
        {
            // BackpackPickupEventArgs takes the amount before the location, the reverse of this
            // method's parameters.
            BackpackPickup(null, new BackpackPickupEventArgs(amount, location));
        }
    }

    /// <summary>
    /// Sends the world location together with the found item, wrapped in ItemFoundEventArgs.
    /// </summary>
    internal void FireItemFound(Vector3 location, InactiveInventoryItem foundItem)
    {
        if (ItemFound != null)
        {
            ItemFound(this, new ItemFoundEventArgs(location, foundItem));
        }
    }

    
    /// <summary>
    /// The assailant is the mob whose projectile hit, wrapped in the generic EventArgs.
    /// </summary>
    internal void FireProjectileHit(InactiveRoomMob assailant)
    {
        if (ProjectileHit != null)
        {
            ProjectileHit(this, new EventArgs<InactiveRoomMob>(assailant));
        }
    }

    internal void FireFoodEaten(FoodEffect effect)
    {
        if (FoodEaten != null)
        {
            FoodEaten(this, new EventArgs<FoodEffect>(effect));
        }
    }

    /// <summary>
    /// The payload is the number of matches handled in the current combo.
    /// </summary>
    internal void FireChain(int matchesHandledThisCombo)
    {
        if (ChainPerformed != null)
        {
            ChainPerformed(this, new EventArgs<int>(matchesHandledThisCombo));
        }
    }

    internal void FireMultimatch(int amount)
    {
        if (MultiMatchPerformed != null)
        {
            MultiMatchPerformed(this, new EventArgs<int>(amount));
        }
    }

    /// <summary>
    /// Sends the block type of the match together with its size in MatchPerformedEventArgs.
    /// </summary>
    internal void FireMatch(BlockType matchType, int amount)
    {
        if (MatchPerformed != null)
        {
            MatchPerformed(this, new MatchPerformedEventArgs(matchType, amount));
        }
    }

    internal void FireSpeedChanged(int to)
    {
        if (SpeedChanged != null)
        {
            SpeedChanged(this, new EventArgs<int>(to));
        }
    }

    /// <summary>
    /// Listeners receive the item's _baseItem, not the InventoryItem wrapper that was passed in.
    /// </summary>
    internal void FireItemUsed(InventoryItem item)
    {
        if (ItemUsed != null)
        {
			ItemUsed(this, new EventArgs<InactiveInventoryItem>(item._baseItem));
        }
    }

    /// <summary>
    /// Each achievement-style Fire method from here raises its event only when subscribed, with
    /// this publisher as sender and null args.
    /// </summary>
    internal void FireMobKilledInOneHit()
    {
        if (MobKilledInOneHit != null)
        {
            MobKilledInOneHit(this, null);
        }
    }

    internal void FireRangedMobKilledUsingOnlySwordsAndAxes()
    {
        if (RangedMobKilledUsingOnlySwordsAndAxes != null)
        {
            RangedMobKilledUsingOnlySwordsAndAxes(this, null);
        }
    }

    internal void FireArmouredMobKilledWithOnlyOrbsAndStaves()
    {
        if (ArmouredMobKilledWithOnlyOrbsAndStaves != null)
        {
            ArmouredMobKilledWithOnlyOrbsAndStaves(this, null);
        }
    }

    internal void FireMobKilledUsingOnlyOrbs()
    {
        if (MobKilledUsingOnlyOrbs != null)
        {
            MobKilledUsingOnlyOrbs(this, null);
        }
    }

    internal void FireFoodEatenJustInTime()
    {
        if (FoodEatenJustInTime != null)
        {
            FoodEatenJustInTime(this, null);
        }
    }

    internal void FireFiveWithWildcard()
    {
        if (FiveWithWildcard != null)
        {
            FiveWithWildcard(this, null);
        }
    }

    internal void FireChestUnlockedWithOneAction()
    {
        if (ChestUnlockedWithOneAction != null)
        {
            ChestUnlockedWithOneAction(this, null);
        }
    }

    internal void FireChestOpenedWithOnlyKey()
    {
        if (ChestOpenedWithOnlyKey != null)
        {
            ChestOpenedWithOnlyKey(this, null);
        }
    }

    internal void FireBossMobKilled()
    {
        if (BossMobKilled != null)
        {
            BossMobKilled(this, null);
        }
    }

    internal void FireMobKilledJustInTime()
    {
        if (MobKilledJustInTime != null)
        {
            MobKilledJustInTime(this, null);
        }
    }

    internal void FireTripleStrikeByScroll()
    {
        if (TripleStrikeByScroll != null)
        {
            TripleStrikeByScroll(this, null);
        }
    }

    internal void FireItemUnlockedByScroll()
    {
        if (ItemUnlockedByScroll != null)
        {
            ItemUnlockedByScroll(this, null);
        }
    }

    /// <summary>
    /// The payload is the length of the match.
    /// </summary>
    internal void FireLongMatch(int matchLength)
    {
        if (LongMatch != null)
        {
            LongMatch(this, new EventArgs<int>(matchLength));
        }
    }

    internal void FireMobKilledWithScroll()
    {
        if (MobKilledWithScroll != null)
        {
            MobKilledWithScroll(this, null);
        }
    }

    internal void FireMobKilledWithPoision()
    {
        if (MobKilledWithPoision != null)
        {
            MobKilledWithPoision(this, null);
        }
    }

    internal void FireRoomComponentJumped(RoomComponent component)
    {
        if (RoomComponentJumped != null)
        {
            RoomComponentJumped(this, new EventArgs<RoomComponent>(component));
        }
    }

    /// <summary>
    /// The payload is a match count, delivered through a generic int EventArgs.
    /// </summary>
    internal void FireBestMatchesInTenSeconds(int matchCount)
    {
        if (BestMatchesInTenSeconds != null)
        {
            BestMatchesInTenSeconds(this, new EventArgs<int>(matchCount));
        }
    }

    /// <summary>
    /// The time travels with the completed component in RoomComponentCompleteEventArgs.
    /// </summary>
    internal void FireRoomComponentComplete(RoomComponent component, float time)
    {
        if (RoomComponentComplete != null)
        {
            RoomComponentComplete(this, new RoomComponentCompleteEventArgs(component, time));
        }
    }

    internal void FireBlockTapped(BlockType blockType)
    {
        if (BlockTapped != null)
        {
            BlockTapped(this, new EventArgs<BlockType>(blockType));
        }
    }


    /// <summary>
    /// These score milestone methods are public, unlike most Fire methods, which are internal.
    /// </summary>
    public void FireScoredTenMilAtDungeonMaster()
    {
        if (ScoredTenMilAtDungeonMaster != null)
        {
            ScoredTenMilAtDungeonMaster(this, null);
        }
    }

    public void FireScoredTenMilAtExplorer()
    {
        if (ScoredTenMilAtExplorer != null)
        {
            ScoredTenMilAtExplorer(this, null);
        }
    }

    public void FireScoreTenMil()
    {
        if (ScoreTenMil != null)
        {
            ScoreTenMil(this, null);
        }
    }
    /// <summary>
    /// The killed mob travels as the payload, so listeners can tell which mob died.
    /// </summary>
    public void FireMobKilled(InactiveRoomMob mobType)
    {
        if (MobKilled != null)
        {
            MobKilled(this, new EventArgs<InactiveRoomMob>(mobType));
        }
    }

    public void FireTenChain()
    {
        if (TenChain != null)
        {
            TenChain(this, null);
        }
    }

    public void FireTenMilWithAllPotions()
    {
        if (TenMilWithAllPotions != null)
        {
            TenMilWithAllPotions(this, null);
        }
    }
    
    public void FireTwoHundredDamageWithOneAttack()
    {
        if (TwoHundredDamageWithOneAttack != null)
        {
            TwoHundredDamageWithOneAttack(this, null);
        }
    }

    /// <summary>
    /// Bundles who attacked, the damage, any special effect, the amount absorbed and the mob
    /// involved into one AttackResultEventArgs.
    /// </summary>
    internal void FireAttackResult(bool playerAttack, int damageAmount, AttackSpecialEffect specialEffect, int absorbed, InactiveRoomMob mobReference)
    {
        if (AttackResult != null)
        {
            AttackResult(this, new AttackResultEventArgs(playerAttack, damageAmount, specialEffect, absorbed, mobReference));
        }
    }

    internal void FireRangedBlock()
    {
        if (RangedBlock != null)
        {
            // This raises with a new empty EventArgs rather than null, unlike the other no-data
            // events.
            RangedBlock(this, new EventArgs());
        }
    }

    internal void FireLootFound(RoomChestLoot loot)
    {
        if (LootFound != null)
        {
            LootFound(this, new EventArgs<RoomChestLoot>(loot));
        }
    }
}

/// <summary>
/// Holds the list of damage rolls for a player attack. The list is stored as given.
/// </summary>
public class PlayerAttackEventArgs : EventArgs
{
    public List<DamageRoll> rolls;

    public PlayerAttackEventArgs(List<DamageRoll> damageDealt)
    {
        this.rolls = damageDealt;
    }
}

public class ResourceCollectedEventArgs : EventArgs
{
    public int amount;
    public ResourceType resourceType;
	public RewardSource source;

    /// <summary>
    /// The source parameter is optional and defaults to RewardSource.Invariant when a caller omits
    /// it.
    /// </summary>
    public ResourceCollectedEventArgs(int amount, ResourceType resourceType, RewardSource source = RewardSource.Invariant)
    {
        this.amount = amount;
        this.resourceType = resourceType;
		this.source = source;
    }
}
