using UnityEngine;

public class OverworldAchievementWatcher : MonoBehaviour
{
    void Start()
    {
        Refresh();
    }

    // Reports the town's achievements the save has earned: a building repaired, every building at its top level,
    // and each piece of kit fully upgraded.
    public void Refresh()
    {
        Socialite socialite = this.GetObjectOfType<Socialite>();
        Database database = ObjectBroker.Get().Database;
        Player player = ObjectBroker.Get().ThePlayer;

        bool anyBuilt = false;
        bool allAtTop = true;
        foreach (string building in OverworldActioner.Buildings)
        {
            int level = SerialisationHelper.GetBuildingLevel(building);
            if (level > 0)
            {
                anyBuilt = true;
            }
            foreach (BuildingUpgradeLevel upgradeLevel in OverworldActioner.UpgradeLevelsFor(building, database))
            {
                if (upgradeLevel.UpgradeLevel > level)
                {
                    allAtTop = false;
                }
            }
        }

        if (anyBuilt)
        {
            socialite.ReportAchievement("Spot of DIY", 100);
        }
        if (allAtTop)
        {
            socialite.ReportAchievement("Home Improved", 100);
        }
        if (FullyUpgraded(database, OverworldGui.PartsOf(UpgradeType.Weapon, player)))
        {
            socialite.ReportAchievement("Excalibur", 100);
        }
        if (FullyUpgraded(database, OverworldGui.PartsOf(UpgradeType.Armour, player)))
        {
            socialite.ReportAchievement("Shining Armor", 100);
        }
        if (FullyUpgraded(database, OverworldGui.PartsOf(UpgradeType.Staff, player)))
        {
            socialite.ReportAchievement("Shall Not Pass", 100);
        }
        if (FullyUpgraded(database, OverworldGui.PartsOf(UpgradeType.Shield, player)))
        {
            socialite.ReportAchievement("Vibranium", 100);
        }
    }

    bool FullyUpgraded(Database database, Upgrade[] parts)
    {
        foreach (Upgrade part in parts)
        {
            if (database.GetNextUpgrade(part) != null)
            {
                return false;
            }
        }
        return true;
    }
}
