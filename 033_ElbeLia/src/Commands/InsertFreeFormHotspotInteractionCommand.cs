/*
 * Free-form insert command that supplies a FreeFormHotspotInteraction from the shape factory for
 * the base command to place on the target slide.
 */
using Zaldaren.Design;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia.Commands;

public class InsertFreeFormHotspotInteractionCommand : InsertFreeFormInteractionCommandBase
{
	public override string Text => Resources.Hotspot;

	protected InsertFreeFormHotspotInteractionCommand()
	{
	}

	protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
	{
		return ShapeFactory.Create<FreeFormHotspotInteraction>(slide);
	}
}
