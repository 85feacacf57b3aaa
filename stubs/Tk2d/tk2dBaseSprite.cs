// Stand-in for 2D Toolkit's tk2dBaseSprite: the sprite component's state (sprite id, colour, scale).
// A renderer would build the mesh from this state; here it is only kept (and read by the host's dump).
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField] protected int _spriteId = 0;
    [SerializeField] protected Color _color = Color.white;
    [SerializeField] protected Vector3 _scale = Vector3.one;

    // 2D Toolkit requires a MeshRenderer beside it; the game hides and shows through `renderer`.
    void Awake()
    {
        if (GetComponent<Renderer>() == null)
        {
            gameObject.AddComponent<Renderer>();
        }
    }

    public tk2dSpriteCollectionData Collection
    {
        get { return tk2dSpriteCollectionData.Shared; }
    }

    public int spriteId
    {
        get { return _spriteId; }
        set
        {
            _spriteId = Mathf.Clamp(value, 0, Collection.spriteDefinitions.Count - 1);
        }
    }

    public tk2dSpriteDefinition CurrentSprite
    {
        get { return Collection.spriteDefinitions[_spriteId]; }
    }

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public Vector3 scale
    {
        get { return _scale; }
        set { _scale = value; }
    }

    public int GetSpriteIdByName(string name)
    {
        return Collection.GetSpriteIdByName(name);
    }

    public void SetSprite(int newSpriteId)
    {
        spriteId = newSpriteId;
    }

    public void SetSprite(string spriteName)
    {
        spriteId = GetSpriteIdByName(spriteName);
    }
}
