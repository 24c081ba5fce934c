// Stand-in for the Unity engine (not rebuilt): base of script components that receive messages.
namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
    }
}
