using System.Collections.Generic;
using UnityEngine;

// WorldMap: the world map. A map larger than the screen that a drag pans (Pannable), holding
// level points (TownPoint of Level type); each point's LevelDescriptor asset holds its rank and
// that rank's objectives, as the scene file keeps them (the values of GameData.xml; no loot tables).
// WorldMapInputManager turns a drag on the map into a pan and a tap on a point into a run.
public static class WorldMap
{
    public static void Build()
    {
        Scenes.MainCamera();
        Scenes.Initialiser();
        Scenes.Object<WorldMapInputManager>("WorldMapInputManager");

        var map = Scenes.Object<Pannable>("Map");
        Scenes.Sprite(map.gameObject, "WorldMap");
        Scenes.Box(map.gameObject, new Vector3(600, 400, 1));

        InactiveRoomMob rat = Mob("Rat", 1, 8, 6f, 1, 2, 1f, 1f, false, 2);
        InactiveRoomMob slime = Mob("Slime", 1, 12, 7f, 1, 2, 1f, 0.8f, false, 3);
        InactiveRoomMob goblin = Mob("Goblin", 1, 16, 6f, 2, 3, 1f, 1f, false, 4);
        InactiveRoomMob bat = Mob("Bat", 2, 14, 5f, 1, 3, 1f, 1f, true, 5);
        InactiveRoomMob skeleton = Mob("Skeleton", 2, 22, 6f, 2, 4, 0.8f, 1.2f, false, 6);
        InactiveRoomMob goblinKing = Mob("Goblin King", 2, 60, 6f, 3, 5, 1f, 1f, false, 25, true);

        Rank peasant = Rank.Create(1, "Peasant", 1, 1, 11, 1, 10, new List<InactiveRoomMob> { rat, slime, goblin },
            new List<InactiveRoomMob> { goblinKing }, "Rank_Peasant", new Dictionary<InactiveInventoryItem, int>(), new Dictionary<RoomChestLoot, int>());
        Rank squire = Rank.Create(2, "Squire", 2, 1, 10, 2, 20, new List<InactiveRoomMob> { slime, goblin, bat, skeleton },
            new List<InactiveRoomMob> { goblinKing }, "Rank_Squire", new Dictionary<InactiveInventoryItem, int>(), new Dictionary<RoomChestLoot, int>());

        LevelPoint(map, "Peasant", -60, 20, peasant, new List<Objective>
        {
            Objective.Create(1, "First Blood", "Defeat 5 enemies in one run", "Objective_MobsKilled", peasant, 50, 10, 10, 25, Challenge.Create("MobsKilled", 5), false),
            Objective.Create(2, "Treasure Hunter", "Open 2 chests in one run", "Objective_ChestsOpened", peasant, 50, 10, 10, 25, Challenge.Create("ChestsOpened", 2), false),
            Objective.Create(3, "Apprentice", "Score 5000 points", "Objective_FinalPoints", peasant, 50, 10, 10, 25, Challenge.Create("FinalPoints", 5000), true),
        });
        LevelPoint(map, "Squire", 60, -20, squire, new List<Objective>
        {
            Objective.Create(4, "Four Square", "Match four in a row 3 times", "Objective_FourInARows", squire, 200, 20, 20, 50, Challenge.Create("FourInARows", 3), false),
            Objective.Create(5, "Swordplay", "Match 60 swords in one run", "Objective_SwordsMatched", squire, 200, 20, 20, 50, Challenge.Create("SwordsMatched", 60), false),
            Objective.Create(6, "Squire's Trial", "Defeat 15 enemies in one run", "Objective_MobsKilled", squire, 200, 20, 20, 50, Challenge.Create("MobsKilled", 15), true),
        });
    }

    static InactiveRoomMob Mob(string name, int level, int hitPoints, float timeBetween, int minDamage, int maxDamage,
                               float physical, float magical, bool floating, int reward, bool boss = false)
    {
        string sprite = "Mob_" + name.Replace(" ", "");
        return InactiveRoomMob.Create(name, level, sprite, sprite + "_Dead", false, hitPoints, timeBetween, minDamage, maxDamage,
                                      physical, magical, floating, reward, boss);
    }

    static void LevelPoint(Pannable map, string name, float x, float y, Rank rank, List<Objective> objectives)
    {
        var point = Scenes.Child<TownPoint>(map, name, new Vector3(x, y, -2));
        point.PointType = TownPointType.Level;
        Scenes.Box(point.gameObject, new Vector3(30, 30, 1));
        point._iconSprite = Scenes.Sprite(point.gameObject, "LevelPoint");
        point._oneLineTextMesh = Scenes.Text(Scenes.Child(point, "Name", new Vector3(0, -20, -1)), name);

        LevelDescriptor level = LevelDescriptor.Create(name, new List<string>(), new List<float>(), LevelType.StandardQuesting);
        level.LevelRank = rank;
        level.LevelObjectives = objectives;
        point.LevelDescribed = level;
    }
}
