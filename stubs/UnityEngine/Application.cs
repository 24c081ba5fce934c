// Stand-in for the Unity engine (not rebuilt): application requests, recorded so a run can read them.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static bool quitRequested;

        public static List<string> openedURLs = new List<string>();

        public static List<string> evaluatedScripts = new List<string>();

        public static void Quit()
        {
            quitRequested = true;
        }

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
        }

        public static void ExternalEval(string script)
        {
            evaluatedScripts.Add(script);
        }
    }
}
