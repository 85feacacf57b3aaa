using System;

public class MatchPerformedEventArgs : EventArgs
{
    public BlockType MatchedType;
    public int Amount;

    public MatchPerformedEventArgs(BlockType matchedType, int amount)
    {
        this.MatchedType = matchedType;
        this.Amount = amount;
    }
}
