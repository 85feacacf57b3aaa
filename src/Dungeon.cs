/*
 * Holds one dungeon's data as a ScriptableObject: name, description, difficulty and its list of
 * level descriptors. The static Create factory fills these fields and is the only place here that
 * sets them.
 */
using System.Collections.Generic;
using UnityEngine;

[SerializeField]
public class Dungeon : ScriptableObject
{

	public string _dungeonName;
	public string _dungeonDescription;
	public int _dungeonDifficultyLevel;
	public List<LevelDescriptor> _dungeonLevels;

    public string DungeonName { get { return _dungeonName; } }
    public string DungeonDescription { get { return _dungeonDescription; } }

	public static Dungeon Create(string newName, string desciption, int difficulty, List<LevelDescriptor> dungeonLevels)
    {
		// ScriptableObjects must be made through CreateInstance rather than new, so Create is the
		// way to build one in code.
		Dungeon dungeon = ScriptableObject.CreateInstance<Dungeon>();
		
		dungeon._dungeonName = newName;
		dungeon._dungeonDifficultyLevel = difficulty;
		// The caller's list is stored as the same instance, so later changes to that list show up
		// in the dungeon.
		dungeon._dungeonLevels = dungeonLevels;
		dungeon._dungeonDescription = desciption;
		
		return dungeon;
	}
}
