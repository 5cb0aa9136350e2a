/*
 * Converts between six hex directions and angles or unit vectors. Each Direction value is cast to
 * an int and used as an index into a six-entry table going from 0° to 300° in 60° steps. The
 * vector table is built once from those angles with sine as x and cosine as y, so 0° points along
 * +y and angles increase clockwise. The approximate methods map a vector or angle back to the
 * nearest table entry. Shift rotates by whole steps, and Opposite and EnsureUpright remap
 * directions by switch.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using NinjaUI;
using FiberUtils;
using Object = UnityEngine.Object;
using System.Linq.Expressions;

namespace Extensions
{
    public static class DirectionExtension
    {
        private static readonly float[] angles = new float[]
        {
        0f,
        60f,
        120f,
        180f,
        240f,
        300f
        };
        /// <summary>
        /// Example: index 1 (60°) gives (sin 60°, cos 60°) ≈ (0.866, 0.5).
        /// </summary>
        private static readonly Vector2[] dirVectors = new Vector2[]
        {
        DirectionExtension.AngleToVector2(DirectionExtension.angles[0]),
        DirectionExtension.AngleToVector2(DirectionExtension.angles[1]),
        DirectionExtension.AngleToVector2(DirectionExtension.angles[2]),
        DirectionExtension.AngleToVector2(DirectionExtension.angles[3]),
        DirectionExtension.AngleToVector2(DirectionExtension.angles[4]),
        DirectionExtension.AngleToVector2(DirectionExtension.angles[5])
        };

        private static Vector2 AngleToVector2(float a)
        {
            a *= Mathf.Deg2Rad;
            return new Vector2(Mathf.Sin(a), Mathf.Cos(a));
        }
        public static float AngleDegrees(this Direction dir)
        {
            return DirectionExtension.angles[(int)dir];
        }
        /// <summary>
        /// Returns 360 rather than 0 when the previous rotation is above 180. A tween from 300 to
        /// this direction then moves forward 60° instead of back 300°.
        /// </summary>
        public static float AngleDegreesFromRotation(this Direction dir, float prevRot)
        {
            float angle = dir.AngleDegrees();
            if (angle == 0f && prevRot > 180f)
            {
                angle = 360f;
            }
            return angle;
        }
        /// <summary>
        /// Each downward direction is replaced by its Opposite, and every other value is returned
        /// unchanged.
        /// </summary>
        public static Direction EnsureUpright(this Direction dir)
        {
            switch (dir)
            {
                case Direction.Down:
                    return Direction.Up;
                case Direction.DownLeft:
                    return Direction.UpRight;
                case Direction.DownRight:
                    return Direction.UpLeft;
                default:
                    return dir;
            }
        }
        public static Direction Opposite(this Direction dir)
        {
            switch (dir)
            {
                case Direction.Up:
                    return Direction.Down;
                case Direction.Down:
                    return Direction.Up;
                case Direction.UpLeft:
                    return Direction.DownRight;
                case Direction.DownLeft:
                    return Direction.UpRight;
                case Direction.UpRight:
                    return Direction.DownLeft;
                case Direction.DownRight:
                    return Direction.UpLeft;
                default:
                    return Direction.Down;
            }
        }
        public static Direction ApproximateFromDirVector(Vector2 dir)
        {
            // Example: (0, -1) gives atan2(1, 0) = 90, minus 90 is 0, so index 0. (0, 1) gives
            // -180, which wraps to 180, so index 3.
            float degrees = Mathf.Atan2(-dir.y, dir.x) * Mathf.Rad2Deg - 90f;
            return DirectionExtension.ApproximateFromAngle(degrees);
        }
        /// <summary>
        /// Distances wrap around the full turn, so 340 gives index 0. Ties keep the lower index
        /// because the comparison is strict, so 270 gives index 4 (240°).
        /// </summary>
        public static Direction ApproximateFromAngle(float degrees)
        {
            int nearest = 0;
            if (degrees < 0f)
            {
                // Only one turn is added, so values at or below -360 stay negative. DeltaAngle
                // still measures those correctly.
                degrees += 360f;
            }
            for (int i = 1; i < 6; i++)
            {
                float distance = Mathf.Abs(Mathf.DeltaAngle(DirectionExtension.angles[i], degrees));
                if (distance < Mathf.Abs(Mathf.DeltaAngle(DirectionExtension.angles[nearest], degrees)))
                {
                    nearest = i;
                }
            }
            return (Direction)nearest;
        }
        public static Direction Shift(this Direction dir, int amount)
        {
            // Adding 6 keeps the sum non-negative for any amount down to -6. Example: index 1
            // shifted by -2 gives (1 - 2 + 6) % 6 = 5.
            return (Direction)(((int)dir + amount + 6) % 6);
        }
        public static Vector2 ToDirVector(this Direction dir)
        {
            return DirectionExtension.dirVectors[(int)dir];
        }
    }
}
