/*
 * Empty ScriptableObject base type for item properties such as DamageProperty.
 */
using UnityEngine;

public class ItemProperty : ScriptableObject {
}
