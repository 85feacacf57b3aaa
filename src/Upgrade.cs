/*
 * Defines an upgrade asset that holds a name, a level and four currency costs, exposed through
 * read-only properties, plus nine subclasses that each add one or two effect values. Every
 * subclass builds its instances through a static Create, which calls
 * ScriptableObject.CreateInstance and then copies all the arguments into fields. The base cost
 * fields are public so these factories can write them directly. Values are stored as given, with
 * no range or sign checks.
 */
using UnityEngine;

/// <summary>
/// UpgradePanel compares UpgradeLevel against a maximum and scales the four costs through a filter
/// before showing them.
/// </summary>
public class Upgrade : ScriptableObject
{
    public string _upgradeName;
    public int _upgradeLevel;
    public int _goldCost;
    public int _nuggetCost;
    public int _shardCost;
    public int _crystalCost;

    public string UpgradeName
    {
        get { return _upgradeName; }
    }

    public int UpgradeLevel
    {
        get { return _upgradeLevel; }
    }
    public int GoldCost
    {
        get { return _goldCost; }
    }
    public int NuggetCost
    {
        get { return _nuggetCost; }
    }
    public int ShardCost
    {
        get { return _shardCost; }
    }
    public int CrystalCost
    {
        get { return _crystalCost; }
    }
}

/// <summary>
/// Create's bonusPercentDamage argument is stored as bonusPercent.
/// </summary>
public class ArmourHardnessUpgrade: Upgrade
{
    public int bonusPercent;



    public static ArmourHardnessUpgrade Create(string upgradeName, int upgradeLevel, int goldCost, int nuggetCost, int shardCost, int crystalCost, int bonusPercentDamage)
    {
        // Every Create follows this pattern: first the subclass value, then the six shared base
        // fields in the same order.
        ArmourHardnessUpgrade me = CreateInstance<ArmourHardnessUpgrade>();

        me.bonusPercent = bonusPercentDamage;
        me._upgradeName = upgradeName;
        me._upgradeLevel = upgradeLevel;
        me._goldCost = goldCost;
        me._nuggetCost = nuggetCost;
        me._shardCost = shardCost;
        me._crystalCost = crystalCost;

        return me;
    }

}

/// <summary>
/// Adds a countdown increase, copied unchanged from Create's last argument.
/// </summary>
public class ArmourMaterialUpgrade : Upgrade
{
    public int countdownIncrease;



    public static ArmourMaterialUpgrade Create(string upgradeName, int upgradeLevel, int goldCost, int nuggetCost, int shardCost, int crystalCost, int countdownIncrease)
    {
        ArmourMaterialUpgrade me = CreateInstance<ArmourMaterialUpgrade>();

        me.countdownIncrease = countdownIncrease;
        me._upgradeName = upgradeName;
        me._upgradeLevel = upgradeLevel;
        me._goldCost = goldCost;
        me._nuggetCost = nuggetCost;
        me._shardCost = shardCost;
        me._crystalCost = crystalCost;

        return me;
    }

}

/// <summary>
/// Adds a percentage reduction value.
/// </summary>
public class ArmourTypeUpgrade : Upgrade
{
    public int percentReduction;



    public static ArmourTypeUpgrade Create(string upgradeName, int upgradeLevel, int goldCost, int nuggetCost, int shardCost, int crystalCost, int percentReduction)
    {
        ArmourTypeUpgrade me = CreateInstance<ArmourTypeUpgrade>();

        me.percentReduction = percentReduction;
        me._upgradeName = upgradeName;
        me._upgradeLevel = upgradeLevel;
        me._goldCost = goldCost;
        me._nuggetCost = nuggetCost;
        me._shardCost = shardCost;
        me._crystalCost = crystalCost;

        return me;
    }
}

/// <summary>
/// Adds a damage range as two ints. Create stores them as given and does not check that minDamage
/// is at most maxDamage.
/// </summary>
public class RingDecorationUpgrade : Upgrade
{
    public int minDamage;
    public int maxDamage;



    public static RingDecorationUpgrade Create(string upgradeName, int upgradeLevel, int goldCost, int nuggetCost, int shardCost, int crystalCost, int minDamage, int maxDamage)
    {
        RingDecorationUpgrade me = CreateInstance<RingDecorationUpgrade>();
        me.minDamage = minDamage;
        me.maxDamage = maxDamage;
        me._upgradeName = upgradeName;
        me._upgradeLevel = upgradeLevel;
        me._goldCost = goldCost;
        me._nuggetCost = nuggetCost;
        me._shardCost = shardCost;
        me._crystalCost = crystalCost;

        return me;
    }

}

/// <summary>
/// The only subclass whose extra value is a float, chanceToSpecial.
/// </summary>
public class RingMaterialUpgrade : Upgrade
{
    public float chanceToSpecial;



    public static RingMaterialUpgrade Create(string upgradeName, int upgradeLevel, int goldCost, int nuggetCost, int shardCost, int crystalCost, float chanceToSpecial)
    {
        RingMaterialUpgrade me = CreateInstance<RingMaterialUpgrade>();

        me.chanceToSpecial = chanceToSpecial;
        me._upgradeName = upgradeName;
        me._upgradeLevel = upgradeLevel;
        me._goldCost = goldCost;
        me._nuggetCost = nuggetCost;
        me._shardCost = shardCost;
        me._crystalCost = crystalCost;

        return me;
    }

}

/// <summary>
/// Same shape as ArmourHardnessUpgrade: the bonusPercentDamage argument becomes bonusPercent.
/// </summary>
public class RingSettingUpgrade : Upgrade
{
    public int bonusPercent;



    public static RingSettingUpgrade Create(string upgradeName, int upgradeLevel, int goldCost, int nuggetCost, int shardCost, int crystalCost, int bonusPercentDamage)
    {
        RingSettingUpgrade me = CreateInstance<RingSettingUpgrade>();

        me.bonusPercent = bonusPercentDamage;
        me._upgradeName = upgradeName;
        me._upgradeLevel = upgradeLevel;
        me._goldCost = goldCost;
        me._nuggetCost = nuggetCost;
        me._shardCost = shardCost;
        me._crystalCost = crystalCost;

        return me;
    }

}

/// <summary>
/// Adds a bonus percentage, taken from Create's last argument.
/// </summary>
public class ShieldMaterialUpgrade : Upgrade
{
    public int bonusPercent;



    public static ShieldMaterialUpgrade Create(string upgradeName, int upgradeLevel, int goldCost, int nuggetCost, int shardCost, int crystalCost, int bonusPercent)
    {
        ShieldMaterialUpgrade me = CreateInstance<ShieldMaterialUpgrade>();

        me.bonusPercent = bonusPercent;
        me._upgradeName = upgradeName;
        me._upgradeLevel = upgradeLevel;
        me._goldCost = goldCost;
        me._nuggetCost = nuggetCost;
        me._shardCost = shardCost;
        me._crystalCost = crystalCost;

        return me;
    }

}

/// <summary>
/// Adds a maximum shield count.
/// </summary>
public class ShieldSizeUpgrade : Upgrade
{
    public int maxShields;



    public static ShieldSizeUpgrade Create(string upgradeName, int upgradeLevel, int goldCost, int nuggetCost, int shardCost, int crystalCost, int maxShields)
    {
        ShieldSizeUpgrade me = CreateInstance<ShieldSizeUpgrade>();

        me.maxShields = maxShields;
        me._upgradeName = upgradeName;
        me._upgradeLevel = upgradeLevel;
        me._goldCost = goldCost;
        me._nuggetCost = nuggetCost;
        me._shardCost = shardCost;
        me._crystalCost = crystalCost;

        return me;
    }

}

/// <summary>
/// Adds a count of shields gained per match.
/// </summary>
public class ShieldTypeUpgrade : Upgrade
{
    public int shieldsPerMatch;



    public static ShieldTypeUpgrade Create(string upgradeName, int upgradeLevel, int goldCost, int nuggetCost, int shardCost, int crystalCost, int shieldsPerMatch)
    {
        ShieldTypeUpgrade me = CreateInstance<ShieldTypeUpgrade>();

        me.shieldsPerMatch = shieldsPerMatch;
        me._upgradeName = upgradeName;
        me._upgradeLevel = upgradeLevel;
        me._goldCost = goldCost;
        me._nuggetCost = nuggetCost;
        me._shardCost = shardCost;
        me._crystalCost = crystalCost;

        return me;
    }
}
