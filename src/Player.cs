using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Player : MonoBehaviour
{
	public int _gold;
	public int _wood;
	public int _stone;
	public int _experience;

	public Weapon _weapon;
	public Armour _armour;
	public Shield _shield;
	public Ring _ring;

	public List<InactiveInventoryItem> _currentInventory = new List<InactiveInventoryItem>();

	// base chance (percent) that a roll of ItemRoller finds something, before the BattlefieldFilter
	public float _findChance = 10f;

	public int Gold { get { return _gold; } }
	public int Wood { get { return _wood; } }
	public int Stone { get { return _stone; } }
	public int Experience { get { return _experience; } }

	public Weapon Weapon { get { return _weapon; } set { _weapon = value; } }
	public Armour Armour { get { return _armour; } set { _armour = value; } }
	public Shield Shield { get { return _shield; } set { _shield = value; } }
	public Ring Ring { get { return _ring; } set { _ring = value; } }

	public List<InactiveInventoryItem> CurrentInventory { get { return _currentInventory; } set { _currentInventory = value; Save(); } }

	public float FindChance { get { return _findChance; } }

	// A fresh player: no money, empty pack, every piece of kit at its first upgrade.
	public void Init()
	{
		Database db = this.GetObjectOfType<Database>();

		_gold = 0;
		_wood = 0;
		_stone = 0;
		_experience = 0;
		_currentInventory = new List<InactiveInventoryItem>();

		_weapon = Weapon.Create(db.WeaponMaterialUpgrades[0], db.WeaponTypeUpgrades[0], db.WeaponSharpnessUpgrades[0]);
		_armour = Armour.Create(db.ArmourMaterialUpgrades[0], db.ArmourTypeUpgrades[0], db.ArmourHardnessUpgrades[0]);
		_shield = Shield.Create(db.ShieldMaterialUpgrades[0], db.ShieldTypeUpgrades[0], db.ShieldSizeUpgrades[0]);
		_ring = Ring.Create(db.RingMaterialUpgrades[0], db.RingSettingUpgrades[0], db.RingDecorationUpgrades[0]);
	}

	public void Save()
	{
		SerialisationHelper.SavePlayer(Serialize());
	}

	public void AddResource(ResourceType resourceType, int amount)
	{
		switch (resourceType)
		{
			case ResourceType.Gold:
				_gold += amount;
				break;
			case ResourceType.Wood:
				_wood += amount;
				break;
			case ResourceType.Stone:
				_stone += amount;
				break;
			case ResourceType.Experience:
				_experience += amount;
				break;
		}
	}

	public void RemoveMoney(int gold, int wood, int stone, int experience)
	{
		_gold -= gold;
		_wood -= wood;
		_stone -= stone;
		_experience -= experience;
	}

	public int RollWeaponDamage(BattlefieldFilter filter)
	{
		int damage = 0;
		foreach (DamageRoll roll in _weapon.RollDamage())
		{
			damage += roll.Roll;
		}
		return filter.WeaponDamage(damage);
	}

	public AttackSpecialEffect RollCriticalHit(BattlefieldFilter filter)
	{
		if (UnityEngine.Random.Range(0f, 100f) < filter.CriticalStrikeChance(_weapon.GetCritChance()))
		{
			return AttackSpecialEffect.CriticalHit;
		}
		return AttackSpecialEffect.None;
	}

	public int RollStaffDamage(BattlefieldFilter filter)
	{
		// the filter's WeaponDamage is the sword's (Player.Weapon); the staff has no damage modifier
		return UnityEngine.Random.Range(_ring.GetMinDamage(), _ring.GetMaxDamage() + 1);
	}

	public AttackSpecialEffect RollSpecialEffect(BattlefieldFilter filter)
	{
		if (UnityEngine.Random.Range(0f, 100f) < filter.StaffEffectChance(_ring.GetSkillEffectBonus()))
		{
			return UnityEngine.Random.Range(0, 2) == 0 ? AttackSpecialEffect.Freeze : AttackSpecialEffect.Poison;
		}
		return AttackSpecialEffect.None;
	}

	// One line of Key=Value pairs split by ';'; kit is saved by upgrade name, the pack by item name.
	public string Serialize()
	{
		List<string> itemNames = new List<string>();
		foreach (InactiveInventoryItem item in _currentInventory)
		{
			itemNames.Add(item.ItemName);
		}

		StringBuilder result = new StringBuilder();
		result.Append("Gold=").Append(_gold).Append(';');
		result.Append("Wood=").Append(_wood).Append(';');
		result.Append("Stone=").Append(_stone).Append(';');
		result.Append("Experience=").Append(_experience).Append(';');
		result.Append("WeaponMaterial=").Append(_weapon.Material.UpgradeName).Append(';');
		result.Append("WeaponType=").Append(_weapon.WeaponType.UpgradeName).Append(';');
		result.Append("WeaponSharpness=").Append(_weapon.Sharpness.UpgradeName).Append(';');
		result.Append("ArmourMaterial=").Append(_armour.ArmourMaterial.UpgradeName).Append(';');
		result.Append("ArmourType=").Append(_armour.ArmourType.UpgradeName).Append(';');
		result.Append("ArmourHardness=").Append(_armour.ArmourHardness.UpgradeName).Append(';');
		result.Append("ShieldMaterial=").Append(_shield.ShieldMaterial.UpgradeName).Append(';');
		result.Append("ShieldType=").Append(_shield.ShieldType.UpgradeName).Append(';');
		result.Append("ShieldSize=").Append(_shield.ShieldSize.UpgradeName).Append(';');
		result.Append("RingMaterial=").Append(_ring.RingMaterial.UpgradeName).Append(';');
		result.Append("RingSetting=").Append(_ring.RingSetting.UpgradeName).Append(';');
		result.Append("RingDecoration=").Append(_ring.RingDecoration.UpgradeName).Append(';');
		result.Append("Inventory=").Append(string.Join(",", itemNames.ToArray()));
		return result.ToString();
	}

	public static Player Deserialize(string playerString, Player prefab)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		foreach (string pair in playerString.Split(';'))
		{
			int split = pair.IndexOf('=');
			values[pair.Substring(0, split)] = pair.Substring(split + 1);
		}

		Database db = (Database)FindObjectOfType(typeof(Database));
		Player player = (Player)Instantiate(prefab);

		player._gold = Convert.ToInt32(values["Gold"]);
		player._wood = Convert.ToInt32(values["Wood"]);
		player._stone = Convert.ToInt32(values["Stone"]);
		player._experience = Convert.ToInt32(values["Experience"]);

		player._weapon = Weapon.Create(
			db.WeaponMaterialUpgrades.Find(u => u.UpgradeName == values["WeaponMaterial"]),
			db.WeaponTypeUpgrades.Find(u => u.UpgradeName == values["WeaponType"]),
			db.WeaponSharpnessUpgrades.Find(u => u.UpgradeName == values["WeaponSharpness"]));
		player._armour = Armour.Create(
			db.ArmourMaterialUpgrades.Find(u => u.UpgradeName == values["ArmourMaterial"]),
			db.ArmourTypeUpgrades.Find(u => u.UpgradeName == values["ArmourType"]),
			db.ArmourHardnessUpgrades.Find(u => u.UpgradeName == values["ArmourHardness"]));
		player._shield = Shield.Create(
			db.ShieldMaterialUpgrades.Find(u => u.UpgradeName == values["ShieldMaterial"]),
			db.ShieldTypeUpgrades.Find(u => u.UpgradeName == values["ShieldType"]),
			db.ShieldSizeUpgrades.Find(u => u.UpgradeName == values["ShieldSize"]));
		player._ring = Ring.Create(
			db.RingMaterialUpgrades.Find(u => u.UpgradeName == values["RingMaterial"]),
			db.RingSettingUpgrades.Find(u => u.UpgradeName == values["RingSetting"]),
			db.RingDecorationUpgrades.Find(u => u.UpgradeName == values["RingDecoration"]));

		player._currentInventory = new List<InactiveInventoryItem>();
		foreach (string itemName in values["Inventory"].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			player._currentInventory.Add(db.AllInventoryItems.Find(item => item.ItemName == itemName));
		}

		return player;
	}
}
