using System;

public class AttackCommandEventArgs : EventArgs
{
    public AttackSource Source;
    public int Multiplier;
    public MatchSource matchSource;

    public AttackCommandEventArgs(AttackSource source, int multiplier, MatchSource matchSource)
    {
        this.Source = source;
        this.Multiplier = multiplier;
        this.matchSource = matchSource;
    }
}
