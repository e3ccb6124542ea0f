/*
 * Immutable pair of a PointF origin and a float rotation, both set in the constructor and read
 * through get-only properties.
 */
using System.Drawing;


namespace Zaldaren.Drawing
{
    public class OriginAndRotation
    {
        private readonly PointF origin;
        private readonly float rotation;

        public OriginAndRotation(PointF origin, float rotation)
        {
            this.origin = origin;
            this.rotation = rotation;
        }

        public PointF Origin
        {
            get { return origin; }
        }

        public float Rotation
        {
            get { return rotation; }
        }
    }
}
