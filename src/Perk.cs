using UnityEngine;

public class Perk : ScriptableObject
{
	public int ExpCost;
	public int GoldCost;
	public string PerkName;
	public string Description;
	public int LevelRequired;
	public bool Aquired;

	public static Perk Create(int expCost, int goldCost, string perkName, string description, int levelRequired)
	{
		Perk me = CreateInstance<Perk>();
		me.ExpCost = expCost;
		me.GoldCost = goldCost;
		me.PerkName = perkName;
		me.Description = description;
		me.LevelRequired = levelRequired;
		return me;
	}
}
