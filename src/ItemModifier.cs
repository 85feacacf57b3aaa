/*
 * Named, levelled modifier carrying a list of item properties; Create fills the list from its
 * params and GetDamageProperties picks out the damage ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ItemModifier : ScriptableObject {

	public string _modifierName;
	/// <summary>
	/// Private and unmarked, so Unity does not serialise it; like _modifierLevel it is filled only
	/// through Create.
	/// </summary>
	private List<ItemProperty> _expressedProperties;

	private int _modifierLevel;
	public int _modifierValue;

	public string ModifierName { get { return _modifierName; } }
	public List<ItemProperty> ExpressedProperties { get { return _expressedProperties; } }
	public int ModifierLevel { get { return _modifierLevel; } }
	public int ModifierValue { get { return _modifierValue; } }

	void Start () {	
	}
	
	void Update () {
	}

	public static ItemModifier Create(string newName, int sLvl, int value, params ItemProperty[] withProperties) {
		ItemModifier modifier = CreateInstance<ItemModifier>();
		modifier._modifierName = newName;
		modifier._modifierLevel = sLvl;
		modifier._modifierValue = value;
		// A new list is made so the caller's params array is not shared with the modifier.
		modifier._expressedProperties = new List<ItemProperty>();
		foreach(ItemProperty property in withProperties) {
			modifier._expressedProperties.Add(property);
		}
		return modifier;
	}

	public override string ToString() {
		return string.Format("{0} - {1}", _modifierName, _modifierLevel);
	}

    internal IEnumerable<DamageProperty> GetDamageProperties() {
        // Filtered lazily, so the result reflects the list at the moment it is enumerated.
        return _expressedProperties.Where(f => f is DamageProperty).Select(f => f as DamageProperty);
    }
}
