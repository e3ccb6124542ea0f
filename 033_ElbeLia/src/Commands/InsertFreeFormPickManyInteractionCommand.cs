/*
 * Free-form insert command that supplies a FreeFormPickManyInteraction from the shape factory for
 * the base command to place on the target slide.
 */
using Zaldaren.Design;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia.Commands;

public class InsertFreeFormPickManyInteractionCommand : InsertFreeFormInteractionCommandBase
{
	public override string Text => Resources.PickMany;

	protected InsertFreeFormPickManyInteractionCommand()
	{
	}

	protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
	{
		return ShapeFactory.Create<FreeFormPickManyInteraction>(slide);
	}
}
