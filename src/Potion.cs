using UnityEngine;

public class Potion : ScriptableObject
{
	public string PotionName;
	public string PositiveDescription;
	public string NegativeDescription;
	public string SpriteName;
	public Rank RankRequired;

	public static Potion Create(string potionName, string positiveDescription, string negativeDescription, string spriteName, Rank rankRequired)
	{
		Potion me = CreateInstance<Potion>();
		me.PotionName = potionName;
		me.PositiveDescription = positiveDescription;
		me.NegativeDescription = negativeDescription;
		me.SpriteName = spriteName;
		me.RankRequired = rankRequired;
		return me;
	}
}
