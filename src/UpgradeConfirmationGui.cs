/*
 * Runs the confirmation dialog for a building upgrade. LoadTo must be called before the upgrade
 * button is tapped, because it stores the target level, the callback, the parent GUI and the
 * filter that scales the gold, wood and stone costs for both display and payment. Confirming
 * deducts the scaled cost, saves the player and spawns a camera fade. At the fade's apex the
 * callback runs, achievements refresh, the parent GUI closes and the dialog destroys itself.
 * Cancelling just destroys the dialog.
 */
using System;
using UnityEngine;

public class UpgradeConfirmationGui : MonoBehaviour
{

    public tk2dTextMesh _upgradeTextMesh;
    public tk2dTextMesh _upgradeButtonTextMesh;
    public FingerTappable _upgradeButton;
    public FingerTappable _cancelButton;
    public CurrencyDisplay _upgradeCostDisplay;
    public OverworldGui _parentGui;
    public Action _upgradeCallback;
    public Player _thePlayer;
    public BuildingUpgradeLevel targetLevel;
    public CameraFade cameraFadePrefab;

    private BattlefieldFilter filter;

    // Use this for initialization
    void Start()
    {
        OverworldJukebox.Get().PlayGenericUIClick(0.8f);
        _thePlayer = ObjectBroker.Get().ThePlayer;

        _upgradeButton.OnTap += _upgradeButton_OnTap;
        _cancelButton.OnTap += _cancelButton_OnTap;
    }

    public void LoadTo(BuildingUpgradeLevel level, string caption, bool canAfford, Action callback, OverworldGui parentGui)
    {
        targetLevel = level;
        this.filter = ObjectBroker.Get().BattlefieldFilter;
        // One filter method scales all three costs, and the last two display slots are 0.
        _upgradeCostDisplay.SetValues(this.filter.BuildingUpgradeCost(level.GoldCost), this.filter.BuildingUpgradeCost(level.WoodCost), this.filter.BuildingUpgradeCost(level.StoneCost), 0, 0);
        _upgradeTextMesh.SetText(caption);

        // An unaffordable upgrade disables the button's collider so taps cannot reach it, and
        // greys its label.
        if (!canAfford)
        {
            _upgradeButton.collider.enabled = false;
            _upgradeButtonTextMesh.color = Color.grey;
            _upgradeButtonTextMesh.Commit();
        }

        _parentGui = parentGui;
        _upgradeCallback = callback;


    }

    void _cancelButton_OnTap(object sender, EventArgs e)
    {
        Destroy(this.gameObject);

        OverworldJukebox.Get().PlayGenericUIClick(0.8f);

    }

    /// <summary>
    /// Stops a second tap from paying again while the fade is running.
    /// </summary>
    private bool processed = false;

    void _upgradeButton_OnTap(object sender, EventArgs e)
    {
        if (processed) return;
        processed = true;

        _thePlayer.RemoveMoney(this.filter.BuildingUpgradeCost(targetLevel.GoldCost), this.filter.BuildingUpgradeCost(targetLevel.WoodCost), this.filter.BuildingUpgradeCost(targetLevel.StoneCost), 0);
        _thePlayer.Save();

        OverworldJukebox.Get().PlayBuildingRepair();

        var cameraFade = (CameraFade)Instantiate(cameraFadePrefab);

        Helpers.CenterOnScreen(cameraFade.gameObject, Camera.main);


        cameraFade.transform.SetZ(-30f);

        // The callback and the closing of the GUI wait until the fade reaches its apex.
        cameraFade.AtFadeApex += restoreFade_AtFadeApex;

    }

    void restoreFade_AtFadeApex(object sender, EventArgs e)
    {
        _upgradeCallback();
        this.GetObjectOfType<OverworldAchievementWatcher>().Refresh();

        _parentGui.CloseGui();
        
        Destroy(this.gameObject);

    }

    /// <summary>
    /// Unhooks both tap handlers so the buttons no longer call into a destroyed dialog.
    /// </summary>
    void OnDestroy()
    {
        _upgradeButton.OnTap -= _upgradeButton_OnTap;
        _cancelButton.OnTap -= _cancelButton_OnTap;
    }

    // Update is called once per frame
    void Update()
    {

    }

}
