/*
 * Holds at most one item. ReserveFor claims the slot during the pickup tween with ItemAvailable
 * false, and TakeItem parents the item at a fixed local offset and makes it usable.
 */
using UnityEngine;

public class InventorySlot : MonoBehaviour
{
	public InventoryItem _containedItem;
	public bool ItemAvailable = true;

	public InventoryItem ContainedItem { get { return _containedItem; } set { _containedItem = value; } }
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	internal void TakeItem (InventoryItem newItem)
	{
		_containedItem = newItem;
		newItem.transform.parent = transform;
		newItem.transform.localPosition = new Vector3(-0.66f, 0.33f, -0.01f);
		
		ItemAvailable = true;
	}
	
	internal void ReserveFor(InventoryItem newItem)
	{
		ContainedItem = newItem;
		ItemAvailable = false;
	}
}
