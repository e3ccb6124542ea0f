/*
 * Inserts a drag-and-drop interaction through the shape factory. The parameterless overload
 * targets the current slide base by forwarding to the slide overload, so both end in the same
 * creation call.
 */
using Zaldaren.Design;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia.Commands;

public sealed class InsertDragDropInteractionCommand : InsertInteractionCommandBase
{
	public override string Text => Resources.DragAndDrop;

	public override string ToolTipTitle => Resources.InsertDragAndDropInteraction;

	internal InsertDragDropInteractionCommand()
	{
	}

	protected override IInteractionBaseShape CreateInteraction()
	{
		return CreateInteraction(ProjectProvider.CurrentSlideBase);
	}

	protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
	{
		return ShapeFactory.Create<DragDropInteraction>(slide);
	}
}
