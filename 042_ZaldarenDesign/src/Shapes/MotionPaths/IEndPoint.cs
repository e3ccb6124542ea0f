/*
 * Endpoint shape of a direction motion path. It knows its endpoint type and owning path, and
 * exposes a settable handle rectangle, an apparent point and an offset for its apparent bounds.
 */
using System.Drawing;
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.MotionPaths
{
    public interface IEndPoint : IShape
    {
        MotionPathEndpointType EndpointType { get; }
        IDirectionMotionPath MotionPath { get; }
        RectangleF GetHandleLocation();

        void SetHandleLocation(RectangleF location);

        PointF GetApparentLocation();

        void OffsetApparentBounds(float x, float y);

    }
}
