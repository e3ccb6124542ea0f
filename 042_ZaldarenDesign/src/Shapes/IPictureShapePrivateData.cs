/*
 * Extends shape private data with picture state: separate horizontal and vertical scale factors,
 * plus the last location and last crop rectangle as read-only values.
 */
using System.Drawing;
namespace Zaldaren.Design.Shapes;

public interface IPictureShapePrivateData : IShapePrivateData
{
    float ScaleFactorX { get; set; }
    float ScaleFactorY { get; set; }
    RectangleF LastLocation { get; }
    RectangleF LastCropRect { get; }
}
