/*
 * Maps a PointF through a transform, with TransformPoint and NonInvertedTransformPoint variants.
 */
using System.Drawing;

namespace Zaldaren.Drawing.Imaging;

public interface IPointTransformer
{
    PointF TransformPoint(PointF p);

    PointF NonInvertedTransformPoint(PointF p);
}
