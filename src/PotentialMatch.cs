// A match one slide away: activeObject is a tile of the type it would match.
public class PotentialMatch
{
    public GridObject activeObject;

    public PotentialMatch(GridObject active)
    {
        activeObject = active;
    }
}
