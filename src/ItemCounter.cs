/*
 * Lights the first activeAmount indicators and leaves the rest unlit; with 2 and four sprites,
 * indexes 0 and 1 light up.
 */
using UnityEngine;

public class ItemCounter : MonoBehaviour
{
	public tk2dSprite[] activeSprites;
	
	public void setActive(int activeAmount)
	{
		for(int i = 0; i < activeSprites.Length; i++)
		{
			if((i + 1) <= activeAmount)
			{
				activeSprites[i].SetSpriteTo("BagIndicator_On");
			}
			else
			{
				activeSprites[i].SetSpriteTo("BagIndicator");
			}
		}
	}
}
