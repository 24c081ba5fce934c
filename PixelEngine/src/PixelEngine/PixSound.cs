/*
 * Holds a sound effect under a name; Play starts that effect with no settings of its own.
 */
namespace PixelEngine
{
    public class PixSound
    {
        public string Name { get; private set; }
        public SoundEffect Effect { get; private set; }

        public PixSound(string name, SoundEffect effect)
        {
            Name = name;
            Effect = effect;
        }

        public void Play()
        {
            Effect.Play();
        }
    }
}
