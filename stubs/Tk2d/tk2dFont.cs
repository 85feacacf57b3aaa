// Stand-in for 2D Toolkit's tk2dFont: a bitmap font source with the screen height / ortho size it is built for.
using UnityEngine;

public class tk2dFont : MonoBehaviour
{
    public Material material;
    public int targetHeight = 640;
    public float targetOrthoSize = 1.0f;

    // The font would be rebuilt for the new target here; there are no glyphs to rebuild.
    public void CommitChanges()
    {
    }
}
