// Stand-in for the Unity engine (not rebuilt): camera settings; the runner sets the main camera.
namespace UnityEngine
{
    public class Camera : Component
    {
        public static Camera main { get; set; }

        public static Camera mainCamera => main;

        public float orthographicSize { get; set; }

        public bool orthographic { get; set; }

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        public int cullingMask { get; set; } = -1;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;
    }
}
