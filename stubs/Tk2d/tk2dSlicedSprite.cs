// Stand-in for 2D Toolkit's tk2dSlicedSprite: a nine-sliced sprite stretched to its dimensions with fixed borders.
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
    [SerializeField] protected Vector2 _dimensions = new Vector2(50f, 50f);
    public float borderLeft = 0.2f;
    public float borderRight = 0.2f;

    public Vector2 dimensions
    {
        get { return _dimensions; }
        set { _dimensions = value; }
    }
}
