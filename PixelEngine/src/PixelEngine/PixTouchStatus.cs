using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// What the input manager tracks of one touch between its press and release.
    /// </summary>
    public struct PixTouchStatus
    {
        public Vector2 StartPosition;
        public Vector2 LastPosition;
        public Vector2 PositionOfLastVelocitySample;
        public Vector2 Velocity;
        public Vector2 LastDelta;
        public float LastSecondsElapsed;
        public float TotalSecondsElapsed;
        public float SecondsSinceLastVelocitySample;
        public int NumSamples;

        /// <summary>
        /// Set once the touch has gone 30 units from its start or fired a hold.
        /// </summary>
        public bool Moved;
    }
}
