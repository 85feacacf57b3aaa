public enum UpgradeType
{
    Weapon,
    Armour,
    Shield,
    Staff
}
