using UnityEngine;

// The scene's service finder: sits on the scene's director object, finds each service in the
// scene once (then keeps it) and hands out the prefabs the scene gives it.
public class ObjectBroker : MonoBehaviour
{
    public TutorialPayload TutorialPayload;
    public LevelCompleteNotification LevelCompleteNotification;

    private static ObjectBroker instance;

    private EventPublisher _eventPublisher;
    private Player _thePlayer;
    private InGameCharacterBase _theCharacter;
    private InGameCharacter _inGameCharacter;
    private BattlefieldFilter _battlefieldFilter;
    private RoomControllerBase _roomController;
    private InventoryController _inventoryController;
    private InteractionControllerBase _interactionController;
    private ItemEffectProcessorBase _itemEffectProcessor;
    private Database _database;
    private ShakeController _shakeController;
    private GameDirectorBase _gameDirector;
    private GameDirector _standardGameDirector;
    private TilePool _tilePool;
    private FlashPool _flashPool;

    void Awake()
    {
        instance = this;
    }

    public static ObjectBroker Get()
    {
        if (!instance)
        {
            instance = (ObjectBroker)FindObjectOfType(typeof(ObjectBroker));
        }
        return instance;
    }

    private static T Find<T>(ref T cached) where T : Object
    {
        if (!cached)
        {
            cached = FindObjectOfType(typeof(T)) as T;
        }
        return cached;
    }

    public EventPublisher EventPublisher { get { return Find(ref _eventPublisher); } }

    public Player ThePlayer { get { return Find(ref _thePlayer); } }

    public InGameCharacterBase TheCharacter { get { return Find(ref _theCharacter); } }

    public InGameCharacter InGameCharacter { get { return Find(ref _inGameCharacter); } }

    public BattlefieldFilter BattlefieldFilter { get { return Find(ref _battlefieldFilter); } }

    public RoomControllerBase RoomController { get { return Find(ref _roomController); } }

    public InventoryController InventoryController { get { return Find(ref _inventoryController); } }

    public InteractionControllerBase InteractionController { get { return Find(ref _interactionController); } }

    public ItemEffectProcessorBase ItemEffectProcessor { get { return Find(ref _itemEffectProcessor); } }

    public Database Database { get { return Find(ref _database); } }

    public ShakeController ShakeController { get { return Find(ref _shakeController); } }

    public GameDirectorBase GameDirector { get { return Find(ref _gameDirector); } }

    // Only in the standard (questing) run; null in other scenes.
    public GameDirector StandardGameDirectorOnlyCallIfYouAreSure { get { return Find(ref _standardGameDirector); } }

    public TilePool TilePool { get { return Find(ref _tilePool); } }

    public FlashPool FlashPool { get { return Find(ref _flashPool); } }
}
