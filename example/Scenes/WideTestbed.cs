using System.Collections.Generic;
using UnityEngine;

// WideTestbed: the dungeon run. The corridor along the top (rooms scrolling past the character),
// the board below it, the inventory on the left, score and shields on the right, and the
// services of a run: the director (with the ObjectBroker and the prefabs it hands out), the
// match handling, rooms, the character, items, stats, sound and the screen's effects.
public static class WideTestbed
{
    public static void Build()
    {
        WideTestbed.RunCamera();
        Scenes.Initialiser();

        var publisher = Scenes.Object<EventPublisher>("EventPublisher");
        var filter = Scenes.Object<BattlefieldFilter>("BattlefieldFilter");
        Jukebox();
        Scenes.Object<LevelStatTracker>("LevelStatTracker")._theEventPublisher = publisher;
        var itemRoller = Scenes.Object<ItemRoller>("ItemRoller");
        itemRoller.maxRollsBeforeFind = 10;

        var scoreTracker = WideTestbed.Score(filter);
        var shieldCounter = Scenes.Object<ShieldCounter>("ShieldCounter");
        shieldCounter.transform.position = new Vector3(100, 10, -3);
        shieldCounter._valueText = Scenes.Text(shieldCounter.gameObject, "");

        BoardPart board = BoardPart.Build(publisher, filter, scoreTracker);

        var notification = RunPrefabs.CorridorNotification();
        var lockDisplay = RunPrefabs.LockDisplay();
        var door = RunPrefabs.RoomDoor(lockDisplay, notification);
        var mob = RunPrefabs.RoomMob(notification);
        var levelComplete = RunPrefabs.LevelCompleteNotification();

        var director = Scenes.Object<GameDirector>("GameDirector");
        var broker = director.gameObject.AddComponent<ObjectBroker>();
        broker.TutorialPayload = RunPrefabs.TutorialPayload(mob);
        broker.LevelCompleteNotification = levelComplete;
        director._shieldCounter = shieldCounter;
        director.tileGenerator = board.Generator;
        director._matchHandler = board.Handler;
        director._levelLoader = director.gameObject.AddComponent<LevelLoader>();
        director._scoreTracker = scoreTracker;
        director._boardLoader = board.Loader;
        director.rewardTickerPrefab = RunPrefabs.RewardTicker();
        director._corridorFlashPrefab = RunPrefabs.CorridorFlash();
        director.completeNotificationPrefab = levelComplete;
        director.damageMultiplier = 1.5f;
        director.RankUpPosition = Locator.RankUpPosition();
        director.EndGamePosition = Locator.LevelFailPosition();
        director.forwardNotifier = Scenes.Sprite(new GameObject("ForwardNotifier"), "ForwardArrow").gameObject;
        director.objectiveHeader = Scenes.Text(Scenes.Child(director, "ObjectiveHeader", new Vector3(-100, 90, -3)), "Objectives");
        director.inGamePanels = new ObjectivePanel[3];
        for (int i = 0; i < 3; i++)
        {
            director.inGamePanels[i] = Scenes.Child<ObjectivePanel>(director, "ObjectivePanel" + (i + 1), new Vector3(-125, 80 - 10 * i, -3));
            RunPrefabs.Panel(director.inGamePanels[i]);
        }

        var roomController = Scenes.Object<RoomController>("RoomController");
        roomController.roomDoorPrefab = door;
        roomController.roomParent = new GameObject("Rooms").transform;
        roomController.roomParent.position = new Vector3(0, RunPrefabs.CorridorY, 0);
        var generator = roomController.gameObject.AddComponent<RoomGenerator>();
        roomController._generator = generator;
        generator.roomDoorPrefab = door;
        generator.startRoomPrefab = RunPrefabs.Room("StartRoom", "Room_Start", 0);
        generator.roomPrefabs = new List<Room> { RunPrefabs.Room("StoneRoom", "Room_Stone", 2), RunPrefabs.Room("MossRoom", "Room_Moss", 2) };
        generator.currentRoomPrefab = generator.roomPrefabs[0];
        generator.rankUpRoomPrefab = RunPrefabs.Room("RankUpRoom", "Room_RankUp", 0);
        generator.roomChestPrefab = RunPrefabs.RoomChest(lockDisplay, notification);
        generator.roomMobPrefab = mob;

        var character = Scenes.Object<InGameCharacter>("Character");
        character.transform.position = new Vector3(-150, RunPrefabs.CorridorY, LayerHelp.RoomComponentLayer);
        character.animationComponent = character.gameObject.AddComponent<tk2dAnimatedSprite>();
        character.animationComponent.SetSprite("Character");
        Scenes.Box(character.gameObject, new Vector3(12, 20, 10));
        Scenes.Box(Scenes.Child(character, "TightCharacterCollider", Vector3.zero), new Vector3(4, 16, 10));
        // The moving character carries the Rigidbody: its colliders (the tight one too) are what
        // room components, tutorial triggers and the leeway resetter meet; they never meet each other.
        character.gameObject.AddComponent<Rigidbody>();
        character.attackOffset = new Vector3(-8, 0, 0);
        character.attackTime = 0.15f;
        character.waitTime = 0.1f;
        character.retractTime = 0.2f;
        character.attackEffectPrefab = RunPrefabs.AttackEffect();
        var interaction = character.gameObject.AddComponent<InteractionController>();
        interaction.roomController = roomController;

        Inventory();
        var effects = Scenes.Object<ItemEffectProcessor>("ItemEffectProcessor");
        effects._grid = board.Grid;

        Scenes.Object<InGameAcheivementWatcher>("InGameAcheivementWatcher");
        var chrome = Scenes.Object<ColorChrome>("ColorChrome");
        chrome.transform.position = new Vector3(0, 75, 1);
        chrome.chromeSprites = new[] { Scenes.Sprite(chrome.gameObject, "CorridorChrome") };
    }

    // The camera of a run, at the run's depth, with the ShakeController that shakes the screen.
    public static void RunCamera()
    {
        Camera camera = Scenes.MainCamera();
        camera.transform.position = new Vector3(0, 0, LayerHelp.cameraPosition);
        camera.gameObject.AddComponent<ShakeController>();
    }

    // The score on the right, and the tracker that adds to it through the filter.
    public static ScoreTracker Score(BattlefieldFilter filter)
    {
        var scoreCounter = Scenes.Object<ScoreCounter>("ScoreCounter");
        scoreCounter.transform.position = new Vector3(100, 40, -3);
        scoreCounter.scoreText = Scenes.Text(scoreCounter.gameObject, "0");
        var scoreTracker = Scenes.Object<ScoreTracker>("ScoreTracker");
        scoreTracker._scoreCounter = scoreCounter;
        scoreTracker.filter = filter;
        return scoreTracker;
    }

    public static void Jukebox()
    {
        var jukebox = Scenes.Object<Jukebox>("Jukebox");
        jukebox.tileSource = jukebox.gameObject.AddComponent<AudioSource>();
        jukebox.musicSource = jukebox.gameObject.AddComponent<AudioSource>();
        jukebox.oneshotSource = jukebox.gameObject.AddComponent<AudioSource>();
        jukebox.matchSource = jukebox.gameObject.AddComponent<AudioSource>();
        jukebox.objectiveSource = jukebox.gameObject.AddComponent<AudioSource>();
        jukebox.ScrollTransformSource = jukebox.gameObject.AddComponent<AudioSource>();
        jukebox.musicTracks = new List<AudioClip> { new AudioClip() };
    }

    // The backpack on the left of the board: three slots, a tap on one uses its item.
    public static void Inventory()
    {
        var inventory = Scenes.Object<InventoryController>("InventoryController");
        inventory.transform.position = new Vector3(-100, -40, -3);
        inventory.displayParent = inventory.transform;
        inventory.displayPositionWithThree = new Vector3(-100, -40, -3);
        inventory.displayPositionWithTwo = new Vector3(-100, -25, -3);
        inventory.inventoryItemPrefab = RunPrefabs.InventoryItem();
        inventory.invalidPrefab = RunPrefabs.InvalidNotifier();
        inventory.slots = new List<InventorySlot>();
        for (int i = 0; i < 3; i++)
        {
            var slot = Scenes.Child<InventorySlot>(inventory, "Slot" + (i + 1), new Vector3(0, 30 * i, 0));
            Scenes.Sprite(slot.gameObject, "GenericSquareButton");
            Scenes.Box(slot.gameObject, new Vector3(22, 22, 1));
            slot.gameObject.AddComponent<FingerTappable>();
            inventory.slots.Add(slot);
        }
        inventory.thirdItemSlot = inventory.slots[2];
    }
}
