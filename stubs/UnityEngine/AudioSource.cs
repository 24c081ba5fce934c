// Stand-in for the Unity engine (not rebuilt): a sound player that only records its settings and play state.
namespace UnityEngine
{
    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }

        public int priority { get; set; }

        public bool bypassEffects { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public bool loop { get; set; }

        public float pan { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
