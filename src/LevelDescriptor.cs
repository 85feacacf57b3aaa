/*
 * Describes a level as a ScriptableObject: its name, type, rank, objectives, and item values held
 * as parallel key and value lists. Create fills a new instance; CloneTo copies the fields into
 * another instance and wraps it in a LevelDescriptorToken, which LevelLoader looks up.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelDescriptor : ScriptableObject {
 
	public List<string> ItemKeys;
	public List<float> ItemValues;
	
	public string levelNumber;
	
	public List<Objective> _levelObjectives;
	public Rank _levelRank;
	public Dictionary<string, float> _levelItems = new Dictionary<string, float>();
	
	#region Properties
	public Dictionary<string,float> LevelItems{ get{ return _levelItems; } }
	public string LevelNumber{ get {return levelNumber;} set{levelNumber = value;} }
	public List<Objective> LevelObjectives{get{return _levelObjectives;}set{_levelObjectives = value;}}
	
	public Rank LevelRank { get { return _levelRank; } set { _levelRank = value; } }
	public LevelType LevelType; 
	#endregion
	
	
	/// <summary>
	/// Pairs keys and values by index, so ItemValues needs at least as many entries as ItemKeys,
	/// and a duplicate key throws. Clearing first lets this run again.
	/// </summary>
	public void Start()
	{
		_levelItems.Clear();

		for(int i = 0;i < ItemKeys.Count;i++)
		{
			_levelItems.Add(ItemKeys[i],ItemValues[i]);
		}
	}

	/// <summary>
	/// The lists and the dictionary are shared by reference, not copied.
	/// </summary>
	internal GameObject CloneTo (LevelDescriptor memento)
	{
		memento.levelNumber = levelNumber;
		memento.ItemKeys = ItemKeys;
		memento.ItemValues = ItemValues;
		memento._levelItems = LevelItems;
		memento.LevelType = this.LevelType;
		memento._levelRank = _levelRank;
		memento._levelObjectives = _levelObjectives;
		
		GameObject descriptorToken = new GameObject("Level Token",typeof(LevelDescriptorToken));
		
		descriptorToken.GetComponent<LevelDescriptorToken>()._actual = memento;
		return descriptorToken;
	}





	public static LevelDescriptor Create(string levelName, List<string> itemKeys, List<float> itemValues, LevelType levelType )
	{
	
		LevelDescriptor asset = ScriptableObject.CreateInstance<LevelDescriptor>();
		
		asset.levelNumber = levelName;
		asset.LevelType = levelType;
		asset.ItemKeys = itemKeys;
		asset.ItemValues = itemValues; 
		return asset;
	}
}
