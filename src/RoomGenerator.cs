/*
 * Supplies rooms and spawns the mob or chest components placed inside them. GetNewRoom serves
 * rooms in a fixed priority: queued rank-up rooms, then the start room once, then tutorial rooms
 * in list order, then either a fresh random prefab with a door attached or another copy of the
 * current prefab. JustInTimeSpawn asks the base roll whether to spawn, then picks mob or chest
 * from grid and inventory preferences, balanced by streak and bias counters that persist across
 * calls, and fills mobs from the current level rank. InitialiseToRank resolves the references
 * those preference reads need.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomGenerator : RoomGeneratorBase
{

    //for adding doors onto a base room
    public RoomDoor roomDoorPrefab;
    public List<Room> roomPrefabs;
    public Room currentRoomPrefab;

    //a prefab to put one time rankups into the game
    public Room rankUpRoomPrefab;

    //building blocks of actualy rooms
    public RoomChest roomChestPrefab;
    public RoomMob roomMobPrefab;

    //whether to generate a first room at start
    public bool generatedFirstRoom;

    private int totalMobsRolled;
    public int spawnsSinceBossSpawns;

    //for tracking whether our prefferances are being obeyed
    public int timeSinceLastMobSpawn;
    public int timeSinceLastChestSpawn;
    public int timeMobPreferred;
    public int timeChestPrefered;

    //biases
    public int unlockableBias;
    public int mobBias;
    
    public TheGrid _theGrid;
    public GameDirector _theGameDirector;
    public  Room startRoomPrefab;
    public  List<Room> tutorialRooms;
    public InventoryController _theInventoryController;

    private bool spawnBosses;


    public void Awake()
    {
        _theGameDirector = ObjectBroker.Get().StandardGameDirectorOnlyCallIfYouAreSure;
    }

    public Room GetNewRoom()
    {
        //buffered room
        if (bufferedRequests.Count != 0)
        {
            Debug.Log("Returning Buffered Room");
           Room bufferedRoom = bufferedRequests.Dequeue();
           return bufferedRoom;
        }

        if (!generatedFirstRoom)
            return DoFirstRoom();

        //tutorial levels
        if (tutorialRooms.Count != 0)
        {
            Room returnVal = tutorialRooms[0];
            // Removing the served entry means each tutorial room is handed out once, until the
            // list is empty.
            tutorialRooms.Remove(returnVal);
            return returnVal;
        }



        // The threshold decision belongs to the base class; when it passes, a random prefab
        // becomes the new current one and gets a door at its doorLocation, and later refusals keep
        // repeating that prefab.
        if (ShouldGenerateNewRoom(_theGrid.GetUnlockablePreference() + _theInventoryController.GetUnlockablePreference(), 8))
        {
            currentRoomPrefab =   roomPrefabs[Random.Range(0, roomPrefabs.Count)];
            Room returnVal = (Room) Instantiate(currentRoomPrefab);
            RoomDoor aDoor = (RoomDoor)Instantiate(roomDoorPrefab);
            aDoor.transform.parent = returnVal.transform;
            aDoor.transform.position = returnVal.doorLocation.position;
            return returnVal;
        }
        else
        {
            return  (Room) Instantiate(currentRoomPrefab);
        }
    }

    private Room DoFirstRoom()
    {
        generatedFirstRoom = true;
        return (Room)Instantiate(startRoomPrefab);
    }

    private RoomComponent GetComponent()
    {
        Rank currentLevelRank = _theGameDirector.CurrentLevelRank;
        RoomComponent rolledPrefab = RollPrefab();

        RoomComponent anRC = (RoomComponent) Instantiate(rolledPrefab);
        //bosses
        RoomMob aMob = anRC.GetComponent<RoomMob>();
        if (aMob != null)
        {
            totalMobsRolled++;
            // Boss roll: rand is 0 to 2 plus the counter, and a boss needs 4. After EnableBoss the
            // counter is 0, so the first two mob rolls cannot be bosses, the third succeeds one
            // time in three, the fourth two in three and the fifth always; a boss resets the
            // counter.
            bool gotABoss = false;
            if (spawnBosses)
            {
                int rand = Random.Range(0, 3) + spawnsSinceBossSpawns;
                if (rand >= 4)
                {
                    gotABoss = true;
                    spawnsSinceBossSpawns = 0;
                }
                else
                    spawnsSinceBossSpawns++;
            }

            // A boss draws from the rank's rare list when it has entries, otherwise the normal
            // chain applies: the first three mobs this generator rolls use the list without the
            // strongest mob and later ones the full list, since totalMobsRolled is never reset in
            // this class.
            List<InactiveRoomMob> rankMobs = null;
            if (gotABoss && currentLevelRank.RankRareMobs.Count != 0)
                rankMobs = currentLevelRank.RankRareMobs;
            
            
            else if(totalMobsRolled > 3)
                rankMobs = currentLevelRank.RankMobs;
            else
                rankMobs = currentLevelRank.GetRankMobsSansStrongest();

            InactiveRoomMob anMobaroo = rankMobs[Random.Range(0, rankMobs.Count)];

            aMob.Initialise(anMobaroo);
        }

        return anRC;
    }
    private RoomComponent RollPrefab()
    {
        // Each bias is subtracted from its own preference: choosing a mob raises mobBias by one
        // and choosing a chest raises unlockableBias by three, so the type just chosen looks less
        // wanted next time.
        int mobPref = _theGrid.GetFightablePreference() + _theInventoryController.GetFightablePreference() - mobBias;
        int chestPref = _theGrid.GetUnlockablePreference() + _theInventoryController.GetUnlockablePreference() - unlockableBias;

        List<RoomComponent> prefabs;



        if (mobPref > chestPref)
        {
            timeChestPrefered = 0;
       
            // timeMobPreferred counts consecutive mob wins; after five in a row it has reached 5,
            // so the sixth mob-preferred roll forces a chest and resets the streak. The chest
            // branch below mirrors this with a forced mob.
            if (timeMobPreferred > 4)
            {
                Debug.LogWarning("Doing a chest anyway");
                prefabs = new List<RoomComponent>() { roomChestPrefab };
                unlockableBias += 3;
                mobBias = 0;
                timeMobPreferred = 0;
            }
            else
            {
                timeMobPreferred++;
                mobBias++;
                unlockableBias = 0;

                prefabs = new List<RoomComponent>() { roomMobPrefab };
            } 
        }
        else if (chestPref > mobPref)
        {
           
            timeMobPreferred = 0;
            if (timeChestPrefered > 4)
            {
                Debug.LogWarning("Doing a mob anyway");
                prefabs = new List<RoomComponent>() { roomMobPrefab };
                timeChestPrefered = 0;
                mobBias ++;
                unlockableBias = 0;
            }
            else
            {
                timeChestPrefered++;
                prefabs = new List<RoomComponent>() { roomChestPrefab };
                unlockableBias += 3;
                mobBias = 0;
            }
               
        }
        else
        {
            timeMobPreferred = 0;
            timeChestPrefered = 0;

            // On a tie the list holds three mobs and one chest, giving a 75% chance of a mob, and
            // both streaks reset.
            prefabs = new List<RoomComponent>() { roomMobPrefab, roomMobPrefab, roomMobPrefab, roomChestPrefab };
        }
            
        return prefabs[Random.Range(0, prefabs.Count)];


    }

    /// <summary>
    /// Resolves the director, grid and inventory references that GetNewRoom and RollPrefab read for
    /// preferences and rank.
    /// </summary>
    internal void InitialiseToRank(Rank rank)
    {
        _theGameDirector = ObjectBroker.Get().StandardGameDirectorOnlyCallIfYouAreSure;
        _theGrid = this.GetObjectOfType<TheGrid>();
        _theInventoryController = this.GetObjectOfType<InventoryController>();
        
    }

    private eeQueue<Room> bufferedRequests = new eeQueue<Room>();
    internal void GenerateRankUpRoom()
    {
        // The rank-up room is only queued here; GetNewRoom returns it on the next request, and the
        // base class's roomsSinceLastChange counter restarts.
        Room aRoom = (Room)Instantiate(rankUpRoomPrefab);
        roomsSinceLastChange = 0;

        //to ensure back to back levels dont bump into each other
        aRoom.transform.position = new Vector3(300, 0, 0);

        bufferedRequests.Enqueue(aRoom);
    }

    public override void JustInTimeSpawn(Vector3 position, Room roomParent)
    {

        if (DoStatefulSpawnRoll())
        {
            // The component is parented to the room so it moves with it, and its spawn is
            // announced through the broker's event publisher.
            RoomComponent theRC =  GetComponent();
            theRC.transform.position = position;
            theRC.transform.parent = roomParent.transform;
            ObjectBroker.Get().EventPublisher.FireRoomComponentSpawned(theRC);
        }
    }

    internal void EnableBoss()
    {
        spawnsSinceBossSpawns = 0;
        spawnBosses = true;
    }

    internal void DisableBoss()
    {
        spawnBosses = false;
    }
}
