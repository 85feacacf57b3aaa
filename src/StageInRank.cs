public enum StageInRank
{
    FirstStage,
    SecondStage
}
