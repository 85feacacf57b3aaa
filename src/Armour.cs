/*
 * Armour assembled from material, type and hardness upgrades. The hardness bonus percent scales
 * both the type's damage reduction and the material's countdown increase, and the two Modifier
 * methods turn those whole-number percentages into multipliers.
 */
using UnityEngine;
using System;

public class Armour : ScriptableObject {
	
	public ArmourMaterialUpgrade _armourMaterial;
	public ArmourTypeUpgrade _armourType;
    public ArmourHardnessUpgrade _armourHardness;

	public ArmourMaterialUpgrade ArmourMaterial { get { return _armourMaterial; } set { _armourMaterial = value; } }
	public ArmourTypeUpgrade ArmourType { get { return _armourType; } set { _armourType = value; } }
    public ArmourHardnessUpgrade ArmourHardness { get { return _armourHardness; } set { _armourHardness = value; } }

    public string GetName() {
		return string.Format("{0} {1} {2}", _armourHardness.UpgradeName, _armourMaterial.UpgradeName, _armourType.UpgradeName);
	}

    public static Armour Create(ArmourMaterialUpgrade material, ArmourTypeUpgrade type, ArmourHardnessUpgrade hardness) {
        Armour thisArmour = CreateInstance<Armour>();
        thisArmour._armourMaterial = material;
        thisArmour._armourType = type;
        thisArmour._armourHardness = hardness;
        return thisArmour;
    }

    internal float GetDamageModifier() {
        // A reduction of 25 gives 0.75, so damage is scaled to three quarters.
        return 1f - GetDamageReduction() / 100f;
    }

    internal int GetDamageReduction() {
        return Convert.ToInt32(_armourType.percentReduction * ((100 + _armourHardness.bonusPercent) /100f));
    }

    internal int GetCountdownDelay() {
        // Convert.ToInt32 rounds halves to even: countdownIncrease 10 with bonus 25 gives 12.5,
        // kept as 12, which GetCountdownModifier returns as 0.12.
        return Convert.ToInt32(_armourMaterial.countdownIncrease * ((100 + _armourHardness.bonusPercent) /100f));
    }

    internal float GetCountdownModifier() {
        int delay = GetCountdownDelay();
        return delay / 100f;
    }
}
