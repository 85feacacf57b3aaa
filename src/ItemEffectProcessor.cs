/*
 * Applies an inventory item's effects and reports whether they found a target. A board transform
 * collects every grid tile of the from type, hands them to the inherited ChangeTiles coroutine and
 * destroys the item. Damage and unlock effects fly the item for 0.6 seconds at the engaged mob or
 * unlockable, and their completion callbacks apply the effect through the InteractionController
 * and then destroy the item. Food publishes a food-eaten event and destroys the item. When no
 * target exists, the item is destroyed and false is returned.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ItemEffectProcessor : ItemEffectProcessorBase
{
	public TheGrid _grid;
	public InteractionController _theInteractionController;
	
	public void Start()
	{
		base.Start();
		_theInteractionController = ObjectBroker.Get().InteractionController as InteractionController;
	}
	
	public void DamageEffectComplete(KeyValuePair<DamageEffect, GameObject> param)
	{
		ObjectBroker.Get().ShakeController.RequestShake(Vector3.down + Vector3.left, 3f, 0.4f, true);
		
		DamageEffect effect = param.Key;
		GameObject item = param.Value;
		// Random.Range excludes its int maximum, so the +1 makes MaxDamage reachable; 2 and 5 give
		// 2 to 5. The filter then adjusts the amount.
		int pureDamage =  UnityEngine.Random.Range(effect.MinDamage, effect.MaxDamage + 1);
		_theInteractionController.DamageEngaged(effect.AttackType, 
			filter.ItemDamage(pureDamage),
			AttackSpecialEffect.None,
			MatchSource.None,
			effect.AttackType == AttackSource.Staff
		);
		Destroy(item);
	}
	
	public void UnlockEffectComplete(KeyValuePair<UnlockEffect, GameObject> param)
	{
		UnlockEffect effect = param.Key;
		GameObject item = param.Value;
		_theInteractionController.UnlockEngaged(effect.UnlockAmount);
		Destroy(item);
	}

	public override bool ProcessEffects(List<ItemEffect> effects, GameObject item)
	{
		bool worked = false;
		
		// More than one effect only logs; the loop still runs them all, and worked ends as set by
		// the last matching effect.
		if(effects.Count > 1)
		{
			Debug.LogError("Multiple Effects wont work");
		}
		
		foreach(ItemEffect effect in effects)
		{
			if(effect is BoardTransformEffect)
			{
				worked = true;
				List<BreakyTile> targets = new List<BreakyTile>();
				for(int x = 0; x < _grid.XSize; x++)
				{
					for(int y = 0; y < _grid.YSize; y++)
					{
						BreakyTile foundTile = _grid._gridArray[x,y].breaky;
						// Unity's bool check skips cells without a tile.
						if(foundTile && foundTile.BlockType == (effect as BoardTransformEffect).fromType)
						{
							targets.Add(foundTile);
						}
					}
				}
				
				StartCoroutine(ChangeTiles(targets, (effect as BoardTransformEffect).toType));
				
				Destroy(item.gameObject);
			}
			
			
			if(effect is DamageEffect)
			{
				DamageEffect incoming = effect as DamageEffect;
				if(incoming.AttackType == AttackSource.Sword)
				{
					Jukebox.Get().PlayAxeThrow();
				}
				else
				{
					Jukebox.Get().PlaySpellThrow();
				}
				
				// This is null when nothing or a non-mob is engaged.
				RoomMob target = _theInteractionController.GetEngagedMob();
				
				if(target != null)
				{
					worked = true;
					// The item aims 2 units above the target and keeps its own depth.
					Vector3 destination = new Vector3(target.transform.position.x,
						target.transform.position.y + 2f, item.transform.position.z);
					iTween.MoveTo(item, iTween.Hash(
						"position", destination,
						"time", 0.6f,
						"easetype", iTween.EaseType.easeInCubic,
						"oncomplete", "DamageEffectComplete",
						"oncompleteparams", new KeyValuePair<DamageEffect, GameObject>(incoming, item),
						"oncompletetarget", gameObject
					));
					iTween.ScaleTo(item, iTween.Hash(
						"scale", Vector3.one * 0.6f,
						"time", 0.6f,
						"easetype", iTween.EaseType.easeInCubic
					));
				}
				else
				{
					worked = false;
					Destroy(item.gameObject);
				}
			}
			
			
			if(effect is UnlockEffect)
			{
				UnlockEffect incoming = effect as UnlockEffect;
				Jukebox.Get().PlayLockpickSwish();
				
				RoomComponent target = _theInteractionController.GetEngagedUnlockable();
				
				if(target != null)
				{
					worked = true;
					Vector3 destination = new Vector3(target.transform.position.x,
						target.transform.position.y + 2f, item.transform.position.z);
					iTween.MoveTo(item, iTween.Hash(
						"position", destination,
						"time", 0.6f,
						"easetype", iTween.EaseType.easeInCubic,
						"oncomplete", "UnlockEffectComplete",
						"oncompleteparams", new KeyValuePair<UnlockEffect, GameObject>(incoming, item),
						"oncompletetarget", gameObject
					));
					iTween.ScaleTo(item, iTween.Hash(
						"scale", Vector3.one * 0.6f,
						"time", 0.6f,
						"easetype", iTween.EaseType.easeInCubic
					));
				}
				else
				{
					worked = false;
					Destroy(item.gameObject);
				}
			}
			
			if(effect is FoodEffect)
			{
				worked = true;
				FoodEffect incoming = effect as FoodEffect;
				
				Jukebox.Get().PlayGulp();
				// Food only publishes the event; any listeners apply its effect.
				_theEventPublisher.FireFoodEaten(incoming);
				Destroy(item);
			}
		}
		
		return worked;
	}
}
