using UnityEngine;

// What a match on the board does: swords and rings attack, keys unlock, boots raise the
// shield, wood and stone are collected, items fill the backpack.
public class SkillManager : MonoBehaviour
{
    public EventPublisher _theEventPublisher;
    public BattlefieldFilter filter;
    public InteractionControllerBase _theInteractionController;
    public GameDirectorBase _theDirector;
    public BoardNotification boardNotificationPrefab;

    void Start()
    {
        _theEventPublisher = ObjectBroker.Get().EventPublisher;
        filter = ObjectBroker.Get().BattlefieldFilter;
        _theInteractionController = ObjectBroker.Get().InteractionController;
        _theDirector = ObjectBroker.Get().GameDirector;
    }

    internal void HandleMatch(Match match, MatchSource source)
    {
        BlockType type = match.GetMatchType();
        int count = match.matchedTiles.Count;
        Vector3 middle = (match.matchedTiles[0].transform.position + match.matchedTiles[count - 1].transform.position) / 2f;

        // The engaged room component (or, in a smash run, the smashables) picks what it answers to.
        _theInteractionController.NotifyMatch(type, count, source);

        switch (type)
        {
            case BlockType.Boots:
                _theEventPublisher.FireShieldBoost(count - 2);
                break;
            case BlockType.Wood:
                _theEventPublisher.FireResourceCollected(new ResourceCollectedEventArgs(filter.Wood(count, ResourceSource.Board), ResourceType.Wood));
                break;
            case BlockType.Stone:
                _theEventPublisher.FireResourceCollected(new ResourceCollectedEventArgs(filter.Stone(count, ResourceSource.Board), ResourceType.Stone));
                break;
            case BlockType.Item:
                _theEventPublisher.FireBackpackPickup(middle, count);
                break;
        }

        if (count >= 4)
        {
            _theEventPublisher.FireLongMatch(count);
            BoardNotification notification = Instantiate(boardNotificationPrefab) as BoardNotification;
            if (count >= 5)
            {
                notification.InitialiseForLongMatch(count, match.matchedTiles, "Amazing!");
            }
            else
            {
                notification.InitialiseForLongMatch(count, match.matchedTiles);
            }
        }

        if (count >= 5)
        {
            if (match.matchedTiles.Exists(tile => tile.breaky.BlockType == BlockType.Wild))
            {
                _theEventPublisher.FireFiveWithWildcard();
            }
            int boost = filter.FiveTileEnergyBonus();
            if (boost != 0)
            {
                _theDirector.BoostTime(boost, false);
            }
        }
    }
}
