// Stand-in for the Unity engine (not rebuilt): a text or binary asset's bytes.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public byte[] bytes { get; }
    }
}
