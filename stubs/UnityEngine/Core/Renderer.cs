// Stand-in for Unity's Renderer (UnityEngine): enabled, material/sharedMaterial, and world
// bounds (there is no mesh: a local box, 1 x 1 x 1 unless set, placed by the transform).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);

        [System.NonSerialized] bool ownMaterial;

        // As Unity: the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMaterial = sharedMaterial == null ? new Material() : (Material)Instantiate(sharedMaterial);
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = true;
            }
        }

        public Bounds bounds
        {
            get { return Engine.WorldBox(transform, localBounds.center, localBounds.size); }
        }
    }
}
