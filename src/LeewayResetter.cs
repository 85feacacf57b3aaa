/*
 * When an object named "Character" or "StandardCharacter" enters or stays inside this trigger, the
 * game director's tutorialLeeway flag is cleared.
 */
using UnityEngine;

public class LeewayResetter : MonoBehaviour {

	public GameDirector theDirector;

	void Start () {
		theDirector = ObjectBroker.Get().StandardGameDirectorOnlyCallIfYouAreSure;
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.name == "Character" || other.name == "StandardCharacter")
		{
			theDirector.tutorialLeeway = false;
		}
	}

	void OnTriggerStay(Collider other)
	{
		if(theDirector.tutorialLeeway)
		{
			if(other.name == "Character" || other.name == "StandardCharacter")
			{
				theDirector.tutorialLeeway = false;
			}
		}
	}
}
