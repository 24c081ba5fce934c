// Stand-in for the Unity engine (not rebuilt): the on-screen keyboard, typed into and closed by a runner or test.
namespace UnityEngine
{
    public class TouchScreenKeyboard
    {
        /// <summary>Runner side: the keyboard opened last.</summary>
        public static TouchScreenKeyboard lastOpened;

        public string text { get; set; }

        /// <summary>Set by the runner when the player finishes typing.</summary>
        public bool done { get; set; }

        /// <summary>Set by the runner when the player cancels.</summary>
        public bool wasCanceled { get; set; }

        public static TouchScreenKeyboard Open(string text)
        {
            lastOpened = new TouchScreenKeyboard { text = text };
            return lastOpened;
        }
    }
}
