using UnityEngine;

// A cell occupant of TheGrid: sits on a tile beside its BreakyTile and knows its cell.
public class GridObject : MonoBehaviour
{
    public int _currentX;
    public int _currentY;
    public BreakyTile breaky;

    public int CurrentX
    {
        get { return _currentX; }
        set { _currentX = value; }
    }

    public int CurrentY
    {
        get { return _currentY; }
        set { _currentY = value; }
    }

    void Awake()
    {
        if (breaky == null)
        {
            breaky = GetComponent<BreakyTile>();
        }
    }
}
