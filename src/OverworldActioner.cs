using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OverworldActioner : MonoBehaviour
{
    // Building keys: each is the name of the building's NavPoint and its key in the save (SerialisationHelper.GetBuildingLevel).
    public const string Trainer = "Trainer";
    public const string Blacksmith = "Blacksmith";
    public const string Armourer = "Armourer";
    public const string Jeweler = "Jeweler";
    public const string Shieldmaker = "Shieldmaker";
    public const string Puzzled = "Puzzled";
    // The NavPoint at the dungeon's mouth: arriving there starts a run.
    public const string Dungeon = "Dungeon";

    public static readonly string[] Buildings = { Trainer, Blacksmith, Armourer, Jeweler, Shieldmaker, Puzzled };

    public OverworldCharacter character;
    public OverworldGui overworldGuiPrefab;
    public OverworldGui currentGui;
    public LevelTransition levelTransitionPrefab;
    bool doingTransition;

    void Start()
    {
        // A NavPoint with a FingerTappable is a place the player can tap to walk to.
        foreach (NavPoint point in FindObjectsOfType(typeof(NavPoint)))
        {
            FingerTappable tappable = point.GetComponent<FingerTappable>();
            if (tappable != null)
            {
                NavPoint target = point;
                tappable.OnTap += (sender, e) => WalkTo(target);
            }
        }
    }

    void WalkTo(NavPoint target)
    {
        if (currentGui != null)
        {
            return;
        }
        character.MoveToNode(target);
    }

    public void Action(NavPoint arrivedAt)
    {
        string key = arrivedAt.name;
        if (key == Dungeon)
        {
            StartRun();
            return;
        }
        if (Array.IndexOf(Buildings, key) == -1 || currentGui != null)
        {
            return;
        }

        currentGui = (OverworldGui)Instantiate(overworldGuiPrefab);
        Helpers.CenterOnScreen(currentGui.gameObject, Camera.main);
        currentGui.transform.SetZ(-20f);
        currentGui.OpenBuilding(key);
    }

    // The run goes at the highest rank the player has reached, with that rank's first three open objectives,
    // handed over in a LevelDescriptorToken that LevelLoader reads.
    void StartRun()
    {
        if (doingTransition)
        {
            return;
        }
        doingTransition = true;
        Database database = ObjectBroker.Get().Database;
        Rank rank = database.GetHighestAvailableRank();

        LevelDescriptorToken token = new GameObject("Level Token").AddComponent<LevelDescriptorToken>();
        token._actual = ScriptableObject.CreateInstance<LevelDescriptor>();
        token._actual.LevelRank = rank;
        token._actual.LevelObjectives = database.AllObjectives
            .Where(objective => rank.IsAtLeast(objective.AtRank))
            .Where(objective => !objective._isComplete)
            .OrderBy(objective => objective.ObjectiveIndex).Take(3).ToList();
        DontDestroyOnLoad(token.gameObject);

        LevelTransition transition = (LevelTransition)Instantiate(levelTransitionPrefab);
        transition.TransitionToLevelDown(Locator.Portrait ? "testbed" : "WideTestbed");
    }

    internal static List<BuildingUpgradeLevel> UpgradeLevelsFor(string building, Database database)
    {
        switch (building)
        {
            case Trainer:
                return database.TrainerUpgradeLevels;
            case Blacksmith:
                return database._blacksmithUpgradeLevels;
            case Armourer:
                return database._armourerUpgradeLevels;
            case Jeweler:
                return database._jewelerUpgradeLevels;
            case Shieldmaker:
                return database.ShieldmakerUpgradeLevels;
            default:
                return database.AlchemistUpgradeLevels;
        }
    }
}
