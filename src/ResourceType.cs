public enum ResourceType
{
    Gold,
    Wood,
    Stone,
    Experience,
    Score
}
