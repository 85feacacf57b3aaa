/*
 * Builds item effects from a definition string by plain substring search, without an XML parser.
 * For each of five tags in fixed order, it takes the text from the tag opening to the next "/>",
 * reads quoted attributes from it and creates the effect. Each kind is read once, so a repeated
 * tag of the same kind is ignored. A missing enum attribute passes null to Enum.Parse, which
 * throws, while a missing number attribute becomes 0 through Convert.ToInt32.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class ItemEffectFactory
{
	public List<ItemEffect> GetEffects(string definitionXml)
	{
		List<ItemEffect> effects = new List<ItemEffect>();
		
		string effectBlock;
		
		// For example, <DamageEffect Type="Sword" MinDamage="2" MaxDamage="5"/> yields the block
		// Type="Sword" MinDamage="2" MaxDamage="5".
		effectBlock = GetTextBetween(definitionXml, "<BoardTransformEffect ", "/>");
		if(effectBlock != null)
		{
			BlockType from = (BlockType)Enum.Parse(typeof(BlockType), GetTextBetween(effectBlock, "From=\"", "\""));
			BlockType to = (BlockType)Enum.Parse(typeof(BlockType), GetTextBetween(effectBlock, "To=\"", "\""));
			BoardTransformEffect btEffect = BoardTransformEffect.Create(from, to);
			effects.Add(btEffect);
		}
		
		effectBlock = GetTextBetween(definitionXml, "<DamageEffect ", "/>");
		if(effectBlock != null)
		{
			AttackSource type = 
				(AttackSource)Enum.Parse(typeof(AttackSource), GetTextBetween(effectBlock, "Type=\"", "\""));
			int min = Convert.ToInt32(GetTextBetween(effectBlock, "MinDamage=\"", "\""));
			int max = Convert.ToInt32(GetTextBetween(effectBlock, "MaxDamage=\"", "\""));
			DamageEffect dEffect = DamageEffect.Create(type, min, max);
			effects.Add(dEffect);
		}
		
		effectBlock = GetTextBetween(definitionXml, "<UnlockEffect ", "/>");
		if(effectBlock != null)
		{
			int amount = Convert.ToInt32(GetTextBetween(effectBlock, "Amount=\"", "\""));
			UnlockEffect uEffect = UnlockEffect.Create(amount);
			effects.Add(uEffect);
		}
		
		effectBlock = GetTextBetween(definitionXml, "<FoodEffect ", "/>");
		if(effectBlock != null)
		{
			int reduction = Convert.ToInt32(GetTextBetween(effectBlock, "DepleteRateReduction=\"", "\""));
			int boost = Convert.ToInt32(GetTextBetween(effectBlock, "EnergyBoost=\"", "\""));
			FoodEffect fEffect = FoodEffect.Create(reduction, boost);
			effects.Add(fEffect);
		}
		
		effectBlock = GetTextBetween(definitionXml, "<PotionEffect ", "/>");
		if(effectBlock != null)
		{
			PotionItemType type = (PotionItemType)Enum.Parse(typeof(PotionItemType), GetTextBetween(effectBlock, "Type=\"", "\""));
			PotionItemEffect pEffect = PotionItemEffect.Create(type);
			effects.Add(pEffect);
		}
		
		return effects;
	}
	
	public string GetTextBetween(string sourceString, string prefix, string suffix)
	{
		return GetTextBetween(sourceString, prefix, suffix, 0);
	}
	
	/// <summary>
	/// Searches from afterCharacter and returns the text between the prefix and the next suffix, or
	/// null when the prefix is absent. If the suffix is absent, endIdx is -1 and Substring throws
	/// on the negative length.
	/// </summary>
	public string GetTextBetween(string sourceString, string prefix, string suffix, int afterCharacter)
	{
		int startIdx = sourceString.IndexOf(prefix, afterCharacter);
		if(startIdx == -1)
		{
			return null;
		}
		startIdx += prefix.Length;
		
		int endIdx = sourceString.IndexOf(suffix, startIdx);
		
		return sourceString.Substring(startIdx, endIdx - startIdx);
	}
}
