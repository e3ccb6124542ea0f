/*
 * Supplies a view transform, a projection for a frame size, and 3D-to-2D point projection within
 * that frame.
 */
using Zaldaren.Drawing;

namespace Zaldaren.Replay.Platform
{
    internal interface ICamera
    {
        Transform View { get; }
        Transform GetProjection(FrameSize frameSize);
        System.Drawing.PointF Project(Point3F point, FrameSize frameSize);
    }
}
