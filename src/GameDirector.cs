/*
 * Runs one level: Start pulls shared services from ObjectBroker, loads the level and board, sets
 * up the tutorial when the rank index is 1, and subscribes to combat, resource, shield and food
 * events. Each frame, Update raises or drains currentProgress, turns it into the character's home
 * position and moves the room parent by the same offset. Update also advances the stage, and later
 * the rank, every 60 seconds in stage, and ends the level when progress reaches zero. Hits,
 * projectiles and food change progress through the CurrentProgress setter, and shields absorb
 * damage first. OnDestroy removes the handlers that Start added.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class GameDirector : GameDirectorBase
{
	public Rank _currentLevelRank;
	private Player _thePlayer;

	public ShieldCounter _shieldCounter;
	public TileGenerator tileGenerator;
	public StandardMatchHandler _matchHandler;
	public LevelLoader _levelLoader;
	public ScoreTracker _scoreTracker;
	public BoardLoader _boardLoader;

	private EventPublisher _theEventPublisher;
	private RoomController _theRoomController;

	private BattlefieldFilter filter;

	private InGameCharacter _theCharacter;
	private InventoryController _theInventoryController;
	private InteractionController _theInteractionController;
	private ColorChrome _colorChrome;

	public RewardTicker rewardTickerPrefab;
	public CorridorFlash _corridorFlashPrefab;
	private Level currentLevel;
	private RewardTicker currentRewardTicker;
	public LevelCompleteNotification completeNotificationPrefab;
	/// <summary>
	/// Base drain rate per second. Start reads it from CameraLoader and Update multiplies it by
	/// Time.deltaTime.
	/// </summary>
	private float timeDecrementFactor;
	/// <summary>
	/// Scales how much progress a hit takes after shields and armour are applied: a pass-through
	/// hit of 3 with a multiplier of 2 costs 6 progress.
	/// </summary>
	public float damageMultiplier;

	public GameObject forwardNotifier;

	public tk2dTextMesh objectiveHeader;

	public ObjectivePanel[] inGamePanels;

	private StageInRank currentStageInRank;

	/// <summary>
	/// Shield points left. Hits spend these before progress, and UpdateShield caps them at the
	/// player's filtered maximum.
	/// </summary>
	public int currentShieldValue;

	private float actualScore;

	public Rank CurrentLevelRank { get { return _currentLevelRank; } }

	/// <summary>
	/// Progress from 0 to 100 sets the character's position, starts the reward ticker at 92 and
	/// ends the level at 0. Write it through CurrentProgress so the 100 cap holds; only the
	/// tutorial clamp in Update writes the field directly.
	/// </summary>
	public float currentProgress = 100f;
	/// <summary>
	/// While this is set, progress is held between 5 and 75 and incoming hits are ignored at 5 or
	/// below.
	/// </summary>
	public bool tutorialLeeway;

	public bool doneFirstTime;
	/// <summary>
	/// Seconds spent in the current stage. A stage change or rank-up resets it, and the reward
	/// ticker waits until it passes 2.
	/// </summary>
	public float TimeInStage;
	public Vector3 RankUpPosition;
	public Vector3 EndGamePosition;

	void Start()
	{
		_theEventPublisher = ObjectBroker.Get().EventPublisher;
		_thePlayer = ObjectBroker.Get().ThePlayer;
		_theCharacter = ObjectBroker.Get().TheCharacter as InGameCharacter;
		filter = ObjectBroker.Get().BattlefieldFilter;
		_colorChrome = this.GetObjectOfType<ColorChrome>();
		_theRoomController = ObjectBroker.Get().RoomController as RoomController;
		_theInventoryController = ObjectBroker.Get().InventoryController;
		_theInteractionController = ObjectBroker.Get().InteractionController as InteractionController;

		// The filter is initialised before any of the filter queries below.
		filter.Init();

		currentLevel = _levelLoader.GetLevel(tileGenerator);

		// Rank index 1 is the tutorial: a copy of the tutorial payload supplies fixed tiles and
		// rooms, progress gets leeway, and inventory rolling is suspended.
		if (currentLevel.levelRank.RankIndex == 1) {
			TutorialPayload tutorialPayload = ObjectBroker.Get().TutorialPayload;
			TutorialPayload newPayload = (TutorialPayload)Instantiate(tutorialPayload, Vector3.zero, Quaternion.identity);
			tileGenerator.tileList = newPayload.TileString;
			_theRoomController._generator.tutorialRooms = newPayload.TutorialRooms;
			tutorialLeeway = true;

			_theInventoryController.suspendRolling = true;
		}

		// Up to three panels are filled in objective order. Panels without a matching objective
		// are hidden, and objectives past the third are not shown. The header is hidden whenever
		// the level has any objectives.
		if (objectiveHeader != null) {
			if (currentLevel.levelObjectives.Count != 0) {
				objectiveHeader.gameObject.SetActiveRecursively(false);				
			}
		
			for (int i = 0; i < 3; i++) {
				Objective thatObjective = (currentLevel.levelObjectives.Count <= i) ? null : currentLevel.levelObjectives[i];

				if (thatObjective == null) {
					inGamePanels[i].gameObject.SetActiveRecursively(false);
				}
				else {
					inGamePanels[i].InitialiseToObjective(currentLevel.levelObjectives[i]);
				}
			}
		}

		// Places the character for the starting progress of 100.
		_theCharacter.homePosition = GetCharacterPosition(currentProgress, EndGamePosition, RankUpPosition);
		_boardLoader.GenerateStartBoard(currentLevel);
		_currentLevelRank = currentLevel.levelRank;
		filter.battlefieldRank = currentLevel.levelRank;
		_theInventoryController.levelRank = currentLevel.levelRank;
		_theRoomController.Initialise(currentLevel.levelRank);
		// Start shields are the filter's modifier applied to the unfiltered maximum.
		// UpdateShield(0) then adds nothing, but caps the value at the filtered maximum and
		// refreshes the counter.
		currentShieldValue = filter.StartShieldModifier(_thePlayer.Shield.GetMaxShields(null));
		UpdateShield(0);
		
		timeDecrementFactor = CameraLoader.Get().GetBaseDecrement();

		// Marks the spot 5 units above where progress 92 puts the character, which is the same
		// threshold at which Update starts the reward ticker.
		forwardNotifier.transform.position = GetCharacterPosition(92f, EndGamePosition, RankUpPosition) + Vector3.up * 5f;

		// Each subscription here needs a matching removal in OnDestroy.
		_theEventPublisher.PlayerAttacked += _theEventPublisher_PlayerAttacked;
		_theEventPublisher.PlayerAttack += _theEventPublisher_PlayerAttack;
		_theEventPublisher.ProjectileHit += _theEventPublisher_ProjectileHit;
		_theEventPublisher.ResourceCollected += _theEventPublisher_ResourceCollected;
		_theEventPublisher.ShieldBoost += _theEventPublisher_ShieldBoost;
		_theEventPublisher.FoodEaten += _theEventPublisher_FoodEaten;

		StartCoroutine(MoveTransitionAway());
	}

	/// <summary>
	/// Red corridor flash, shown when damage gets past the shields.
	/// </summary>
	private void DoBadFlash()
	{
		var corridorFlash = (CorridorFlash)Instantiate(this._corridorFlashPrefab);
		corridorFlash.transform.position = Locator.CorridorFlashPosition();
		corridorFlash._sprite.scale = new Vector3(Locator.CorridorFlashXScale(), 65f, 1f);
		corridorFlash.targetAlpha = 0.3f;
		corridorFlash.alphaTimeIn = 0.2f;
		corridorFlash.alphaTimeOut = 0.5f;
		corridorFlash.Go(new Color(1f, 0.4f, 0.4f));		
	}

	private void _theEventPublisher_ShieldBoost(object sender, EventArgs<int> e)
	{
		UpdateShield(e.TheValue);
	}

	/// <summary>
	/// Adds addModifier times the shields earned per match, then caps at the filtered maximum. For
	/// example, 4 shields with modifier 2, 3 per match and a maximum of 8 gives 10, capped to 8.
	/// </summary>
	public void UpdateShield(int addModifier)
	{
		currentShieldValue += addModifier * _thePlayer.Shield.GetShieldsPerMatch(filter);
		currentShieldValue = Mathf.Min(currentShieldValue, _thePlayer.Shield.GetMaxShields(filter));
		_shieldCounter.UpdateValue(currentShieldValue, _thePlayer.Shield.GetMaxShields(filter));
	}

	/// <summary>
	/// Adds a quarter point of progress per match, so 6 matches add 1.5, then plays a green flash.
	/// The character moves only on a shift or while attacking, and not while an engaged component
	/// is unhandled or the next mob is under 35 units away; progress still rises in those cases.
	/// </summary>
	public override void BoostTime(int matchCount, bool characterShift)
	{
		CurrentProgress += matchCount / 4f;
		_colorChrome.DoBoost();
		var corridorFlash = (CorridorFlash)Instantiate(this._corridorFlashPrefab);
		corridorFlash.transform.position = Locator.CorridorFlashPosition();
		corridorFlash._sprite.scale = new Vector3(Locator.CorridorFlashXScale(), 65f, 1f);
		corridorFlash.targetAlpha = 0.3f;
		corridorFlash.alphaTimeIn = 0.2f;
		corridorFlash.alphaTimeOut = 0.5f;
		corridorFlash.Go(new Color(0.4f, 1f, 0.4f));

		if (characterShift || _theCharacter.attacking) {
			if ((_theInteractionController.currentlyEngagedComponent != null  && !_theInteractionController.currentlyEngagedComponent.Handled) || _theInteractionController.GetDistanceToNextMob() < 35f) {
				return;
			}
			Vector3 proposedPosition = GetCharacterPosition(currentProgress, EndGamePosition, RankUpPosition);
			_theCharacter.homePosition = proposedPosition;
		}
	}

	/// <summary>
	/// Only the upper bound is enforced here. Values below zero pass through, and Update treats 0
	/// or less as the end of the level.
	/// </summary>
	public float CurrentProgress
	{
		get { return currentProgress; }
		set
		{
			currentProgress = Mathf.Min(100f, value);
		}
	}

	/// <summary>
	/// Nothing runs while paused (timeScale 0) or while the character attacks in portrait, so no
	/// timer or progress changes in those frames.
	/// </summary>
	void Update()
	{
		if (Time.timeScale == 0) {
			return;
		}
		if (_theCharacter.attacking && Locator.Portrait) {
			return;
		}
		TotalTimeSpent += Time.deltaTime;
		
		// While moving, the running score is the filter's score for 200 per second moved: 3
		// seconds of moving scores filter.Score(600).
		if (_theInteractionController.moving && !levelComplete) {
			this.timeMoving += Time.deltaTime;
			float pseudoScore = this.filter.Score(this.timeMoving * 200f);
			this._scoreTracker.runningScore = pseudoScore;
			this._scoreTracker.UpdateScoreRun();
		}

		// The ticker starts at 92 and stops only below 90. Between those values an existing ticker
		// keeps running, and no new one is made.
		if (currentProgress >= 92f && TimeInStage > 2f) {
			DoRewardTickup();
		}

		if (currentProgress < 90f && currentRewardTicker != null) {
			currentRewardTicker.StopTicker();
			currentRewardTicker = null;
		}


		// Nothing below runs until the character has officially started, and once the level is
		// complete only the timers advance.
		if (_theCharacter.HasOfficiallyStarted) {
			timeSincePlayerStart += Time.deltaTime;
			TimeInStage += Time.deltaTime;
			if (levelComplete) {
				return;
			}
			// Moving adds 1.25 progress per second.
			if (_theInteractionController.moving) {
				float howMuchToAdd = Time.deltaTime * 1.25f;
				CurrentProgress += howMuchToAdd;
			}
			else {
				// Standing still drains timeDecrementFactor plus seconds-since-start over 70, per
				// second, times 0.75 in the first stage, 0.95 in the second, or 0.65 on the
				// tutorial rank. For example, a factor of 1 at 70 seconds gives 2 per second, and
				// times 0.95 that is 1.9.
				float baseMultiplier = currentStageInRank == StageInRank.FirstStage ? 0.75f : 0.95f;
				if (currentLevel.levelRank.RankIndex == 1) {
					baseMultiplier = 0.65f;
				}
				float baseAmt = Time.deltaTime * timeDecrementFactor + Time.deltaTime * (timeSincePlayerStart / 70f);
				float howMuchToTake = baseAmt * baseMultiplier;
				if (tutorialLeeway && currentProgress <= 5f) {
					howMuchToTake = 0;
				}

				// An attacking character loses 0.6 of the drain, or 0.4 when engaged with a boss.
				if (_theCharacter.attacking) {
					if (!Locator.Portrait) {
						float damageMulti = 0.6f;
						RoomMob engagedMob = _theInteractionController.currentlyEngagedComponent as RoomMob;
						if (engagedMob != null && engagedMob._baseMob.IsBoss && _theInteractionController.currentlyEngagedComponent as RoomMob != null) {
							damageMulti = 0.4f;
						}

						CurrentProgress -= howMuchToTake * damageMulti;
					}
				}
				else {
					CurrentProgress -= howMuchToTake;	
				}
			}
			// The room parent moves by the same offset as the home position, so the world shifts
			// with the character; while moving, it shifts only a third as far.
			Vector3 newHomePosition = Helpers.RoundPlacementFour(GetCharacterPosition(currentProgress, EndGamePosition, RankUpPosition));
			Vector3 deltaPos = newHomePosition - _theCharacter.homePosition;
			if (!levelComplete) {
				_theCharacter.SetHomePosition(newHomePosition);
			}
			if (!_theInteractionController.moving) {
				_theRoomController.roomParent.Translate(deltaPos);
			}
			else {
				_theRoomController.roomParent.Translate(deltaPos / 3f);
			}
			// The score is locked before the level-complete sequence starts, and setting
			// levelComplete keeps this from firing again.
			if (currentProgress <= 0 && !levelComplete) {
				_scoreTracker.Lock();
				DoLevelComplete();
			}

			// Each stage lasts 60 seconds: the first stage moves on to the second, and the second
			// triggers a rank-up.
			if (TimeInStage > 60f) {
				if (_currentLevelRank.RankIndex == 1) {
					// the tutorial rank keeps its first stage
				}
				else if (currentStageInRank == StageInRank.FirstStage) {
					currentStageInRank = StageInRank.SecondStage;
					this._theRoomController.DoSecondStage();
					TimeInStage = 0f;
				}
				else if (currentStageInRank == StageInRank.SecondStage) {
					DoRankUp();
				}
			}
		}

		// This clamp runs after every other change this frame and outside the started check.
		if (tutorialLeeway) {
			currentProgress = Mathf.Max(currentProgress, 5f);
			currentProgress = Mathf.Min(currentProgress, 75f);
		}
	}

	/// <summary>
	/// At most one ticker exists at a time. Its multiplier is the rank index plus one, so rank 2
	/// gives 3.
	/// </summary>
	void DoRewardTickup()
	{
		if (currentRewardTicker == null) {
			currentRewardTicker = (RewardTicker)Instantiate(rewardTickerPrefab, Locator.RewardTickerPosition(), Quaternion.identity);
			currentRewardTicker.rankMulti = currentLevel.levelRank.RankIndex + 1;
		}
	}

	/// <summary>
	/// Setting levelComplete stops progress changes, running-score updates and stage timing in
	/// Update.
	/// </summary>
	private void DoLevelComplete()
	{
		this._colorChrome.LevelComplete();
		this.GetObjectOfType<LevelStatTracker>().NotifyLevelEnd();
		levelComplete = true;
		var corridorFlash = (CorridorFlash)Instantiate(this._corridorFlashPrefab);
		corridorFlash.transform.position = Locator.CorridorFlashPosition();
		corridorFlash._sprite.scale = new Vector3(Locator.CorridorFlashXScale(), 65f, 1f);
		corridorFlash.alphaTimeIn = 0.8f;
		corridorFlash.alphaTimeOut = 2f;
		corridorFlash.Go(Color.white);
		Jukebox.Get().CueEndLevel();
		StartCoroutine(DoLevelCompleteJuice());
	}

	/// <summary>
	/// Lets the room scroll for 2 seconds and stops it, then drops the completion notification from
	/// y 220 to its popup spot with a 0.8 second bounce.
	/// </summary>
	IEnumerator DoLevelCompleteJuice()
	{
		this._theRoomController.DoLevelEnd();
		yield return new WaitForSeconds(2);
		this._theRoomController.StopLevelEndScroll();
		LevelCompleteNotification notification = LevelCompleteNotification.CreateNew(ObjectBroker.Get().LevelCompleteNotification, currentLevel.levelObjectives, currentLevel.levelRank);
		notification.transform.position = new Vector3(0, 220f, LayerHelp.LevelEndNotificationLayer);
		Jukebox.Get().PlayLevelCompleteBounce();
		iTween.MoveTo(notification.gameObject, iTween.Hash("position", Locator.LevelCompletePopup(), "time", 0.8f, "easetype", iTween.EaseType.easeOutBounce));
	}

	/// <summary>
	/// When the database has no later rank, the current rank stays and futureRank is null. The
	/// stage and timer still reset, and that null result is passed to GenerateRankUpRoom.
	/// </summary>
	void DoRankUp()
	{
		Database database = ObjectBroker.Get().Database;
		Rank futureRank = database.GetRankAfter(_currentLevelRank);
		if (futureRank != null) {
			_currentLevelRank = futureRank;
		}
		currentStageInRank = StageInRank.FirstStage;
		this._theRoomController.DoFirstStage();
		TimeInStage = 0;
		_theRoomController.GenerateRankUpRoom(futureRank);
	}

	/// <summary>
	/// Swords roll weapon damage and a critical hit; staffs roll staff damage and a special effect;
	/// any other source throws. Final damage is the roll times the event's multiplier, and any
	/// special effect makes the shake twice as strong and longer.
	/// </summary>
	private void _theEventPublisher_PlayerAttack(object sender, AttackCommandEventArgs e)
	{
		int damage = 1;
		AttackSpecialEffect special;
		switch (e.Source) {
			case AttackSource.Sword:
				damage = _thePlayer.RollWeaponDamage(filter);
				special = _thePlayer.RollCriticalHit(filter);
				break;
			case AttackSource.Staff:
				damage = _thePlayer.RollStaffDamage(filter);
				special = _thePlayer.RollSpecialEffect(filter);
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}
		_theInteractionController.DamageEngaged(e.Source, damage * e.Multiplier, special, e.matchSource, false);
		if (special == AttackSpecialEffect.None) {
			ObjectBroker.Get().ShakeController.RequestShake(Vector3.right, 4f, 0.4f, true);
		}
		else {
			ObjectBroker.Get().ShakeController.RequestShake(Vector3.right, 8f, 0.75f, true);
		}
	}

	/// <summary>
	/// Adds the resource to the player, then announces it as a typed event. Score goes to the
	/// tracker by source, and an unlisted score source throws after the player has already received
	/// the amount.
	/// </summary>
	private void _theEventPublisher_ResourceCollected(object sender, ResourceCollectedEventArgs e)
	{
		_thePlayer.AddResource(e.resourceType, e.amount);
		if (e.resourceType == ResourceType.Wood) {
			_theEventPublisher.FireWoodGained(this, new EventArgs<int>(e.amount));
		}
		else if (e.resourceType == ResourceType.Stone) {
			_theEventPublisher.FireStoneGained(this, new EventArgs<int>(e.amount));
		}
		else if (e.resourceType == ResourceType.Gold) {
			_theEventPublisher.FireGoldGained(this, new EventArgs<KeyValuePair<RewardSource, int>>(new KeyValuePair<RewardSource, int>(e.source, e.amount)));
		}
		else if (e.resourceType == ResourceType.Experience) {
			_theEventPublisher.FireExpGained(this, new EventArgs<int>(e.amount));
		}
		else if (e.resourceType == ResourceType.Score) {
			switch (e.source) {
				case RewardSource.Unspecified:
					_scoreTracker.AddOtherScore(e.amount);
					break;
				case RewardSource.Mob:
					_scoreTracker.AddMobScore(e.amount);
					break;
				case RewardSource.Chest:
					_scoreTracker.AddChestScore(e.amount);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
	}

	/// <summary>
	/// Thorns damage to the engaged mob is dealt before the dodge roll, so it applies even when the
	/// hit is dodged.
	/// </summary>
	private void _theEventPublisher_PlayerAttacked(object sender, EventArgs<int> e)
	{
		if (tutorialLeeway && currentProgress <= 5) {
			return;
		}
		int thorns = filter.ThornsDamage(e.TheValue);
		if (thorns != 0) {
			RoomMob engagedMob = _theInteractionController.currentlyEngagedComponent as RoomMob;
			if (engagedMob != null) {
				engagedMob.TakeDamage(thorns, AttackSource.Sword, AttackSpecialEffect.None, MatchSource.None, false, true);
			}
		}

		if (UnityEngine.Random.Range(0f, 1f) < filter.DodgeChance()) {
			Jukebox.Get().PlayLockpickSwish();
			return;
		}
		float amount = e.TheValue * _thePlayer.Armour.GetDamageModifier();
		
		InactiveRoomMob theMob = null;
		RoomMob attackingMob = _theInteractionController.GetEngagedMob();
			if (attackingMob != null) {
				theMob = attackingMob._baseMob;
			}

		// Convert.ToInt32 rounds the armour-scaled amount to a whole number. With 5 shields a 3.4
		// hit leaves 2 shields and costs no progress; with 2 shields it passes 1 through. With no
		// shields, the unrounded amount is taken from progress.
		if (currentShieldValue != 0) {
			if (currentShieldValue >= Convert.ToInt32(amount)) {
				currentShieldValue -= Convert.ToInt32(amount);
				_shieldCounter.UpdateValue(currentShieldValue, _thePlayer.Shield.GetMaxShields(filter));
				_theEventPublisher.FireAttackResult(false, 0, AttackSpecialEffect.None, Convert.ToInt32(amount), theMob);
				amount = 0;
			}
			else {
				int passThroughDamage = Convert.ToInt32(amount) - currentShieldValue;
				int shieldVal = currentShieldValue;
				currentShieldValue = 0;
				_shieldCounter.UpdateValue(currentShieldValue, _thePlayer.Shield.GetMaxShields(filter));
				amount = passThroughDamage;
				_theEventPublisher.FireAttackResult(false, passThroughDamage, AttackSpecialEffect.None, shieldVal, theMob);
				_colorChrome.DoDamage();
				DoBadFlash();
			}
		}
		else {
			_theEventPublisher.FireAttackResult(false, Convert.ToInt32(amount), AttackSpecialEffect.None, 0, theMob);
			_colorChrome.DoDamage();
			DoBadFlash();
		}

		Jukebox.Get().PlayAttack(AttackSource.Sword);

		RoomMob engaged = _theInteractionController.currentlyEngagedComponent as RoomMob;
		if (engaged != null) {
			float intensity = engaged._baseMob.IsBoss ? 3f : 1f;

			ObjectBroker.Get().ShakeController.RequestShake(Vector3.left, intensity, 0.4f, true);
		}

		CurrentProgress -= amount * damageMultiplier;
	}

	/// <summary>
	/// Food eaten at 15 progress or less fires the just-in-time event. The filtered depletion
	/// reduction comes off timeSceneRunning, never below zero, and the energy boost goes through
	/// BoostTime as a non-shift boost.
	/// </summary>
	private void _theEventPublisher_FoodEaten(object sender, EventArgs<FoodEffect> e)
	{
		if (currentProgress <= 15f) {
			_theEventPublisher.FireFoodEatenJustInTime();
		}
		this.timeSceneRunning = Mathf.Max(0f,this.timeSceneRunning - filter.FoodBonus(e.TheValue.DepleteRateReduction));
		BoostTime(filter.FoodBonus(e.TheValue.EnergyBoost), false);
	}

	/// <summary>
	/// Follows the same shield rules as a melee hit, but a ranged block roll can cancel the hit
	/// first. Damage is rolled from the filtered minimum to the filtered maximum inclusive, because
	/// the integer Random.Range excludes its upper bound.
	/// </summary>
	private void _theEventPublisher_ProjectileHit(object sender, EventArgs<InactiveRoomMob> e)
	{
		if (tutorialLeeway && currentProgress <= 5f) {
			return;
		}
		if (UnityEngine.Random.Range(0f, 1f) < filter.RangedBlockChance()) {
			Jukebox.Get().PlayRangedBlock();
			_theEventPublisher.FireRangedBlock();
			return;
		}

		Jukebox.Get().PlayAttack(AttackSource.Sword);

		int damage = UnityEngine.Random.Range(filter.MobDamage(e.TheValue.MinDamage), filter.MobDamage(e.TheValue.MaxDamage) + 1);
		damage = filter.ProjectileDamage(damage);
		float amount = damage * _thePlayer.Armour.GetDamageModifier();
		
		if (currentShieldValue != 0) {
			if (currentShieldValue >= Convert.ToInt32(amount)) {
				currentShieldValue -= Convert.ToInt32(amount);
				_shieldCounter.UpdateValue(currentShieldValue, _thePlayer.Shield.GetMaxShields(filter));
				_theEventPublisher.FireAttackResult(false, 0, AttackSpecialEffect.None, Convert.ToInt32(amount), e.TheValue);
				amount = 0;
			}
			else {
				int passThroughDamage = Convert.ToInt32(amount) - currentShieldValue;
				int shieldVal = currentShieldValue;
				currentShieldValue = 0;
				_shieldCounter.UpdateValue(currentShieldValue, _thePlayer.Shield.GetMaxShields(filter));
				amount = passThroughDamage;
				_theEventPublisher.FireAttackResult(false, passThroughDamage, AttackSpecialEffect.None, shieldVal, e.TheValue);
				DoBadFlash();
			}
		}
		else {
			_theEventPublisher.FireAttackResult(false, Convert.ToInt32(amount), AttackSpecialEffect.None, 0, e.TheValue);
			_colorChrome.DoDamage();
			DoBadFlash();
		}

		CurrentProgress -= amount * damageMultiplier;
	}

	/// <summary>
	/// Removes exactly the handlers that Start added.
	/// </summary>
	void OnDestroy()
	{
		_theEventPublisher.PlayerAttacked -= _theEventPublisher_PlayerAttacked;
		_theEventPublisher.ResourceCollected -= _theEventPublisher_ResourceCollected;
		_theEventPublisher.PlayerAttack -= _theEventPublisher_PlayerAttack;
		_theEventPublisher.ProjectileHit -= _theEventPublisher_ProjectileHit;
		_theEventPublisher.ShieldBoost -= _theEventPublisher_ShieldBoost;
		_theEventPublisher.FoodEaten -= _theEventPublisher_FoodEaten;
	}

	/// <summary>
	/// Passes match sets straight to the match handler.
	/// </summary>
	public override void HandleMatches(MatchSet matches, MatchSource source = MatchSource.BoardMovement)
	{
		_matchHandler.HandleMatches(matches, source);
	}
}
