public enum ResourceSource
{
    Board,
    Chest,
    Loot
}
