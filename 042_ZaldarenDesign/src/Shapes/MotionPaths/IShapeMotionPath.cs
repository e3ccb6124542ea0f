/*
 * Motion path following a preset shape type. Initialize binds it to a shape and sets the type, and
 * its addDefaultTrigger flag defaults to true.
 */
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using Zaldaren.Model.Animations;
using Zaldaren.Enums;

namespace Zaldaren.Design.Shapes.MotionPaths
{
    public interface IShapeMotionPath : IMotionPath
    {
        ShapeMotionPathType ShapeType { get; set; }

        void Initialize(IShape shape, ShapeMotionPathType shapePathType, bool addDefaultTrigger = true);
    }
}
