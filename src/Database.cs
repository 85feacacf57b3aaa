/*
 * Builds the game's static catalogue by scanning one text asset with plain string searches instead
 * of an XML parser. It covers perks, mobs, chest loot, inventory items, ranks, equipment and
 * building upgrades, potions, tips and objectives, and then marks the entries the save data says
 * are owned or complete. LoadAll runs once from Awake in a fixed order, because later loaders look
 * up entries built by earlier ones: ranks refer to mobs, items and chest loot, and potions,
 * building levels and objectives refer to ranks. Each loader cuts out a section with
 * GetTextBetween, splits it into element definitions with TextParser and reads attributes by
 * prefix search. The rest of the game reads the public lists, and helper methods step through
 * upgrade chains, find ranks, perks and potions, and save progress through SerialisationHelper.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// As a MonoBehaviour this must sit on a scene object. Awake starts the load, and DontDestroyOnLoad
/// then keeps that object, and with it every list, alive across scene changes.
/// </summary>
public class Database : MonoBehaviour 
{
	/// <summary>
	/// Filled by LoadBreakyTiles from fixed values in code, not from the source text.
	/// </summary>
	public List<InactiveBreakyTile> _allBreakyTiles = new List<InactiveBreakyTile>();
	public List<RoomChestLoot> _allChestLoot = new List<RoomChestLoot>();
	/// <summary>
	/// Each Dungeon is built by ReadDungeonFromXml from one &lt;Dungeon&gt; block together with its
	/// nested levels.
	/// </summary>
	public List<Dungeon> _dungeons = new List<Dungeon>();

	/// <summary>
	/// Each upgrade list keeps the order its entries have in the source text. GetNextUpgrade treats
	/// that order as the upgrade chain, so the entry at position n+1 is the step after the one at
	/// position n.
	/// </summary>
	public List<WeaponMaterialUpgrade> _weaponMaterialUpgrades = new List<WeaponMaterialUpgrade>();
	public List<WeaponTypeUpgrade> _weaponTypeUpgrades = new List<WeaponTypeUpgrade>();
	public List<WeaponSharpnessUpgrade> _weaponSharpnessUpgrades = new List<WeaponSharpnessUpgrade>();

	public List<ArmourMaterialUpgrade> _armourMaterialUpgrades = new List<ArmourMaterialUpgrade>();
	public List<ArmourTypeUpgrade> _armourTypeUpgrades = new List<ArmourTypeUpgrade>();
	public List<ArmourHardnessUpgrade> _armourHardnessUpgrades = new List<ArmourHardnessUpgrade>();

	public List<ShieldMaterialUpgrade> _shieldMaterialUpgrades = new List<ShieldMaterialUpgrade>();
	public List<ShieldTypeUpgrade> _shieldTypeUpgrades = new List<ShieldTypeUpgrade>();
	public List<ShieldSizeUpgrade> _shieldSizeUpgrades = new List<ShieldSizeUpgrade>();

	public List<RingMaterialUpgrade> _ringMaterialUpgrades = new List<RingMaterialUpgrade>();
	public List<RingSettingUpgrade> _ringSettingUpgrades = new List<RingSettingUpgrade>();
	public List<RingDecorationUpgrade> _ringDecorationUpgrades = new List<RingDecorationUpgrade>();

	/// <summary>
	/// Looked up by MobName while ranks are built, and sampled by GetRandomMob.
	/// </summary>
	public List<InactiveRoomMob> _allRoomMobs = new List<InactiveRoomMob>();
	/// <summary>
	/// Ranks in source order. ReadUpgradeLevel and SetRankComplete index this list by RankIndex,
	/// which lines up only when ranks are listed in order and each RankIndex is its position plus
	/// one.
	/// </summary>
	public List<Rank> _allRanks = new List<Rank>();

	/// <summary>
	/// The single text asset every loader reads. It must be assigned before Awake, because LoadAll
	/// reads it at once.
	/// </summary>
	public TextAsset sourceFile;
	/// <summary>
	/// Set at the very start of LoadAll, so a second call returns at once instead of adding every
	/// entry a second time.
	/// </summary>
	private bool loaded;
	public List<Objective> _allObjectives = new List<Objective>();
	/// <summary>
	/// Unlike the lists above, these have no initializer here. The loaders call Add on them
	/// directly, so each must already hold a list when LoadAll runs.
	/// </summary>
	public List<InactiveInventoryItem> _allInventoryItems;
	public List<Perk> _allPerks;
	public List<Potion> _allPotions;

	/// <summary>
	/// One list per building, each filled in source order by LoadBuildingUpgradeLevels. An entry
	/// may carry a required rank.
	/// </summary>
	public List<BuildingUpgradeLevel> _blacksmithUpgradeLevels;
	public List<BuildingUpgradeLevel> _jewelerUpgradeLevels;
	public List<BuildingUpgradeLevel> _armourerUpgradeLevels;
	public List<BuildingUpgradeLevel> _trainerUpgradeLevels;
	public List<BuildingUpgradeLevel> _shieldmakerUpgradeLevels;

	public List<BuildingUpgradeLevel> _alchemistUpgradeLevels;
	public List<Protip> _allProTips = new List<Protip>();

	/// <summary>
	/// The order matters. Mobs, chest loot and inventory items must exist before LoadRanks resolves
	/// them by name. Ranks must exist before potions, building levels and objectives look them up.
	/// The Augment steps run last because they change entries that are already loaded.
	/// </summary>
	internal void LoadAll()
	{
		if( !loaded )
		{
			loaded = true;
			LoadPerks();
			LoadBreakyTiles();
			LoadMobs();
			LoadChestLoot();
			LoadInvetoryItems();
			LoadRanks();
			LoadUpgrades();
			LoadPotions();
			LoadBuildingUpgradeLevels();
			LoadProTips();
			LoadObjectives();
			AugmentObjectives();
			AugmentRanks();
			AugmentPerks();

			// Keeps this object when a new scene loads. Because the loaded flag lives on this
			// instance, the catalogue is built once per surviving object.
			DontDestroyOnLoad( gameObject );
		}
	}

	/// <summary>
	/// The getters return the live lists and not copies, so any caller that adds or removes entries
	/// changes the catalogue itself. Only AllPerks and TrainerUpgradeLevels can be replaced
	/// outright.
	/// </summary>
	public List<InactiveBreakyTile> AllBreakyTiles{ get{ return _allBreakyTiles; } }
	public List<RoomChestLoot> AllChestLoot{ get{ return _allChestLoot; } }
	public List<Dungeon> Dungeons{ get{ return _dungeons; } }
	public List<WeaponMaterialUpgrade> WeaponMaterialUpgrades{ get{ return _weaponMaterialUpgrades; } }
	public List<WeaponTypeUpgrade> WeaponTypeUpgrades{ get{ return _weaponTypeUpgrades; } }
	public List<WeaponSharpnessUpgrade> WeaponSharpnessUpgrades{ get{ return _weaponSharpnessUpgrades; } }
	public List<ArmourMaterialUpgrade> ArmourMaterialUpgrades{ get{ return _armourMaterialUpgrades; } }
	public List<ArmourTypeUpgrade> ArmourTypeUpgrades{ get{ return _armourTypeUpgrades; } }
	public List<ArmourHardnessUpgrade> ArmourHardnessUpgrades{ get{ return _armourHardnessUpgrades; } }
	public List<ShieldMaterialUpgrade> ShieldMaterialUpgrades{ get{ return _shieldMaterialUpgrades; } }
	public List<ShieldTypeUpgrade> ShieldTypeUpgrades{ get{ return _shieldTypeUpgrades; } }
	public List<ShieldSizeUpgrade> ShieldSizeUpgrades{ get{ return _shieldSizeUpgrades; } }
	public List<RingMaterialUpgrade> RingMaterialUpgrades{ get{ return _ringMaterialUpgrades; } }
	public List<RingSettingUpgrade> RingSettingUpgrades{ get{ return _ringSettingUpgrades; } }
	public List<RingDecorationUpgrade> RingDecorationUpgrades{ get{ return _ringDecorationUpgrades; } }
	public List<Rank> AllRanks{ get{ return _allRanks; } }
	public List<Objective> AllObjectives{ get{ return _allObjectives; } }
	public List<InactiveInventoryItem> AllInventoryItems{ get{ return _allInventoryItems; } }
	public List<Perk> AllPerks{ get{ return _allPerks; } set{ _allPerks = value; } }
	public List<Potion> AllPotions{ get{ return _allPotions; } }
	public List<BuildingUpgradeLevel> TrainerUpgradeLevels{ get{ return _trainerUpgradeLevels; } set{ _trainerUpgradeLevels = value; } }
	public List<BuildingUpgradeLevel> AlchemistUpgradeLevels{ get{ return _alchemistUpgradeLevels; } }

	public List<BuildingUpgradeLevel> ShieldmakerUpgradeLevels {
		get {
			return _shieldmakerUpgradeLevels;
		}
	}

	public List<Protip> AllProTips {
		get {
			return _allProTips;
		}
	}

	#region Unity Methods
	/// <summary>
	/// Loading happens in Awake, so other components can read the lists from their Start methods
	/// once this object has awoken.
	/// </summary>
	void Awake()
	{
		LoadAll();
	}
	#endregion

	/// <summary>
	/// Each equipment slot has three upgrade kinds, and each kind has its own tagged section inside
	/// &lt;Upgrades&gt;. Every section is split into self-closed &lt;Upgrade .../&gt; elements,
	/// which are parsed in file order and appended, so the source order becomes the upgrade chain
	/// that GetNextUpgrade walks.
	/// </summary>
	void LoadUpgrades()
	{
		string definition = string.Empty;

		// Every later section search runs on this slice and not on the whole file, so section tags
		// with the same names elsewhere in the asset are not picked up.
		string upgrades = GetTextBetween(sourceFile.text, "<Upgrades>", "</Upgrades>");

		//Weapon Material
		string weaponMats = GetTextBetween(upgrades, "<WeaponMaterialUpgrades>", "</WeaponMaterialUpgrades>");
		// GetNext returns one definition per call and null when none remain, which is what ends
		// each while loop below.
		TextParser mats = new TextParser(weaponMats, "<Upgrade", "/>");

		while( (definition = mats.GetNext()) != null )
		{
			Upgrade newUpgrade = ReadUpgradeFromXml(definition, typeof(WeaponMaterialUpgrade));
			_weaponMaterialUpgrades.Add(newUpgrade as WeaponMaterialUpgrade);
		}

		//Weapon Sharpness
		string weaponSharpness = GetTextBetween(upgrades, "<WeaponSharpnessUpgrades>", "</WeaponSharpnessUpgrades>");
		// The same parser variable is reused for each section. Each section gets a fresh
		// TextParser, so no position carries over from the one before.
		mats = new TextParser(weaponSharpness, "<Upgrade", "/>");

		while( (definition = mats.GetNext()) != null )
		{
			Upgrade newUpgrade = ReadUpgradeFromXml(definition, typeof(WeaponSharpnessUpgrade));
			_weaponSharpnessUpgrades.Add(newUpgrade as WeaponSharpnessUpgrade);
		}

		//Weapon Type
		string weaponType = GetTextBetween(upgrades, "<WeaponTypeUpgrades>", "</WeaponTypeUpgrades>");
		mats = new TextParser(weaponType, "<Upgrade", "/>");

		while( (definition = mats.GetNext()) != null )
		{
			Upgrade newUpgrade = ReadUpgradeFromXml(definition, typeof(WeaponTypeUpgrade));
			_weaponTypeUpgrades.Add(newUpgrade as WeaponTypeUpgrade);
		}

		//Armour Material
		string armourMat = GetTextBetween(upgrades, "<ArmourMaterialUpgrades>", "</ArmourMaterialUpgrades>");
		mats = new TextParser(armourMat, "<Upgrade", "/>");

		while( (definition = mats.GetNext()) != null )
		{
			Upgrade newUpgrade = ReadUpgradeFromXml(definition, typeof(ArmourMaterialUpgrade));
			_armourMaterialUpgrades.Add(newUpgrade as ArmourMaterialUpgrade);
		}

		//Armour Hardness
		string armourHardness = GetTextBetween(upgrades, "<ArmourHardnessUpgrades>", "</ArmourHardnessUpgrades>");
		mats = new TextParser(armourHardness, "<Upgrade", "/>");

		while( (definition = mats.GetNext()) != null )
		{
			Upgrade newUpgrade = ReadUpgradeFromXml(definition, typeof(ArmourHardnessUpgrade));
			_armourHardnessUpgrades.Add(newUpgrade as ArmourHardnessUpgrade);
		}

		//Armour Type
		string armourType = GetTextBetween(upgrades, "<ArmourTypeUpgrades>", "</ArmourTypeUpgrades>");
		mats = new TextParser(armourType, "<Upgrade", "/>");

		while( (definition = mats.GetNext()) != null )
		{
			Upgrade newUpgrade = ReadUpgradeFromXml(definition, typeof(ArmourTypeUpgrade));
			_armourTypeUpgrades.Add(newUpgrade as ArmourTypeUpgrade);
		}

		//Shield Material
		string shieldMats = GetTextBetween(upgrades, "<ShieldMaterialUpgrades>", "</ShieldMaterialUpgrades>");
		mats = new TextParser(shieldMats, "<Upgrade", "/>");
		
		while( (definition = mats.GetNext()) != null )
		{
			Upgrade newUpgrade = ReadUpgradeFromXml(definition, typeof(ShieldMaterialUpgrade));
			_shieldMaterialUpgrades.Add(newUpgrade as ShieldMaterialUpgrade);
		}

		//Shield Size
		string shieldSize = GetTextBetween(upgrades, "<ShieldSizeUpgrades>", "</ShieldSizeUpgrades>");
		mats = new TextParser(shieldSize, "<Upgrade", "/>");
		
		while( (definition = mats.GetNext()) != null )
		{
			Upgrade newUpgrade = ReadUpgradeFromXml(definition, typeof(ShieldSizeUpgrade));
			_shieldSizeUpgrades.Add(newUpgrade as ShieldSizeUpgrade);
		}

		//Shield Type
		string shieldType = GetTextBetween(upgrades, "<ShieldTypeUpgrades>", "</ShieldTypeUpgrades>");
		mats = new TextParser(shieldType, "<Upgrade", "/>");
		
		while( (definition = mats.GetNext()) != null )
		{
			Upgrade newUpgrade = ReadUpgradeFromXml(definition, typeof(ShieldTypeUpgrade));
			_shieldTypeUpgrades.Add(newUpgrade as ShieldTypeUpgrade);
		}

        /**
         * Ring Stuff
         **/
        //Ring Material
        string ringMaterials = GetTextBetween(upgrades, "<RingMaterialUpgrades>", "</RingMaterialUpgrades>");
        // The ring sections follow the same pattern: cut the section, split it into <Upgrade/>
        // elements, build the subtype and append it.
        mats = new TextParser( ringMaterials, "<Upgrade", "/>" );

        while (( definition = mats.GetNext() ) != null)
        {
            Upgrade newUpgrade = ReadUpgradeFromXml( definition, typeof( RingMaterialUpgrade ) );
            _ringMaterialUpgrades.Add( newUpgrade as RingMaterialUpgrade );
        }

        //Ring Decoration
        string ringDecorations = GetTextBetween(upgrades, "<RingDecorationUpgrades>", "</RingDecorationUpgrades>");
        mats = new TextParser( ringDecorations, "<Upgrade", "/>" );

        while (( definition = mats.GetNext() ) != null)
        {
            Upgrade newUpgrade = ReadUpgradeFromXml( definition, typeof( RingDecorationUpgrade ) );
            _ringDecorationUpgrades.Add( newUpgrade as RingDecorationUpgrade );
        }

        //Ring Setting
        string ringSettings = GetTextBetween(upgrades, "<RingSettingUpgrades>", "</RingSettingUpgrades>");
        mats = new TextParser( ringSettings, "<Upgrade", "/>" );

        while (( definition = mats.GetNext() ) != null)
        {
            Upgrade newUpgrade = ReadUpgradeFromXml( definition, typeof( RingSettingUpgrade ) );
            _ringSettingUpgrades.Add( newUpgrade as RingSettingUpgrade );
        }
	}
	
	/// <summary>
	/// Reads the six fields that every upgrade shares, then branches on the requested type to read
	/// that type's own attribute and call its Create factory. An attribute that is absent makes
	/// GetTextBetween return null, and Convert.ToInt32 turns null into 0, so a missing cost reads
	/// as zero and raises no error.
	/// </summary>
	Upgrade ReadUpgradeFromXml( string upgradeDefinition, Type upgradeType)
	{
		string upgradeName = GetTextBetween( upgradeDefinition, "UpgradeName=\"", "\"" );
		// A numeric attribute holding text that is not an integer makes Convert.ToInt32 throw a
		// FormatException, which stops the whole load.
		int upgradeLevel = Convert.ToInt32(GetTextBetween( upgradeDefinition, "UpgradeLevel=\"", "\"" ));		
		int goldCost = Convert.ToInt32(GetTextBetween( upgradeDefinition, "GoldCost=\"", "\"" ));
		int nuggetCost = Convert.ToInt32(GetTextBetween( upgradeDefinition, "NuggetCost=\"", "\"" ));
		int shardCost	= Convert.ToInt32(GetTextBetween( upgradeDefinition, "ShardCost=\"", "\"" ));
		int crystalCost	= Convert.ToInt32(GetTextBetween( upgradeDefinition, "CrystalCost=\"", "\"" ));
		
		if( upgradeType == typeof(WeaponMaterialUpgrade))
		{
			int bonusPercent = Convert.ToInt32(GetTextBetween(upgradeDefinition, "BonusPercent=\"", "\"" ));

			return WeaponMaterialUpgrade.Create(
                upgradeName, upgradeLevel, goldCost, nuggetCost, shardCost, crystalCost, bonusPercent);
		}
		else if( upgradeType == typeof(WeaponSharpnessUpgrade))
		{
			// The invariant culture makes "0.25" parse as a quarter on every device; without it, a
			// locale that uses a comma as the decimal separator would read the value differently.
			double critChance = Convert.ToDouble(GetTextBetween(upgradeDefinition, "CriticalChance=\"", "\"" ), CultureInfo.InvariantCulture);
			
			return WeaponSharpnessUpgrade.Create(
				upgradeName, upgradeLevel, goldCost, nuggetCost, shardCost, crystalCost, critChance);
		}
		else if( upgradeType == typeof(WeaponTypeUpgrade))
		{
			int minDamage = Convert.ToInt32(GetTextBetween(upgradeDefinition, "MinDamage=\"", "\"" ));
			int maxDamage = Convert.ToInt32(GetTextBetween(upgradeDefinition, "MaxDamage=\"", "\"" ));
			int range 	= Convert.ToInt32(GetTextBetween(upgradeDefinition, "Range=\"", "\"" ));
			
			return WeaponTypeUpgrade.Create(
				upgradeName, upgradeLevel, goldCost, nuggetCost, shardCost, crystalCost, minDamage, maxDamage, range);
		}
		else if( upgradeType == typeof(ArmourMaterialUpgrade))
		{
			int iCountdownIncrease = Convert.ToInt32(GetTextBetween(upgradeDefinition, "CountdownIncrease=\"", "\"" ));
			
			return ArmourMaterialUpgrade.Create(upgradeName, upgradeLevel, 
				goldCost,  nuggetCost,  shardCost,  crystalCost, iCountdownIncrease);
		}
		else if( upgradeType == typeof(ArmourHardnessUpgrade))
		{
			int bonusPercent = Convert.ToInt32(GetTextBetween(upgradeDefinition, "BonusPercent=\"", "\"" ));
			
			return ArmourHardnessUpgrade.Create(upgradeName, upgradeLevel, 
				goldCost,  nuggetCost,  shardCost,  crystalCost, bonusPercent);
		}
		else if( upgradeType == typeof(ArmourTypeUpgrade))
		{
			int damageReductionPercent = Convert.ToInt32(GetTextBetween(upgradeDefinition, "PercentReduction=\"", "\"" ));
			
			return ArmourTypeUpgrade.Create(upgradeName, upgradeLevel, 
				goldCost,  nuggetCost,  shardCost,  crystalCost, damageReductionPercent);
		}
		else if( upgradeType == typeof(ShieldMaterialUpgrade))
		{
			int bonusPercent = Convert.ToInt32(GetTextBetween(upgradeDefinition, "BonusPercent=\"", "\"" ));
			
			return ShieldMaterialUpgrade.Create(upgradeName, upgradeLevel, 
				goldCost,  nuggetCost,  shardCost,  crystalCost, bonusPercent);
		}
		else if( upgradeType == typeof(ShieldSizeUpgrade))
		{
			int maxShields = Convert.ToInt32(GetTextBetween(upgradeDefinition, "MaxShields=\"", "\"" ));
			
			return ShieldSizeUpgrade.Create(upgradeName, upgradeLevel, 
				goldCost,  nuggetCost,  shardCost,  crystalCost, maxShields);
		}
		else if( upgradeType == typeof(ShieldTypeUpgrade))
		{
			int shieldsPerMatch = Convert.ToInt32(GetTextBetween(upgradeDefinition, "ShieldsPerMatch=\"", "\"" ));
			
			return ShieldTypeUpgrade.Create(upgradeName, upgradeLevel, 
				goldCost,  nuggetCost,  shardCost,  crystalCost, shieldsPerMatch);
		}
		else if( upgradeType == typeof(RingMaterialUpgrade))
		{
			// Also read with the invariant culture, for the same decimal-point reason as the
			// critical chance.
			float specialEffectPercent = Convert.ToSingle(GetTextBetween(upgradeDefinition, "SpecialEffectChance=\"", "\"" ), CultureInfo.InvariantCulture);
			
			return RingMaterialUpgrade.Create(
                upgradeName, upgradeLevel, goldCost, nuggetCost, shardCost,
                crystalCost, specialEffectPercent);
		}
		else if( upgradeType == typeof(RingDecorationUpgrade))
		{
			int minDamage = Convert.ToInt32(GetTextBetween(upgradeDefinition, "MinDamage=\"", "\"" ));
			int maxDamage = Convert.ToInt32(GetTextBetween(upgradeDefinition, "MaxDamage=\"", "\"" ));
			
			return RingDecorationUpgrade.Create(
                upgradeName, upgradeLevel, goldCost, nuggetCost, shardCost, crystalCost, minDamage, maxDamage);
		}
		else if( upgradeType == typeof(RingSettingUpgrade))
		{
			int bonusPercent = Convert.ToInt32(GetTextBetween(upgradeDefinition, "BonusPercent=\"", "\"" ));
			
			return RingSettingUpgrade.Create(upgradeName, upgradeLevel, 
                goldCost, nuggetCost, shardCost, crystalCost, bonusPercent);
		}
		else{
			// Only the twelve types handled above are accepted. Any other Type throws, so a new
			// upgrade kind needs its own branch here as well as its own section in LoadUpgrades.
			throw new ArgumentException("Unknown upgrade type " + upgradeType, "upgradeType");
		}
		
	}
	
	/// <summary>
	/// Every &lt;Mob .../&gt; element inside &lt;Mobs&gt; becomes an InactiveRoomMob. The trailing
	/// space in "&lt;Mob " keeps the split from matching any longer tag name that only begins with
	/// "Mob".
	/// </summary>
	void LoadMobs()
	{
		string mobs = GetTextBetween(sourceFile.text, "<Mobs>", "</Mobs>");
		string definition = string.Empty;
		
		TextParser mobParser = new TextParser(mobs, "<Mob ", "/>" );
		
		while( (definition = mobParser.GetNext()) != null )
		{
			InactiveRoomMob newMob = ReadMobFromXml(definition);
			_allRoomMobs.Add(newMob);
		}
	}

	/// <summary>
	/// Unlike the other loaders, this one splits the whole source text and not a cut-out section,
	/// so every &lt;Dungeon block anywhere in the file is read.
	/// </summary>
	void LoadDungeons()
	{
		string definition = string.Empty;

		TextParser dungeonParser = new TextParser(sourceFile.text, "<Dungeon ", "</Dungeon>" );
		
		while( (definition = dungeonParser.GetNext()) != null )
		{
			Dungeon newDungeon = ReadDungeonFromXml(definition);
			_dungeons.Add(newDungeon);
		}
	}

	/// <summary>
	/// Reads the dungeon's own attributes, then parses each nested &lt;Level&gt; block into a
	/// LevelDescriptor in order. Difficulty is read as text and converted only when the dungeon is
	/// created, so text that is not a number throws there.
	/// </summary>
	public Dungeon ReadDungeonFromXml(string dungeonDefinition)
	{
		// GetTextBetween returns the first match, and the nested Roll elements also carry
		// Name="…". The dungeon's own Name, Description and Difficulty must therefore come before
		// its levels in the text.
		string dungeonName = GetTextBetween(dungeonDefinition, "Name=\"", "\"");
		string dungeonDescription = GetTextBetween(dungeonDefinition, "Description=\"", "\"");
		string dungeonDifficulty = GetTextBetween(dungeonDefinition, "Difficulty=\"", "\"");

		List<LevelDescriptor> dungeonLevels = new List<LevelDescriptor>();
		string definition = string.Empty;
		TextParser levelParser = new TextParser(dungeonDefinition, "<Level", "</Level>");
		while( (definition = levelParser.GetNext()) != null )
		{
			LevelDescriptor level = ReadLevelFromXml(definition);
			dungeonLevels.Add(level);
		} 

		Dungeon newDungeon = Dungeon.Create(dungeonName, dungeonDescription, Convert.ToInt32(dungeonDifficulty), dungeonLevels);
		return newDungeon;
	}

	/// <summary>
	/// Builds one level from its Number attribute and the rolls in its &lt;RollChart&gt;, passing
	/// the chart's parallel key and value lists to the descriptor.
	/// </summary>
	private LevelDescriptor ReadLevelFromXml(string levelDefinition)
	{
		string levelNumber = GetTextBetween(levelDefinition, "Number=\"", "\"");

		RollChart<string, float> chart = ReadRollChartFromXml(GetTextBetween(levelDefinition, "<RollChart>", "</RollChart"));

		// Every level built here gets the StandardQuesting type, whatever the source text says.
		return LevelDescriptor.Create(levelNumber, chart.keys, chart.values, LevelType.StandardQuesting);
	}

	/// <summary>
	/// Each &lt;Roll .../&gt; adds one pair of enemy name and chance to the chart, in source order.
	/// Chances are parsed with the invariant culture, so "0.5" means one half on every device.
	/// </summary>
	RollChart<string, float> ReadRollChartFromXml( string rollsDefinition )
	{
		RollChart<string, float> chart = new RollChart<string, float>();
		string definition = string.Empty;

		TextParser rollParser = new TextParser(rollsDefinition, "<Roll", "/>");
		while( (definition = rollParser.GetNext()) != null )
		{

			string enemyName = GetTextBetween(definition, "Name=\"", "\"");
			string chance = GetTextBetween(definition, "Chance=\"", "\"");

			chart.Add(enemyName, Convert.ToSingle(chance, CultureInfo.InvariantCulture));
		}

		return chart;
	}

	/// <summary>
	/// Reads every mob attribute by prefix search. The search for Sprite="" also matches inside
	/// DeadSprite="", and the first match in the text wins, so Sprite must come before DeadSprite
	/// in each definition or the dead sprite name would be read as the live one.
	/// </summary>
	InactiveRoomMob ReadMobFromXml( string mobDefinition )
	{
		string mobName 			= GetTextBetween( mobDefinition, "Name=\"", "\"" );
		int iHitPoints			= Convert.ToInt32(GetTextBetween( mobDefinition, "HitPoints=\"", "\"" ));
		string mobSpriteName	= GetTextBetween( mobDefinition, "Sprite=\"", "\"" );
		string mobDeadName		= GetTextBetween( mobDefinition, "DeadSprite=\"", "\"" );
		int iLevel				= Convert.ToInt32(GetTextBetween( mobDefinition, "Level=\"", "\"" ));
		string isRanged			= GetTextBetween( mobDefinition, "Ranged=\"", "\"" );
		
		float fTBA				= Convert.ToSingle(GetTextBetween( mobDefinition, "TimeBetweenAttacks=\"", "\"" ), CultureInfo.InvariantCulture);
		
		int iMinDamage			= Convert.ToInt32(GetTextBetween( mobDefinition, "MinDamage=\"", "\"" ));
		int iMaxDamage			= Convert.ToInt32(GetTextBetween( mobDefinition, "MaxDamage=\"", "\"" ));
		
		float physicalModifier	= Convert.ToSingle(GetTextBetween( mobDefinition, "PhysicalModifier=\"", "\"" ), CultureInfo.InvariantCulture);
		float magicalModifier	= Convert.ToSingle(GetTextBetween( mobDefinition, "MagicalModifier=\"", "\"" ), CultureInfo.InvariantCulture);
		
		// Convert.ToBoolean accepts "True" or "False" in any letter case and turns a missing
		// attribute (null) into false. Any other text throws a FormatException.
		bool bFloatingText = Convert.ToBoolean(GetTextBetween( mobDefinition, "Floating=\"", "\"" ));

		bool bIsBoss = Convert.ToBoolean( GetTextBetween( mobDefinition, "IsBoss=\"", "\"" ) );
		
		int iExpReward = System.Convert.ToInt32(GetTextBetween( mobDefinition, "ExpReward=\"", "\"" ));

		InactiveRoomMob newMob = InactiveRoomMob.Create(mobName, 
            iLevel,
            mobSpriteName, mobDeadName, System.Convert.ToBoolean(isRanged), iHitPoints, 
			fTBA, iMinDamage, iMaxDamage, physicalModifier, magicalModifier, bFloatingText, iExpReward, bIsBoss);
		
		return newMob;
	}

	/// <summary>
	/// Searches from the start of the string. It is public, so other code can reuse the same
	/// attribute-extraction rule.
	/// </summary>
	public string GetTextBetween(string sourceString, string prefix, string suffix)
	{
		return GetTextBetween(sourceString, prefix, suffix, 0);
	}

	/// <summary>
	/// Finds the first prefix at or after afterCharacter, then returns everything up to the next
	/// suffix after it. For example, with the prefix Name=" and the suffix ", the text Name="Orc"
	/// HitPoints="5" gives Orc. A missing prefix returns null. A missing suffix makes IndexOf
	/// return -1, and the negative length then makes Substring throw ArgumentOutOfRangeException.
	/// </summary>
	public string GetTextBetween(string sourceString, string prefix, string suffix, int afterCharacter)
	{
		int startIndex = sourceString.IndexOf( prefix, afterCharacter );
		if( startIndex == -1 )
			return null;

		startIndex += prefix.Length;
		int endIndex = sourceString.IndexOf(suffix, startIndex);
		return sourceString.Substring( startIndex, endIndex - startIndex );
	}

	/// <summary>
	/// Marks as acquired each perk the save data lists as owned. A saved name that matches no
	/// loaded perk is logged and skipped, so old or misspelt saves do not stop the load. This must
	/// run after LoadPerks.
	/// </summary>
	void AugmentPerks()
	{
		List<string> perks = SerialisationHelper.GetOwnedPerkNames();

		foreach( string perkName in perks )
		{
			Perk perk = AllPerks.Find( candidate => candidate.PerkName == perkName );
			if( perk == null )
			{
				Debug.LogError( "Serialisation says the player has a perk called " + perkName + "But there is no such perk" );
				continue;
			}

			perk.Aquired = true;
		}
	}

	/// <summary>
	/// Each &lt;Perk .../&gt; in &lt;Perks&gt; becomes a Perk built from its experience cost, name,
	/// description and required level. The second constructor argument is always 0 here.
	/// </summary>
	void LoadPerks()
	{
		string definition = string.Empty;

		string perks = GetTextBetween( sourceFile.text, "<Perks>", "</Perks>" );

		TextParser perkParser = new TextParser( perks, "<Perk", "/>" );

		while( (definition = perkParser.GetNext()) != null )
		{
			Perk newPerk = Perk.Create(Convert.ToInt32 (GetTextBetween(definition, "ExpCost=\"", "\"")), 0, 
				GetTextBetween(definition, "Name=\"", "\""), 
				GetTextBetween( definition, "Description=\"", "\""),
				Convert.ToInt32(GetTextBetween(definition, "LevelRequired=\"", "\"")));

			_allPerks.Add( newPerk );
		}
	}

	/// <summary>
	/// Each &lt;Potion .../&gt; is built with its required rank resolved by name through
	/// GetRankByName, so LoadRanks must already have run. An unknown or missing rank name logs a
	/// warning and leaves the potion's rank null.
	/// </summary>
	void LoadPotions()
	{
		string definition = string.Empty;

		string potions = GetTextBetween( sourceFile.text, "<Potions>", "</Potions>" );
		
		TextParser potionParser = new TextParser( potions, "<Potion", "/>" );
		
		while( (definition = potionParser.GetNext()) != null )
		{
			Potion newPotion = Potion.Create(
				GetTextBetween(definition, "Name=\"", "\""), 
				GetTextBetween(definition, "PositiveDescription=\"", "\""), 
				GetTextBetween(definition, "NegativeDescription=\"", "\""), 
				GetTextBetween(definition, "SpriteName=\"", "\""),
				GetRankByName(GetTextBetween(definition, "RankRequired=\"", "\"")));
			
			_allPotions.Add( newPotion );
		}
	}

	/// <summary>
	/// Each &lt;Protip .../&gt; carries its text and an Index. Tips are appended in file order, and
	/// GetProTip walks them by list position, not by that Index value.
	/// </summary>
	void LoadProTips()
	{
		string definition = string.Empty;

		string protipsDefinitions = GetTextBetween( sourceFile.text, "<Protips>", "</Protips>" );
		
		TextParser protipParser = new TextParser( protipsDefinitions, "<Protip", "/>" );
		
		while( (definition = protipParser.GetNext()) != null )
		{
			Protip newProtip = Protip.Create(
				GetTextBetween(definition, "Text=\"", "\""), 
				Convert.ToInt32(GetTextBetween(definition, "Index=\"", "\"")));
			
			_allProTips.Add( newProtip );
		}
	}

	/// <summary>
	/// One breakable tile per BlockType, set up in code with its two sprite names and not read from
	/// the source text.
	/// </summary>
	void LoadBreakyTiles()
	{
		_allBreakyTiles.Add(InactiveBreakyTile.Create(BlockType.Sword, "SwordBreaky", "SwordTile"));
		_allBreakyTiles.Add(InactiveBreakyTile.Create(BlockType.Ring, "RingBreaky", "RingTile"));
		_allBreakyTiles.Add(InactiveBreakyTile.Create(BlockType.Key, "KeyBreaky", "KeyTile"));
		_allBreakyTiles.Add(InactiveBreakyTile.Create(BlockType.Item, "ItemBreaky", "ItemTile"));
		_allBreakyTiles.Add(InactiveBreakyTile.Create(BlockType.Boots, "BootsBreaky", "BootsTile"));
		_allBreakyTiles.Add(InactiveBreakyTile.Create(BlockType.Stone, "StoneBreaky", "RocksTile"));
		_allBreakyTiles.Add(InactiveBreakyTile.Create(BlockType.Wood, "WoodBreaky", "WoodsTile"));
		_allBreakyTiles.Add(InactiveBreakyTile.Create(BlockType.Wild, "WildBreaky", "WildcardTile"));
        _allBreakyTiles.Add(InactiveBreakyTile.Create(BlockType.Null, "NullBreaky", "SingleColorAlpha")); 
	}

	
	/// <summary>
	/// Items are read as full &lt;Item&gt;…&lt;/Item&gt; blocks, so nested effect markup stays in
	/// the definition. The ItemEffectFactory is given the whole block to build the effects. Level,
	/// Name and Sprite are then taken from their first match, so the item's own attributes must
	/// come before any nested attribute with the same name.
	/// </summary>
	void LoadInvetoryItems()
	{
		string definition = string.Empty;
		
		string inventoryItems = GetTextBetween(sourceFile.text, "<InventoryItems>", "</InventoryItems>" );
		
		TextParser itemParser = new TextParser(inventoryItems, "<Item", "</Item>");

		ItemEffectFactory effectFactory = new ItemEffectFactory();
		
		while( (definition = itemParser.GetNext()) != null )
		{
			List<ItemEffect> itemEffects = effectFactory.GetEffects(definition);
			
			int itemLevel = Convert.ToInt32(GetTextBetween(definition, "Level=\"", "\""));
			string itemName = GetTextBetween(definition, "Name=\"", "\"");
			string sprite = GetTextBetween(definition, "Sprite=\"", "\"");
			
			InactiveInventoryItem newItem = InactiveInventoryItem.Create(itemLevel, itemName, sprite, itemEffects);
			
			_allInventoryItems.Add(newItem);
		}
	}

	/// <summary>
	/// Each building has its own tagged section of self-closed &lt;UpgradeLevel .../&gt; elements.
	/// Each section is parsed in order into that building's list. Every entry is resolved against
	/// _allRanks, so ranks must be loaded first.
	/// </summary>
	void LoadBuildingUpgradeLevels()
	{
		string definition = string.Empty;
		
		string smithUpgradeLevels = GetTextBetween( sourceFile.text, "<BlacksmithUpgradeLevels>", "</BlacksmithUpgradeLevels>" );
		
		TextParser upgradeParser = new TextParser(smithUpgradeLevels, "<UpgradeLevel", "/>");
		
		while( (definition = upgradeParser.GetNext()) != null )
		{
			_blacksmithUpgradeLevels.Add(ReadUpgradeLevel(definition));
		}

		string jewelerUpgradeLevels = GetTextBetween( sourceFile.text, "<JewelerUpgradeLevels>", "</JewelerUpgradeLevels>" );
		
		upgradeParser = new TextParser(jewelerUpgradeLevels, "<UpgradeLevel", "/>");
		
		while( (definition = upgradeParser.GetNext()) != null )
		{
			_jewelerUpgradeLevels.Add(ReadUpgradeLevel(definition));
		}

		
		string armourerUpgradeLevels = GetTextBetween( sourceFile.text, "<ArmourerUpgradeLevels>", "</ArmourerUpgradeLevels>" );
		
		upgradeParser = new TextParser(armourerUpgradeLevels, "<UpgradeLevel", "/>");
		
		while( (definition = upgradeParser.GetNext()) != null )
		{
			_armourerUpgradeLevels.Add(ReadUpgradeLevel(definition));
		}

		string trainerUpgradeLevels = GetTextBetween( sourceFile.text, "<TrainerUpgradeLevels>", "</TrainerUpgradeLevels>" );
		
		upgradeParser = new TextParser(trainerUpgradeLevels, "<UpgradeLevel", "/>");
		
		while( (definition = upgradeParser.GetNext()) != null )
		{
			_trainerUpgradeLevels.Add(ReadUpgradeLevel(definition));
		}


        
        string shieldmakerUpgradeLevels = GetTextBetween( sourceFile.text, "<ShieldmakerUpgradeLevels>", "</ShieldmakerUpgradeLevels>" );
        
        upgradeParser = new TextParser(shieldmakerUpgradeLevels, "<UpgradeLevel", "/>");
        
        while( (definition = upgradeParser.GetNext()) != null )
        {
	        _shieldmakerUpgradeLevels.Add(ReadUpgradeLevel(definition));
		}

        string alchemistUpgradeLevels = GetTextBetween( sourceFile.text, "<AlchemistUpgradeLevels>", "</AlchemistUpgradeLevels>" );
        upgradeParser = new TextParser(alchemistUpgradeLevels, "<UpgradeLevel", "/>");
        while( (definition = upgradeParser.GetNext()) != null )
        {
	        _alchemistUpgradeLevels.Add(ReadUpgradeLevel(definition));
		}
	}

	/// <summary>
	/// RequiredRank holds a 1-based position in _allRanks, and 0 means no rank requirement. For
	/// example, RequiredRank="2" gives _allRanks[1], the second rank, while RequiredRank="0" leaves
	/// the rank null. A value larger than the number of ranks throws ArgumentOutOfRangeException.
	/// </summary>
	BuildingUpgradeLevel ReadUpgradeLevel(string upgrade)
	{
		int rankIndex = Convert.ToInt32(GetTextBetween(upgrade, "RequiredRank=\"", "\""));
		Rank requiredRank = null;
		if(rankIndex != 0 )
		{
			requiredRank = _allRanks[rankIndex - 1];
		}
		BuildingUpgradeLevel newLevel = BuildingUpgradeLevel.Create(
			Convert.ToInt32(GetTextBetween(upgrade, "Level=\"", "\"")),
			Convert.ToInt32(GetTextBetween(upgrade, "StoneCost=\"", "\"")),
			Convert.ToInt32(GetTextBetween(upgrade, "GoldCost=\"", "\"")),
			Convert.ToInt32(GetTextBetween(upgrade, "WoodCost=\"", "\"")),
			Convert.ToInt32(GetTextBetween(upgrade, "MaxUpgrade=\"", "\"")), 
			requiredRank);

		return newLevel;
	}

	/// <summary>
	/// Marks ranks as attained from the completed rank indices in the save data, matching each rank
	/// by its RankIndex.
	/// </summary>
	void AugmentRanks()
	{
		// The first rank is always attained, whatever the save data says, so a new player has a
		// rank to start at. With no ranks loaded, this index throws.
		AllRanks[0].Attained = true;
		List<int> ranks = SerialisationHelper.Get().GetCompletedRanks();
		foreach( Rank rank in AllRanks )
		{
			if( ranks.Contains( rank.RankIndex ) )
			{
				rank.Attained = true;
			}
		}
	}

	/// <summary>
	/// Each &lt;LootItem&gt;…&lt;/LootItem&gt; block holds iLvl and ItemName attributes plus child
	/// elements for the amounts. A missing child element makes GetTextBetween return null, which
	/// Convert.ToInt32 reads as 0, and the Item text is then null.
	/// </summary>
	void LoadChestLoot()
	{
		string defintion = string.Empty;

		string lootItems = GetTextBetween( sourceFile.text, "<ChestLoot>", "</ChestLoot>" );

		TextParser lootItemParser = new TextParser(lootItems, "<LootItem", "</LootItem>");

		while( (defintion = lootItemParser.GetNext()) != null )
		{
			RoomChestLoot loot = RoomChestLoot.Create(Convert.ToInt32(GetTextBetween(defintion, "iLvl=\"", "\"")),
                GetTextBetween(defintion, "ItemName=\"", "\""),
				Convert.ToInt32(GetTextBetween(defintion, "<Gold>", "</Gold>")),
				Convert.ToInt32(GetTextBetween(defintion, "<Wood>", "</Wood>")),
				Convert.ToInt32(GetTextBetween(defintion, "<Stone>", "</Stone>")),
				Convert.ToInt32(GetTextBetween(defintion, "<Points>", "</Points>")),
				GetTextBetween(defintion, "<Item>", "</Item>"));

			_allChestLoot.Add( loot );
		}


	}

	/// <summary>
	/// Marks as complete each loaded objective whose ObjectiveIndex the save data lists. This must
	/// run after LoadObjectives, or there is nothing to mark.
	/// </summary>
	void AugmentObjectives()
	{
		SerialisationHelper helper = SerialisationHelper.Get();

		List<int> objectives = helper.GetCompletedObjectives();
		
		foreach( Objective objective in AllObjectives )
		{
			if( objectives.Contains( objective.ObjectiveIndex ) )
				objective._isComplete = true;
		}
	}

	/// <summary>
	/// Each &lt;Objective&gt;…&lt;/Objective&gt; block has a self-closed &lt;Challenge .../&gt;
	/// child, which ChallengeFactory turns into the objective's challenge, and an AtRank name,
	/// which is resolved against the loaded ranks.
	/// </summary>
	void LoadObjectives() 
	{
		ChallengeFactory challengeFactory = new ChallengeFactory();

		string objs = GetTextBetween(sourceFile.text, "<Objectives>", "</Objectives>" );

		TextParser objParser = new TextParser( objs, "<Objective", "</Objective>" );

		string objectiveDefinition = string.Empty;

		while( (objectiveDefinition = objParser.GetNext()) != null )
		{
			// The search runs from "<Challenge" up to the first "/>" that follows it, so the
			// challenge's attributes are handed to the factory without the closing marker.
			string challengeDef = GetTextBetween( objectiveDefinition, "<Challenge", "/>" );
			Challenge newChallenge = challengeFactory.CreateChallenge(challengeDef);

			// First throws InvalidOperationException when no rank's RankName equals the AtRank
			// text, so every objective must name a rank that exists.
			Rank atRank = AllRanks.Where( rank => rank.RankName == GetTextBetween(objectiveDefinition, "AtRank=\"", "\"")).First();
			
			// The final flag is true only when the objective block contains the exact text
			// <RankUnlock/>. Any other spelling, or added spaces, makes it false.
			Objective loadedObjective = Objective.Create( 
				Convert.ToInt32(GetTextBetween( objectiveDefinition, "ObjectiveIndex=\"", "\"" )),
				GetTextBetween( objectiveDefinition, "ObjectiveName=\"", "\"" ), 
				GetTextBetween( objectiveDefinition, "ObjectiveDescription=\"", "\"" ),
				GetTextBetween( objectiveDefinition, "SpriteName=\"", "\"" ),
				atRank,
				Convert.ToInt32(GetTextBetween( objectiveDefinition, "GoldReward=\"", "\"" )), 
				Convert.ToInt32(GetTextBetween( objectiveDefinition, "StoneReward=\"", "\"" )), 
				Convert.ToInt32(GetTextBetween( objectiveDefinition, "WoodReward=\"", "\"" )), 
				Convert.ToInt32(GetTextBetween( objectiveDefinition, "ExpReward=\"", "\"" )),
				newChallenge,
				objectiveDefinition.Contains("<RankUnlock/>") );

			_allObjectives.Add( loadedObjective );
		}
	}

	/// <summary>
	/// Each &lt;Rank …&gt;…&lt;/Rank&gt; block gives one Rank together with its mob pools, item
	/// drop chances and chest loot chances. All of these are resolved by name against lists that
	/// LoadMobs, LoadInvetoryItems and LoadChestLoot have already filled.
	/// </summary>
	void LoadRanks() 
	{
		string definition = string.Empty;
		string mobDefinition = string.Empty;
		
		string ranks = GetTextBetween( sourceFile.text, "<Ranks>", "</Ranks>" );
		
		TextParser rankParser = new TextParser( ranks, "<Rank ", "</Rank>" );
		
		while( (definition = rankParser.GetNext()) != null )
		{
			List<InactiveRoomMob> mobs = new List<InactiveRoomMob>();
			Dictionary<InactiveInventoryItem, int> items = new Dictionary<InactiveInventoryItem, int>();
			Dictionary<RoomChestLoot, int> loot = new Dictionary<RoomChestLoot, int>();

			List<InactiveRoomMob> weightedMobs = new List<InactiveRoomMob>();


			// For a definition such as <RankMob Rarity="2">Goblin</RankMob>, the mob name is the
			// text between the first ">" and the next "<", which gives Goblin here.
			TextParser mobParser = new TextParser( definition, "<RankMob", "/RankMob>" );
			while( (mobDefinition = mobParser.GetNext()) != null )
			{
				string mobName= GetTextBetween(mobDefinition, ">", "<");
				string rarity = GetTextBetween(mobDefinition, "Rarity=\"", "\"");
				InactiveRoomMob mob = _allRoomMobs.Find( o => o.MobName == mobName );
				// A name that is not found is logged, but the loop goes on and the null result is
				// still added to a pool below.
				if( mob == null )
				{
					Debug.LogError("Could not create mob with name " + mobDefinition);
				}

				// Only whether Rarity is present decides the pool: any non-empty value puts the
				// mob in the weighted list, and the number itself is not read here.
				if( !string.IsNullOrEmpty(rarity) )
				{
					weightedMobs.Add(mob);
				}
				else
				{
					mobs.Add( mob );
				}
			}
			
			// Maps each named inventory item to its integer DropChance. A name that matches no
			// item is logged and skipped. If the same item is listed twice, the later DropChance
			// overwrites the earlier one through the indexer.
			TextParser itemLootParser = new TextParser( definition, "<ItemLoot ", "/>" );
			while( (mobDefinition = itemLootParser.GetNext()) != null )
			{
				string itemName = GetTextBetween(mobDefinition, "Name=\"", "\"");
				int dropChance = Convert.ToInt32(GetTextBetween(mobDefinition, "DropChance=\"", "\""));

				InactiveInventoryItem item = _allInventoryItems.Find( o => o.ItemName == itemName );
				if( item == null )
				{
					Debug.LogError("Could not create item with name " + mobDefinition);
					continue;
				}
				items[item] = dropChance;
			}


			// Matches entries in the chest loot catalogue by LootName and maps each to its
			// DropChance. If a name repeats, the later value wins.
			TextParser goldLootParser = new TextParser( definition, "<GoldLoot ", "/>" );
			while( (mobDefinition = goldLootParser.GetNext()) != null )
			{
				string itemName = GetTextBetween(mobDefinition, "Name=\"", "\"");
				int dropChance = Convert.ToInt32(GetTextBetween(mobDefinition, "DropChance=\"", "\""));
				
				RoomChestLoot item = _allChestLoot.Find( o => o.LootName == itemName );
				if( item == null )
				{
					Debug.LogError("Could not create gold loto with name " + mobDefinition);
				}
				loot[item] = dropChance;
			}

			// RankIndex is what AugmentRanks and SetRankComplete compare against the save data and
			// use as a list position.
			int rankIndex = Convert.ToInt32(GetTextBetween(definition, "RankIndex=\"", "\""));

			int phoneModifier = Convert.ToInt32(GetTextBetween(definition, "ScoreModifier=\"", "\""));
			int desktopModifier = Convert.ToInt32(GetTextBetween(definition, "DesktopScoreModifier=\"", "\""));

			// The score modifier is chosen by screen orientation: phone layouts (Locator.Portrait)
			// use ScoreModifier and others use DesktopScoreModifier. The search for
			// ScoreModifier="" also matches inside DesktopScoreModifier="", so ScoreModifier must
			// come first in each rank.
			int modifier = Locator.Portrait ? phoneModifier : desktopModifier;

            Rank newRank = Rank.Create( rankIndex,
                GetTextBetween( definition, "RankName=\"", "\"" ),
                modifier,
                Convert.ToInt32(GetTextBetween( definition, "CollectionRate=\"", "\"" )),
                Convert.ToInt32(GetTextBetween( definition, "WaveDelay=\"", "\"" )),
                Convert.ToInt32(GetTextBetween( definition, "EnemyLevel=\"", "\"" )),
                Convert.ToInt32(GetTextBetween( definition, "CorridorReward=\"", "\"" )),
				mobs, weightedMobs,
				GetTextBetween( definition, "RankSprite=\"", "\"" ),
				items,
				loot );

			AllRanks.Add( newRank );
		}
	}

	/// <summary>
	/// Works out the subtype, finds the current entry's position in that kind's list and returns
	/// the next entry. It returns null when the current entry is the last one. For a list of four,
	/// index 1 gives the entry at index 2, and index 3 gives null.
	/// </summary>
	public Upgrade GetNextUpgrade(Upgrade currentUpgrade)
	{
		if( currentUpgrade is WeaponMaterialUpgrade) 
		{
			// An upgrade object that is not in the list makes IndexOf return -1, so the method
			// returns the first entry of that kind.
			int index = _weaponMaterialUpgrades.IndexOf( currentUpgrade as WeaponMaterialUpgrade );
			if( index >= WeaponMaterialUpgrades.Count - 1)
			{
				return null;
			}
			return WeaponMaterialUpgrades[index+1];
		}

		if( currentUpgrade is WeaponTypeUpgrade) 
		{
			int index = _weaponTypeUpgrades.IndexOf( currentUpgrade as WeaponTypeUpgrade );
			if( index >= WeaponTypeUpgrades.Count - 1)
			{
				return null;
			}
			return WeaponTypeUpgrades[index+1];
		}
		
		if( currentUpgrade is WeaponSharpnessUpgrade) 
		{
			int index = _weaponSharpnessUpgrades.IndexOf( currentUpgrade as WeaponSharpnessUpgrade );
			if( index >= WeaponSharpnessUpgrades.Count - 1)
			{
				return null;
			}
			return WeaponSharpnessUpgrades[index+1];
		}

		if( currentUpgrade is ArmourMaterialUpgrade) 
		{
			int index = _armourMaterialUpgrades.IndexOf( currentUpgrade as ArmourMaterialUpgrade );
			if( index >= ArmourMaterialUpgrades.Count - 1)
			{
				return null;
			}
			return ArmourMaterialUpgrades[index+1];
		}
		
		if( currentUpgrade is ArmourTypeUpgrade) 
		{
			int index = _armourTypeUpgrades.IndexOf( currentUpgrade as ArmourTypeUpgrade );
			if( index >= ArmourTypeUpgrades.Count - 1)
			{
				return null;
			}
			return ArmourTypeUpgrades[index+1];
		}
		
		if( currentUpgrade is ArmourHardnessUpgrade) 
		{
			int index = _armourHardnessUpgrades.IndexOf( currentUpgrade as ArmourHardnessUpgrade );
			if( index >= ArmourHardnessUpgrades.Count - 1)
			{
				return null;
			}
			return ArmourHardnessUpgrades[index+1];
		}

		if( currentUpgrade is RingMaterialUpgrade)
		{
			int index = _ringMaterialUpgrades.IndexOf( currentUpgrade as RingMaterialUpgrade );
			if( index >= RingMaterialUpgrades.Count - 1)
			{
				return null;
			}
			return RingMaterialUpgrades[index+1];
		}

		if( currentUpgrade is ShieldTypeUpgrade) 
		{
			int index = _shieldTypeUpgrades.IndexOf( currentUpgrade as ShieldTypeUpgrade );
			if( index >= ShieldTypeUpgrades.Count - 1)
			{
				return null;
			}
			return ShieldTypeUpgrades[index+1];
		}
		
		if( currentUpgrade is ShieldSizeUpgrade) 
		{
			int index = _shieldSizeUpgrades.IndexOf( currentUpgrade as ShieldSizeUpgrade );
			if( index >= ShieldSizeUpgrades.Count - 1)
			{
				return null;
			}
			return ShieldSizeUpgrades[index+1];
		}
		
		if( currentUpgrade is ShieldMaterialUpgrade) 
		{
			int index = _shieldMaterialUpgrades.IndexOf( currentUpgrade as ShieldMaterialUpgrade );
			if( index >= ShieldMaterialUpgrades.Count - 1)
			{
				return null;
			}
			return ShieldMaterialUpgrades[index+1];
		}
		
		if( currentUpgrade is RingSettingUpgrade)
		{
			int index = _ringSettingUpgrades.IndexOf( currentUpgrade as RingSettingUpgrade );
			if( index >= RingSettingUpgrades.Count - 1)
			{
				return null;
			}
			return RingSettingUpgrades[index+1];
		}
		
		if( currentUpgrade is RingDecorationUpgrade)
		{
			int index = _ringDecorationUpgrades.IndexOf( currentUpgrade as RingDecorationUpgrade );
			if( index >= RingDecorationUpgrades.Count - 1)
			{
				return null;
			}
			return RingDecorationUpgrades[index+1];
		}

		// Reached only when the argument is null or matches none of the twelve subtypes checked
		// above.
		return null;
	}

	/// <summary>
	/// Updates the in-memory flag and the save data together, so the objective stays complete after
	/// a restart, when AugmentObjectives restores it.
	/// </summary>
	internal void SetObjectiveComplete(Objective objective)
	{
		objective._isComplete = true;
		SerialisationHelper.SetObjectiveComplete(objective);
	}

	/// <summary>
	/// Unlocks the rank after the given one. The next RankIndex is saved as available, and
	/// AllRanks[rankIndex], which is that next rank when RankIndex is position plus one, is marked
	/// attained. For example, completing RankIndex 3 saves 4 and marks AllRanks[3]. A RankIndex of
	/// 10 or more changes nothing.
	/// </summary>
	internal void SetRankComplete(Rank rank)
	{
		int rankIndex = rank.RankIndex;
		if( rankIndex < 10 )
		{
			SerialisationHelper.SetRankAvailable( rankIndex + 1 );
			AllRanks[rankIndex].Attained = true;
		}

	}

	/// <summary>
	/// Orders the attained ranks by RankIndex from highest to lowest and returns the second one.
	/// For attained ranks 1, 2 and 3 it returns rank 2. With fewer than two attained, it falls back
	/// to the first rank in the list.
	/// </summary>
	internal Rank GetSecondHighestAvailableRank() {
		IOrderedEnumerable<Rank> availableRanks = AllRanks.Where(r => r.Attained).OrderByDescending(r => r.RankIndex);

		if(availableRanks.Count() < 2) {
			return AllRanks[0];
		}

		return availableRanks.ToList() [1];
	}

	/// <summary>
	/// Returns the attained rank with the highest RankIndex. If none is attained, it falls back to
	/// the first rank in the list, which AugmentRanks always marks as attained.
	/// </summary>
	internal Rank GetHighestAvailableRank() {
		IOrderedEnumerable<Rank> availableRanks = AllRanks.Where(r => r.Attained).OrderByDescending(r => r.RankIndex);
		
		if(availableRanks.Count() < 1) {
			Debug.Log("only attained 1 rank it must be lowest");
			return AllRanks[0];
		}
		
		return availableRanks.ToList() [0];
	}

	/// <summary>
	/// Sets the flag on the Perk object itself and then saves it, so the perk stays owned after a
	/// restart, when AugmentPerks restores it.
	/// </summary>
	internal void SetPerkOwned(Perk selectedPerk)
	{
		selectedPerk.Aquired = true;
		SerialisationHelper.SetPerkOwned(selectedPerk);
	}

	/// <summary>
	/// Looks up a perk by exact name. A name that is not found is logged as an error and returns
	/// null, so callers must handle null.
	/// </summary>
	internal Perk GetPerk(string perkName) 
	{
		Perk perk = AllPerks.Where(candidate => candidate.PerkName == perkName).FirstOrDefault();
		if( perk == null )
		{
			Debug.LogError("Being asked to find perk " + perkName + " but there is no such thing");
		}
		return perk;
	}


	/// <summary>
	/// Looks up a potion by exact name. A name that is not found is logged and returns null.
	/// </summary>
	internal Potion GetPotion(string potionName) 
	{
		Potion potion = _allPotions.Where(candidate => candidate.PotionName == potionName).FirstOrDefault();
		if( potion == null )
		{
			Debug.LogError("Being asked to find potion " + potionName + " but there is no such thing");
		}
		return potion;
	}

	/// <summary>
	/// Shows the tips in order, one per call, saving the last index shown. For five tips with a
	/// saved index of 2, it returns tip 3 and saves 3. Once the saved index is the last position
	/// (4), each call returns a random tip, because Random.Range with int bounds excludes the upper
	/// bound, and the index is no longer saved.
	/// </summary>
	public Protip GetProTip()
	{
		int index = SerialisationHelper.GetLastProTipIndex();
		if( index == _allProTips.Count - 1) {
			return _allProTips[UnityEngine.Random.Range(0, _allProTips.Count)];
		}

		int pickIndex = index + 1;
		Debug.Log("Gonna read " + pickIndex);

		SerialisationHelper.SetLastProTipIndex(pickIndex);
		return _allProTips[pickIndex];
	}

	/// <summary>
	/// Used while loading potions. A rank name that is not found gives a warning and a null rank,
	/// and does not stop the load.
	/// </summary>
	Rank GetRankByName(string rankName)
	{
		Rank rank = _allRanks.Where(candidate => candidate.RankName == rankName).FirstOrDefault();
		if( rank == null)
		{
			Debug.LogWarning("Could not find rank with name " + rankName);
		}
		return rank;
	}

	/// <summary>
	/// Returns the next rank in list order. If the given rank is not in the list, or is already the
	/// last one, it logs a message and returns the same rank, so callers never receive null from
	/// this method.
	/// </summary>
	internal Rank GetRankAfter(Rank fromRank)
	{
		int currentIndex = _allRanks.IndexOf(fromRank);
		if( currentIndex == -1) {
			Debug.LogError("Requesting the rank after a non existent rank");
			return fromRank;
		}
		if( currentIndex == _allRanks.Count - 1) {
			Debug.LogWarning("There is no rank after " + fromRank.RankName);
			return fromRank;
		}

		return _allRanks[currentIndex + 1];
	}

	/// <summary>
	/// Random.Range with int bounds excludes the maximum, so any index from 0 to Count-1 can be
	/// chosen.
	/// </summary>
	internal InactiveRoomMob GetRandomMob() {
		return _allRoomMobs[UnityEngine.Random.Range(0, _allRoomMobs.Count)];
	}

}
