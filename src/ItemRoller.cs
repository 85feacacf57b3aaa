/*
 * Decides whether the player finds loot and what is found. RollItem adds a boost that grows with
 * each failed roll counted in currentRolls to the filtered find chance, resetting the count on
 * success; ForceRollItem skips the chance check and picks a random level-one inventory item.
 */
using UnityEngine;
using System.Linq;
using System;

public class ItemRoller : MonoBehaviour {

	public Player _thePlayer;
    public BattlefieldFilter _filter;
    public Database _theDatabase;
    public GameDirector _theGameDirector;

    public float maxRollsBeforeFind;
    public float boostAmount;
    public float currentRolls;
	
	public void Start() {
		_thePlayer = ObjectBroker.Get().ThePlayer;
        _filter = ObjectBroker.Get().BattlefieldFilter;
		_theDatabase = ObjectBroker.Get().Database;
		_theGameDirector = ObjectBroker.Get().StandardGameDirectorOnlyCallIfYouAreSure;
	}

	public BaseLootItem RollItem () {
		Rank playerRank = _theGameDirector.CurrentLevelRank;

		float rollBonus = currentRolls / maxRollsBeforeFind;
		float zNormalised = rollBonus * 4f - 3f;
		// With currentRolls/maxRollsBeforeFind at 0 the boost is about 0.018 (1.8 points), at 0.5
		// about 0.135, and at 1 about 1.0, which adds 100 points and makes the check pass.
		float boost = Mathf.Exp(zNormalised) / 2.718f;

		float standardFind = _filter.FindChance(_thePlayer.FindChance);

		float finalBoost = standardFind + boost * 100;

		if(UnityEngine.Random.Range (0f, 100f) <= finalBoost) {
			currentRolls = 0;
            return playerRank.RollLoot(50, 50);
        }else {
			currentRolls ++;
			return null;
		}
	}

    InactiveInventoryItem DoRoll() {
        currentRolls = 0;

        int level = 1;

		int type = 0;
		// Integer Range excludes 11, so 10 has a 10% chance, 7 to 9 a 30% chance and 1 to 6 a 60%
		// chance.
		int typeRand = UnityEngine.Random.Range(1, 11);
		if(typeRand == 10) {
			type = 2;
		}else {
			if(typeRand > 6) {
				type = 1;
			} else {
				type = 0;
			}
		}

        var itemsAtLevel = from item in _theDatabase.AllInventoryItems
				    where item.ItemLevel == level
				    select item;

		int maxCount = itemsAtLevel.Count();
		// If no item has level 1, maxCount is 0 and ElementAt(0) throws.
		int roll = UnityEngine.Random.Range(0, maxCount);

        return itemsAtLevel.ElementAt(roll);
    }

	internal InactiveInventoryItem ForceRollItem() {
		return DoRoll();
	}
}
