/*
 * Shortcut-keys free-form insert whose ShouldOpenDialog reports false; nothing else changes.
 */
namespace ElbeLia.Commands;

public sealed class InsertFreeFormShortcutKeysInteractionSlideCommand : InsertFreeFormShortcutKeysInteractionCommand
{
	protected override bool ShouldOpenDialog => false;

	public InsertFreeFormShortcutKeysInteractionSlideCommand()
	{
	}
}
