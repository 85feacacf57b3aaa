/*
 * Empty ScriptableObject base that the concrete effect types derive from.
 */
using UnityEngine;

public class ItemEffect : ScriptableObject
{
}
