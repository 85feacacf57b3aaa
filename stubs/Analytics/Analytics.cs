// Stand-in for the game's analytics service client: no service can be reached, so calls are only logged.
using UnityEngine;

public static class Analytics
{
    public static void Initialise()
    {
        Debug.Log("Analytics: initialise (no analytics service; nothing is sent)");
    }
}
