/*
 * Holds one rolled damage amount together with its damage type, as built by Create;
 * Weapon.RollDamage produces these.
 */
using UnityEngine;

public class DamageRoll : ScriptableObject {
	public int _roll;
	public DamageType _damageType;

	public int Roll { get { return _roll; } }
	public DamageType DamageType { get { return _damageType; } }

	internal static DamageRoll Create(int roll, DamageType damageType) {
		DamageRoll newRoll = CreateInstance<DamageRoll>();
		newRoll._roll = roll;
		newRoll._damageType = damageType;
		return newRoll;
	}
}
