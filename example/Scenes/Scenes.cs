using System;
using System.IO;
using UnityEngine;

// The host's part of Unity's scenes: each scene, as its scene file would hold it, built in code.
public static class Scenes
{
    public const float OrthographicSize = 100f;

    public static void RegisterAll()
    {
        EngineHost.RegisterScene("InitialScene", InitialScene.Build);
        EngineHost.RegisterScene("NewOverworldLandscape", () => { });
        EngineHost.RegisterScene("NewOverworld", () => { });
    }

    public static string DataFile(string name)
    {
        return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name));
    }

    public static T Prefab<T>(string name) where T : Component
    {
        return EngineHost.CreatePrefab(name).AddComponent<T>();
    }

    public static T Object<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    public static Camera MainCamera()
    {
        var camera = Object<Camera>("Main Camera");
        camera.tag = "MainCamera";
        camera.orthographic = true;
        camera.orthographicSize = OrthographicSize;
        camera.transform.position = new Vector3(0, 0, -10);
        return camera;
    }
}
