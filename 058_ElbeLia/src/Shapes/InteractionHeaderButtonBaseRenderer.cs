/*
 * Abstract button renderer for interaction header buttons, with constructors for a new shape, a
 * copy, XML loading and binary serialization. Each painting pass draws the base appearance first
 * and then calls PaintSymbol. That way a symbol drawn by a subclass lands on top of the button.
 */
namespace ElbeLia.Shapes;

using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

[Serializable]
public abstract class InteractionHeaderButtonBaseRenderer : ButtonShapeRenderer {
	protected InteractionHeaderButtonBaseRenderer(IShape shape) : base(shape) {
	}

	protected InteractionHeaderButtonBaseRenderer(InteractionHeaderButtonBaseRenderer other, CopyOptions copyOptions) : base(other, copyOptions) {
	}

	protected InteractionHeaderButtonBaseRenderer(XElement xelement, IXContext context) : base(xelement, context) {
	}

	public override void OnPaintAppearance(PaintLayerEventArgs e) {
		base.OnPaintAppearance(e);
		PaintSymbol(e);
	}

	/// <summary>
	/// Draws nothing here; subclasses override it to add their glyph.
	/// </summary>
	protected virtual void PaintSymbol(PaintLayerEventArgs e) { }

	protected InteractionHeaderButtonBaseRenderer(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
