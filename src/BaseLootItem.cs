/*
 * Empty ScriptableObject base type for loot item assets.
 */
using UnityEngine;

public class BaseLootItem : ScriptableObject {

}
