/*
 * Item property holding a damage range and a damage type, built through Create and rendered as a
 * label by GetText.
 */
using UnityEngine;
using System.Text;

public class DamageProperty : ItemProperty {

	public int _minDamage;
	public int _maxDamage;
	/// <summary>
	/// Private and unmarked, so Unity does not serialise it; the type lives only on in-memory
	/// instances made by Create.
	/// </summary>
	private DamageType _damageType;

	public int MinDamage { get { return _minDamage; } }
	public int MaxDamage { get { return _maxDamage; } }
	public DamageType DamageType { get { return _damageType; } }

	public static DamageProperty Create(int minDamage, int maxDamage, DamageType damageType) {
		DamageProperty property = CreateInstance<DamageProperty>();
		property._minDamage = minDamage;
		property._maxDamage = maxDamage;
		property._damageType = damageType;
		return property;
	}

    /// <summary>
    /// Produces text such as "3-7 Physical damage" from min 3, max 7 and type Physical.
    /// </summary>
    internal string GetText() {
        StringBuilder builder = new StringBuilder();
        builder.Append(MinDamage);
        builder.Append("-");
        builder.Append(MaxDamage);
        builder.Append(" ");
        builder.Append(_damageType.ToString());
        builder.Append(" damage");
        return builder.ToString();
    }
}
