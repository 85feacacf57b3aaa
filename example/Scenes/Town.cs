using UnityEngine;

// Town: the town (NewOverworldLandscape): buildings, the character, the way down to the dungeon.
public static class Town
{
    public static void Build()
    {
    }
}
