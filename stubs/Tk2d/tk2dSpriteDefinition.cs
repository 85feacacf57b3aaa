// Stand-in for 2D Toolkit's tk2dSpriteDefinition: one sprite of a collection (here only its name; there is no art).
public class tk2dSpriteDefinition
{
    public string name;
}
