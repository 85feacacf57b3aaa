// Stand-in for Unity's AudioSource (UnityEngine): keeps what would be playing and how; makes no sound.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public float time;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        // delay is in samples (44.1 kHz); with no sound the start is immediate.
        public void Play(ulong delay)
        {
            Play();
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0f;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        // Plays over whatever else plays, without touching clip; nothing to keep.
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }
}
