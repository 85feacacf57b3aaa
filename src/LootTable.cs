/*
 * Maps grid objects to drop chances; Create stores the caller's dictionary itself, so later
 * changes to it show through.
 */
using UnityEngine;
using System.Collections.Generic;

public class LootTable : ScriptableObject {
	public Dictionary<InactiveGridObject, float> _dropChances;

	public Dictionary<InactiveGridObject, float> DropChances { get { return _dropChances; } }

	internal static LootTable Create(Dictionary<InactiveGridObject, float> dropChances) {
		LootTable thisTable = CreateInstance<LootTable>();
		thisTable._dropChances = dropChances;
		return thisTable;
	}
}
