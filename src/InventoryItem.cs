using UnityEngine;

/// <summary>
/// Scene object for an item template. LoadTo must run before Start, which reads the sprite name.
/// </summary>
public class InventoryItem : MonoBehaviour
{
	public InactiveInventoryItem _baseItem;
	
	public tk2dSprite itemSprite;

	public InactiveInventoryItem BaseItem { get { return _baseItem; } set { _baseItem = value; } }
	
	// Use this for initialization
	void Start ()
	{
		itemSprite.SetSpriteTo(_baseItem.SpriteName);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	internal void LoadTo (InactiveInventoryItem inactiveInventoryItem)
	{
		_baseItem = inactiveInventoryItem;
	}
}
