using UnityEngine;

// Endgame: the credits.
public static class Endgame
{
    public static void Build()
    {
    }
}
