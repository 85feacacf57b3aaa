/*
 * Weapon built from material, type and sharpness upgrades. The material's damage bonus percent
 * scales the type's damage range and the sharpness's critical chance, and RollDamage draws one
 * physical damage value from that range.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Weapon : ScriptableObject {

	public WeaponMaterialUpgrade _material;
	public WeaponTypeUpgrade _weaponType;
	public WeaponSharpnessUpgrade _sharpness;
    
	public List<ItemModifier> _modifiers;

	public List<ItemModifier> Modifiers { get { return _modifiers; } }
	public WeaponMaterialUpgrade Material { get { return _material; }
		set { _material = value; } }
	public WeaponTypeUpgrade WeaponType { get { return _weaponType; }
		set { _weaponType = value; } }
	public WeaponSharpnessUpgrade Sharpness { get { return _sharpness; }
		set { _sharpness = value; } }

	public string GetName() {
		return string.Format("{0} {1} {2}", _sharpness.UpgradeName, _material.UpgradeName, _weaponType.UpgradeName);
	}

	public int GetMinDamage() {
		return Convert.ToInt32(_weaponType.minDamage * ((100 + _material.bonusPercentDamage) / 100f));
	}

	public int GetMaxDamage() {
		return Convert.ToInt32(_weaponType.maxDamage * ((100 + _material.bonusPercentDamage) / 100f));
	}

	public List<DamageRoll> RollDamage() {
		List<DamageRoll> rolledModifiers = new List<DamageRoll>();

		// Integer Range excludes its upper bound, hence the +1: minDamage 4 and maxDamage 8 with
		// bonus 25 become 5 and 10, and rolls fall in 5 to 10.
		rolledModifiers.Add(DamageRoll.Create(UnityEngine.Random.Range(GetMinDamage(), GetMaxDamage() + 1), DamageType.Physical));

		return rolledModifiers;
	}

	public static Weapon Create(WeaponMaterialUpgrade material, WeaponTypeUpgrade weaponType, WeaponSharpnessUpgrade weaponSharpness) {
		Weapon weapon = CreateInstance<Weapon>();
		weapon._material = material;
		weapon._weaponType = weaponType;
		weapon._sharpness = weaponSharpness;

		return weapon;
	}

    internal float GetCritChance() {
        // Uses the material's damage bonus too: criticalChance 8 with bonus 25 gives 10.
        return Convert.ToSingle(_sharpness.criticalChance * ((100 + _material.bonusPercentDamage) / 100f));
    }
}
