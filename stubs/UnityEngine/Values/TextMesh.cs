// Stand-in for Unity's TextMesh (UnityEngine): a component holding the text it would draw.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = string.Empty;
    }
}
