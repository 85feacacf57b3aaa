// An attack found on the board alongside the tile matches (MatchSet.attackList). The sliding
// board finds none: every match is a tile match.
public class Attack
{
}
