public enum PotionEffect
{
    Labourers,
    Gamblers,
    Security,
    Midas,
    BottledWind,
    Heros,
    Philanthropic,
    Invulnerability,
    Holdfast
}
