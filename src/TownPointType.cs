public enum TownPointType
{
    Training,
    Smithy,
    Armourer,
    Level
}
