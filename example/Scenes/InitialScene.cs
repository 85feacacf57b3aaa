using UnityEngine;

// InitialScene: the camera, the Initialiser with the prefabs it makes the game's services from,
// and the loader that moves on to the town.
public static class InitialScene
{
    public static void Build()
    {
        Scenes.MainCamera().gameObject.AddComponent<CameraLoader>();

        var initialiser = Scenes.Object<Initialiser>("Initialiser");
        initialiser.playerPrefab = Scenes.Prefab<Player>("Player");
        initialiser.databasePrefab = Scenes.Prefab<Database>("Database");
        initialiser.databasePrefab.sourceFile = new TextAsset(Scenes.DataFile("GameData.xml"));
        initialiser.fontLoaderPrefab = FontLoaderPrefab();
        initialiser.socialitePrefab = Scenes.Prefab<Socialite>("Socialite");

        Scenes.Object<InitialSceneLoader>("InitialSceneLoader");
    }

    static FontLoader FontLoaderPrefab()
    {
        var loader = Scenes.Prefab<FontLoader>("FontLoader");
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
        var font = Scenes.Prefab<tk2dFont>(name);
        font.material = new Material { mainTexture = new Texture2D(1, 1) };
        return font;
    }
}
