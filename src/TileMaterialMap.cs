/*
 * Maps each block type to a material assigned in the inspector. Start builds the dictionary once,
 * and Get finds the scene instance on first use and then caches it in a static field. GetMaterial
 * reads the dictionary directly, so it works only after Start has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileMaterialMap : MonoBehaviour{
    public Material RingMaterial;
    public Material SwordMaterial;
    public Material ShieldMaterial;
    public Material KeyMaterial;
    public Material WoodMaterial;
    public Material StoneMaterial;
    public Material WildcardMaterial;
    public Material PackMaterial;

    public Dictionary<BlockType, Material> _materialMap;
	
	public static TileMaterialMap singleton;

	// Use this for initialization
	public void Start ()
	{
		_materialMap = new Dictionary<BlockType, Material>();
		_materialMap.Add(BlockType.Ring, RingMaterial);
		_materialMap.Add(BlockType.Sword, SwordMaterial);
        // Boots blocks are given the shield material.
        _materialMap.Add(BlockType.Boots, ShieldMaterial);
		_materialMap.Add(BlockType.Wood, WoodMaterial);
        _materialMap.Add(BlockType.Stone, StoneMaterial);
        _materialMap.Add(BlockType.Key, KeyMaterial);
        _materialMap.Add(BlockType.Item, PackMaterial);
        _materialMap.Add(BlockType.Wild, WildcardMaterial);
    }

	public static TileMaterialMap Get()
	{
		if (singleton==null)
		{
			singleton = (TileMaterialMap) FindObjectOfType(typeof (TileMaterialMap));
		}
		return singleton;
	}

    public Material GetMaterial(BlockType forType)
    {
        // A block type that Start did not add throws KeyNotFoundException, and the dictionary is
        // null before Start runs.
        return _materialMap[forType];
    }
}
