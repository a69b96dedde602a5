/*
 * Integer grid coordinate with value equality on both axes and eight neighbour steps, each
 * returning a new position one cell away with north as +y and east as +x. The struct itself is
 * never changed by a step.
 */
namespace Pathfind
{
    using System;
    using UnityEngine;

    public struct Position : IEquatable<Position>
    {
        public int x;

        public int y;

        public Position(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public bool Equals(Position other)
        {
            return this.x == other.x && this.y == other.y;
        }

        /// <summary>
        /// Each diagonal changes both axes by one, so (3,4).NorthEast() gives (4,5).
        /// </summary>
        public Position North()
        {
            return new Position(this.x, this.y + 1);
        }

        public Position NorthEast()
        {
            return new Position(this.x + 1, this.y + 1);
        }

        public Position East()
        {
            return new Position(this.x + 1, this.y );
        }

        public Position SouthEast()
        {
            return new Position(this.x + 1, this.y -1);
        }

        public Position South()
        {
            return new Position(this.x, this.y -1);
        }

        public Position SouthWest()
        {
            return new Position(this.x - 1, this.y -1);
        }

        public Position West()
        {
            return new Position(this.x - 1, this.y);
        }

        public Position NorthWest()
        {
            return new Position(this.x - 1, this.y + 1);
        }

        /// <summary>
        /// Sentinel with int.MaxValue on both axes; test for it with Equals, since the struct
        /// defines no == operator.
        /// </summary>
        public static Position none = new Position(int.MaxValue, int.MaxValue);
    }
}
