// Stand-in for 2D Toolkit's tk2dSpriteCollectionData: the sprite table. There is no art, so one shared
// table gives out an id to every sprite name on first use; id 0 is the empty sprite.
using System.Collections.Generic;

public class tk2dSpriteCollectionData
{
    private static tk2dSpriteCollectionData shared;

    public List<tk2dSpriteDefinition> spriteDefinitions = new List<tk2dSpriteDefinition>();
    private Dictionary<string, int> idsByName = new Dictionary<string, int>();

    public static tk2dSpriteCollectionData Shared
    {
        get
        {
            if (shared == null)
            {
                shared = new tk2dSpriteCollectionData();
                shared.GetSpriteIdByName(string.Empty);
            }
            return shared;
        }
    }

    public int GetSpriteIdByName(string name)
    {
        if (name == null)
        {
            name = string.Empty;
        }
        int id;
        if (!idsByName.TryGetValue(name, out id))
        {
            id = spriteDefinitions.Count;
            spriteDefinitions.Add(new tk2dSpriteDefinition() { name = name });
            idsByName[name] = id;
        }
        return id;
    }
}
