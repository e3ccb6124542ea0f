/*
 * Paints the tabs interaction in two passes. The first pass runs with unselected mode set on both
 * the interaction and the paint tag, and a finally block clears both flags even if painting
 * throws. The second pass paints normally. Layer painting attaches a tag carrying the tab selected
 * for export.
 */
using Zaldaren.Drawing.Imaging;
using Zaldaren.Design;
namespace ElbeLia.Shapes.Interactions;

public sealed class TabsInteractionLayer : InteractionBaseLayer
{
	public TabsInteractionLayer(Layers layers, IShape shape)
		: base(layers, shape)
	{
	}

	protected override void OnPaintShape(PaintLayerEventArgs e)
	{
		if (Shape is TabsInteraction ti)
		{
			ti.BeginPaintingUnselected();

			var tag = e.Tag as TabsPaintLayerTag;
			if (tag != null)
			{
				tag.PaintingUnselected = true;
			}

			try
			{
				base.OnPaintShape(e);
			}
			finally
			{
				if (tag != null)
				{
					tag.PaintingUnselected = false;
				}

				ti.EndPaintingUnselected();
			}
		}

		base.OnPaintShape(e);
	}

	protected override void OnPaintShapeLayer(PaintLayerEventArgs e)
	{
		if (Shape is TabsInteraction ti)
		{
			//Export painting will be for the selected tab
			e.Tag = new TabsPaintLayerTag(false, ti.SelectedTabShapeForExport);
			base.OnPaintShapeLayer(e);
		}
	}
}
