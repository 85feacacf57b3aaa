/*
 * Holds counters that decide when the room type changes and whether a room spawns something,
 * keeping spawns near a target ratio.
 */
using UnityEngine;

public abstract class RoomGeneratorBase : MonoBehaviour
{
    public int roomsSinceLastChange;
    public int minBeforeRoomChange = 3;
    public int maxBeforeRoomChange = 8;

    public float desiredSpawnToNoSpawnRatio = 0.4f;
    public int timesNotSpawned = 2;
    public int timesSpawned = 1;

    public abstract void JustInTimeSpawn(Vector3 position, Room roomParent);

    /// <summary>
    /// Counts rooms since the last change. There is no change below the preference threshold or
    /// before the minimum, and a forced change after the maximum. Otherwise the chance is rooms
    /// divided by the maximum, for example 5/8 = 0.625 with the defaults.
    /// </summary>
    public bool ShouldGenerateNewRoom(float unlockablePreference, float unlockablePreferenceThreshold)
    {
        if (unlockablePreference < unlockablePreferenceThreshold)
        {
            roomsSinceLastChange++;
            return false;
        }

        if (roomsSinceLastChange < minBeforeRoomChange)
        {
            roomsSinceLastChange++;
            return false;
        }
        if (roomsSinceLastChange > maxBeforeRoomChange)
        {
            roomsSinceLastChange = 0;
            return true;
        }

        var scaler = ((roomsSinceLastChange * 1f) / (maxBeforeRoomChange * 1f));

        if(Random.Range(0f, 1f) < scaler)
        {
            roomsSinceLastChange = 0;
            return true;
        }

        roomsSinceLastChange++;
        return false;
    }

    public bool DoStatefulSpawnRoll()
    {
        // Division binds first, so this is timesSpawned/timesNotSpawned minus the target. The
        // defaults give 0.5 - 0.4 = 0.1 and a threshold of 55, so rolls 56–99 spawn. A high ratio
        // raises the threshold and lowers the chance.
        var ratioDifference = (timesSpawned*1f/timesNotSpawned*1f) - this.desiredSpawnToNoSpawnRatio;

        int modifyValue = 50 + System.Convert.ToInt32(50*ratioDifference);

        int percentageRoll = Random.Range(0, 100);

        if (percentageRoll > modifyValue)
        {
            timesSpawned++;
            return true;
        }

        timesNotSpawned++;
        return false;
    }
}
