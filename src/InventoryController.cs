/*
 * Runs the item slots. Start gathers its services, subscribes to backpack pickups and found items,
 * lays out the slots for tall screens, and removes the third slot unless the filter allows three.
 * It then wires tap handlers and refills slots from the player's saved inventory. Pickups build a
 * counter that raises the chance of rolling loot. Loot flies into the first empty slot, which
 * stays reserved during the tween, or falls off screen when every slot is full. Tapping a ready
 * slot runs the item's effects through the effect processor and empties the slot.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

public class InventoryController : MonoBehaviour
{
	public EventPublisher _theEventPubliser;
	
	private int matchesSinceLastSpawn = 0;
	public float PickupTime = 1.5f;
	public InventoryItem inventoryItemPrefab;
	
	public GameDirectorBase _theGameDirector;
	public BattlefieldFilter filter;
	
	public ItemEffectProcessorBase _effectProcessor;
	
	public List<InventorySlot> slots;
	public Player _thePlayer;
	
	public InventorySlot thirdItemSlot;
	
	public Transform displayParent;
	public Vector3 displayPositionWithTwo;
	public Vector3 displayPositionWithThree;
	
	public InvalidNotifier invalidPrefab;
	public FingerInputManager fingerInput;
	
	public bool suspendRolling;
	
	public Rank levelRank;
		
	void Start()
	{
		fingerInput = this.GetObjectOfType<FingerInputManager>();
		
		_theEventPubliser = this.GetObjectOfType<EventPublisher>();
		_effectProcessor = ObjectBroker.Get().ItemEffectProcessor;
		_theGameDirector = ObjectBroker.Get().GameDirector;
		filter = ObjectBroker.Get().BattlefieldFilter;
		_thePlayer = ObjectBroker.Get().ThePlayer;
		
		_theEventPubliser.BackpackPickup += _theEventPubliser_BackpackPickup;
		_theEventPubliser.ItemFound += _theEventPubliser_ItemFound;
		
		// Slots are placed 27 units apart going left from 34.5, so slot 0 sits at 34.5 and slot 1
		// at 7.5. After the loop slotIdx equals slots.Count, so the third slot takes the next
		// position.
		if(Locator.IsTall)
		{
			int slotIdx = 0;
			float leftOffset = 34.5f;
			float Height = 3.5f;
			for(slotIdx = 0; slotIdx < slots.Count; slotIdx++)
			{
				slots[slotIdx].GetComponent<tk2dSprite>().scale = new Vector3(5f, 5f, 5f);
				slots[slotIdx].transform.localPosition = new Vector3(
					leftOffset - 27f * slotIdx, Height, slots[slotIdx].transform.localPosition.z);
			}
			thirdItemSlot.GetComponent<tk2dSprite>().scale = new Vector3(5f, 5f, 5f);
			thirdItemSlot.transform.localPosition = new Vector3(
					leftOffset - 27f * slotIdx, Height, thirdItemSlot.transform.localPosition.z);
		}
		
		// Any slot count other than 3 moves the display and destroys the third slot's
		// InventorySlot component, not its GameObject, so the search below no longer finds it.
		if(filter.ItemSlots() != 3)
		{
			displayParent.transform.localPosition = displayPositionWithTwo;
			
			thirdItemSlot.GetComponent<tk2dSprite>().SetSpriteTo("DisusedGenericSquareButtonDown");
			DestroyImmediate(thirdItemSlot);
		}
		
		// Rebuilds the list from child components, replacing the inspector list.
		slots = new List<InventorySlot>(GetComponentsInChildren<InventorySlot>());
		
		foreach(InventorySlot slot in slots)
		{
			if(!slot.gameObject.active)
			{
				return;
			}
			slot.GetComponent<FingerTappable>().OnTap += InventoryController_OnTap;
		}
		
		foreach(InactiveInventoryItem savedItem in _thePlayer.CurrentInventory)
		{
			AddItemDirect(savedItem);	
		}
		
		// The saved items now live in the slots; GetItemsForSave produces a fresh list from them.
		_thePlayer.CurrentInventory.Clear();
	}
	
	private void AddItemDirect(InactiveInventoryItem template)
	{
		// Reserved slots already have ContainedItem set, so they count as taken.
		InventorySlot slot = slots.Where(i => i.ContainedItem == null).FirstOrDefault();
		if(slot == null)
		{
			Debug.LogWarning("Could not find any empty slots");
			return;
		}
		
		InventoryItem newItem = Instantiate(inventoryItemPrefab) as InventoryItem;
		newItem.LoadTo(template);
		
		slot.TakeItem(newItem);
	}

	private void InventoryController_OnTap(object sender, EventArgs e)
	{
		InventorySlot slot = (sender as FingerTappable).GetComponent<InventorySlot>();
		// Ignores empty slots and slots still reserved for an item in flight (ItemAvailable is
		// false).
		if(slot.ContainedItem == null || !slot.ItemAvailable)
		{
			return;
		}
		
		InventoryItem item = slot.ContainedItem;
		
		// Only the first effect is checked; board transforms are refused while finger input is at
		// level None.
		if(item.BaseItem.effects[0] is BoardTransformEffect)
		{
			if(fingerInput.currentInputEnableLevel == FingerInputManager.InputEnableLevel.None)
			{
				return;
			}
		}
		
		_theEventPubliser.FireItemUsed(item);
		// The processor returns false when the item found no target, and an invalid notifier then
		// flashes over the slot. Either way the processor handles the item's GameObject, and the
		// slot is emptied.
		bool worked = _effectProcessor.ProcessEffects(item.BaseItem.effects, item.gameObject);
		if(!worked)
		{
			Instantiate(invalidPrefab, slot.transform.position.OnLayer(LayerHelp.BoardNotificationLayer), Quaternion.identity);
		}
		slot.ContainedItem = null;
	}

	private void _theEventPubliser_ItemFound(object sender, ItemFoundEventArgs e)
	{
		AddItem(e.Item, e.Location);	
	}
	
	private void AddItem(InactiveInventoryItem template, Vector3 spawnPosition)
	{
		Jukebox.Get().PlayItemFind();
		
		InventorySlot slot = slots.Where(i => i.ContainedItem == null).FirstOrDefault( );
		if(slot == null)
		{
			Debug.LogWarning("Could not find any empty slots");
			TweenItemAwayAndDie(template, spawnPosition);
			return;
		}
		
		InventoryItem newItem = Instantiate(inventoryItemPrefab) as InventoryItem;
		newItem.LoadTo(template);
		
		// The item starts at the pickup spot, at the slot's depth and 40% scale. Over PickupTime
		// it bounces to 0.1 in front of the slot while growing to full size.
		newItem.transform.position = spawnPosition.OnLayer(slot.transform.position.z);
		newItem.transform.localScale = Vector3.one * 0.4f;
		
		// The reservation keeps the slot from being tapped or picked for another item until
		// ItemMoved hands it over.
		slot.ReserveFor(newItem);
		
		iTween.MoveTo(newItem.gameObject, iTween.Hash(
			"position", slot.transform.position + Vector3.back * 0.1f,
			"time", PickupTime,
			"easetype", iTween.EaseType.easeOutBounce,
			"oncomplete", "ItemMoved",
			"oncompletetarget", gameObject,
			"oncompleteparams", new KeyValuePair<InventorySlot, InventoryItem>(slot, newItem)
		));
		iTween.ScaleTo(newItem.gameObject, iTween.Hash(
			"x", 1f,
			"y", 1f,
			"z", 1f,
			"time", PickupTime,
			"easetype", iTween.EaseType.easeOutBounce
		));
	}
	
	/// <summary>
	/// With no free slot, the item drops to y -150 at depth -10 over one second while shrinking,
	/// and then ItemKilled destroys it.
	/// </summary>
	private void TweenItemAwayAndDie(InactiveInventoryItem template, Vector3 spawnPosition)
	{
		InventoryItem newItem = Instantiate(inventoryItemPrefab) as InventoryItem;
		newItem.LoadTo(template);
		
		newItem.transform.position = spawnPosition.OnLayer(-10f);
		newItem.transform.localScale = Vector3.one * 1f;
		
		iTween.MoveTo(newItem.gameObject, iTween.Hash(
			"position", new Vector3(spawnPosition.x, -150f, -10f),
			"time", 1f,
			"easetype", iTween.EaseType.easeInQuad,
			"oncomplete", "ItemKilled",
			"oncompletetarget", gameObject,
			"oncompleteparams", newItem
		));
		iTween.ScaleTo(newItem.gameObject, iTween.Hash(
			"x", .4f,
			"y", .4f,
			"z", .4f,
			"time", 1f,
			"easetype", iTween.EaseType.easeInQuad
		));
	}
	
	private void ItemMoved(KeyValuePair<InventorySlot, InventoryItem> kvp)
	{
		kvp.Key.TakeItem(kvp.Value);
	}
	
	private void ItemKilled(InventoryItem item)
	{
		Destroy(item.gameObject);
	}

	void _theEventPubliser_BackpackPickup(object sender, BackpackPickupEventArgs e)
	{
		// A five-match sets the counter to 9 before adding 5, giving 14.
		if(e.matchCount == 5)
		{
			matchesSinceLastSpawn = 9;
		}
		
		matchesSinceLastSpawn += e.matchCount;
		
		// If FindChance returns 30, dropChance is 70, and the integer roll of 0 to 99 must exceed
		// it, so 29 of 100 rolls drop loot. The counter resets only on a drop and keeps growing
		// while suspendRolling blocks rolls.
		float dropChance = 100 - filter.FindChance(matchesSinceLastSpawn * 9);
		
		if(!suspendRolling && UnityEngine.Random.Range(0, 100) > dropChance)
		{
			matchesSinceLastSpawn = 0;
			
			InactiveInventoryItem loot = levelRank.RollLoot(100, 0) as InactiveInventoryItem;
			
			_theEventPubliser.FireItemFound(e.location, loot);
		}
	}

	public List<InactiveInventoryItem> GetItemsForSave()
	{
		List<InactiveInventoryItem> newInventory = new List<InactiveInventoryItem>();
		foreach(InventorySlot slot in slots)
		{
			// Only active slots that hold items are saved, as their base item templates.
			if(slot.gameObject.active && slot.ContainedItem != null)
			{
				newInventory.Add(slot.ContainedItem._baseItem);
			}
		}
		return newInventory;
	}

	/// <summary>
	/// Counts items whose first effect is a DamageEffect, reserved ones included, and triples the
	/// count, so two such items give 6.
	/// </summary>
	internal int GetFightablePreference()
	{
		var newTotal = slots.Where(slot => slot.ContainedItem != null)
				.Where(slot => slot.ContainedItem.BaseItem.effects[0] is DamageEffect )
				.Select(slot => slot.ContainedItem)
				.Count();
		return newTotal * 3;
	}

	internal int GetUnlockablePreference()
	{
		var newTotal = slots.Where(slot => slot.ContainedItem != null)
				.Where(slot => slot.ContainedItem.BaseItem.effects[0] is UnlockEffect )
				.Select(slot => slot.ContainedItem)
				.Count();
		return newTotal * 3;
	}
}
