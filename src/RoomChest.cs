/*
 * Runs a locked chest in a room. Activate sets the lock count through the battlefield filter and
 * shows a lock display. Key matches and direct key calls remove locks, and at zero the chest opens
 * and hands out loot. Key block matches are batched: NotifyMatch adds to a pending amount and
 * starts one short delay, after which WaitForCharAnimation applies everything gathered. Opening
 * marks the component handled and fires ComponentFinished. It then collects either a named
 * predefined reward or up to two rolled items, each turned into events and a corridor
 * notification.
 */
using System.Collections;
using UnityEngine;

public class RoomChest : RoomComponent
{
    public int locks;
    public int locksLeft;
    public LockDisplay LockDisplayPrefab;
    public LockDisplay myLockDisplay;
    public Vector3 lockPos;
    public tk2dSprite chestSprite;

    public EventPublisher _theEventPublisher;

    public BattlefieldFilter filter;
    public GameDirector _theDirector;

    public int unlockActionsTaken;

    public string preDefinedRewardName;
    public InactiveInventoryItem predefinedReward;

    public bool WaitingForAnimation;
    public int pendingUnlockAmount;

    /// <summary>
    /// A non-empty name means the chest gives only that item. If no inventory item has that name,
    /// Find returns null and the chest gives nothing.
    /// </summary>
    public void Start()
    {
        if (preDefinedRewardName != string.Empty)
        {
            var database = this.GetObjectOfType<Database>();
            predefinedReward = database._allInventoryItems.Find(o => o.ItemName == preDefinedRewardName);
        }
        
    }

    /// <summary>
    /// Must run before any key match or NotifyKey, since those use the filter, the event publisher
    /// and the lock display set here. locksLeft starts at the filtered lock count.
    /// </summary>
    public override void Activate()
    {
        filter = ObjectBroker.Get().BattlefieldFilter;
        _theDirector = ObjectBroker.Get().StandardGameDirectorOnlyCallIfYouAreSure;
        locks = filter.ComponentLocks(locks);
        _theEventPublisher = this.GetObjectOfType<EventPublisher>();

        locksLeft = locks;

        myLockDisplay = (LockDisplay)Instantiate(LockDisplayPrefab);
        myLockDisplay.transform.parent = transform;
        myLockDisplay.Initialise(locks, lockPos);
    }

    /// <summary>
    /// Each cast is checked on its own, so an item that is neither a RoomChestLoot nor an
    /// InactiveInventoryItem is ignored.
    /// </summary>
    private void DoLootCollect(BaseLootItem item)
    {

        var inventoryItem = item as InactiveInventoryItem;
        var lootReward = item as RoomChestLoot;

        if (lootReward != null)
        {
            // The notification and events show the filtered amounts. Gold, wood and stone events
            // depend on the raw reward being nonzero, but the score event depends on the filtered
            // value.
            var filteredGold = filter.Gold(lootReward.GoldReward, ResourceSource.Chest);
            var filteredWood = filter.Wood(lootReward.WoodReward, ResourceSource.Chest);
            var filteredStone = filter.Stone(lootReward.StoneReward, ResourceSource.Chest);
            var filteredScore = filter.Score(lootReward.ScoreReward);

            var cn = (CorridorNotification)Instantiate(_corridorNotificationPrefab);
            // The notification sits at x -20, 15 units above the chest, on the corridor
            // notification layer.
            cn.transform.position = new Vector3(-20, transform.position.y + 15, LayerHelp.CorridorNotificationLayer);
            cn.Go(string.Empty, filteredGold, filteredWood, filteredStone, 0, filteredScore);
            _theEventPublisher.FireLootFound(lootReward);

            // Singles
            if (lootReward.GoldReward != 0)
            {
                _theEventPublisher.FireResourceCollected(new ResourceCollectedEventArgs(filteredGold, ResourceType.Gold, RewardSource.Chest));
            }

            if (lootReward.WoodReward != 0)
            {
                _theEventPublisher.FireResourceCollected(new ResourceCollectedEventArgs(filteredWood, ResourceType.Wood, RewardSource.Chest));
            }

            if (lootReward.StoneReward != 0)
            {
                _theEventPublisher.FireResourceCollected(new ResourceCollectedEventArgs(filteredStone, ResourceType.Stone, RewardSource.Chest));
            }

            if (filteredScore != 0)
            {
                _theEventPublisher.FireResourceCollected(new ResourceCollectedEventArgs(filteredScore, ResourceType.Score, RewardSource.Chest));
            }
        }
        if (inventoryItem != null)
        {
            var notificationPos = new Vector3(-20, transform.position.y + 15, LayerHelp.CorridorNotificationLayer);

            var cn = (CorridorNotification)Instantiate(_corridorNotificationPrefab, notificationPos, Quaternion.identity);

            cn.Go(string.Empty, 0, 0, 0, 0, 0);
            _theEventPublisher.FireItemFound(transform.position, inventoryItem);
        }

    }

    /// <summary>
    /// ComponentFinished fires before any loot is handed out. A predefined reward replaces both
    /// rolls. Otherwise either RollLoot call may return null, and a second item is collected half a
    /// second after the first.
    /// </summary>
    IEnumerator HandleLoot()
    {
        FireComponentFinished();
        BaseLootItem firstLootItem = null;
        BaseLootItem secondLootItem = null;

        if (preDefinedRewardName != string.Empty)
        {
            if (predefinedReward != null)
            {
                firstLootItem = predefinedReward;
            }
        }
        else
        {
            firstLootItem = _theDirector.CurrentLevelRank.RollLoot(50, 50);
            secondLootItem = _theDirector.CurrentLevelRank.RollLoot(0, 25);

        }

        if (firstLootItem != null)
        {
            DoLootCollect(firstLootItem);
        }

        if (secondLootItem != null)
        {
            yield return new WaitForSeconds(.5f);
            DoLootCollect(secondLootItem);
        }
    }

    public override void NotifyMatch(BlockType blockType, int count, MatchSource source)
    {

        if (blockType != BlockType.Key)
        {
            return;
        }

        // Each key match removes count minus 2 locks: a 3-key match removes 1, and a 5-key match
        // removes 3.
        pendingUnlockAmount += count - 2;

        // While a delay is running, further matches only add to pendingUnlockAmount and are
        // applied together in that one batch.
        if (WaitingForAnimation)
        {
            return;
        }

        // The coroutine pauses at its first line, so setting WaitingForAnimation after starting it
        // still blocks later matches.
        StartCoroutine(WaitForCharAnimation(blockType, count, source));

        WaitingForAnimation = true;
    }

    /// <summary>
    /// source belongs to the match that started the batch. Later matches in the batch do not change
    /// which source is checked.
    /// </summary>
    IEnumerator WaitForCharAnimation(BlockType blockType, int count, MatchSource source)
    {
        yield return new WaitForSeconds(.15f);


        unlockActionsTaken++;
        // Example: with 4 locks and 3 pending, 1 lock is left and the display shows 3 unlocked.
        // Clamping to 0 keeps an overshoot from showing more unlocked than exist.
        locksLeft -= pendingUnlockAmount;
        locksLeft = Mathf.Max(0, locksLeft);
        int unlocked = locks - locksLeft;
        myLockDisplay.UpdateLockDisplay(unlocked);
        if (locksLeft == 0 && source == MatchSource.ScrollTransform)
        {
            _theEventPublisher.FireItemUnlockedByScroll();
        }
        if (locksLeft <= 0)
        {
            DoFinish();
        }

        pendingUnlockAmount = 0;

        WaitingForAnimation = false;
    }

    /// <summary>
    /// unlockActionsTaken counts batches and key calls, so a value of 1 means the chest opened in a
    /// single action.
    /// </summary>
    void DoFinish()
    {
        if (unlockActionsTaken == 1)
        {
            _theEventPublisher.FireChestUnlockedWithOneAction();
        }

        Jukebox.Get().PlayChestUnlock();

        chestSprite.SetSpriteTo("Room_ChestOpen");
        Handled = true;
        StartCoroutine(HandleLoot());
    }

    /// <summary>
    /// Leaves the lock display as it is and marks the chest handled, with no loot and no
    /// ComponentFinished.
    /// </summary>
    public override void Skip()
    {
        myLockDisplay.DismissAsIs();
        Handled = true;
    }

    /// <summary>
    /// Applies the unlock at once, with no delay or batching. When this first action opens the
    /// chest, the only-key event fires here and the one-action event fires in DoFinish.
    /// </summary>
    internal void NotifyKey(int unlockAmount)
    {
        unlockActionsTaken++;
        locksLeft -= unlockAmount;
        locksLeft = Mathf.Max(0, locksLeft);
        int unlocked = locks - locksLeft;
        myLockDisplay.UpdateLockDisplay(unlocked);

        if (locksLeft <= 0)
        {
            if (unlockActionsTaken == 1)
            {
                _theEventPublisher.FireChestOpenedWithOnlyKey();
            }

            DoFinish();
        }
    }
}

public class RoomChestLoot : BaseLootItem
{
    public int iLvl;
    public string LootName;
    public int GoldReward;
    public int WoodReward;
    public int StoneReward;
    public int ScoreReward;

    public string ItemRewardName;

    /// <summary>
    /// CreateInstance is used because RoomChestLoot is a ScriptableObject. The arguments are copied
    /// into the fields unchanged.
    /// </summary>
    public static RoomChestLoot Create(int newILvl, string lootName, int goldReward, int woodReward, int stoneReward, int scoreReward, string itemRewardName)
    {
        var result = ScriptableObject.CreateInstance<RoomChestLoot>();

        result.iLvl = newILvl;
        result.LootName = lootName;
        result.GoldReward = goldReward;
        result.WoodReward = woodReward;
        result.StoneReward = stoneReward;
        result.ScoreReward = scoreReward;
        result.ItemRewardName = itemRewardName;

        return result;
    }
}
