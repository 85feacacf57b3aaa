using System;
using System.Collections;
using UnityEngine;

// Runs the smash run: the board as in a dungeon run, the corridor scrolling at the run's speed.
// Breaking blocks from the board speeds the run up, running into them slows it down;
// a filled ChargeBar gives hulk time, when blocks break on contact and the run goes faster still.
public class SmashDirector : GameDirectorBase
{
    public StandardMatchHandler _matchHandler;
    public LevelLoader _levelLoader;
    public TileGenerator tileGenerator;
    public BoardLoader _boardLoader;
    public SpeedCounter _speedCounter;

    public float timeInHulkRemaining;
    public float hulkTime = 8f;
    public float hulkSpeedMultiplier = 2f;

    public float baseSpeed = 30f;
    public float minSpeed = 15f;
    public float maxSpeed = 90f;
    public float speedPerSmash = 3f;
    public float collisionSlowdown = 0.6f;
    public float currentSpeed;

    public int smashesPerCharge = 4;
    public int smashesSinceCharge;
    public float startDelay = 2.5f;

    private Level currentLevel;
    private EventPublisher _theEventPublisher;
    private SmashRoomController _theRoomController;
    private SmashInteractionController _theInteractionController;
    private InGameCharacterBase _theCharacter;
    private ColorChrome _colorChrome;
    private BattlefieldFilter filter;

    void Start()
    {
        _theEventPublisher = ObjectBroker.Get().EventPublisher;
        _theRoomController = ObjectBroker.Get().RoomController as SmashRoomController;
        _theInteractionController = ObjectBroker.Get().InteractionController as SmashInteractionController;
        _theCharacter = ObjectBroker.Get().TheCharacter;
        _colorChrome = this.GetObjectOfType<ColorChrome>();
        filter = ObjectBroker.Get().BattlefieldFilter;
        filter.Init();

        currentLevel = _levelLoader.GetLevel(tileGenerator);
        filter.battlefieldRank = currentLevel.levelRank;
        ObjectBroker.Get().InventoryController.levelRank = currentLevel.levelRank;

        _theCharacter.homePosition = GetCharacterPosition(50f, Vector3.zero, Vector3.zero);
        _boardLoader.GenerateStartBoard(currentLevel);
        _theRoomController.levelRank = currentLevel.levelRank;
        _theRoomController.Initialise();
        SetSpeed(baseSpeed);
        _theEventPublisher.FoodEaten += _theEventPublisher_FoodEaten;

        StartCoroutine(MoveTransitionAway());
        StartCoroutine(StartRun());
    }

    IEnumerator StartRun()
    {
        yield return new WaitForSeconds(startDelay);
        _theInteractionController.DoStartRun();
    }

    void Update()
    {
        if (Time.timeScale == 0)
        {
            return;
        }
        TotalTimeSpent += Time.deltaTime;
        if (_theCharacter.HasOfficiallyStarted)
        {
            timeSincePlayerStart += Time.deltaTime;
        }
        if (_theInteractionController.moving)
        {
            timeMoving += Time.deltaTime;
        }

        if (timeInHulkRemaining > 0f)
        {
            timeInHulkRemaining -= Time.deltaTime;
            if (timeInHulkRemaining <= 0f)
            {
                timeInHulkRemaining = 0f;
                SetSpeed(currentSpeed);
            }
        }
    }

    void SetSpeed(float speed)
    {
        currentSpeed = Mathf.Max(minSpeed, Mathf.Min(maxSpeed, speed));
        _theRoomController.SetSpeed(timeInHulkRemaining > 0f ? currentSpeed * hulkSpeedMultiplier : currentSpeed);

        int percent = Convert.ToInt32(currentSpeed / baseSpeed * 100f);
        _theEventPublisher.FireSpeedChanged(percent);
        if (_speedCounter != null)
        {
            _speedCounter.SetSpeedCounter(percent);
        }
    }

    public void NotifySmashSuccess()
    {
        smashesSinceCharge++;
        SetSpeed(currentSpeed + speedPerSmash);
        _theRoomController.NotifySuccess();
    }

    public void NotifyCollisionSmash(BlockType smashType)
    {
        smashesSinceCharge = 0;
        SetSpeed(currentSpeed * collisionSlowdown);
        _theRoomController.NotifyFail();
        ObjectBroker.Get().ShakeController.RequestShake(Vector3.left, 3f, 0.4f, true);
    }

    // Every few smashes from the board, the broken block leaves a ChargeBar of its type (one at a time, none in hulk time).
    internal void NotifyBoardBreak(SmashComponent smash)
    {
        if (smashesSinceCharge < smashesPerCharge || _theInteractionController.currentChargeBar != null || timeInHulkRemaining > 0f)
        {
            return;
        }
        smashesSinceCharge = 0;
        _theInteractionController.SpawnChargeBar(smash.transform.position, tileGenerator.GetByBreakyType(smash.smashType));
    }

    internal void StartHulk()
    {
        timeInHulkRemaining = hulkTime;
        SetSpeed(currentSpeed);
        _colorChrome.DoBoost();
    }

    // Food boosts the run as it boosts a dungeon run's time.
    private void _theEventPublisher_FoodEaten(object sender, EventArgs<FoodEffect> e)
    {
        BoostTime(filter.FoodBonus(e.TheValue.EnergyBoost), false);
    }

    public override void BoostTime(int matchCount, bool characterShift)
    {
        SetSpeed(currentSpeed + matchCount / 4f);
        _colorChrome.DoBoost();
    }

    public override void HandleMatches(MatchSet matches, MatchSource source = MatchSource.BoardMovement)
    {
        _matchHandler.HandleMatches(matches, source);
    }
}
