/*
 * Motion path through a settable point array, of a custom type, optionally centered on its shape.
 * GetPoints maps the path into given bounds, and Initialize sets everything at once.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Enums;

namespace Zaldaren.Design.Shapes.MotionPaths
{
    public interface ICustomMotionPath : IMotionPath
    {
        bool CenterPath { get; set; }

        PointF[] PathPoints { get; set; }

        CustomMotionPathType PathType { get; set; }

        PointF[] GetPoints(RectangleF bounds);

        void Initialize(IShape shape, CustomMotionPathType customPathType, PointF[] customPathPoints, bool centerPathOnShape, bool addDefaultTrigger = true);
    }
}
