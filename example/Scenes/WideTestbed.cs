using UnityEngine;

// WideTestbed: the dungeon run: the board, the corridor of rooms, the character, the services of a run.
public static class WideTestbed
{
    public static void Build()
    {
    }
}
