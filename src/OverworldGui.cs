using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The screen a building opens: the building's level and its repair/upgrade (through UpgradeConfirmationGui),
// and for the four kit buildings the kit piece (WeaponInformationPanel) with an UpgradePanel per part;
// the trainer sells perks and the alchemist (Puzzled) brews potions, one per offer row.
public class OverworldGui : MonoBehaviour
{
    public tk2dTextMesh titleMesh;
    public tk2dTextMesh buildingLevelMesh;
    public CurrencyDisplay playerMoneyDisplay;
    public FingerTappable closeButton;
    public FingerTappable buildingUpgradeButton;
    public tk2dTextMesh buildingUpgradeText;
    public WeaponInformationPanel informationPanel;
    // Three panels, one per part of the piece (material, type, finish); each carries a FingerTappable.
    public UpgradePanel[] upgradePanels;
    public UpgradeConfirmationGui upgradeConfirmationPrefab;
    // Rows for the trainer's perks and the alchemist's potions; each carries a FingerTappable and a text mesh.
    public FingerTappable[] offerRows;

    public string building;

    Player thePlayer;
    Database theDatabase;
    BattlefieldFilter filter;
    bool hasKit;
    UpgradeType kitType;
    int maxPartLevel;
    BuildingUpgradeLevel nextLevel;
    List<ScriptableObject> offers = new List<ScriptableObject>();

    public void OpenBuilding(string buildingKey)
    {
        building = buildingKey;
        thePlayer = ObjectBroker.Get().ThePlayer;
        theDatabase = ObjectBroker.Get().Database;
        filter = ObjectBroker.Get().BattlefieldFilter;

        hasKit = true;
        switch (building)
        {
            case OverworldActioner.Blacksmith:
                kitType = UpgradeType.Weapon;
                break;
            case OverworldActioner.Armourer:
                kitType = UpgradeType.Armour;
                break;
            case OverworldActioner.Shieldmaker:
                kitType = UpgradeType.Shield;
                break;
            case OverworldActioner.Jeweler:
                kitType = UpgradeType.Staff;
                break;
            default:
                hasKit = false;
                break;
        }

        closeButton.OnTap += closeButton_OnTap;
        buildingUpgradeButton.OnTap += buildingUpgradeButton_OnTap;
        for (int i = 0; i < upgradePanels.Length; i++)
        {
            int part = i;
            upgradePanels[i].GetComponent<FingerTappable>().OnTap += (sender, e) => BuyPart(part);
        }
        for (int i = 0; i < offerRows.Length; i++)
        {
            int row = i;
            offerRows[i].OnTap += (sender, e) => TakeOffer(row);
        }

        Refresh();
    }

    void Refresh()
    {
        int level = SerialisationHelper.GetBuildingLevel(building);
        List<BuildingUpgradeLevel> levels = OverworldActioner.UpgradeLevelsFor(building, theDatabase);
        BuildingUpgradeLevel currentLevel = levels.Find(l => l.UpgradeLevel == level);
        nextLevel = levels.Find(l => l.UpgradeLevel == level + 1);
        maxPartLevel = currentLevel == null ? 0 : currentLevel.MaxUpgradeLevel;

        titleMesh.SetText(building);
        buildingLevelMesh.SetText(level == 0 ? "In Ruins" : "Level " + level);
        playerMoneyDisplay.SetValues(thePlayer.Gold, thePlayer.Wood, thePlayer.Stone, thePlayer.Experience, 0);

        buildingUpgradeButton.collider.enabled = nextLevel != null;
        buildingUpgradeText.SetText(nextLevel == null ? "Fully Built" : level == 0 ? "Repair" : "Upgrade");

        informationPanel.gameObject.SetActiveRecursively(hasKit);
        foreach (UpgradePanel panel in upgradePanels)
        {
            panel.gameObject.SetActiveRecursively(hasKit);
        }
        ShowOffers(level);
        if (!hasKit)
        {
            return;
        }

        switch (kitType)
        {
            case UpgradeType.Weapon:
                informationPanel.InitialiseToWeapon(thePlayer.Weapon);
                break;
            case UpgradeType.Armour:
                informationPanel.InitialiseToArmour(thePlayer.Armour);
                break;
            case UpgradeType.Shield:
                informationPanel.InitialiseToShield(thePlayer.Shield);
                break;
            case UpgradeType.Staff:
                informationPanel.InitialiseToRing(thePlayer.Ring);
                break;
        }

        Upgrade[] parts = PartsOf(kitType, thePlayer);
        for (int i = 0; i < upgradePanels.Length; i++)
        {
            Upgrade next = theDatabase.GetNextUpgrade(parts[i]);
            string buttonText = next == null ? string.Empty : "Upgrade to " + next.UpgradeName;
            upgradePanels[i].InitialiseTo(parts[i], next, maxPartLevel, buttonText, next != null && CanAfford(next), kitType);
        }
    }

    // The trainer offers the perks its level allows, for experience; a built alchemist offers the potions of
    // attained ranks, each turned on or off for the next run.
    void ShowOffers(int level)
    {
        offers.Clear();
        if (building == OverworldActioner.Trainer)
        {
            offers.AddRange(theDatabase.AllPerks.Where(p => !p.Aquired && p.LevelRequired <= level));
        }
        if (building == OverworldActioner.Puzzled && level > 0)
        {
            offers.AddRange(theDatabase.AllPotions.Where(p => p.RankRequired == null || p.RankRequired.Attained));
        }

        for (int i = 0; i < offerRows.Length; i++)
        {
            offerRows[i].gameObject.SetActiveRecursively(i < offers.Count);
            if (i >= offers.Count)
            {
                continue;
            }
            tk2dTextMesh rowText = offerRows[i].GetComponent<tk2dTextMesh>();
            Perk perk = offers[i] as Perk;
            if (perk != null)
            {
                rowText.SetText(perk.PerkName + ": " + perk.Description + " (" + perk.ExpCost + " exp)");
                offerRows[i].collider.enabled = thePlayer.Experience >= perk.ExpCost && thePlayer.Gold >= perk.GoldCost;
            }
            else
            {
                string potionName = ((Potion)offers[i]).PotionName;
                rowText.SetText(potionName + (SerialisationHelper.IsPotionActive(potionName) ? ": On" : ": Off"));
                offerRows[i].collider.enabled = true;
            }
        }
    }

    void TakeOffer(int row)
    {
        Perk perk = offers[row] as Perk;
        if (perk != null)
        {
            thePlayer.RemoveMoney(perk.GoldCost, 0, 0, perk.ExpCost);
            theDatabase.SetPerkOwned(perk);
            thePlayer.Save();
        }
        else
        {
            string potionName = ((Potion)offers[row]).PotionName;
            SerialisationHelper.SetPotionActive(potionName, !SerialisationHelper.IsPotionActive(potionName));
        }
        OverworldJukebox.Get().PlayGenericUIClick(0.8f);
        Refresh();
    }

    // The three parts of a kit piece, in the panels' order.
    internal static Upgrade[] PartsOf(UpgradeType kit, Player player)
    {
        switch (kit)
        {
            case UpgradeType.Weapon:
                return new Upgrade[] { player.Weapon.Material, player.Weapon.WeaponType, player.Weapon.Sharpness };
            case UpgradeType.Armour:
                return new Upgrade[] { player.Armour.ArmourMaterial, player.Armour.ArmourType, player.Armour.ArmourHardness };
            case UpgradeType.Shield:
                return new Upgrade[] { player.Shield.ShieldMaterial, player.Shield.ShieldType, player.Shield.ShieldSize };
            default:
                return new Upgrade[] { player.Ring.RingMaterial, player.Ring.RingSetting, player.Ring.RingDecoration };
        }
    }

    void SetPart(Upgrade part)
    {
        if (part is WeaponMaterialUpgrade) thePlayer.Weapon.Material = (WeaponMaterialUpgrade)part;
        if (part is WeaponTypeUpgrade) thePlayer.Weapon.WeaponType = (WeaponTypeUpgrade)part;
        if (part is WeaponSharpnessUpgrade) thePlayer.Weapon.Sharpness = (WeaponSharpnessUpgrade)part;
        if (part is ArmourMaterialUpgrade) thePlayer.Armour.ArmourMaterial = (ArmourMaterialUpgrade)part;
        if (part is ArmourTypeUpgrade) thePlayer.Armour.ArmourType = (ArmourTypeUpgrade)part;
        if (part is ArmourHardnessUpgrade) thePlayer.Armour.ArmourHardness = (ArmourHardnessUpgrade)part;
        if (part is ShieldMaterialUpgrade) thePlayer.Shield.ShieldMaterial = (ShieldMaterialUpgrade)part;
        if (part is ShieldTypeUpgrade) thePlayer.Shield.ShieldType = (ShieldTypeUpgrade)part;
        if (part is ShieldSizeUpgrade) thePlayer.Shield.ShieldSize = (ShieldSizeUpgrade)part;
        if (part is RingMaterialUpgrade) thePlayer.Ring.RingMaterial = (RingMaterialUpgrade)part;
        if (part is RingSettingUpgrade) thePlayer.Ring.RingSetting = (RingSettingUpgrade)part;
        if (part is RingDecorationUpgrade) thePlayer.Ring.RingDecoration = (RingDecorationUpgrade)part;
    }

    // The kit's cost through the filter, as UpgradePanel shows it.
    int Cost(int amount)
    {
        switch (kitType)
        {
            case UpgradeType.Weapon:
                return filter.WeaponUpgradeCost(amount);
            case UpgradeType.Armour:
                return filter.ArmourUpgradeCost(amount);
            case UpgradeType.Shield:
                return filter.ShieldUpgradeCost(amount);
            default:
                return filter.StaffUpgradeCost(amount);
        }
    }

    bool CanAfford(Upgrade upgrade)
    {
        return thePlayer.Gold >= Cost(upgrade.GoldCost) && thePlayer.Wood >= Cost(upgrade.NuggetCost)
            && thePlayer.Stone >= Cost(upgrade.ShardCost) && thePlayer.Experience >= Cost(upgrade.CrystalCost);
    }

    // A panel's collider is on only when its upgrade is allowed and affordable, so a tap buys it.
    void BuyPart(int part)
    {
        Upgrade next = theDatabase.GetNextUpgrade(PartsOf(kitType, thePlayer)[part]);
        thePlayer.RemoveMoney(Cost(next.GoldCost), Cost(next.NuggetCost), Cost(next.ShardCost), Cost(next.CrystalCost));
        SetPart(next);
        thePlayer.Save();
        OverworldJukebox.Get().PlayBuildingRepair();
        this.GetObjectOfType<OverworldAchievementWatcher>().Refresh();
        Refresh();
    }

    void buildingUpgradeButton_OnTap(object sender, EventArgs e)
    {
        BuildingUpgradeLevel target = nextLevel;
        bool rankReached = target.requiredRank == null || target.requiredRank.Attained;
        bool canAfford = rankReached
            && thePlayer.Gold >= filter.BuildingUpgradeCost(target.GoldCost)
            && thePlayer.Wood >= filter.BuildingUpgradeCost(target.WoodCost)
            && thePlayer.Stone >= filter.BuildingUpgradeCost(target.StoneCost);

        string caption = (target.UpgradeLevel == 1 ? "Repair the " : "Upgrade the ") + building + "?";
        if (!rankReached)
        {
            caption += "\nRequires rank " + target.requiredRank.RankName;
        }

        UpgradeConfirmationGui confirmation = (UpgradeConfirmationGui)Instantiate(upgradeConfirmationPrefab);
        Helpers.CenterOnScreen(confirmation.gameObject, Camera.main);
        confirmation.transform.SetZ(transform.position.z - 5f);
        string key = building;
        confirmation.LoadTo(target, caption, canAfford, () => SerialisationHelper.SetBuildingLevel(key, target.UpgradeLevel), this);
    }

    void closeButton_OnTap(object sender, EventArgs e)
    {
        OverworldJukebox.Get().PlayGenericUIClick(0.8f);
        CloseGui();
    }

    public void CloseGui()
    {
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        closeButton.OnTap -= closeButton_OnTap;
        buildingUpgradeButton.OnTap -= buildingUpgradeButton_OnTap;
    }
}
