// Stand-in for Unity's asset classes (UnityEngine): Material, Texture/Texture2D, TextAsset and AudioClip keep their data only; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Color color = Color.white;
        public Texture mainTexture;

        public void SetFloat(string propertyName, float value)
        {
            floats[propertyName] = value;
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
        public FilterMode filterMode = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
            : this(width, height)
        {
        }

        // Copies screen pixels into the texture in Unity; there is no screen here.
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }
    }

    public class TextAsset : Object
    {
        private readonly string m_Text;

        // The host makes one from the file a scene would reference.
        public TextAsset(string text)
        {
            m_Text = text ?? string.Empty;
        }

        public string text { get { return m_Text; } }
    }

    public class AudioClip : Object
    {
    }
}
