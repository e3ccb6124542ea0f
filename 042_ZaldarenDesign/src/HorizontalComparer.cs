using System.Collections.Generic;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design
{
    /// <summary>
    ///     A comparer that sorts the shapes by the right edge of their (rotated) bounds, and then by width with wider shapes first.
    /// </summary>
    public sealed class HorizontalComparer : IComparer<IShape>
    {
        /// <summary>Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.</summary>
        /// <returns>A signed integer that indicates the relative values of <paramref name="shapeA" /> and <paramref name="shapeB" />, as shown in the following table.Value Meaning Less than zero<paramref name="shapeA" /> is less than <paramref name="shapeB" />.Zero<paramref name="shapeA" /> equals <paramref name="shapeB" />.Greater than zero<paramref name="shapeA" /> is greater than <paramref name="shapeB" />.</returns>
        /// <param name="shapeA">The first object to compare.</param>
        /// <param name="shapeB">The second object to compare.</param>
        public int Compare(IShape shapeA, IShape shapeB)
        {
            // Rotated shapes are compared by their rotated bounds, so a shape turned ninety
            // degrees sorts by its visual right edge.
            var aLocation = shapeA.Location;
            if (shapeA.Rotation != 0)
                aLocation = shapeA.Location.RotateRectangle(shapeA.Rotation);

            var bLocation = shapeB.Location;
            if (shapeB.Rotation != 0)
                bLocation = shapeB.Location.RotateRectangle(shapeB.Rotation);

            /* Check X */
            if (aLocation.Right < bLocation.Right)
                return -1;
            if (aLocation.Right > bLocation.Right)
                return 1;

            // Equal right edges fall back to width, reversed so the wider shape comes first:
            // widths 40 and 20 return -1 for the 40-wide shape.
            if (aLocation.Width < bLocation.Width)
                return 1;
            if (aLocation.Width > bLocation.Width)
                return -1;

            // Zero only when right edge and width both match; other properties are ignored, so a
            // stable sort keeps the input order for such shapes.
            return 0;
        }
    }
}
