/*
 * Plays named frame sequences. PlaySequence restarts at frame 0, Update adds elapsed time and
 * steps frames, and CurrentFrame gives the frame that PixEntity draws.
 */
using System.Collections.Generic;

namespace PixelEngine
{
    /// <summary>
    /// Named sequences of frames. The playing sequence advances one frame every SecondsPerFrame and
    /// holds its last frame.
    /// </summary>
    public class PixAnimation
    {
        private Dictionary<string, PixImage[]> sequences = new Dictionary<string, PixImage[]>();
        private float secondsInFrame;

        public float SecondsPerFrame { get; set; }
        public string CurrentSequence { get; private set; }
        public int CurrentFrameIndex { get; private set; }

        /// <summary>
        /// Null when no sequence of the playing name was added.
        /// </summary>
        public PixImage CurrentFrame
        {
            get
            {
                PixImage[] frames;
                if (CurrentSequence == null || !sequences.TryGetValue(CurrentSequence, out frames)) return null;
                return frames[CurrentFrameIndex];
            }
        }

        public PixAnimation()
        {
            SecondsPerFrame = 0.1f;
        }

        public void AddSequence(string name, params PixImage[] frames)
        {
            // Adding under an existing name replaces its frames. CurrentFrame on an empty array
            // throws, since index 0 does not exist.
            sequences[name] = frames;
        }

        public void PlaySequence(string name)
        {
            // Playing a name that has no sequence yet is allowed: Update then does nothing and
            // CurrentFrame stays null until the sequence is added.
            CurrentSequence = name;
            CurrentFrameIndex = 0;
            secondsInFrame = 0;
        }

        public void Update(float secondsElapsed)
        {
            PixImage[] frames;
            if (CurrentSequence == null || !sequences.TryGetValue(CurrentSequence, out frames)) return;

            secondsInFrame += secondsElapsed;
            // With 0.1 s per frame and 0.25 s gathered, two steps leave 0.05 s carried over. At
            // the last index the loop stops and time keeps building up, so the final frame holds
            // until PlaySequence resets it.
            while (secondsInFrame >= SecondsPerFrame && CurrentFrameIndex < frames.Length - 1)
            {
                secondsInFrame -= SecondsPerFrame;
                ++CurrentFrameIndex;
            }
        }
    }
}
