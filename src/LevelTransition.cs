/*
 * Animates a screen cover between scenes. A TransitionToLevel method keeps the object across the
 * load, sets a start, target and end position, and calls DoTransition. DoTransition sets both mob
 * sprites to one random mob, lists active potions when the Puzzled building level is above 0, and
 * tweens to the target in 0.2 seconds, after which AtTarget loads sceneToLoad. MoveAway tweens to
 * the end position over 0.3 seconds, and AtEndPosition destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelTransition : MonoBehaviour {

	public tk2dSprite leftMob;
	public tk2dSprite rightMob;
	
	public tk2dTextMesh potionTextPrefab;
	public tk2dTextMesh potionTextHeader;
	
	public Vector3 endPosition;
	public Vector3 targetPosition;
	
	public string sceneToLoad;
	
	
	/// <summary>
	/// Starts 350 units below and leaves 350 above; Up is the mirror of this, and Left enters from
	/// x -250 and leaves at x 250.
	/// </summary>
	public void TransitionToLevelDown(string levelName)
	{
		
		DontDestroyOnLoad(gameObject);
		sceneToLoad = levelName;
		transform.position = new Vector3(0,-350f,-30);
		
		
		if(Locator.Portrait)
			targetPosition = new Vector3(0,0f,-30);
		else 
			targetPosition = new Vector3(0f,0,-30);
		
		endPosition = new Vector3(0f,350f,-30);
		
		
		DoTransition();
	}
	
	
	
	// Use this for initialization
	void Start () {
	}
	
	
	public void DoTransition()
	{
		InactiveRoomMob ranMob = this.GetObjectOfType<Database>().GetRandomMob();
		leftMob.SetSpriteTo(ranMob.SpriteName);
		rightMob.SetSpriteTo(ranMob.SpriteName);
		
		
		if(SerialisationHelper.GetBuildingLevel(OverworldActioner.Puzzled) >0 )
		{
		
			potionTextHeader.renderer.enabled = true;
			
			// The first potion line sits 12 units below the header and each next one 8 lower: with
			// the header at y 100, three potions land at 88, 80 and 72, and no potions shows a
			// single None line.
			Vector3 textLoc = potionTextHeader.transform.position + Vector3.down*12f;
			List<string> actives = SerialisationHelper.GetActivePotions();
			if(actives.Count == 0)
			{
				tk2dTextMesh newMesh = (tk2dTextMesh)Instantiate(potionTextPrefab);
				newMesh.transform.parent = potionTextHeader.transform.parent;
				newMesh.transform.position = textLoc;
				newMesh.SetText("None");
			}
			else 
			{
				foreach(string item in SerialisationHelper.GetActivePotions())
				{
					tk2dTextMesh newMesh = (tk2dTextMesh)Instantiate(potionTextPrefab);
					newMesh.transform.parent = potionTextHeader.transform.parent;
					newMesh.transform.position = textLoc;
					textLoc += Vector3.down*8f;
					newMesh.SetText(item);
				}
			}
		}
		
		// iTween calls AtTarget by name on this object when the move ends, so renaming that method
		// breaks the scene load.
		iTween.MoveTo(gameObject, iTween.Hash("time", 0.2f, "position", targetPosition, "oncomplete", "AtTarget", "oncompletetarget", gameObject));
	}
	
	
	public void AtTarget()
	{
		Application.LoadLevel(sceneToLoad);
	}
	
	public void MoveAway()
	{
		
		 iTween.MoveTo(gameObject, iTween.Hash("time", 0.3f, "position", endPosition, "oncomplete", "AtEndPosition", "oncompletetarget", gameObject));
		
	}
	
	public void AtEndPosition()
	{
		Destroy(gameObject);
	}

	internal void TransitionToLevelUp (string levelName)
	{
		DontDestroyOnLoad(gameObject);
		sceneToLoad = levelName;
		transform.position = new Vector3(0,350f,-30);
		
		if(Locator.Portrait)
			targetPosition = new Vector3(0,0f,-30);
		else 
			targetPosition = new Vector3(0f,0,-30);
		
		endPosition = new Vector3(0f,-350f,-30);
		
		
		DoTransition();
	}
	
	internal void TransitionToLevelLeft (string levelName)
	{
		DontDestroyOnLoad(gameObject);
		sceneToLoad = levelName;
		transform.position = new Vector3(-250,0f,-30);
		
		if(Locator.Portrait)
			targetPosition = new Vector3(0,0f,-30);
		else 
			targetPosition = new Vector3(0f,0,-30);
		
		endPosition = new Vector3(250f,0f,-30);
		
		
		DoTransition();
	}
}
