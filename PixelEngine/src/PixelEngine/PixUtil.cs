/*
 * Clamps a value into min to max: Clamp(12, 0, 10) gives 10, and Clamp(-1, 0, 10) gives 0.
 */
namespace PixelEngine
{
    public static class PixUtil
    {
        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
                return min;
            if (value > max)
                return max;
            return value;
        }
    }
}
