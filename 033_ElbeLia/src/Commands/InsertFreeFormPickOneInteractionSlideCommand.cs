/*
 * Pick-one free-form insert that differs only in ShouldOpenDialog reporting false.
 */
namespace ElbeLia.Commands;

public sealed class InsertFreeFormPickOneInteractionSlideCommand : InsertFreeFormPickOneInteractionCommand
{
	protected override bool ShouldOpenDialog => false;

	public InsertFreeFormPickOneInteractionSlideCommand()
	{
	}
}
