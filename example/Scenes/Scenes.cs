using System;
using System.IO;
using UnityEngine;

// The host's part of Unity's scenes: each scene, as its scene file would hold it, built in code,
// and the small builders the scenes share (objects, prefabs, children, sprites, texts, colliders).
public static class Scenes
{
    public const float OrthographicSize = 100f;

    public static void RegisterAll()
    {
        EngineHost.RegisterScene("InitialScene", InitialScene.Build);
        EngineHost.RegisterScene("NewOverworldLandscape", NewOverworldLandscape.Build);
        EngineHost.RegisterScene("NewOverworld", NewOverworldLandscape.Build);
        EngineHost.RegisterScene("WideTestbed", WideTestbed.Build);
        EngineHost.RegisterScene("testbed", WideTestbed.Build);
        EngineHost.RegisterScene("Smash", Smash.Build);
        EngineHost.RegisterScene("Endgame", Endgame.Build);
        EngineHost.RegisterScene("Settings", Settings.Build);
        EngineHost.RegisterScene("WorldMap", WorldMap.Build);
    }

    public static string DataFile(string name)
    {
        return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name));
    }

    // An object living outside the scene, with one component; Instantiate makes live copies.
    public static T Prefab<T>(string name) where T : Component
    {
        return EngineHost.CreatePrefab(name).AddComponent<T>();
    }

    // A scene object with one component.
    public static T Object<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    // A child object: parented first, so a prefab's child gets no Awake either.
    public static GameObject Child(Component parent, string name, Vector3 localPosition)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }

    public static T Child<T>(Component parent, string name, Vector3 localPosition) where T : Component
    {
        return Child(parent, name, localPosition).AddComponent<T>();
    }

    public static tk2dSprite Sprite(GameObject on, string spriteName)
    {
        var sprite = on.AddComponent<tk2dSprite>();
        sprite.SetSprite(spriteName);
        return sprite;
    }

    public static tk2dTextMesh Text(GameObject on, string text)
    {
        var mesh = on.AddComponent<tk2dTextMesh>();
        mesh.text = text;
        return mesh;
    }

    public static BoxCollider Box(GameObject on, Vector3 size)
    {
        var box = on.AddComponent<BoxCollider>();
        box.size = size;
        return box;
    }

    public static Camera MainCamera()
    {
        var camera = Object<Camera>("Main Camera");
        camera.tag = "MainCamera";
        camera.orthographic = true;
        camera.orthographicSize = OrthographicSize;
        camera.transform.position = new Vector3(0, 0, -10);
        camera.gameObject.AddComponent<CameraLoader>();
        return camera;
    }

    // The Initialiser every scene holds, so a scene started on its own makes the game's services.
    public static Initialiser Initialiser()
    {
        var initialiser = Object<Initialiser>("Initialiser");
        initialiser.playerPrefab = Prefab<Player>("Player");
        initialiser.databasePrefab = Prefab<Database>("Database");
        initialiser.databasePrefab.sourceFile = new TextAsset(DataFile("GameData.xml"));
        initialiser.fontLoaderPrefab = FontLoaderPrefab();
        initialiser.socialitePrefab = Prefab<Socialite>("Socialite");
        return initialiser;
    }

    static FontLoader FontLoaderPrefab()
    {
        var loader = Prefab<FontLoader>("FontLoader");
        loader.FourteenBorderCollected = Font("FourteenBorderCollected");
        loader.FixedSysFourteen = Font("FixedSysFourteen");
        loader.FixedSysSixtyFour = Font("FixedSysSixtyFour");
        loader.RegularSix = Font("RegularSix");
        loader.DroidFont = Font("DroidFont");
        loader.NineSixty = Font("NineSixty");
        loader.BiggyFont = Font("BiggyFont");
        loader.EvenBiggier = Font("EvenBiggier");
        loader.CollectedExtraSmall = Font("CollectedExtraSmall");
        loader.FixedSysExtraSmall = Font("FixedSysExtraSmall");
        loader.ProggySquare = Font("ProggySquare");
        loader.DoublePixelBerry = Font("DoublePixelBerry");
        return loader;
    }

    static tk2dFont Font(string name)
    {
        var font = Prefab<tk2dFont>(name);
        font.material = new Material { mainTexture = new Texture2D(1, 1) };
        return font;
    }
}
