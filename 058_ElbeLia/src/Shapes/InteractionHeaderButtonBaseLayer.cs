/*
 * Button layer for interaction header buttons that turns off inline editing and hides the resize
 * handle.
 */
namespace ElbeLia.Shapes;

using Zaldaren.Design;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Drawing.Imaging;
using System.Windows.Forms;

public sealed class InteractionHeaderButtonBaseLayer : ButtonShapeLayer {
	public InteractionHeaderButtonBaseLayer(Layers layers, IShape shape) : base(layers, shape) {
	}

	public override Handles SizeHandles {
		// The setter stores the value unchanged, so the Resize flag is masked out on every read
		// instead.
		get => base.SizeHandles & ~Handles.Resize;
		set => base.SizeHandles = value;
	}

	protected override bool CanInlineEdit => false;
}
