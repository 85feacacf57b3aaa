/*
 * Flashes a sprite and then removes it. Two iTween value tweens start together: the first fades
 * alpha from 0 to targetAlpha over alphaTimeIn, and the second, delayed by alphaTimeIn, fades it
 * back to 0 over alphaTimeOut. Then FlashComplete destroys the object.
 */
using UnityEngine;

public class InvalidNotifier : MonoBehaviour
{
	
	public tk2dSprite _sprite;
	public float targetAlpha;
	public float alphaTimeIn;
	public float alphaTimeOut;
	
	void Start()
	{
		DoIt();	
	}
	
	void DoIt()
	{
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 0f,
			"to", targetAlpha,
			"time", alphaTimeIn,
			"onupdatetarget", gameObject,
			"onupdate", "DoFadeIn",
			"easetype", iTween.EaseType.easeInCirc
		));
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", targetAlpha,
			"to", 0.0f,
			"time", alphaTimeOut,
			"delay", alphaTimeIn,
			"onupdatetarget", gameObject,
			"onupdate", "DoFadeIn",
			"easetype", iTween.EaseType.easeInCirc,
			"oncomplete", "FlashComplete",
			"oncompletetarget", gameObject
		));
	}
	
	public void DoFadeIn(float newValue)
	{
		// A white tint leaves the sprite's own colours alone and changes only the alpha.
		_sprite.color = new Color(1f, 1f, 1f, newValue);
	}
	
	public void FlashComplete()
	{
		Destroy(gameObject);
	}
}
