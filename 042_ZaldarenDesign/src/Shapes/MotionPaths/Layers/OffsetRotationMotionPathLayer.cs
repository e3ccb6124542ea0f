using System.Drawing;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.MotionPaths.Layers;

/// <summary>
/// Base layer of the arc and turn paths: direction paths whose image drag turns the path about
/// its start point, measured from where that point appeared before the drag.
/// </summary>
public abstract class OffsetRotationMotionPathLayer : DirectionMotionPathLayer
{
    protected OffsetRotationMotionPathLayer(Zaldaren.Drawing.Imaging.Layers layers, IShape shape) : base(layers, shape)
    {
    }

    protected abstract IDirectionMotionPath MotionPath { get; }

    /// <summary>
    /// The start point as it appeared before the drag: turned by the old rotation about the old
    /// centre.
    /// </summary>
    protected PointF ApparentStartPoint => MotionPath.GetStartPoint(OldLocation).RotatePoint(OldLocation.CenterPt(), OldRotation);
}
