public enum LevelType
{
    StandardQuesting,
    DistanceSmash
}
