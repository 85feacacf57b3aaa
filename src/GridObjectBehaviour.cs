using UnityEngine;

// What a tile does on the grid (BreakyTile is the one kind); carries the tile's name.
public class GridObjectBehaviour : MonoBehaviour
{
    public string _tileName;

    public string TileName
    {
        get { return _tileName; }
        set { _tileName = value; }
    }
}
