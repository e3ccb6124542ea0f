/*
 * Pick-many free-form insert whose ShouldOpenDialog reports false; nothing else changes.
 */
namespace ElbeLia.Commands;

public sealed class InsertFreeFormPickManyInteractionSlideCommand : InsertFreeFormPickManyInteractionCommand
{
	protected override bool ShouldOpenDialog => false;

	public InsertFreeFormPickManyInteractionSlideCommand()
	{
	}
}
