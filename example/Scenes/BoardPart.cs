using UnityEngine;

// The board's part of a run scene: the pools of tiles and flashes, the grid (5 x 6 cells filling
// LineScroller's wrap bounds, x -64..64, y -97..50), the tile generator, match helper, skill
// manager, match handler, board loader, the finger input with its LineScroller prefab, and the
// board watcher. Shared by WideTestbed and Smash.
public class BoardPart
{
    public TheGrid Grid;
    public TileGenerator Generator;
    public MatchHelper Helper;
    public SkillManager Skills;
    public StandardMatchHandler Handler;
    public BoardLoader Loader;
    public FingerInputManager Input;
    public BoardNotification NotificationPrefab;

    public static BoardPart Build(EventPublisher publisher, BattlefieldFilter filter, ScoreTracker scoreTracker)
    {
        var part = new BoardPart();
        TileFlash flash = TileFlashPrefab();

        var tilePool = Scenes.Object<TilePool>("TilePool");
        tilePool.transform.position = new Vector3(0, -500, 0);
        tilePool.poolPrefab = TilePrefab(flash);
        var flashPool = Scenes.Object<FlashPool>("FlashPool");
        flashPool.transform.position = new Vector3(0, -500, 0);
        flashPool.poolPrefab = flash;

        part.Grid = Scenes.Object<TheGrid>("TheGrid");
        part.Generator = Scenes.Object<TileGenerator>("TileGenerator");
        part.Grid.tileGenerator = part.Generator;
        part.Helper = Scenes.Object<MatchHelper>("MatchHelper");
        part.Helper._grid = part.Grid;
        part.NotificationPrefab = BoardNotificationPrefab();

        part.Skills = Scenes.Object<SkillManager>("SkillManager");
        part.Skills.boardNotificationPrefab = part.NotificationPrefab;

        part.Handler = Scenes.Object<StandardMatchHandler>("StandardMatchHandler");
        part.Handler.boardNotificationPrefab = part.NotificationPrefab;
        part.Handler.theMatchHelper = part.Helper;
        part.Handler.filter = filter;
        part.Handler._theEventPublisher = publisher;
        part.Handler._gridToManipulate = part.Grid;
        part.Handler._theSkillManager = part.Skills;
        part.Handler._scoreTracker = scoreTracker;

        part.Loader = Scenes.Object<BoardLoader>("BoardLoader");
        part.Loader._gridToManipulate = part.Grid;
        part.Loader.tileGenerator = part.Generator;
        part.Loader._theEventPublisher = publisher;

        part.Input = Scenes.Object<FingerInputManager>("FingerInputManager");
        part.Input.lineScrollerPrefab = LineScrollerPrefab();
        Scenes.Object<BoardWatcher>("BoardWatcher");
        return part;
    }

    // A tile: sprite, collider (for taps and drags), BreakyTile with its flash and the pieces it
    // breaks into, GridObject.
    static BreakyTile TilePrefab(TileFlash flash)
    {
        var sprite = Scenes.Prefab<tk2dSprite>("Tile");
        Scenes.Box(sprite.gameObject, new Vector3(24, 23, 1));
        var breaky = sprite.gameObject.AddComponent<BreakyTile>();
        breaky.spriteComponent = sprite;
        breaky.tileFlashPrefab = flash;
        breaky.SwordBreaky = Pieces("Sword");
        breaky.StaffBreaky = Pieces("Ring");
        breaky.ShieldBreaky = Pieces("Boots");
        breaky.KeyBreaky = Pieces("Key");
        breaky.WoodBreaky = Pieces("Wood");
        breaky.StoneBreaky = Pieces("Stone");
        breaky.WildBreaky = Pieces("Wild");
        breaky.ItemBreaky = Pieces("Item");
        sprite.gameObject.AddComponent<GridObject>().breaky = breaky;
        return breaky;
    }

    static ExplodeBreaky Pieces(string type)
    {
        var explode = Scenes.Prefab<ExplodeBreaky>(type + "Breaky");
        for (int i = 0; i < 4; i++)
        {
            var piece = Scenes.Child(explode, "Piece", new Vector3(i % 2 == 0 ? -4 : 4, i < 2 ? -4 : 4, 0));
            Scenes.Sprite(piece, "Tile_" + type + "_Piece" + (i + 1));
        }
        return explode;
    }

    static TileFlash TileFlashPrefab()
    {
        var flash = Scenes.Prefab<TileFlash>("TileFlash");
        Scenes.Sprite(flash.gameObject, "TileFlash");
        return flash;
    }

    public static BoardNotification BoardNotificationPrefab()
    {
        var note = Scenes.Prefab<BoardNotification>("BoardNotification");
        note._text = Scenes.Text(note.gameObject, "");
        note._rewardText = Scenes.Text(Scenes.Child(note, "Reward", new Vector3(0, -8, 0)), "");
        note.scaleFrom = 1f;
        note.scaleTo = 1.4f;
        note.scaleTime = 0.3f;
        note.raiseAmount = 15f;
        note.raiseSpeed = 1.2f;
        note.fadeAwayTime = 0.5f;
        note.fadeAwayDelay = 0.6f;
        note.minPosition = new Vector3(-40, -85, 0);
        note.maxPosition = new Vector3(40, 40, 0);
        return note;
    }

    // The scroller sits on the picked tile; its pointer at its origin; buffer tiles at each end;
    // the bar over each tentative match.
    static LineScroller LineScrollerPrefab()
    {
        var scroller = Scenes.Prefab<LineScroller>("LineScroller");
        scroller.scrollPointer = Scenes.Child(scroller, "ScrollPointer", Vector3.zero);
        scroller.lineScollerMobPrefab = Scenes.Prefab<tk2dSprite>("LineScrollerBuffer");
        var vis = Scenes.Prefab<MatchVis>("MatchVis");
        Scenes.Sprite(vis.gameObject, "MatchVis");
        scroller._matchVisPrefab = vis;
        return scroller;
    }
}
