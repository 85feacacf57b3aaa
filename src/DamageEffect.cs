/*
 * Describes an item effect that deals damage of one attack source, within a minimum-to-maximum
 * range, and is built through Create instead of a constructor.
 */
using UnityEngine;

public class DamageEffect : ItemEffect {
    
    public AttackSource AttackType;
    public int MinDamage;
    public int MaxDamage;
    public static DamageEffect Create(AttackSource attackType, int minDamage, int maxDamage) {
        DamageEffect damageEffect = ScriptableObject.CreateInstance<DamageEffect>();
        damageEffect.AttackType = attackType;
        damageEffect.MinDamage = minDamage;
        damageEffect.MaxDamage = maxDamage;
        return damageEffect;
    }
}
