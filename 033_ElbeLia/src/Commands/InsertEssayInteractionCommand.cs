/*
 * Reuses the short-answer insert command but creates an EssayInteraction instead. Both overloads
 * end in the shape factory, and the parameterless one targets the current slide base.
 */
using Zaldaren.Design;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia.Commands;

public sealed class InsertEssayInteractionCommand : InsertShortAnswerInteractionCommand
{
	public override string Text => Resources.Essay;

	public override string ToolTipTitle => Resources.InsertEssayInteraction;

	internal InsertEssayInteractionCommand()
	{
	}

	protected override IInteractionBaseShape CreateInteraction()
	{
		return CreateInteraction(ProjectProvider.CurrentSlideBase);
	}

	protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
	{
		return ShapeFactory.Create<EssayInteraction>(slide);
	}
}
