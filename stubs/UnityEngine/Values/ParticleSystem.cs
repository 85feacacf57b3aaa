// Stand-in for Unity's ParticleSystem (UnityEngine): a component that keeps whether it plays and its particle lifetime; no particles.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float startLifetime = 5f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
