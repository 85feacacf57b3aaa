using System;
using UnityEngine;

public class BackpackPickupEventArgs : EventArgs
{
    public int matchCount;
    public Vector3 location;

    public BackpackPickupEventArgs(int matchCount, Vector3 location)
    {
        this.matchCount = matchCount;
        this.location = location;
    }
}
