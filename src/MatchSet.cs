using System.Collections.Generic;

// What one look at the board found.
public class MatchSet
{
    public List<Attack> attackList = new List<Attack>();
    public List<Match> tileMatches = new List<Match>();
}
