/*
 * Scrolls a chain of three generated rooms leftward under roomParent and recycles them. When the
 * active room passes x -128, the chain shifts and a new room is generated, and the dropped room is
 * destroyed once it passes x -228. Movement runs while moving, jumping or forcemove is set. The
 * level end adds an ever-faster extra scroll until StopLevelEndScroll halts everything for good.
 */
using System.Collections;
using UnityEngine;

public class RoomController : RoomControllerBase
{
    public RoomGenerator _generator;
    public GameDirector _theDirector;
    public InGameCharacterBase _theCharacter;
    private const float movementSpeed = 50;
    private bool moving;

    public bool forcemove;
    private bool superForceStop;

    public Vector3 desiredRoomPosition;

    public float SpeedModifier
    {
        get { return _speedModifier; }
        set
        {
            _speedModifier = value;
        }
    }

    private bool isJumping;

    public float _speedModifier = 1f;

    private float jumpSpeed = 100;

    /// <summary>
    /// Needs levelRank set first, as the overload below does. The next two rooms are placed by
    /// SetRoomPositions after the start room.
    /// </summary>
    public override void Initialise()
    {
        Debug.Log("Initting");
        _theDirector = ObjectBroker.Get().StandardGameDirectorOnlyCallIfYouAreSure;
        _theCharacter = ObjectBroker.Get().TheCharacter;
        _generator.InitialiseToRank(levelRank);

        _activeRoom = _generator.GetNewRoom();
        _activeRoom.transform.position = roomParent.transform.position;

        PlaceAndActivateStartDoor(1.5f, _activeRoom.doorLocation.position, _activeRoom.transform);

        _nextRoom = _generator.GetNewRoom();
        _nextPlusOneRoom = _generator.GetNewRoom();
        
        SetRoomPositions();
        desiredRoomPosition = roomParent.transform.position.RoundPlacementFour();
    }

    public void Initialise(Rank startRank)
    {
        levelRank = startRank;
        Initialise();
    }

    void Update()
    {
        if (!moving && !isJumping && !forcemove)
        {
            return;
        }

        if (superForceStop)
        {
            return;
        }

        if (isJumping)
        {
            // Base speed is 1.5 times 50, or 1.5 times 100 during a jump: 75 or 150 units per
            // second.
            roomParent.transform.Translate(Vector3.left * (jumpSpeed * Time.deltaTime) * 1.5f);
        }
        else
        {
            roomParent.transform.Translate(Vector3.left * (movementSpeed * Time.deltaTime) * 1.5f);
        }

        // This extra scroll is added to the base movement rather than replacing it.
        if(forcemove)
        {
            roomParent.transform.Translate(Vector3.left * ((movementSpeed * Time.deltaTime * SpeedModifier) * 1.5f));
        }

        if (_activeRoom.transform.position.x < -128)
        {
            _pendingDestroyRoom = _activeRoom;
            _activeRoom = _nextRoom;
            _nextRoom = _nextPlusOneRoom;
            _nextPlusOneRoom = _generator.GetNewRoom();
            SetRoomPositions();
        }

        if (_pendingDestroyRoom != null)
        {
            if (_pendingDestroyRoom.transform.position.x < -228)
            {
                Destroy(_pendingDestroyRoom.gameObject);
                _pendingDestroyRoom = null;
            }
        }
    }

    public override void MoveUp()
    {
        moving = true;
    }

    public override void StopMoving()
    {
        moving = false;
    }

    private void DoJump()
    {
        StartCoroutine(NoSeriously());
    }

    /// <summary>
    /// Keeps isJumping set for 0.6 seconds, which switches Update to the faster speed.
    /// </summary>
    IEnumerator NoSeriously()
    {
        isJumping = true;
        yield return new WaitForSeconds(.6f);
        isJumping = false;
    }


    public override void GenerateRankUpRoom(Rank nextRank)
    {
        _generator.GenerateRankUpRoom();
    }

    /// <summary>
    /// Parenting the character to roomParent makes it scroll with the rooms. The coroutine is
    /// started by name so that StopCoroutine("SpeedUp") can stop it.
    /// </summary>
    public override void DoLevelEnd()
    {
        forcemove = true;

        _theCharacter.transform.parent = this.roomParent.transform;
        StartCoroutine("SpeedUp");
    }

    public override void StopLevelEndScroll()
    {
        StopCoroutine("SpeedUp");
        this.forcemove = false;
        // superForceStop is never cleared here, so Update stops moving the rooms for the rest of
        // this object's life.
        superForceStop = true;
        this.moving = false;
    }
    
    /// <summary>
    /// Grows SpeedModifier by 50 per second without limit. After 2 seconds it is about 101, which
    /// makes the extra scroll about 7575 units per second.
    /// </summary>
    IEnumerator SpeedUp()
    {
        while (true)
        {
            SpeedModifier += (Time.deltaTime * movementSpeed);
            yield return 0;
        }
    }
    

    void docallback(System.Action callback)
    {
        callback();
    }

    public override void DoSecondStage()
    {
        _generator.desiredSpawnToNoSpawnRatio = .65f;
        _generator.EnableBoss();
    }

    public override void DoFirstStage()
    {
        _generator.desiredSpawnToNoSpawnRatio = .5f;
        _generator.DisableBoss();
    }
}
