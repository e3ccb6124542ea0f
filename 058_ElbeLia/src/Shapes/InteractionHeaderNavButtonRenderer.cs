/*
 * Renders a header navigation button as a white triangle drawn over the normal button appearance.
 * The glyph's size and position are worked out from the shape's own width and height. The path is
 * then shifted to the paint bounds and filled.
 */
namespace ElbeLia.Shapes;

using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Drawing2D = System.Drawing.Drawing2D;

[Serializable]
public sealed class InteractionHeaderNavButtonRenderer : InteractionHeaderButtonBaseRenderer {
	/// <summary>
	/// Used as the XML element name through the XName override.
	/// </summary>
	public const string LocalName = "intrHdrNavBtn";

	protected override XName XName => LocalName;

	public InteractionHeaderNavButtonRenderer(IShape shape) : base(shape) {
	}

	public InteractionHeaderNavButtonRenderer(InteractionHeaderNavButtonRenderer other, CopyOptions copyOptions) : base(other, copyOptions) {
	}

	public InteractionHeaderNavButtonRenderer(XElement xelement, IXContext context) : base(xelement, context) {
	}

	protected override void PaintSymbol(PaintLayerEventArgs e) {
		base.PaintSymbol(e);
		if (Shape is InteractionHeaderNavButton interactionHeaderNavButton) {
			System.Drawing.Graphics g = e.Graphics;
			System.Drawing.Color color = System.Drawing.Color.White;
			// The glyph takes 60% of the height and 30% of the width, centred. Example: a 40x30
			// button gives height 18, width 12, x 14, y 6 and centerY 15.
			float height = interactionHeaderNavButton.Height * .6f;
			float width = interactionHeaderNavButton.Width * .3f;
			float x = (interactionHeaderNavButton.Width - width) / 2;
			float y = (interactionHeaderNavButton.Height - height) / 2;
			float centerY = y + height / 2;
			using Drawing2D.GraphicsPath path = new Drawing2D.GraphicsPath();
			if (interactionHeaderNavButton.NavAction == InteractionHeaderNavAction.Next) {
				// For Next, the points (14,6), (26,15) and (14,24) in the example form a
				// right-pointing triangle.
				path.AddLine(x, y, x + width, centerY);
				path.AddLine(x + width, centerY, x, y + height);
			} else if (interactionHeaderNavButton.NavAction == InteractionHeaderNavAction.Previous) {
				path.AddLine(x, centerY, x + width, y);
				path.AddLine(x + width, y + height, x + width, y + height);
			}

			// Closing joins the last point back to the first. If NavAction is neither Next nor
			// Previous, the path stays empty and nothing is filled.
			path.CloseAllFigures();
			using System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color);
			using Drawing2D.Matrix matrix = new Drawing2D.Matrix(1, 0, 0, 1, e.Bounds.Left, e.Bounds.Top);
			path.Transform(matrix);
			g.FillPath(brush, path);
		}
	}

	private InteractionHeaderNavButtonRenderer(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
