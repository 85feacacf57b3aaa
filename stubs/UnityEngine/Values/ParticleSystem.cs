// Stand-in for Unity's ParticleSystem (UnityEngine): a component that keeps its particle lifetime; no particles.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float startLifetime = 5f;
    }
}
