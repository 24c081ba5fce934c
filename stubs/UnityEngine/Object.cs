// Stand-in for the Unity engine (not rebuilt): base of named engine objects and object lookup.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>Every component of type T on every active GameObject created so far.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject gameObject in GameObject.all)
            {
                if (!gameObject.activeSelf)
                {
                    continue;
                }
                foreach (Component component in gameObject.components)
                {
                    if (component is T match)
                    {
                        found.Add(match);
                    }
                }
            }
            return found.ToArray();
        }

        /// <summary>Takes a GameObject out of the scene, so lookups no longer find it.</summary>
        public static void Destroy(Object obj)
        {
            GameObject.all.Remove(obj as GameObject);
        }
    }
}
