/*
 * Free-form insert command that supplies a DragDropInteraction from the shape factory as the shape
 * that the base command's execute places on the slide.
 */
using Zaldaren.Design;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia.Commands;

public class InsertFreeFormDragDropInteractionCommand : InsertFreeFormInteractionCommandBase
{
	public override string Text => Resources.DragAndDrop;

	protected InsertFreeFormDragDropInteractionCommand()
	{
	}

	protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
	{
		return ShapeFactory.Create<DragDropInteraction>(slide);
	}
}
