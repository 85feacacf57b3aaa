using UnityEngine;

// Smash: the smash run.
public static class Smash
{
    public static void Build()
    {
    }
}
