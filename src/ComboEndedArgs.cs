using System;

public class ComboEndedArgs : EventArgs
{
    public int BaseXP;
    public int Percentage;
    public int Amount;

    public ComboEndedArgs(int baseXP, int percentage, int amount)
    {
        this.BaseXP = baseXP;
        this.Percentage = percentage;
        this.Amount = amount;
    }
}
