public enum MatchSource
{
    BoardMovement,
    None,
    ScrollTransform
}
