/*
 * Holds the three-room chain shared with subclasses and places a start door that opens itself
 * after a delay. It also lays the rooms out along x relative to the active room.
 */
using System.Collections;
using UnityEngine;

public abstract class RoomControllerBase : MonoBehaviour
{
    public Room _pendingDestroyRoom;
    public Room _activeRoom;
    public Room _nextRoom;
    public Room _nextPlusOneRoom;
    public RoomDoor roomDoorPrefab;
    public RoomDoor startDoor;

    public Rank levelRank;
    public Transform roomParent;
    public abstract void Initialise();
    public abstract void MoveUp();
    public abstract void StopMoving();
    public abstract void GenerateRankUpRoom(Rank nextRank);
    public abstract void DoLevelEnd();
    public abstract void StopLevelEndScroll();
    public abstract void DoSecondStage();
    public abstract void DoFirstStage();

    /// <summary>
    /// The door is offset by (8, 0, 3) from the given point, with its collider and shroud turned
    /// off. It is parented to the given transform so it moves with the room.
    /// </summary>
    public void PlaceAndActivateStartDoor(float timeToStart, Vector3 doorPosition, Transform toParent)
    {
        startDoor = (RoomDoor) Instantiate(roomDoorPrefab);
        startDoor.transform.position = doorPosition + new Vector3(8f, 0, 3f);
        startDoor.collider.enabled = false;
        startDoor.shroudSprite.gameObject.active = false;
        startDoor.transform.parent = toParent;
        StartCoroutine(AutoOpenDoor(timeToStart));
    }

    private IEnumerator AutoOpenDoor(float timeToStart)
    {
        yield return new WaitForSeconds(timeToStart);
        startDoor.DoFinish();
    }

    public void SetRoomPositions()
    {
        var roomSize = _activeRoom.GetSize();
        _activeRoom.transform.parent = roomParent;
        // Rooms are spaced two sizes apart: with a size of 64.17, the next rooms sit about 128.3
        // and 256.7 units to the right of the active one.
        _nextRoom.transform.position = new Vector3(_activeRoom.transform.position.x + (roomSize*2), _activeRoom.transform.position.y, LayerHelp.RoomLayer);
        _nextRoom.transform.parent = roomParent;
        _nextPlusOneRoom.transform.position = new Vector3(_activeRoom.transform.position.x + (roomSize * 4), _activeRoom.transform.position.y, LayerHelp.RoomLayer);
        _nextPlusOneRoom.transform.parent = roomParent;
    }
}
