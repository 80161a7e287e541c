using UnityEngine;

namespace ElleLia.Utility
{
    public static class MathUtils
    {
        /// <summary>
        /// True when the value lies between range.x and range.y, both included.
        /// </summary>
        public static bool IsWithinRange(Vector2 p_range, float p_value)
        {
            return p_value >= p_range.x && p_value <= p_range.y;
        }

        /// <summary>
        /// A random whole number from range.x to range.y, both included.
        /// </summary>
        public static int GetWithinRange(this Vector2Int p_range)
        {
            return Random.Range(p_range.x, p_range.y + 1);
        }
    }
}
