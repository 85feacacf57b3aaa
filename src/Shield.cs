/*
 * Shield built from material, type and size upgrades; the material's bonus percent scales both the
 * size's shield cap and the type's shields gained per match. Callers may pass a BattlefieldFilter,
 * which receives the scaled, rounded value and returns the final one.
 */
using UnityEngine;
using System;

public class Shield : ScriptableObject {
	
	public ShieldMaterialUpgrade _shieldMaterial;
	public ShieldTypeUpgrade _shieldType;
    public ShieldSizeUpgrade _shieldSize;

	public ShieldMaterialUpgrade ShieldMaterial { get { return _shieldMaterial; } set { _shieldMaterial = value; } }
	public ShieldTypeUpgrade ShieldType { get { return _shieldType; } set { _shieldType = value; } }
    public ShieldSizeUpgrade ShieldSize { get { return _shieldSize; } set { _shieldSize = value; } }
	public string GetName() {
		return string.Format("{0} {1} {2}", _shieldSize.UpgradeName, _shieldMaterial.UpgradeName, _shieldType.UpgradeName);
	}

    public static Shield Create(ShieldMaterialUpgrade material, ShieldTypeUpgrade type, ShieldSizeUpgrade size) {
        Shield thisShield = CreateInstance<Shield>();
        thisShield._shieldMaterial = material;
        thisShield._shieldType = type;
        thisShield._shieldSize = size;
        return thisShield;
    }

    /// <summary>
    /// maxShields 5 with bonus 20 gives 6 before any filter is applied.
    /// </summary>
    internal int GetMaxShields(BattlefieldFilter filter = null) {
        if(filter != null) {
            return filter.MaxShields(Convert.ToInt32(_shieldSize.maxShields * ((100 + _shieldMaterial.bonusPercent) / 100f)));
        }
        return Convert.ToInt32(_shieldSize.maxShields * ((100 + _shieldMaterial.bonusPercent) / 100f));
    }

    internal int GetShieldsPerMatch(BattlefieldFilter filter = null) {
        if(filter != null) {
            return filter.ShieldsPerMatch(Convert.ToInt32(_shieldType.shieldsPerMatch * ((100 + _shieldMaterial.bonusPercent) / 100f)));
        }
        // Convert.ToInt32 rounds halves to even: shieldsPerMatch 1 with bonus 50 gives 1.5 and so
        // 2, while bonus 150 gives 2.5 and also 2.
        return Convert.ToInt32(_shieldType.shieldsPerMatch * ((100 + _shieldMaterial.bonusPercent) / 100f));
    }
}
