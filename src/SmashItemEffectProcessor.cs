/*
 * Applies a used item's effects in the smash mode. ProcessEffects handles board transforms,
 * damage, unlocks and food; damage items are tweened to the closest smashable, and iTween then
 * calls DamageEffectComplete, which shakes the screen, smashes the target and destroys the item.
 * The return value reports whether the item disappears through its effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class SmashItemEffectProcessor : ItemEffectProcessorBase {

	public TheGrid _grid;
	public SmashInteractionController _smashInteractionController;

	/// <summary>
	/// Hides the base Start, so it must call base.Start to load the shared services and tile
	/// mappings first.
	/// </summary>
	public new void Start() {
		base.Start();
		_smashInteractionController = ObjectBroker.Get().InteractionController as SmashInteractionController;
	}

	public override bool ProcessEffects(List<ItemEffect> effects, GameObject item) {
		bool disappearOnProcess = false;
		// More than one effect is only logged; all effects are still processed in order.
		if(effects.Count > 1) {
			Debug.LogError("Multiple Effects wont work");
		}
		foreach(ItemEffect effect in effects) {
			if(effect is BoardTransformEffect) {
				disappearOnProcess = true;
				List<BreakyTile> chosenTiles = new List<BreakyTile>();
				for(int x = 0; x < _grid.XSize; x++) {
					for(int y = 0; y < _grid.YSize; y++) {
						GridObject gridObject = _grid._gridArray[x, y];
						BreakyTile breaky = gridObject.breaky;
						// Unity's bool conversion on breaky skips cells without a live tile.
						if(breaky && breaky.BlockType == (effect as BoardTransformEffect).fromType) {
							chosenTiles.Add(breaky);
						}
					}
				}

				// The coroutine runs on this processor, so it continues after the item is
				// destroyed below.
				StartCoroutine(ChangeTiles(chosenTiles, (effect as BoardTransformEffect).toType));

				Destroy(item.gameObject);
			}

			if(effect is DamageEffect) {
				DamageEffect damageEffect = effect as DamageEffect;
                if (damageEffect.AttackType == AttackSource.Sword) {
                    Jukebox.Get().PlayAxeThrow();
                } else {
                    Jukebox.Get().PlaySpellThrow();
                }
                SmashComponent smashTarget = _smashInteractionController.GetClosestSmashable();
				if(smashTarget != null) {
					disappearOnProcess = true;
					// Keeps the item's own z so it stays on its layer while flying to two units
					// above the target.
					Vector3 target = new Vector3(smashTarget.transform.position.x, smashTarget.transform.position.y + 2, item.transform.position.z);
					// After 0.1 seconds iTween calls DamageEffectComplete on this object with the
					// target and item as a pair.
					iTween.MoveTo(item, iTween.Hash("position", target, "time", 0.1f, "easetype", iTween.EaseType.easeInCubic, "oncomplete", "DamageEffectComplete", "oncompleteparams", new KeyValuePair<SmashComponent, GameObject>(smashTarget, item), "oncompletetarget", gameObject));
					iTween.ScaleTo(item, iTween.Hash("scale", Vector3.one * 0.6f, "time", 0.1f, "easetype", iTween.EaseType.easeInCubic));
				} else {
					// With nothing to hit, the item is destroyed and false is returned unless a
					// later effect sets it again.
					disappearOnProcess = false;
					Destroy(item.gameObject);
				}
			}

			if(effect is UnlockEffect) {
				Destroy(item.gameObject);
				// Returns at once, skipping any effects after this one.
				return false;
			}

			if(effect is FoodEffect) {
				disappearOnProcess = true;
				FoodEffect foodEffect = effect as FoodEffect;
                Jukebox.Get().PlayGulp();
				_theEventPublisher.FireFoodEaten(foodEffect);
				Destroy(item);
			}
		}
		return disappearOnProcess;
	}

	public void DamageEffectComplete(KeyValuePair<SmashComponent, GameObject> param) {
		ObjectBroker.Get().ShakeController.RequestShake(Vector3.down + Vector3.left, 3f, 0.4f, true);

		SmashComponent smashTarget = param.Key;
		GameObject actualItem = param.Value;

		_smashInteractionController.SmashThisComponent(smashTarget);

		Destroy(actualItem);
	}
}
