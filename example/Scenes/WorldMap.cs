using UnityEngine;

// WorldMap: the world map.
public static class WorldMap
{
    public static void Build()
    {
    }
}
