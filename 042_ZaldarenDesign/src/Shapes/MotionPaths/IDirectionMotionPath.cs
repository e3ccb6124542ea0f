/*
 * Motion path pointing in a set direction, with a layer of its own and endpoint children. Handle
 * locations are read and written per endpoint type, and the apparent location is read per endpoint
 * type too. GetAllChildren returns the endpoints, and GetSelectedChildren returns the selected
 * child shapes.
 */
using System.Drawing;
using System.Collections.Generic;
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;

namespace Zaldaren.Design.Shapes.MotionPaths
{
    public interface IDirectionMotionPath : IMotionPath
    {

        MotionPathDirection Direction { get; set; }

        DirectionMotionPathLayer DirectionMotionPathLayer { get; }

        IEnumerable<IShape> GetSelectedChildren();

        IEnumerable<IEndPoint> GetAllChildren();

        PointF GetHandleLocation(MotionPathEndpointType motionPathEndpointType);
        void SetHandleLocation(MotionPathEndpointType motionPathEndpointType, PointF newLocation);

        PointF GetApparentLocation(MotionPathEndpointType motionPathEndpointType);
    }
}
