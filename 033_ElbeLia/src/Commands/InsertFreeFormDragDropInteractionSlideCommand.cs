/*
 * Drag-and-drop free-form insert whose ShouldOpenDialog reports false instead of true; nothing
 * else changes.
 */
namespace ElbeLia.Commands;

public sealed class InsertFreeFormDragDropInteractionSlideCommand : InsertFreeFormDragDropInteractionCommand
{
	protected override bool ShouldOpenDialog => false;

	public InsertFreeFormDragDropInteractionSlideCommand()
	{
	}
}
