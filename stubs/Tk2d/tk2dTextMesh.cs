// Stand-in for 2D Toolkit's tk2dTextMesh: a text label's state (text, colours, scale). Commit() is where
// the mesh would be rebuilt; the host's dump reads text.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    [SerializeField] protected string _text = string.Empty;
    [SerializeField] protected Color _color = Color.white;
    [SerializeField] protected Color _color2 = Color.white;
    [SerializeField] protected bool _useGradient = false;
    [SerializeField] protected Vector3 _scale = Vector3.one;

    // 2D Toolkit requires a MeshRenderer beside it; the game hides and shows through `renderer`.
    void Awake()
    {
        if (GetComponent<Renderer>() == null)
        {
            gameObject.AddComponent<Renderer>();
        }
    }

    public string text
    {
        get { return _text; }
        set { _text = value; }
    }

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public Color color2
    {
        get { return _color2; }
        set { _color2 = value; }
    }

    public bool useGradient
    {
        get { return _useGradient; }
        set { _useGradient = value; }
    }

    public Vector3 scale
    {
        get { return _scale; }
        set { _scale = value; }
    }

    public void Commit()
    {
    }
}
