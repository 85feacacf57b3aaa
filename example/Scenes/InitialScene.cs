using UnityEngine;

// InitialScene: the camera, the Initialiser with the prefabs it makes the game's services from,
// and the loader that moves on to the town.
public static class InitialScene
{
    public static void Build()
    {
        Scenes.MainCamera();
        Scenes.Initialiser();
        Scenes.Object<InitialSceneLoader>("InitialSceneLoader");
    }
}
