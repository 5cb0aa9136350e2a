using UnityEngine;

namespace Extensions
{
    public static class Vector2Extensions
    {
        /// <summary>
        /// The unit vector a quarter turn counterclockwise from v.
        /// </summary>
        public static Vector2 GetNormal(this Vector2 v)
        {
            return new Vector2(-v.y, v.x).normalized;
        }

        /// <summary>
        /// The direction's angle in degrees, counterclockwise from the x axis, as a z rotation takes it.
        /// </summary>
        public static float DirectionToDegrees(this Vector2 v)
        {
            return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
        }
    }
}
