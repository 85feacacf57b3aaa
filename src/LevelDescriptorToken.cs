/*
 * Scene holder for a LevelDescriptor that other code finds by type.
 */
using UnityEngine;

public class LevelDescriptorToken : MonoBehaviour {

	public LevelDescriptor _actual;
}
