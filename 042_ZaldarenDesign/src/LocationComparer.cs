/*
 * Orders shapes by Top, then Left when the tops match. Example: top 10, left 50 sorts before top
 * 10, left 80, and both sort after top 5.
 */
using System.Collections;

namespace Zaldaren.Design
{
    // Sort shape by order top to bottom (assume no rotated shapes)
    public sealed class LocationComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            // A non-IShape argument becomes null, and reading Top then throws.
            IShape shape1 = x as IShape;
            IShape shape2 = y as IShape;

            if (shape1.Top < shape2.Top)
                return -1;

            if (shape1.Top > shape2.Top)
                return 1;

            if (shape1.Left < shape2.Left)
                return -1;

            if (shape1.Left > shape2.Left)
                return 1;

            return 0;
        }
    }
}
