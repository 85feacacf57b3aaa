using System.Collections.Generic;
using UnityEngine;

// Smash: the smash run. The corridor along the top scrolls at the run's speed with blocks of one
// tile type standing in it, the board below it (the same board as a dungeon run), the inventory
// on the left, the speed on the right, and the smash services: the director (with the
// ObjectBroker), the smash rooms and their generator, the character with the smash interaction
// controller, the smash item effects and the charge bar's prefab.
public static class Smash
{
    public static void Build()
    {
        WideTestbed.RunCamera();
        Scenes.Initialiser();

        var publisher = Scenes.Object<EventPublisher>("EventPublisher");
        var filter = Scenes.Object<BattlefieldFilter>("BattlefieldFilter");
        WideTestbed.Jukebox();

        var scoreTracker = WideTestbed.Score(filter);
        var speedCounter = Scenes.Object<SpeedCounter>("SpeedCounter");
        speedCounter.transform.position = new Vector3(100, 10, -3);
        speedCounter._speedMesh = Scenes.Text(speedCounter.gameObject, "100%");

        BoardPart board = BoardPart.Build(publisher, filter, scoreTracker);
        var tilePool = Object.FindObjectOfType(typeof(TilePool)) as TilePool;

        var director = Scenes.Object<SmashDirector>("SmashDirector");
        director.gameObject.AddComponent<ObjectBroker>();
        director._matchHandler = board.Handler;
        director._levelLoader = director.gameObject.AddComponent<LevelLoader>();
        director.tileGenerator = board.Generator;
        director._boardLoader = board.Loader;
        director._speedCounter = speedCounter;

        var roomController = Scenes.Object<SmashRoomController>("SmashRoomController");
        roomController.roomDoorPrefab = RunPrefabs.RoomDoor(RunPrefabs.LockDisplay(), RunPrefabs.CorridorNotification());
        roomController.roomParent = new GameObject("Rooms").transform;
        roomController.roomParent.position = new Vector3(0, RunPrefabs.CorridorY, 0);
        var generator = roomController.gameObject.AddComponent<SmashRoomGenerator>();
        roomController._generator = generator;
        generator.roomPrefabs = new List<Room> { RunPrefabs.Room("StoneRoom", "Room_Stone", 2), RunPrefabs.Room("MossRoom", "Room_Moss", 2) };
        generator.currentRoomPrefab = generator.roomPrefabs[0];
        generator.smashComponentPrefab = SmashComponentPrefab();
        generator._smashDirector = director;
        generator._tilePool = tilePool;
        generator._matchHelper = board.Helper;

        var character = Scenes.Object<InGameCharacter>("Character");
        character.transform.position = new Vector3(-150, RunPrefabs.CorridorY, LayerHelp.RoomComponentLayer);
        character.animationComponent = character.gameObject.AddComponent<tk2dAnimatedSprite>();
        character.animationComponent.SetSprite("Character");
        Scenes.Box(character.gameObject, new Vector3(12, 20, 10));
        // The moving character carries the Rigidbody, so the smash blocks trigger against it alone.
        character.gameObject.AddComponent<Rigidbody>();
        var interaction = character.gameObject.AddComponent<SmashInteractionController>();
        interaction.chargeBarPrefab = Scenes.Prefab<ChargeBar>("ChargeBar");

        WideTestbed.Inventory();
        Scenes.Object<SmashItemEffectProcessor>("SmashItemEffectProcessor")._grid = board.Grid;

        var chrome = Scenes.Object<ColorChrome>("ColorChrome");
        chrome.transform.position = new Vector3(0, 75, 1);
        chrome.chromeSprites = new[] { Scenes.Sprite(chrome.gameObject, "CorridorChrome") };
    }

    // A block: its tiles are taken from the TilePool when it spawns; its collider is what the
    // character runs into.
    static SmashComponent SmashComponentPrefab()
    {
        var smash = Scenes.Prefab<SmashComponent>("SmashComponent");
        Scenes.Box(smash.gameObject, new Vector3(8, 24, 10)).center = new Vector3(0, 8, 0);
        return smash;
    }
}
