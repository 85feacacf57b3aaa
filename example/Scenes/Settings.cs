using UnityEngine;

// Settings: the settings screen.
public static class Settings
{
    public static void Build()
    {
    }
}
