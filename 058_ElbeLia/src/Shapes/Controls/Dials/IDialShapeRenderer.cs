/*
 * Computes the dial face rectangle inside the given shape bounds.
 */
using System.Drawing;

namespace ElbeLia.Shapes.Controls.Dials;

public interface IDialShapeRenderer
{
    RectangleF GetFaceRectangle(RectangleF bounds);
}
