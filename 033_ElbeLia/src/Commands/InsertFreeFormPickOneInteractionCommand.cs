/*
 * Free-form insert command that supplies a FreeFormPickOneInteraction from the shape factory for
 * the base command to place on the target slide.
 */
using Zaldaren.Design;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia.Commands;

public class InsertFreeFormPickOneInteractionCommand : InsertFreeFormInteractionCommandBase
{
	public override string Text => Resources.PickOne;

	protected InsertFreeFormPickOneInteractionCommand()
	{
	}

	protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
	{
		return ShapeFactory.Create<FreeFormPickOneInteraction>(slide);
	}
}
