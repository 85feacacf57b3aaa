using UnityEngine;

public class PotionItemEffect : ItemEffect
{
	public PotionItemType PotionType;

	public static PotionItemEffect Create(PotionItemType potionType)
	{
		PotionItemEffect me = CreateInstance<PotionItemEffect>();
		me.PotionType = potionType;
		return me;
	}
}
