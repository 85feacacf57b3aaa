public enum PotionItemType
{
    Shield,
    Speed,
    Score
}
