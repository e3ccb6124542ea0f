/*
 * Orders shapes by the bounds ImagingHelper.RotateRectangle returns for their location and
 * rotation. The shape with the smaller rotated Bottom comes first, and on equal bottoms the
 * shorter one comes first. For example, bottoms of 50 and 80 put the first shape ahead. Nulls sort
 * before any shape.
 */
using System.Collections.Generic;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes;

public sealed class ChoiceZOrderComparer : IComparer<IShape>
{
    public int Compare(IShape shapeA, IShape shapeB)
    {
        if (ReferenceEquals(shapeA, shapeB))
        {
            return 0;
        }

        if (shapeA == null)
        {
            return -1;
        }

        if (shapeB == null)
        {
            return 1;
        }

        var rectA = ImagingHelper.RotateRectangle(shapeA.Location, shapeA.Rotation);
        var rectB = ImagingHelper.RotateRectangle(shapeB.Location, shapeB.Rotation);

        if (rectB.Bottom > rectA.Bottom)
        {
            return -1;
        }

        if (rectA.Bottom > rectB.Bottom)
        {
            return 1;
        }

        if (rectA.Height < rectB.Height)
        {
            return -1;
        }

        if (rectA.Height > rectB.Height)
        {
            return 1;
        }

        return 0;
    }
}
