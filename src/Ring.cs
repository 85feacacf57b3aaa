/*
 * Ring built from material, setting and decoration upgrades. The setting's bonus percent scales
 * the material's special chance and the decoration's damage range, and GetName joins the three
 * upgrade names and appends "Staff".
 */
using UnityEngine;
using System;

public class Ring : ScriptableObject {
	
	public RingMaterialUpgrade _ringMaterial;
	public RingSettingUpgrade _ringSetting;
    public RingDecorationUpgrade _ringDecoration;

	public RingMaterialUpgrade RingMaterial { get { return _ringMaterial; } set { _ringMaterial = value; } }
	public RingSettingUpgrade RingSetting { get { return _ringSetting; } set { _ringSetting = value; } }
    public RingDecorationUpgrade RingDecoration { get { return _ringDecoration; } set { _ringDecoration = value; } }

	public string GetName() {
		return string.Format("{0} {1} & {2} Staff", _ringDecoration.UpgradeName, _ringSetting.UpgradeName, _ringMaterial.UpgradeName);
	}

    public static Ring Create(RingMaterialUpgrade material, RingSettingUpgrade setting, RingDecorationUpgrade decoration) {
        Ring thisRing = CreateInstance<Ring>();
        thisRing._ringMaterial = material;
        thisRing._ringSetting = setting;
        thisRing._ringDecoration = decoration;
        return thisRing;
    }

    internal float GetSkillEffectBonus() {
        // Not rounded, unlike the damage values: chanceToSpecial 10 with bonus 25 gives 12.5.
        return _ringMaterial.chanceToSpecial * ((100 + _ringSetting.bonusPercent) / 100f);
    }

    public int GetMinDamage() {
        // minDamage 4 with bonus 50 gives 6; halves round to even through Convert.ToInt32, and
        // GetMaxDamage scales the same way.
        return Convert.ToInt32(_ringDecoration.minDamage * ((100 + _ringSetting.bonusPercent) / 100f));
    }

    public int GetMaxDamage() {
        return Convert.ToInt32(_ringDecoration.maxDamage * ((100 + _ringSetting.bonusPercent) / 100f));
    }
}
