/*
 * Plays Unity AudioClips behind a small sound API. SoundEffect creates one GameObject with an
 * AudioSource up front and reuses it, so each Play restarts that source with fresh volume, pitch,
 * pan and loop settings at the main camera's position. CreateInstance hands the same clip to a
 * SoundEffectInstance, which keeps its own volume and loop flag and builds a new AudioSource each
 * time it plays; its other controls act on that latest source.
 */
using UnityEngine;

namespace PixelEngine
{
    public class SoundEffect
    {
        public static float MasterVolume;

        AudioClip clip;
        AudioSource source;
        GameObject go;

        public SoundEffect(AudioClip clip)
        {
            this.clip = clip;

            go = new GameObject("SoundEffectInstance");
            source = go.AddComponent<AudioSource>();
            source.clip = clip;
            // Priority 0 is the highest AudioSource priority, so this source is the last to be
            // dropped when voices run out.
            source.priority = 0;
            source.bypassEffects = true;
        }

        public void Play()
        {
            go.transform.position = Camera.mainCamera.transform.position;
            source.volume = 1;
            source.pitch = 1;
            source.loop = false;
            source.pan = 0;
            // Playing again while the clip still sounds restarts this single source rather than
            // overlapping it.
            source.Play();
        }

        /// <summary>
        /// Pan goes to AudioSource.pan, which Unity reads from -1 (left) to 1 (right).
        /// </summary>
        public void Play(float volume, float pitch, float pan)
        {
            go.transform.position = Camera.mainCamera.transform.position;
            source.volume = volume;
            source.pitch = pitch;
            source.loop = false;
            source.pan = pan;
            source.Play();
        }

        public SoundEffectInstance CreateInstance()
        {
            return new SoundEffectInstance(clip);
        }
    }

    public class SoundEffectInstance
    {
        AudioClip clip;
        AudioSource source;
        float volume = 1f;
        bool isLooped;

        /// <summary>
        /// The loop flag is read only when Play builds a source, so a change takes effect on the
        /// next Play.
        /// </summary>
        public bool IsLooped
        {
            get { return isLooped; }
            set { isLooped = value; }
        }

        /// <summary>
        /// The setter also pushes the value to a source made by an earlier Play; before any Play it
        /// is only stored.
        /// </summary>
        public float Volume
        {
            get { return volume; }
            set
            {
                volume = value;
                if (source != null)
                {
                    source.volume = volume;
                }
            }
        }

        public SoundEffectInstance(AudioClip clip)
        {
            this.clip = clip;
        }

        /// <summary>
        /// Every call destroys the last GameObject and AudioSource and creates new ones. Pause,
        /// Resume, IsPlaying and Stop throw if Play has never been called.
        /// </summary>
        public void Play()
        {
            if (source != null)
            {
                Object.Destroy(source.gameObject);
            }
            GameObject go = new GameObject("SoundEffectInstance");
            go.transform.position = Camera.mainCamera.transform.position;
            source = go.AddComponent<AudioSource>();
            source.clip = clip;
            // Only volume and loop come from this instance; pitch and pan stay at AudioSource
            // defaults.
            source.volume = volume;
            source.loop = isLooped;
            source.bypassEffects = true;
            source.Play();
        }

        public void Pause()
        {
            source.Pause();
        }

        public void Resume()
        {
            source.Play();
        }

        public bool IsPlaying()
        {
            return source.isPlaying;
        }

        public void Stop()
        {
            source.Stop();
        }
    }
}
