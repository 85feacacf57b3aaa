using UnityEngine;

// NewOverworldLandscape: the town (NewOverworld too): the character asleep in bed, the NavPoint graph it walks
// (named by building key, plus the Dungeon's door), the OverworldActioner that opens a building's
// screen (OverworldGui) or starts a run (LevelTransition), the title (InitialDisplay) with its
// finger hints, the jukebox, the achievement watcher, and the services the scripts find.
// World units: the camera shows x -133..133, y -100..100; the camera sits back at z -100 so the
// screens (z -20 .. -30) stand in front of it.
public static class NewOverworldLandscape
{
    public static void Build()
    {
        Scenes.MainCamera().transform.position = new Vector3(0, 0, -100);
        Scenes.Initialiser();
        Scenes.Object<ObjectBroker>("ObjectBroker");
        Scenes.Object<FingerInputManager>("FingerInputManager");
        Scenes.Object<BattlefieldFilter>("BattlefieldFilter");
        Scenes.Object<OverworldAchievementWatcher>("OverworldAchievementWatcher");
        Scenes.Object<TransitionRemover>("TransitionRemover");
        Jukebox();
        Backdrop();

        // The map: ground floor, a ladder up at the crossroads, the upper floor.
        NavPoint bed = Point("Bed", -110, -60, false);
        NavPoint blacksmith = Point(OverworldActioner.Blacksmith, -70, -60, true);
        NavPoint armourer = Point(OverworldActioner.Armourer, -30, -60, true);
        NavPoint crossroads = Point("Crossroads", 10, -60, false);
        NavPoint dungeon = Point(OverworldActioner.Dungeon, 110, -60, true);
        NavPoint ladderTop = Point("LadderTop", 10, 10, false);
        NavPoint jeweler = Point(OverworldActioner.Jeweler, -30, 10, true);
        NavPoint shieldmaker = Point(OverworldActioner.Shieldmaker, -70, 10, true);
        NavPoint trainer = Point(OverworldActioner.Trainer, 50, 10, true);
        NavPoint puzzled = Point(OverworldActioner.Puzzled, 90, 10, true);
        Link(bed, blacksmith, AnimationToPoint.Walk);
        Link(blacksmith, armourer, AnimationToPoint.Walk);
        Link(armourer, crossroads, AnimationToPoint.Walk);
        Link(crossroads, dungeon, AnimationToPoint.Walk);
        Link(crossroads, ladderTop, AnimationToPoint.Climb);
        Link(ladderTop, jeweler, AnimationToPoint.Walk);
        Link(jeweler, shieldmaker, AnimationToPoint.Walk);
        Link(ladderTop, trainer, AnimationToPoint.Walk);
        Link(trainer, puzzled, AnimationToPoint.Walk);

        var actioner = Scenes.Object<OverworldActioner>("OverworldActioner");
        actioner.overworldGuiPrefab = GuiPrefab();
        actioner.levelTransitionPrefab = LevelTransitionPrefab();

        var character = Scenes.Object<OverworldCharacter>("Character");
        character.transform.position = bed.transform.position;
        character.animationComponent = character.gameObject.AddComponent<tk2dAnimatedSprite>();
        character.animationComponent.SetSprite("Sleep");
        Scenes.Box(character.gameObject, new Vector3(10, 16, 1));
        // The walking character carries the Rigidbody, so the twinkle trigger can meet it.
        character.gameObject.AddComponent<Rigidbody>();
        character.currentNavPoint = bed;
        character.bed = bed;
        character.actioner = actioner;
        character.moveSpeed = 60f;
        character.zeefab = ZeePrefab();
        character.speechItemPrefab = SpeechPrefab();
        character.wakeUpTrigger = Scenes.Object<FingerTappable>("WakeUpTrigger");
        character.wakeUpTrigger.transform.position = new Vector3(-110, -60, -2);
        Scenes.Box(character.wakeUpTrigger.gameObject, new Vector3(24, 20, 1));
        actioner.character = character;

        var twinkle = Scenes.Object<TwinkleTrigger>("TwinkleTrigger");
        twinkle.transform.position = new Vector3(30, 10, 0);
        Scenes.Box(twinkle.gameObject, new Vector3(6, 20, 1));
        twinkle.twinklePrefab = Scenes.Prefab<ParticleSystem>("Twinkles");

        InitialDisplay(bed, blacksmith);
    }

    static void Jukebox()
    {
        var jukebox = Scenes.Object<OverworldJukebox>("OverworldJukebox");
        jukebox.musicSource = Scenes.Child<AudioSource>(jukebox, "Music", Vector3.zero);
        jukebox.oneshotSource = Scenes.Child<AudioSource>(jukebox, "Oneshot", Vector3.zero);
        jukebox.townMusic = new AudioClip();
        jukebox.jump = new AudioClip();
        jukebox.listRatchet = new AudioClip();
        jukebox.genericUiClick = new AudioClip();
        jukebox.buildingRepair = new AudioClip();
    }

    // The town's picture, placed and named for the screen's aspect (HomePositionLoader picks it).
    static void Backdrop()
    {
        Scenes.Object<HomePositionLoader>("HomePositionLoader");
        var background = Scenes.Object<HomeSpriteSwitcher>("TownBackground");
        background.transform.position = new Vector3(0, 0, 10);
        background.spriteToSwitch = Scenes.Sprite(background.gameObject, "Town_3x2");
        background.ThreeToTwoName = "Town_3x2";
        background.SixteenToNineName = "Town_16x9";
        background.FiveToThreeName = "Town_5x3";
        background.SeventeenToTenName = "Town_17x10";
        background.EightToFiveName = "Town_8x5";
        var hills = Scenes.Object<HomePositionSwitcher>("Hills");
        Scenes.Sprite(hills.gameObject, "Hills");
        hills.ThreeToTwoPosition = new Vector3(0, 70, 9);
        hills.SixteenToNinePosition = new Vector3(0, 80, 9);
        hills.FiveToThreePosition = new Vector3(0, 76, 9);
        hills.SeventeenToTenPosition = new Vector3(0, 78, 9);
        hills.EightToFivePosition = new Vector3(0, 74, 9);
    }

    // A place on the map; a building or the dungeon's door answers taps in front of the character.
    static NavPoint Point(string name, float x, float y, bool tappable)
    {
        var point = Scenes.Object<NavPoint>(name);
        point.transform.position = new Vector3(x, y, 0);
        if (tappable)
        {
            point.gameObject.AddComponent<FingerTappable>();
            Scenes.Box(point.gameObject, new Vector3(30, 30, 1)).center = new Vector3(0, 0, -2);
            Scenes.Sprite(point.gameObject, name);
        }
        return point;
    }

    static void Link(NavPoint a, NavPoint b, AnimationToPoint animation)
    {
        a.connectedPoints = Append(a.connectedPoints, b);
        a.animations = Append(a.animations, animation);
        b.connectedPoints = Append(b.connectedPoints, a);
        b.animations = Append(b.animations, animation);
    }

    static T[] Append<T>(T[] items, T item)
    {
        var longer = new T[(items == null ? 0 : items.Length) + 1];
        if (items != null)
        {
            items.CopyTo(longer, 0);
        }
        longer[longer.Length - 1] = item;
        return longer;
    }

    // The title over the town on the very first visit, and the fingers pointing at the bed and a building.
    static void InitialDisplay(NavPoint bed, NavPoint building)
    {
        var display = Scenes.Object<InitialDisplay>("InitialDisplay");
        display.me = display.gameObject.AddComponent<FingerTappable>();
        Scenes.Box(display.gameObject, new Vector3(280, 210, 1));
        display.beingInstruction = Scenes.Text(Scenes.Child(display, "BeginInstruction", new Vector3(0, -20, -1)), "");
        display.backgroundImage = Scenes.Sprite(Scenes.Child(display, "TitleBackground", new Vector3(0, 0, 0)), "TitleBackground");
        display.keyboardSprite = Scenes.Sprite(Scenes.Child(display, "Keyboard", new Vector3(-20, -60, -1)), "Keyboard");
        display.noSprite = Scenes.Sprite(Scenes.Child(display, "NoKeyboard", new Vector3(-20, -60, -2)), "No");
        display.keyboardText = Scenes.Text(Scenes.Child(display, "KeyboardText", new Vector3(20, -60, -1)), "No keyboard needed");
        display.notifiers = new System.Collections.Generic.List<FingerNotifier>();
        display.notifiers.Add(Finger("WakeFinger", bed.transform.position + new Vector3(0, 20, -5)));
        display.notifiers.Add(Finger("BuildingFinger", building.transform.position + new Vector3(0, 25, -5)));
    }

    static FingerNotifier Finger(string name, Vector3 at)
    {
        var finger = Scenes.Object<FingerNotifier>(name);
        finger.transform.position = at;
        Scenes.Sprite(finger.gameObject, "Finger");
        return finger;
    }

    static Zee ZeePrefab()
    {
        var zee = Scenes.Prefab<Zee>("Zee");
        zee.zeeText = Scenes.Text(zee.gameObject, "Z");
        return zee;
    }

    static SpeechItem SpeechPrefab()
    {
        var speech = Scenes.Prefab<SpeechItem>("SpeechItem");
        speech.speechMesh = Scenes.Text(Scenes.Child(speech, "Speech", new Vector3(0, 0, -1)), "");
        Scenes.Sprite(speech.gameObject, "SpeechBubble");
        return speech;
    }

    // A building's screen: title and level, the building's repair/upgrade, the player's money, the kit
    // piece with an UpgradePanel per part (kit buildings), the offer rows (trainer, alchemist), close.
    static OverworldGui GuiPrefab()
    {
        var gui = Scenes.Prefab<OverworldGui>("OverworldGui");
        Scenes.Sprite(gui.gameObject, "GuiBackground");
        gui.titleMesh = Scenes.Text(Scenes.Child(gui, "Title", new Vector3(0, 85, -1)), "");
        gui.buildingLevelMesh = Scenes.Text(Scenes.Child(gui, "BuildingLevel", new Vector3(0, 72, -1)), "");
        gui.playerMoneyDisplay = Currency(gui, "PlayerMoney", new Vector3(0, -88, -1));
        gui.closeButton = Button(gui, "CloseButton", new Vector3(115, 85, -1), new Vector3(20, 20, 1));
        gui.buildingUpgradeButton = Button(gui, "BuildingUpgradeButton", new Vector3(-90, 80, -1), new Vector3(60, 16, 1));
        gui.buildingUpgradeText = Scenes.Text(Scenes.Child(gui.buildingUpgradeButton, "Text", new Vector3(0, 0, -1)), "");

        gui.informationPanel = Scenes.Child<WeaponInformationPanel>(gui, "InformationPanel", new Vector3(-70, 30, -1));
        gui.informationPanel.itemName = Scenes.Text(Scenes.Child(gui.informationPanel, "ItemName", new Vector3(0, 20, -1)), "");
        gui.informationPanel.firstLineSprite = Scenes.Sprite(Scenes.Child(gui.informationPanel, "FirstLineIcon", new Vector3(-40, 0, -1)), "DamageIcon");
        gui.informationPanel.firstLineText = Scenes.Text(Scenes.Child(gui.informationPanel, "FirstLine", new Vector3(0, 0, -1)), "");
        gui.informationPanel.secondLineSprite = Scenes.Sprite(Scenes.Child(gui.informationPanel, "SecondLineIcon", new Vector3(-40, -15, -1)), "ChanceIcon");
        gui.informationPanel.secondLineText = Scenes.Text(Scenes.Child(gui.informationPanel, "SecondLine", new Vector3(0, -15, -1)), "");

        gui.upgradePanels = new UpgradePanel[3];
        for (int i = 0; i < 3; i++)
        {
            var panel = Scenes.Child<UpgradePanel>(gui, "UpgradePanel" + i, new Vector3(60, 40 - 40 * i, -1));
            panel.gameObject.AddComponent<FingerTappable>();
            Scenes.Box(panel.gameObject, new Vector3(110, 30, 1));
            Scenes.Sprite(panel.gameObject, "UpgradePanel");
            panel.upgradeDesciptionMesh = Scenes.Text(Scenes.Child(panel, "Description", new Vector3(0, 6, -1)), "");
            panel.costDisplay = Currency(panel, "Cost", new Vector3(0, -8, -1));
            gui.upgradePanels[i] = panel;
        }

        gui.offerRows = new FingerTappable[10];
        for (int i = 0; i < 10; i++)
        {
            var row = Scenes.Child<FingerTappable>(gui, "Offer" + i, new Vector3(0, 55 - 12 * i, -1));
            Scenes.Box(row.gameObject, new Vector3(220, 10, 1));
            Scenes.Text(row.gameObject, "");
            gui.offerRows[i] = row;
        }

        gui.upgradeConfirmationPrefab = ConfirmationPrefab();
        return gui;
    }

    static UpgradeConfirmationGui ConfirmationPrefab()
    {
        var confirmation = Scenes.Prefab<UpgradeConfirmationGui>("UpgradeConfirmationGui");
        Scenes.Sprite(confirmation.gameObject, "ConfirmationBackground");
        confirmation._upgradeTextMesh = Scenes.Text(Scenes.Child(confirmation, "Caption", new Vector3(0, 25, -1)), "");
        confirmation._upgradeCostDisplay = Currency(confirmation, "Cost", new Vector3(0, 0, -1));
        confirmation._upgradeButton = Button(confirmation, "UpgradeButton", new Vector3(-30, -30, -1), new Vector3(40, 16, 1));
        confirmation._upgradeButtonTextMesh = Scenes.Text(Scenes.Child(confirmation._upgradeButton, "Text", new Vector3(0, 0, -1)), "Upgrade");
        confirmation._cancelButton = Button(confirmation, "CancelButton", new Vector3(30, -30, -1), new Vector3(40, 16, 1));
        Scenes.Text(Scenes.Child(confirmation._cancelButton, "Text", new Vector3(0, 0, -1)), "Cancel");

        var fade = Scenes.Prefab<CameraFade>("CameraFade");
        fade.planeSprite = Scenes.Sprite(fade.gameObject, "BlackPlane");
        fade.fadeOutTime = 0.5f;
        fade.fadeInTime = 0.5f;
        fade.fullBlackDelay = 0.2f;
        confirmation.cameraFadePrefab = fade;
        return confirmation;
    }

    static LevelTransition LevelTransitionPrefab()
    {
        var transition = Scenes.Prefab<LevelTransition>("LevelTransition");
        Scenes.Sprite(transition.gameObject, "TransitionBackground");
        transition.leftMob = Scenes.Sprite(Scenes.Child(transition, "LeftMob", new Vector3(-80, 0, -1)), "");
        transition.rightMob = Scenes.Sprite(Scenes.Child(transition, "RightMob", new Vector3(80, 0, -1)), "");
        transition.potionTextHeader = Scenes.Text(Scenes.Child(transition, "PotionHeader", new Vector3(0, 30, -1)), "Potions:");
        transition.potionTextPrefab = Scenes.Prefab<tk2dTextMesh>("PotionText");
        return transition;
    }

    // Gold, wood, stone and experience, each a number with its icon.
    static CurrencyDisplay Currency(Component parent, string name, Vector3 at)
    {
        string[] kinds = { "Gold", "Wood", "Stone", "Experience" };
        var display = Scenes.Child<CurrencyDisplay>(parent, name, at);
        display.amountMeshes = new tk2dTextMesh[kinds.Length];
        display.amountIcons = new tk2dSprite[kinds.Length];
        for (int i = 0; i < kinds.Length; i++)
        {
            display.amountIcons[i] = Scenes.Sprite(Scenes.Child(display, kinds[i] + "Icon", new Vector3(-45 + 25 * i, 0, 0)), kinds[i] + "Icon");
            display.amountMeshes[i] = Scenes.Text(Scenes.Child(display, kinds[i], new Vector3(-37 + 25 * i, 0, 0)), "");
        }
        return display;
    }

    static FingerTappable Button(Component parent, string name, Vector3 at, Vector3 size)
    {
        var button = Scenes.Child<FingerTappable>(parent, name, at);
        Scenes.Sprite(button.gameObject, name);
        Scenes.Box(button.gameObject, size);
        return button;
    }
}
