using UnityEngine;

public class DamageEffect : ItemEffect {
    
    public AttackSource AttackType;
    public int MinDamage;
    public int MaxDamage;
    public static DamageEffect Create(AttackSource attackType, int minDamage, int maxDamage) {
        DamageEffect dameEffefect = ScriptableObject.CreateInstance<DamageEffect>();
        dameEffefect.AttackType = attackType;
        dameEffefect.MinDamage = minDamage;
        dameEffefect.MaxDamage = maxDamage;
        return dameEffefect;
    }
}
