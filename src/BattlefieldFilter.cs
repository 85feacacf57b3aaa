/*
 * Adjusts battle values according to perks the player has acquired and potions that are active.
 * Each method takes a base amount, or none, checks the relevant perks in the database and potions
 * through SerialisationHelper on every call, and returns the adjusted value. Init caches the
 * database from ObjectBroker and derives paradigmMod from the saved paradigm level. paradigmMod
 * scales enemy health, enemy damage and projectile damage. Start calls Init, so perk methods need
 * Start or an explicit Init first, or _theDatabase is unset.
 */
using System;
using UnityEngine;

public class BattlefieldFilter : MonoBehaviour 
{
    /// <summary>
    /// Perk names, passed to the database's GetPerk as lookup keys.
    /// </summary>
    private const string pLearned = "Learned";
    private const string pLucky = "Lucky";
    private const string pTriumphant = "Triumphant";
    private const string pTreasurer = "Treasurer";
    private const string pTurtle = "Turtle";
    private const string pSpikyArmour = "Spiky Armor";
    private const string pKeenEyed = "Keen Eyed";
    private const string pNinja = "Ninja";
    private const string pFastHands = "Fast Hands";
    private const string pMasterBuilder = "Master Builder";
    private const string pThriller = "Thriller";
    private const string pFleetFooted = "Fleet Footed";
    private const string pLootLust = "Loot Lust";
    private const string pMage = "Mage";
    private const string pEpicure = "Epicure";
    private const string pMerciless = "Merciless";
    private const string pMasterStaffmaker = "Staffmaker";
    private const string pBlacksmith = "Blacksmith";
    private const string pFancyFootwork = "Fancy Footwork";
    private const string pBigPockets = "Big Pockets";
    private const string pArmourPiercing = "Armour Piercing";
    private const string pLockpicker = "Lockpicker";
    private const string pEnchanter = "Enchanter";
    private const string pMasterArmourer = "Armourer";
    private const string pTinker = "Tinker";
    private const string pTank = "Tank";
    private const string pShieldsmith = "Shieldsmith";
    private const string pDragonslayer = "Dragonslayer";
    private const string pHighRoller = "High Roller";
    private const string pResourceful = "Resourceful";
    private const string pChainmaker = "Chainmaker";

    /// <summary>
    /// Potion names, passed to SerialisationHelper.IsPotionActive.
    /// </summary>
    private const string poLabourers = "Peasant's Tonic";
    private const string poGamblers = "Gambler's Brew";
    private const string poSecurity = "Flask of Security";
    private const string poMidas = "Potion of Midas";
    private const string poBottledWind = "Bottled Wind";
    private const string poHeros = "Hero's Elixir";
    private const string poPhilanthropic = "Philanthropic Brew"; 
    private const string poInvulnerability = "Potion of Invulnerability";
    private const string poHoldfast = "Potion of Holdfast";



    /// <summary>
    /// Supplies the CollectionRate and ScoreModifier integer multipliers used by Wood, Stone and
    /// Score.
    /// </summary>
    public Rank battlefieldRank;

    public Database _theDatabase;

    /// <summary>
    /// A value of 1 means no enemy scaling; MobHealth, MobDamage and ProjectileDamage skip the
    /// multiply in that case.
    /// </summary>
    public float paradigmMod = 1f;

	void Start () 
    {
        Init();
	}

    public void Init()
    {
        _theDatabase = ObjectBroker.Get().Database;

        int paraLevel = SerialisationHelper.Get().GetParadigmLevel();
        if (paraLevel >= 1)
        {
            // Compounds 20% per level above the first: level 1 gives 1.2^0 = 1 and level 3 gives
            // 1.2^2 = 1.44. A level of 0 or below leaves the value at 1.
            paradigmMod = Mathf.Pow(1.2f, paraLevel - 1);
        }
    }

    /// <summary>
    /// Treasurer adds 10% only to gold from loot, so 100 becomes 110. Invulnerability zeroes gold
    /// from any source, and it is checked after the perk so it always wins.
    /// </summary>
    public int Gold(int originalAmount, ResourceSource source)
    {
        if (_theDatabase.GetPerk(pTreasurer).Aquired && source == ResourceSource.Loot)
        {
            originalAmount = Convert.ToInt32(originalAmount * 1.1f);
        }

        if (SerialisationHelper.IsPotionActive(poInvulnerability))
            return 0;

        return originalAmount;
    }

    /// <summary>
    /// Steps run in a fixed order, and each rounding happens before the next multiply. Keen Eyed
    /// adds 10%, board-sourced wood is multiplied by the rank's CollectionRate, then Peasant's
    /// Tonic adds 50%. For example, 10 becomes 11, then 22 with a rate of 2, then 33.
    /// Invulnerability still returns 0.
    /// </summary>
    public int Wood(int originalAmount, ResourceSource source)
    {
        if (_theDatabase.GetPerk(pKeenEyed).Aquired)
        {
            originalAmount = Convert.ToInt32(originalAmount * 1.1f);
        }

        if (source == ResourceSource.Board)
        {
            originalAmount *= battlefieldRank.CollectionRate;
        }

        if (SerialisationHelper.IsPotionActive(poLabourers))
        {
            originalAmount = Convert.ToInt32(originalAmount * 1.5f);
        }

        if (SerialisationHelper.IsPotionActive(poInvulnerability))
            return 0;

        return originalAmount;
    }

    /// <summary>
    /// Applies the same pipeline as Wood, in the same order.
    /// </summary>
    public int Stone(int originalAmount, ResourceSource source)
    {
        if (_theDatabase.GetPerk(pKeenEyed).Aquired)
        {
            originalAmount = Convert.ToInt32(originalAmount * 1.1f);
        }

        if (source == ResourceSource.Board)
        {
            originalAmount *= battlefieldRank.CollectionRate;
        }

        if (SerialisationHelper.IsPotionActive(poLabourers))
        {
            originalAmount = Convert.ToInt32(originalAmount * 1.5f);
        }

        if (SerialisationHelper.IsPotionActive(poInvulnerability))
            return 0;

        return originalAmount;
    }

    /// <summary>
    /// Learned adds 10%, but either Peasant's Tonic or Invulnerability zeroes the experience.
    /// </summary>
    public int Exp(int originalAmount)
    {
        if (_theDatabase.GetPerk(pLearned).Aquired)
        {
            originalAmount = Convert.ToInt32(originalAmount * 1.1f);
        }

        if (SerialisationHelper.IsPotionActive(poLabourers))
        {
            return 0;
        }
        if (SerialisationHelper.IsPotionActive(poInvulnerability))
            return 0;

        return originalAmount;
    }

    /// <summary>
    /// Applies the rank multiplier first, then the compounding bonuses, rounding after each one.
    /// Convert.ToInt32 rounds to the nearest integer, with ties going to the even value. For
    /// example, 100 with ScoreModifier 2 gives 200; Flask of Security gives 230; Hero's Elixir
    /// gives 287.5, which rounds to 288.
    /// </summary>
    public int Score(int originalAmount)
    {
        originalAmount *= battlefieldRank.ScoreModifier;

        if (SerialisationHelper.IsPotionActive(poSecurity))
        {
            originalAmount = Convert.ToInt32(originalAmount * 1.15f);
        }

        if (SerialisationHelper.IsPotionActive(poHeros))
        {
            originalAmount = Convert.ToInt32(originalAmount * 1.25f);
        }

        if (SerialisationHelper.IsPotionActive(poHoldfast))
        {
            originalAmount = Convert.ToInt32(originalAmount * 1.25f);
        }

        if (_theDatabase.GetPerk(pHighRoller).Aquired)
        {
            originalAmount = Convert.ToInt32(originalAmount * 1.1f);
        }

        return originalAmount;
    }

    /// <summary>
    /// Works like the integer overload. Each potion or perk step passes through Convert.ToInt32, so
    /// once any of them applies the result is a whole number. The rank multiply alone keeps
    /// fractions.
    /// </summary>
    public float Score(float originalAmount)
    {
        originalAmount *= battlefieldRank.ScoreModifier;

        if (SerialisationHelper.IsPotionActive(poSecurity))
        {
            originalAmount = Convert.ToInt32(originalAmount * 1.15f);
        }

        if (SerialisationHelper.IsPotionActive(poHeros))
        {
            originalAmount = Convert.ToInt32(originalAmount * 1.25f);
        }

        if (SerialisationHelper.IsPotionActive(poHoldfast))
        {
            originalAmount = Convert.ToInt32(originalAmount * 1.25f);
        }

        if (_theDatabase.GetPerk(pHighRoller).Aquired)
        {
            originalAmount = Convert.ToInt32(originalAmount * 1.1f);
        }
        return originalAmount;
    }

    /// <summary>
    /// Lucky adds 10 points before the landscape penalty. Outside portrait the chance is then
    /// scaled by 0.6, so 20 with Lucky gives 30 and then 18.
    /// </summary>
    internal float FindChance(float originalAmount)
    {
        if (_theDatabase.GetPerk(pLucky).Aquired)
        {
            originalAmount += 10;
        }

        if (!Locator.Portrait)
            originalAmount *= 0.6f;

        return originalAmount;

    }

    internal int BuildingCost(int originalAmount)
    {
        return originalAmount;
    }

    internal float KillEnergyBonus(float originalAmount)
    {
        if (_theDatabase.GetPerk(pTriumphant).Aquired)
        {
            originalAmount *= 1.3f;
        }
        return originalAmount;
    }

    /// <summary>
    /// Returns a block fraction outright rather than adjusting an input: 0.25 with Turtle,
    /// otherwise 0.
    /// </summary>
    internal float RangedBlockChance()
    {
        if (_theDatabase.GetPerk(pTurtle).Aquired)
        {
            return .25f;
        }

        return 0f;
    }

    /// <summary>
    /// Reflects 10% of the incoming damage, rounded, with Spiky Armor (30 gives 3). Without the
    /// perk it returns 0.
    /// </summary>
    internal int ThornsDamage(int originalDamage)
    {
        if (_theDatabase.GetPerk(pSpikyArmour).Aquired)
        {
            originalDamage = Convert.ToInt32(originalDamage * .1f);

        }
        else
        {
            originalDamage = 0;
        }
        return originalDamage;
    }

    /// <summary>
    /// Item cost is 6, or 5 with Fast Hands.
    /// </summary>
    internal int ItemCost()
    {
        if (_theDatabase.GetPerk(pFastHands).Aquired)
        {
            return 5;
        }

        return 6;
    }

    /// <summary>
    /// Master Builder takes 10% off, so 200 becomes 180.
    /// </summary>
    internal int BuildingUpgradeCost(int originalAmount)
    {
        if (_theDatabase.GetPerk(pMasterBuilder).Aquired)
        {
            originalAmount = Convert.ToInt32(originalAmount * .9f);
        }

        return originalAmount;
    }

    /// <summary>
    /// Flat energy bonus: 20 with Thriller, otherwise 0.
    /// </summary>
    internal int FiveTileEnergyBonus()
    {
        if (_theDatabase.GetPerk(pThriller).Aquired)
        {
            return 20;
        }

        return 0;
    }

    /// <summary>
    /// Bonuses add points rather than multiplying: Ninja adds 5 and Gambler's Brew adds 25, so 10
    /// becomes 40 with both.
    /// </summary>
    internal float CriticalStrikeChance(float originalAmount)
    {
        if (_theDatabase.GetPerk(pNinja).Aquired)
        {
            originalAmount += 5;
        }

        if (SerialisationHelper.IsPotionActive(poGamblers))
        {
            originalAmount += 25;
        }

        return originalAmount;
    }

    /// <summary>
    /// Fixed starting speed of 100, unaffected by perks or potions.
    /// </summary>
    internal int StartingSpeed()
    {
        return 100;
    }

    internal float UnlockEnergyBonus(float originalAmount)
    {
        if (_theDatabase.GetPerk(pLootLust).Aquired)
        {
            originalAmount *= 1.3f;
        }

        return originalAmount;
    }

    /// <summary>
    /// Float variant of the Epicure bonus. FoodBonus applies the same 1.5 factor to integers, with
    /// rounding.
    /// </summary>
    internal float FoodEffect(float originalAmount)
    {
        if (_theDatabase.GetPerk(pEpicure).Aquired)
        {
            originalAmount *= 1.5f;
        }

        return originalAmount;
    }

    /// <summary>
    /// Staffmaker takes 5% off, so 100 becomes 95.
    /// </summary>
    internal int StaffUpgradeCost(int originalAmount)
    {
        if (_theDatabase.GetPerk(pMasterStaffmaker).Aquired)
        {
            originalAmount = Convert.ToInt32(originalAmount * .95f);
        }

        return originalAmount;
    }

    internal int WeaponUpgradeCost(int originalAmount)
    {
        if (_theDatabase.GetPerk(pBlacksmith).Aquired)
        {
            originalAmount = Convert.ToInt32(originalAmount * .95f);
        }
        return originalAmount;
    }

    /// <summary>
    /// Multiplier applied to critical hits: 2, or 3 with Merciless.
    /// </summary>
    internal int CriticalDamageModifier()
    {
        if (_theDatabase.GetPerk(pMerciless).Aquired)
            return 3;
        return 2;
    }

    /// <summary>
    /// Mage adds 10 points and Gambler's Brew adds 25, both additively.
    /// </summary>
    internal float StaffEffectChance(float originalAmount)
    {
        if (_theDatabase.GetPerk(pMage).Aquired)
        {
            originalAmount += 10;
        }

        if (SerialisationHelper.IsPotionActive(poGamblers))
        {
            originalAmount += 25;
        }

        return originalAmount;
    }

    internal int ArmourUpgradeCost(int originalAmount)
    {
        if (_theDatabase.GetPerk(pMasterArmourer).Aquired)
        {
            originalAmount = Convert.ToInt32(originalAmount * .95f);
        }

        Debug.Log("ConvertedAmount is " + originalAmount);


        return originalAmount;
    }

    /// <summary>
    /// Armour Piercing closes half the gap between the value and 1. For example, 0.4 leaves 0.6,
    /// half of which is 0.3, giving 0.7.
    /// </summary>
    internal float EnemyArmourReduction(float originalAmount)
    {
        if (_theDatabase.GetPerk(pArmourPiercing).Aquired)
        {
            float leftover = 1 - originalAmount;
            float reducedByHalf = leftover / 2;
            originalAmount = originalAmount + reducedByHalf;
        }

        return originalAmount;
    }

    /// <summary>
    /// Enchanter makes staff effects last 1.5 times as long.
    /// </summary>
    internal float StaffEffectLength(float originalAmount)
    {
        if (_theDatabase.GetPerk(pEnchanter).Aquired)
        {
            return originalAmount * 1.5f;
        }

        return originalAmount;
    }

    /// <summary>
    /// Dodge fraction: 0.05 with Fancy Footwork, otherwise 0.
    /// </summary>
    internal float DodgeChance()
    {
        if (_theDatabase.GetPerk(pFancyFootwork).Aquired)
        {
            return 0.05f;
        }

        return 0;
    }

    /// <summary>
    /// Item slots: 2, or 3 with Big Pockets.
    /// </summary>
    internal int ItemSlots()
    {
        if (_theDatabase.GetPerk(pBigPockets).Aquired)
        {
            return 3;
        }
        return 2;
    }

    /// <summary>
    /// Lockpicker removes one lock and Flask of Security adds one, so together they cancel. The
    /// result never drops below 1: a single lock with Lockpicker alone still gives 1.
    /// </summary>
    internal int ComponentLocks(int originalAmount)
    {
        if (_theDatabase.GetPerk(pLockpicker).Aquired)
        {
            originalAmount--;
        }

        if (SerialisationHelper.IsPotionActive(poSecurity))
        {
            originalAmount++;
        }

        return Mathf.Max(originalAmount, 1);
    }

    internal int FoodBonus(int originalAmount)
    {
        if (_theDatabase.GetPerk(pEpicure).Aquired)
        {
            originalAmount = Convert.ToInt32(originalAmount * 1.5f);
        }

        return originalAmount;
    }

    /// <summary>
    /// Fast Hands also grants 3 backpacks at the start; without it the player starts with none.
    /// </summary>
    internal int StartBackpacks()
    {
        if (_theDatabase.GetPerk(pFastHands).Aquired)
            return 3;

        return 0;
    }

    /// <summary>
    /// Shieldsmith takes 5% off the shield upgrade cost.
    /// </summary>
    internal int ShieldUpgradeCost(int originalAmount)
    {
        if (_theDatabase.GetPerk(pShieldsmith).Aquired)
        {
            return Convert.ToInt32(originalAmount * 0.95f);
        }

        return originalAmount;
    }

    /// <summary>
    /// With Tank, the player starts with half the maximum shield, rounded with ties to even, so 5
    /// gives 2. Otherwise the player starts with 0.
    /// </summary>
    internal int StartShieldModifier(int max)
    {
        if (_theDatabase.GetPerk(pTank).Aquired)
        {
            return Convert.ToInt32(max/2f);
        }
        return 0;
    }

    internal bool ResourcefulUnlocked()
    {
        if (_theDatabase.GetPerk(pResourceful).Aquired)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reports whether Potion of Midas is active and has no other effect.
    /// </summary>
    internal bool HadMidas()
    {
        return SerialisationHelper.IsPotionActive(poMidas);
    }

    internal bool HadPhilanthropic()
    {
        return SerialisationHelper.IsPotionActive(poPhilanthropic);
    }

    /// <summary>
    /// Hero's Elixir applies before paradigm scaling. For example, 100 becomes 150, and at paradigm
    /// level 2 (factor 1.2) becomes 180.
    /// </summary>
    internal int MobHealth(int originalAmount)
    {
        if (SerialisationHelper.IsPotionActive(poHeros))
        {
            originalAmount = Convert.ToInt32(originalAmount * 1.5f);
        }

        if (paradigmMod != 1f)
            originalAmount = Convert.ToInt32(originalAmount * paradigmMod);

        return originalAmount;
    }

    /// <summary>
    /// Potion of Holdfast raises enemy damage by 30% before paradigm scaling.
    /// </summary>
    internal int MobDamage(int originalAmount)
    {
        if (SerialisationHelper.IsPotionActive(poHoldfast))
        {
            originalAmount = Convert.ToInt32(originalAmount * 1.3f);
        }

        if (paradigmMod != 1f)
            originalAmount = Convert.ToInt32(originalAmount * paradigmMod);

        return originalAmount;
    }

    /// <summary>
    /// Bottled Wind returns 0 before paradigm scaling is considered, so no level makes projectiles
    /// hurt.
    /// </summary>
    internal int ProjectileDamage(int originalAmount)
    {
        if (SerialisationHelper.IsPotionActive(poBottledWind))
        {
            return 0;
        }

        if (paradigmMod != 1f)
        {
            return Convert.ToInt32(originalAmount*paradigmMod);
        }

        return originalAmount;
    }

    /// <summary>
    /// Bottled Wind raises damage from other sources by 30%. No paradigm scaling is applied here.
    /// </summary>
    internal int NonProjectileDamage(int originalAmount)
    {
        if (SerialisationHelper.IsPotionActive(poBottledWind))
        {
            originalAmount = Convert.ToInt32(originalAmount * 1.3f);
        }

        return originalAmount;
    }

    /// <summary>
    /// Gambler's Brew cuts weapon damage by 25%, which offsets its chance bonuses.
    /// </summary>
    internal int WeaponDamage(int originalAmount)
    {
        if (SerialisationHelper.IsPotionActive(poGamblers))
        {
            originalAmount = Convert.ToInt32(originalAmount * 0.75f);
        }

        return originalAmount;
    }

    /// <summary>
    /// Invulnerability doubles the shields gained per match, alongside doubling MaxShields and
    /// zeroing resources and experience.
    /// </summary>
    internal int ShieldsPerMatch(int originalAmount)
    {
        if (SerialisationHelper.IsPotionActive(poInvulnerability))
        {
            originalAmount = originalAmount * 2;
        }

        return originalAmount;
    }

    internal int MaxShields(int originalAmount)
    {
        if (SerialisationHelper.IsPotionActive(poInvulnerability))
        {
            originalAmount = originalAmount * 2;
        }
        return originalAmount;
    }

    /// <summary>
    /// Tinker raises item damage by 25%.
    /// </summary>
    internal int ItemDamage(int originalAmount)
    {
        if (_theDatabase.GetPerk(pTinker).Aquired)
        {
            originalAmount = Convert.ToInt32(originalAmount * 1.25f);
        }


        return originalAmount;
    }

    /// <summary>
    /// Damage multiplier against bosses: 1.2 with Dragonslayer, otherwise 1.
    /// </summary>
    internal float BossDamageModifier()
    {
        if (_theDatabase.GetPerk(pDragonslayer).Aquired)
        {
            return 1.2f;
        }

        return 1.0f;
    }

    /// <summary>
    /// Chain boost time: 6 with Chainmaker, otherwise 0.
    /// </summary>
    internal int ChainBoostTime()
    {
        if (_theDatabase.GetPerk(pChainmaker).Aquired)
        {
            return 6;
        }
        return 0;
    }

}
