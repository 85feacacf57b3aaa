/*
 * Moves the character through rooms and handles the one room component it is currently facing.
 * Start fetches its services, subscribes to the attack, component-complete and component-spawned
 * events, and runs the character home; arriving there calls Progress, which sets the room moving.
 * When the trigger collider touches an unhandled RoomComponent, movement stops and that component
 * becomes the single engaged one. Its ComponentFinished event publishes completion, grants an
 * energy boost and, 1.2 seconds later, resumes movement. Attacks, matches, item damage and unlocks
 * reach the engaged component only when it is of the right kind, and availableComponents holds
 * spawned, unhandled components ordered by x.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class InteractionController : InteractionControllerBase
{
	public RoomComponent currentlyEngagedComponent;
	public ColorChrome _colorChrome;
	public BattlefieldFilter filter;
	public GameDirector _theGameDirector;
	public EventPublisher _theEventPublisher;
	public RoomController roomController;
	public InGameCharacter _character;
	public System.Collections.Generic.List<RoomComponent> availableComponents;
	
	private float timeEngaged;
	
	void Start()
	{
		_theEventPublisher = this.GetObjectOfType<EventPublisher>();
		_theGameDirector = ObjectBroker.Get().StandardGameDirectorOnlyCallIfYouAreSure;
		_colorChrome = this.GetObjectOfType<ColorChrome>();
		_character = ObjectBroker.Get().TheCharacter as InGameCharacter;
		filter = ObjectBroker.Get().BattlefieldFilter;
		
		_theEventPublisher.PlayerAttackCommand += _theEventPublisher_PlayerAttackCommand;
		_theEventPublisher.RoomComponentComplete += _theEventPublisher_RoomComponentComplete;
		_theEventPublisher.RoomComponentSpawned += _theEventPublisher_RoomComponentSpawned;
		
		_character.RunToHomePosition(CharAtHomePosition);
	}

	private void _theEventPublisher_RoomComponentSpawned(object sender, EventArgs<RoomComponent> e)
	{
		RoomComponent spawned = e.TheValue;
		if(spawned != null && !spawned.Handled)
		{
			availableComponents.Add(spawned);
			// The comparer converts the x difference with Convert.ToInt32, which rounds, so
			// components less than half a unit apart compare as equal; for example, 3.4 against
			// 3.0 gives 0.
			availableComponents.Sort((lhs, rhs) => Convert.ToInt32(lhs.transform.position.x - rhs.transform.position.x));
		}
	}

	private void _theEventPublisher_RoomComponentComplete(object sender, RoomComponentCompleteEventArgs e)
	{
		RoomComponent finisher = e.ComponentCompleted;
		if(finisher != null)
		{
			if(availableComponents.Contains(finisher))
			{
				availableComponents.Remove(finisher);
			}
		}
	}

	void CharAtHomePosition()
	{
		Progress();
	}
	
	void _theEventPublisher_PlayerAttackCommand(object sender, AttackCommandEventArgs e)
	{
		RoomMob theMob = currentlyEngagedComponent as RoomMob;
		if(theMob == null)
		{
			return;
		}
		
		_character.DoAttack(theMob, e.Source, e.Multiplier, e.matchSource, false);
	}

	/// <summary>
	/// Resumes travel: snapping the character back to homePosition keeps it in the same spot for
	/// every room, and moving is the flag shared through InteractionControllerBase.
	/// </summary>
	void Progress()
	{
		_colorChrome.SetProgress();
		roomController.MoveUp();
		_character.transform.position = _character.homePosition;
		_character.SetAnimation(AnimationToPoint.Walk, false);
		moving = true;
	}
	 
	void OnTriggerEnter(Collider other)
	{
		RoomComponent touchedComponent = other.GetComponent<RoomComponent>();
		
		// Skips colliders that have no RoomComponent (Unity's bool check on a missing component is
		// false) and components already marked Handled.
		if(!(touchedComponent && !touchedComponent.Handled))
		{
			return;
		}
		
		// Only one component can be engaged at a time; a second touch is logged and dropped, not
		// queued.
		if(currentlyEngagedComponent != null)
		{
			Debug.LogWarning("Collided with a component while already engaged");
			return;
		}
		
		roomController.StopMoving();
		_character.SetAnimation(AnimationToPoint.Idle, false);
		moving = false;
		_colorChrome.SetEngaged();
		
		timeEngaged = 0;
		
		touchedComponent.Activate();
		touchedComponent.ComponentFinished += OnComponentComplete;
		// Every routing method below reads this field until OnComponentComplete clears it.
		currentlyEngagedComponent = touchedComponent;
	}
	
	void OnComponentComplete(object sender, System.EventArgs e)
	{
		// Detaching first means this component can no longer call back into the handler.
		currentlyEngagedComponent.ComponentFinished -= OnComponentComplete;
		// The elapsed engaged time travels with the event; this class also listens to that event
		// to drop the component from availableComponents.
		_theEventPublisher.FireRoomComponentComplete(currentlyEngagedComponent, timeEngaged);
		
		timeEngaged = 0;
		
		// Only the coroutine waits; the rest of this method runs at once, so the engaged field is
		// cleared well before movement resumes.
		StartCoroutine(WaitThenProgress());
		
		// energy bonus
		float bonusEnergy = 25;
		// The base of 25 is reshaped by the filter: mobs use the kill bonus, and chests or doors
		// use the unlock bonus. The result is rounded to an int for BoostTime.
		if(currentlyEngagedComponent is RoomMob)
		{
			bonusEnergy = filter.KillEnergyBonus(bonusEnergy);
		}
		if(currentlyEngagedComponent is RoomChest || currentlyEngagedComponent is RoomDoor)
		{
			bonusEnergy = filter.UnlockEnergyBonus(bonusEnergy);
		}
		_theGameDirector.BoostTime(Convert.ToInt32(bonusEnergy), true);
		
		// Clearing this lets the next trigger contact engage a new component.
		currentlyEngagedComponent = null;
	}
	
	IEnumerator WaitThenProgress()
	{
		yield return new WaitForSeconds(1.2f);
		Progress();
	}
	
	void Update()
	{
		// Engaged time grows only while something is engaged.
		if(currentlyEngagedComponent != null)
		{
			timeEngaged += Time.deltaTime;
		}
	}
	
	
	/// <summary>
	/// Does nothing unless the engaged component is a RoomMob; item damage effects land here.
	/// </summary>
	internal void DamageEngaged(AttackSource source, int damage, AttackSpecialEffect special, MatchSource mSource, bool orbSource) 
	{
		RoomMob theMob = currentlyEngagedComponent as RoomMob;
		if(theMob == null)
		{
			return;
		}
		
		theMob.TakeDamage(damage, source, special, mSource, orbSource, false);
	}
	
	public override void NotifyMatch(BlockType blockType, int count, MatchSource source)
	{
		if(null != currentlyEngagedComponent)
		{
			// A Key match against a chest or door also plays an attack with no target and a zero
			// multiplier. Whatever the block type, the match is still forwarded to the component
			// below.
			if(currentlyEngagedComponent is RoomChest || currentlyEngagedComponent is RoomDoor)
			{
				if(blockType == BlockType.Key)
				{
					_character.DoAttack(null, AttackSource.Sword, 0, MatchSource.None, true);
				}	
			}
			
			currentlyEngagedComponent.NotifyMatch(blockType, count, source);
		}
			
	}

	internal RoomMob GetEngagedMob()
	{
		return currentlyEngagedComponent as RoomMob;
	}

	/// <summary>
	/// Returns the engaged component only when it is a chest or a door, and null otherwise.
	/// </summary>
	internal RoomComponent GetEngagedUnlockable()
	{
		if(currentlyEngagedComponent is RoomChest || currentlyEngagedComponent is RoomDoor)
		{
			return currentlyEngagedComponent;
		}
		return null;
	}

	/// <summary>
	/// Passes the key amount to a door or chest; for any other component nothing happens.
	/// </summary>
	internal void UnlockEngaged(int unlockAmount)
	{
		if(currentlyEngagedComponent is RoomDoor)
		{
			(currentlyEngagedComponent as RoomDoor).NotifyKey(unlockAmount);
		}
		
		if(currentlyEngagedComponent is RoomChest)
		{
			(currentlyEngagedComponent as RoomChest).NotifyKey(unlockAmount);
		}
	}

	internal void Disengage()
	{
	}

	/// <summary>
	/// Measures the x distance to the first entry, which after the sort has the smallest x and need
	/// not be a mob. An empty list gives 99. For example, a component at x 12 with the character at
	/// x 4 gives 8.
	/// </summary>
	public float GetDistanceToNextMob()
	{
		if(availableComponents.Count == 0)
		{
			return 99f;
		}
		RoomComponent nextMob = availableComponents[0];
		float dist = Math.Abs(nextMob.transform.position.x - _character.transform.position.x);
		return dist;
	}
}
