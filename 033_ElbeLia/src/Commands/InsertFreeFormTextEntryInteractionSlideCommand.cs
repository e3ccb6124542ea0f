/*
 * Text-entry free-form insert that differs only in ShouldOpenDialog reporting false.
 */
namespace ElbeLia.Commands;

public sealed class InsertFreeFormTextEntryInteractionSlideCommand : InsertFreeFormTextEntryInteractionCommand
{
	protected override bool ShouldOpenDialog => false;

	public InsertFreeFormTextEntryInteractionSlideCommand()
	{
	}
}
