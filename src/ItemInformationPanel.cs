/*
 * UI panel that shows an item's damage-type icon and text and reports the text's rendered height.
 */
using UnityEngine;

public class ItemInformationPanel : MonoBehaviour {

	public tk2dSprite _iconSprite;
	public tk2dTextMesh _itemText;

	public void SetIconByDamageType(DamageType thisType) {
		int spriteId = _iconSprite.GetSpriteIdByName(thisType.ToString());
		// An id of 0 is treated as no sprite matching the type's name, so the fire icon is used
		// instead.
		if(spriteId == 0) {
			spriteId = _iconSprite.GetSpriteIdByName("fire");		
		}
		_iconSprite.spriteId = spriteId;
	}

	public void SetText(string newText) {
		_itemText.text = newText;
		_itemText.Commit();
	}

    internal float GetSize() {
        // Height of the text's rendered bounds in world units.
        return Mathf.Abs(_itemText.renderer.bounds.max.y - _itemText.renderer.bounds.min.y);
    }
}
