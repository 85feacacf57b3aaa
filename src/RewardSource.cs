public enum RewardSource
{
    Invariant,
    Unspecified,
    Mob,
    Chest,
    Objective
}
