/*
 * Paints the shape layer's normal content, then outlines the layer with a red 4-pixel rectangle.
 */
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Drawing.Imaging;

namespace ElbeLia.Shapes;

public sealed class ZoomPanShapeLayer : exShapeLayerBase
{
	public ZoomPanShapeLayer(Zaldaren.Drawing.Imaging.Layers layers, IShape shape)
		: base(layers, shape)
	{
	}

	protected override void OnPaint(PaintLayerEventArgs e)
	{
		base.OnPaint(e);
		// The float location is rounded to whole pixels, so a left of 10.6 becomes 11.
		System.Drawing.Rectangle rectangle = System.Drawing.Rectangle.Round(base.Location);
		using Pen pen = new Pen(Brushes.Red, 4f);
		e.Graphics.DrawRectangle(pen, rectangle);
	}
}
