/*
 * Sorts shapes top to bottom by the bottom edge of their bounding rectangle, rotated first when
 * Rotation is nonzero; equal bottoms put the taller shape first.
 */
using Zaldaren.Drawing.Imaging;
using System.Collections.Generic;

namespace Zaldaren.Design;

public sealed class VerticalComparer : IComparer<IShape>
{
    public int Compare(IShape? shapeA, IShape? shapeB)
    {
        var recA = shapeA.Location;
        if (shapeA.Rotation != 0)
        {
            recA = ImagingHelper.RotateRectangle(recA, shapeA.Rotation);
        }
        var recB = shapeB.Location;
        if (shapeB.Rotation != 0)
        {
            recB = ImagingHelper.RotateRectangle(recB, shapeB.Rotation);
        }

        if (recA.Bottom < recB.Bottom)
        {
            return -1;
        }

        if (recA.Bottom > recB.Bottom)
        {
            return 1;
        }

        // Example: two shapes with bottom 100 and heights 20 and 40; the 40-high one sorts first.
        if (recA.Height < recB.Height)
        {
            return 1;
        }

        if (recA.Height > recB.Height)
        {
            return -1;
        }

        return 0;
    }
}
