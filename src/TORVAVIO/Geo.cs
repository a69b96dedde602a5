using UnityEngine;

namespace TORVAVIO
{
    public static class Geo
    {
        /// <summary>
        /// The direction of the dominant axis of v (vertical on a tie, y up); None for a zero
        /// vector.
        /// </summary>
        public static Direction4 AnalogTo4Direction(Vector2 v)
        {
            if (v.x == 0.0f && v.y == 0.0f)
            {
                return Direction4.None;
            }

            if (Mathf.Abs(v.x) > Mathf.Abs(v.y))
            {
                return v.x > 0.0f ? Direction4.Right : Direction4.Left;
            }

            return v.y > 0.0f ? Direction4.Up : Direction4.Down;
        }

        public static Direction4 OppositeDirection(Direction4 direction)
        {
            switch (direction)
            {
                case Direction4.Up:
                    return Direction4.Down;
                case Direction4.Down:
                    return Direction4.Up;
                case Direction4.Left:
                    return Direction4.Right;
                case Direction4.Right:
                    return Direction4.Left;
            }
            return Direction4.None;
        }

        /// <summary>
        /// Moves from toward to by at most maxStep. Returns true when result is to.
        /// </summary>
        public static bool MoveTo(Vector3 from, Vector3 to, float maxStep, out Vector3 result)
        {
            Vector3 delta = to - from;
            float distance = delta.magnitude;

            if (distance <= maxStep)
            {
                result = to;
                return true;
            }

            result = from + delta * (maxStep / distance);
            return false;
        }
    }
}
