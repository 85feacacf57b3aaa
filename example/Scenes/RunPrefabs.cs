using System.Collections.Generic;
using UnityEngine;

// The prefabs of a dungeon run, as the project's prefab files hold them: rooms with their
// component spots and door spot, the room components (door, chest, mob) with what they make
// (lock display, notifications, health bar, arrow), the corridor's effects, the inventory item,
// the level-end notification with its panels and transition, and the tutorial's payload.
// Shared by WideTestbed and Smash.
public static class RunPrefabs
{
    // The corridor runs along the top of the screen, above the board (Locator's positions).
    public const float CorridorY = 66f;

    public static CorridorNotification CorridorNotification()
    {
        var note = Scenes.Prefab<CorridorNotification>("CorridorNotification");
        note._text = Scenes.Text(note.gameObject, "");
        return note;
    }

    public static LockDisplay LockDisplay()
    {
        var display = Scenes.Prefab<LockDisplay>("LockDisplay");
        display.lockSpritePrefab = Scenes.Prefab<tk2dSprite>("Lock");
        return display;
    }

    public static DamageNotification DamageNotification()
    {
        var note = Scenes.Prefab<DamageNotification>("DamageNotification");
        note._damageText = Scenes.Text(note.gameObject, "");
        note._specialEffectText = Scenes.Text(Scenes.Child(note, "Special", new Vector3(0, 8, 0)), "");
        note.animateUp = true;
        note.raiseAmount = 12f;
        note.raiseSpeed = 0.8f;
        note.fadeAwayTime = 0.5f;
        note.fadeAwayDelay = 0.4f;
        return note;
    }

    public static ParabolicMovement Arrow()
    {
        var arrow = Scenes.Prefab<ParabolicMovement>("Arrow");
        Scenes.Sprite(arrow.gameObject, "Arrow");
        arrow.gameObject.AddComponent<Projectile>();
        return arrow;
    }

    public static RoomDoor RoomDoor(LockDisplay lockDisplay, CorridorNotification notification)
    {
        var door = Scenes.Prefab<RoomDoor>("RoomDoor");
        door.doorSprite = Scenes.Sprite(door.gameObject, "RoomDoor_Closed");
        door.shroudSprite = Scenes.Sprite(Scenes.Child(door, "Shroud", new Vector3(20, 0, -0.5f)), "RoomDoor_Shroud");
        Scenes.Box(door.gameObject, new Vector3(12, 30, 10));
        door.locks = 2;
        door.LockDisplayPrefab = lockDisplay;
        door.lockPos = new Vector3(0, 20, -1);
        door._corridorNotificationPrefab = notification;
        return door;
    }

    public static RoomChest RoomChest(LockDisplay lockDisplay, CorridorNotification notification)
    {
        var chest = Scenes.Prefab<RoomChest>("RoomChest");
        chest.chestSprite = Scenes.Sprite(chest.gameObject, "Room_ChestClosed");
        Scenes.Box(chest.gameObject, new Vector3(12, 20, 10));
        chest.locks = 2;
        chest.LockDisplayPrefab = lockDisplay;
        chest.lockPos = new Vector3(0, 16, -1);
        chest._corridorNotificationPrefab = notification;
        return chest;
    }

    public static RoomMob RoomMob(CorridorNotification notification)
    {
        var mob = Scenes.Prefab<RoomMob>("RoomMob");
        mob.mobSprite = Scenes.Sprite(mob.gameObject, "Mob");
        Scenes.Box(mob.gameObject, new Vector3(12, 20, 10));
        mob.healthBar = Scenes.Child<MobHealthBar>(mob, "HealthBar", new Vector3(0, 16, -1));
        mob.healthBar._healthSprite = Scenes.Sprite(mob.healthBar.gameObject, "MobHealthBar");
        mob.healthBar._healthSprite.scale = new Vector3(16, 2, 1);
        mob.ArrowPrefab = Arrow();
        mob._damagePrefab = DamageNotification();
        mob._corridorNotificationPrefab = notification;
        mob.attackOffset = new Vector3(6, 0, 0);
        mob.attackTime = 0.15f;
        mob.waitTime = 0.1f;
        mob.retractTime = 0.25f;
        mob.maxRangedAttackDistance = 90f;
        return mob;
    }

    // A room 128 wide: a background, a spawner at each component spot (they place a mob or a
    // chest as they scroll in), and the spot where a door goes.
    public static Room Room(string name, string background, int spawners)
    {
        var room = Scenes.Prefab<Room>(name);
        room._backgroundSprite = Scenes.Sprite(room.gameObject, background);
        room.doorLocation = Scenes.Child(room, "DoorSpot", new Vector3(-60, 0, -3.5f)).transform;
        var spots = new List<Transform>();
        for (int i = 0; i < spawners; i++)
        {
            var spawner = Scenes.Child<JustInTimeSpawner>(room, "Spot" + (i + 1), new Vector3(-32 + 64 * i, 0, -3));
            spawner.RoomParent = room;
            spots.Add(spawner.transform);
        }
        room.componentLocations = spots.ToArray();
        return room;
    }

    // The burst where the character's blow lands; gone when its particles are.
    public static ParticleSystem AttackEffect()
    {
        var particles = Scenes.Prefab<ParticleSystem>("AttackEffect");
        particles.startLifetime = 0.4f;
        var destroy = particles.gameObject.AddComponent<DestroyParticles>();
        destroy.particles = particles;
        return particles;
    }

    public static CorridorFlash CorridorFlash()
    {
        var flash = Scenes.Prefab<CorridorFlash>("CorridorFlash");
        flash._sprite = Scenes.Sprite(flash.gameObject, "CorridorFlash");
        return flash;
    }

    public static RewardTicker RewardTicker()
    {
        var ticker = Scenes.Prefab<RewardTicker>("RewardTicker");
        ticker.amountMesh = Scenes.Text(ticker.gameObject, "");
        ticker.amountSprite = Scenes.Sprite(Scenes.Child(ticker, "Icon", new Vector3(-14, 0, 0)), "GoldIcon");
        ticker.gameObject.AddComponent<FloatBounce>();
        return ticker;
    }

    public static InventoryItem InventoryItem()
    {
        var item = Scenes.Prefab<InventoryItem>("InventoryItem");
        item.itemSprite = Scenes.Sprite(item.gameObject, "Item");
        return item;
    }

    public static InvalidNotifier InvalidNotifier()
    {
        var invalid = Scenes.Prefab<InvalidNotifier>("InvalidNotifier");
        invalid._sprite = Scenes.Sprite(invalid.gameObject, "Invalid");
        invalid.targetAlpha = 1f;
        invalid.alphaTimeIn = 0.2f;
        invalid.alphaTimeOut = 0.5f;
        return invalid;
    }

    public static ObjectivePanel ObjectivePanel(string name)
    {
        var panel = Scenes.Prefab<ObjectivePanel>(name);
        Panel(panel);
        return panel;
    }

    public static void Panel(ObjectivePanel panel)
    {
        panel._statusSprite = Scenes.Sprite(panel.gameObject, "Objective_Incomplete");
        panel._nameText = Scenes.Text(Scenes.Child(panel, "Name", new Vector3(10, 0, -0.1f)), "");
    }

    public static LevelTransition LevelTransition()
    {
        var transition = Scenes.Prefab<LevelTransition>("LevelTransition");
        Scenes.Sprite(transition.gameObject, "LevelTransition");
        transition.leftMob = Scenes.Sprite(Scenes.Child(transition, "LeftMob", new Vector3(-60, 0, -1)), "Mob");
        transition.rightMob = Scenes.Sprite(Scenes.Child(transition, "RightMob", new Vector3(60, 0, -1)), "Mob");
        transition.potionTextPrefab = Scenes.Text(EngineHost.CreatePrefab("PotionText"), "");
        transition.potionTextHeader = Scenes.Text(Scenes.Child(transition, "PotionHeader", new Vector3(0, -30, -1)), "Potions");
        return transition;
    }

    // The run's end: the score, the objectives judged, a pro tip, OK (to the town) and Run Again.
    public static LevelCompleteNotification LevelCompleteNotification()
    {
        var note = Scenes.Prefab<LevelCompleteNotification>("LevelCompleteNotification");
        Scenes.Sprite(note.gameObject, "LevelCompletePanel");
        note._scoreMesh = Scenes.Text(Scenes.Child(note, "Score", new Vector3(0, 50, -1)), "");
        note._mobsKilledText = Scenes.Text(Scenes.Child(note, "MobsKilled", new Vector3(-60, 30, -1)), "");
        note._swipesDoneText = Scenes.Text(Scenes.Child(note, "Swipes", new Vector3(-20, 30, -1)), "");
        note._goldGainedText = Scenes.Text(Scenes.Child(note, "Gold", new Vector3(20, 30, -1)), "");
        note._itemsGainedText = Scenes.Text(Scenes.Child(note, "Items", new Vector3(60, 30, -1)), "");
        note.proTipText = Scenes.Text(Scenes.Child(note, "ProTip", new Vector3(0, -25, -1)), "");
        note._OKButton = Button(note, "OKButton", new Vector3(-30, -55, -1));
        note.runAgainButton = Button(note, "RunAgainButton", new Vector3(30, -55, -1));
        note.objectivePanelPrefab = ObjectivePanel("ObjectivePanel");
        note.objectivePanelPositions = new[] { new Vector3(-50, 10, -16), new Vector3(-50, -2, -16), new Vector3(-50, -14, -16) };
        note.rankUpNotificationPrefab = Scenes.Prefab<RankUpNotification>("RankUpNotification");
        note.levelTransitionPrefab = LevelTransition();
        return note;
    }

    public static FingerTappable Button(Component parent, string name, Vector3 localPosition)
    {
        var button = Scenes.Child<FingerTappable>(parent, name, localPosition);
        Scenes.Sprite(button.gameObject, name);
        Scenes.Box(button.gameObject, new Vector3(40, 16, 1));
        return button;
    }

    // The tutorial (rank 1): its board's tiles, column by column from the left, bottom to top,
    // then the refills; its rooms, each with a mob placed by a Spawner, and pop-ups that pause the
    // run when the character reaches their trigger. The last room's LeewayResetter ends the
    // tutorial's leeway.
    public static TutorialPayload TutorialPayload(RoomMob mobPrefab)
    {
        var payload = Scenes.Prefab<TutorialPayload>("TutorialPayload");
        payload.TileString =
            "Sword Ring Sword Key Boots Wood\n" +
            "Ring Sword Ring Boots Key Stone\n" +
            "Key Sword Key Wood Stone Item\n" +
            "Sword Ring Boots Ring Wood Key\n" +
            "Boots Key Stone Item Ring Wood\n" +
            "Sword Ring Sword Sword Ring Ring Key Item Boots Stone Wood Sword Ring Key";
        payload.TutorialRooms = new List<Room>
        {
            TutorialRoom(payload, 0, "Rat", mobPrefab, "PopupMessage1", "Slide a row or a column: three swords in a line attack."),
            TutorialRoom(payload, 1, "Slime", mobPrefab, "PopupMessage2", "Rings cast spells. Keep your energy up: it drains as you stand."),
            TutorialRoom(payload, 2, "Goblin", mobPrefab, "PopupMessage3", "Match backpacks to find items, tap an item to use it."),
        };
        Scenes.Box(Scenes.Child<LeewayResetter>(payload.TutorialRooms[2], "LeewayResetter", new Vector3(40, 0, -3)).gameObject, new Vector3(4, 40, 10));
        return payload;
    }

    static Room TutorialRoom(TutorialPayload payload, int index, string mobName, RoomMob mobPrefab, string popupName, string message)
    {
        var room = Scenes.Child<Room>(payload, "TutorialRoom" + (index + 1), new Vector3(2000 + 300 * index, CorridorY, LayerHelp.RoomLayer));
        room._backgroundSprite = Scenes.Sprite(room.gameObject, "Room_Tutorial");
        room.doorLocation = Scenes.Child(room, "DoorSpot", new Vector3(-60, 0, -3.5f)).transform;
        var spawner = Scenes.Child<Spawner>(room, "Spawner", new Vector3(30, 0, -3));
        spawner.MobToSpawn = mobName;
        spawner.MobPrefab = mobPrefab;
        room.componentLocations = new[] { spawner.transform };

        var popup = Scenes.Child(payload, popupName, new Vector3(0, 190, -50));
        Scenes.Sprite(popup, "TutorialPopup");
        Scenes.Text(Scenes.Child(popup.transform, "Message", new Vector3(0, 8, -1)), message);
        var trigger = Scenes.Child<TutorialTrigger>(room, "TutorialTrigger", new Vector3(-10, 0, -3));
        Scenes.Box(trigger.gameObject, new Vector3(4, 40, 10));
        trigger.tutorialObject = popup;
        trigger.tutorialDismiss = Button(popup.transform, "Dismiss", new Vector3(0, -20, -1));
        return room;
    }
}
