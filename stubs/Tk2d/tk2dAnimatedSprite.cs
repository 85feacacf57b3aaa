// Stand-in for 2D Toolkit's tk2dAnimatedSprite: a sprite that plays named clips. With no art a clip has no
// frames, so playing a clip shows the sprite named after it.
using UnityEngine;

public class tk2dAnimatedSprite : tk2dSprite
{
    public void Play(string name)
    {
        SetSprite(name);
    }
}
