/*
 * Data for one kind of room mob, with combat stats, sprites and rewards, built through Create
 * because a ScriptableObject is made with CreateInstance rather than a constructor.
 */
using UnityEngine;

public class InactiveRoomMob : ScriptableObject
{
    /// <summary>
    /// Matched as an exact string elsewhere, such as for the Treant and dragon achievements, and
    /// shown in attack messages.
    /// </summary>
    public string MobName;
    public int Level;
    public string SpriteName;
    public string DeadSprite;
    public bool IsRanged;

    public int HitPoints;
    public float TimeBetweenAttacks;

    public int MinDamage;
    public int MaxDamage;
    public float PhysicalModifier;
    public float MagicalModifier;
    public bool Floating;
    public int ExpReward;
    public bool IsBoss;

    public static InactiveRoomMob Create(string mobName, int level, string spriteName, string deadSprite, bool isRanged, int hitPoints,
                                         float timeBetween,
                                         int minDamage, int maxDamage, float physicalModifier, float magicalModifier, bool isFloating, int reward,
                                         bool isBoss = false)
    {
        InactiveRoomMob mob = CreateInstance<InactiveRoomMob>();
        mob.MobName = mobName;
        mob.Level = level;
        mob.SpriteName = spriteName;
        mob.DeadSprite = deadSprite;
        mob.IsRanged = isRanged;
        mob.HitPoints = hitPoints;
        mob.TimeBetweenAttacks = timeBetween;
        mob.MinDamage = minDamage;
        mob.MaxDamage = maxDamage;
        mob.PhysicalModifier = physicalModifier;
        mob.MagicalModifier = magicalModifier;
        mob.Floating = isFloating;
        mob.ExpReward = reward;
        mob.IsBoss = isBoss;
        return mob;
    }
}
