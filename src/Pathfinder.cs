using System.Collections.Generic;

public static class Pathfinder
{
    // Breadth first search over the NavPoints' links. The route leaves out the start and ends at the target;
    // it is empty when already there, when there is no start (OverworldCharacter's unset targetNavPoint)
    // or when the target cannot be reached.
    public static List<NavPoint> FindPath(NavPoint from, NavPoint to, List<NavPoint> allNodes)
    {
        if (from == null)
        {
            return new List<NavPoint>();
        }
        var cameFrom = new Dictionary<NavPoint, NavPoint>();
        var frontier = new Queue<NavPoint>();
        cameFrom[from] = null;
        frontier.Enqueue(from);

        while (frontier.Count != 0)
        {
            NavPoint current = frontier.Dequeue();
            if (current == to)
            {
                break;
            }
            foreach (NavPoint next in current.connectedPoints)
            {
                if (next == null || cameFrom.ContainsKey(next) || !allNodes.Contains(next))
                {
                    continue;
                }
                cameFrom[next] = current;
                frontier.Enqueue(next);
            }
        }

        var route = new List<NavPoint>();
        if (!cameFrom.ContainsKey(to))
        {
            return route;
        }
        for (NavPoint step = to; step != from; step = cameFrom[step])
        {
            route.Insert(0, step);
        }
        return route;
    }
}
