/*
 * Exposes appearance, dial data and a settable floating-point location rectangle.
 */
using System.Drawing;
using Zaldaren.Design.Shapes.Controls.Dials;

namespace Zaldaren.Design;

public interface IShapePrivateData
{
	IAppearance Appearance { get; }

    RectangleF Location { get; set; }

    IDialData DialData { get; }
}
