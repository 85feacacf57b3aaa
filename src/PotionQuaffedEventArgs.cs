using System;
using System.Collections.Generic;

public class PotionQuaffedEventArgs : EventArgs
{
    public List<KeyValuePair<PotionEffect, int>> Effects;

    public PotionQuaffedEventArgs(List<KeyValuePair<PotionEffect, int>> effects)
    {
        this.Effects = effects;
    }
}
