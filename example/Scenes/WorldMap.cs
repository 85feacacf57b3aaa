using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// WorldMap: the world map. A map larger than the screen that a drag pans (Pannable), holding
// level points (TownPoint of Level type); each point's LevelDescriptor asset holds its rank and
// that rank's objectives, as the scene file keeps them (those of GameData.xml).
// WorldMapInputManager turns a drag on the map into a pan and a tap on a point into a run.
public static class WorldMap
{
    public static void Build()
    {
        Scenes.MainCamera();
        Initialiser initialiser = Scenes.Initialiser();
        Scenes.Object<WorldMapInputManager>("WorldMapInputManager");

        var map = Scenes.Object<Pannable>("Map");
        Scenes.Sprite(map.gameObject, "WorldMap");
        Scenes.Box(map.gameObject, new Vector3(600, 400, 1));

        // The points' rank assets, whole (mobs, loot tables, objectives): read from the data file
        // by the game's own loader, into a prefab of the Database that no scene object finds.
        Database data = Scenes.Prefab<Database>("LevelData");
        data.sourceFile = initialiser.databasePrefab.sourceFile;
        data.LoadAll();
        LevelPoint(map, "Peasant", -60, 20, data.AllRanks[0], data.AllObjectives);
        LevelPoint(map, "Squire", 60, -20, data.AllRanks[1], data.AllObjectives);
    }

    static void LevelPoint(Pannable map, string name, float x, float y, Rank rank, List<Objective> allObjectives)
    {
        var point = Scenes.Child<TownPoint>(map, name, new Vector3(x, y, -2));
        point.PointType = TownPointType.Level;
        Scenes.Box(point.gameObject, new Vector3(30, 30, 1));
        point._iconSprite = Scenes.Sprite(point.gameObject, "LevelPoint");
        point._oneLineTextMesh = Scenes.Text(Scenes.Child(point, "Name", new Vector3(0, -20, -1)), name);

        LevelDescriptor level = LevelDescriptor.Create(name, new List<string>(), new List<float>(), LevelType.StandardQuesting);
        level.LevelRank = rank;
        level.LevelObjectives = allObjectives.Where(objective => objective.AtRank == rank).ToList();
        point.LevelDescribed = level;
    }
}
