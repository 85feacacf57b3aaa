/*
 * Declares an empty ScriptableObject type that holds no data or behaviour.
 */
using UnityEngine;

public class ActiveWeapon : ScriptableObject {
}
