/*
 * Configures one upgrade row from the upgrade it would move to. InitialiseTo first checks that a
 * next upgrade exists and then that its level does not exceed the allowed maximum. Either failure
 * shows a message, hides the cost display and disables the collider. Otherwise the label is green
 * and tappable when the upgrade is affordable, or red and not tappable when it is not. The cost
 * display then shows the target upgrade's four costs, scaled by the filter method that matches the
 * upgrade source.
 */
using UnityEngine;

public class UpgradePanel : MonoBehaviour
{

    public tk2dTextMesh upgradeDesciptionMesh;
    public CurrencyDisplay costDisplay;
    public string startDisplay;

    public BattlefieldFilter filter;

    public void InitialiseTo(Upgrade fromUpgrade, Upgrade toUpgrade, int MaxUpgradeLevel, string buttonText, bool canAfford, UpgradeType source)
    {
        filter = ObjectBroker.Get().BattlefieldFilter;
        // A null target means no further upgrade exists, and this case is shown in green, not red.
        if (toUpgrade == null)
        {
            if (Locator.Portrait)
            {
                upgradeDesciptionMesh.SetText("Cannot Upgrade\nMaximum Level Reached");
            }
            else
            {
                upgradeDesciptionMesh.SetText("Cannot Upgrade:\nMaximum Level Reached");
            }
            SetTextGreen();
            costDisplay.gameObject.SetActiveRecursively(false);
            this.collider.enabled = false;
            return;
        }

        // For example, a level 3 upgrade with MaxUpgradeLevel 2 is refused, while equal levels
        // pass.
        if (toUpgrade.UpgradeLevel > MaxUpgradeLevel)
        {
            if (Locator.Portrait)
            {
                upgradeDesciptionMesh.SetText("Cannot Upgrade\nBuilding Level too Low");
            }
            else
            {
                upgradeDesciptionMesh.SetText("Cannot Upgrade:\n    Building Level too Low");
            }
            SetTextRed();
            costDisplay.gameObject.SetActiveRecursively(false);
            this.collider.enabled = false;
            return;
        }

        // Affordability only changes the colour and whether the row can be tapped. The caption and
        // costs are still shown below.
        if (!canAfford)
        {
            SetTextRed();
            this.collider.enabled = false;
        }
        else
        {
            SetTextGreen();
            this.collider.enabled = true;
        }
            

        upgradeDesciptionMesh.SetText(buttonText);
        costDisplay.gameObject.SetActiveRecursively(true);

        // Each source uses its own cost method. A source that matches none of the four leaves the
        // display with whatever values it held before.
        if (source == UpgradeType.Staff)
        {
            costDisplay.SetValues(filter.StaffUpgradeCost(toUpgrade.GoldCost), filter.StaffUpgradeCost(toUpgrade.NuggetCost), filter.StaffUpgradeCost(toUpgrade.ShardCost), filter.StaffUpgradeCost(toUpgrade.CrystalCost), 0);
        }
        if (source == UpgradeType.Weapon)
        {
            costDisplay.SetValues(filter.WeaponUpgradeCost(toUpgrade.GoldCost), filter.WeaponUpgradeCost(toUpgrade.NuggetCost), filter.WeaponUpgradeCost(toUpgrade.ShardCost), filter.WeaponUpgradeCost(toUpgrade.CrystalCost), 0);
        }
        if (source == UpgradeType.Armour)
        {
            costDisplay.SetValues(filter.ArmourUpgradeCost(toUpgrade.GoldCost), filter.ArmourUpgradeCost(toUpgrade.NuggetCost), filter.ArmourUpgradeCost(toUpgrade.ShardCost), filter.ArmourUpgradeCost(toUpgrade.CrystalCost), 0);
        }
        if (source == UpgradeType.Shield)
        {
            costDisplay.SetValues(filter.ShieldUpgradeCost(toUpgrade.GoldCost), filter.ShieldUpgradeCost(toUpgrade.NuggetCost), filter.ShieldUpgradeCost(toUpgrade.ShardCost), filter.ShieldUpgradeCost(toUpgrade.CrystalCost), 0);
        }
    }

    /// <summary>
    /// Both colour helpers turn on the gradient, set a brighter first colour and a darker second
    /// colour, and then Commit so the mesh shows the change.
    /// </summary>
    private void SetTextGreen()
    {
        upgradeDesciptionMesh.useGradient = true;
        upgradeDesciptionMesh.color = new Color(0f, 0.9f, 0f);
        upgradeDesciptionMesh.color2 = new Color(0.1f, 0.6f, 0.1f);
        upgradeDesciptionMesh.Commit();
    }

    private void SetTextRed()
    {
        upgradeDesciptionMesh.useGradient = true;
        upgradeDesciptionMesh.color = new Color(0.9f, 0f, 0f);
        upgradeDesciptionMesh.color2 = new Color(0.6f, 0.1f, 0.1f);
        upgradeDesciptionMesh.Commit();
    }
    
}
