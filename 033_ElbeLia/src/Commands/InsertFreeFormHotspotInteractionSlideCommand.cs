/*
 * Hotspot free-form insert that differs only in ShouldOpenDialog reporting false.
 */
namespace ElbeLia.Commands;

public sealed class InsertFreeFormHotspotInteractionSlideCommand : InsertFreeFormHotspotInteractionCommand
{
	protected override bool ShouldOpenDialog => false;

	public InsertFreeFormHotspotInteractionSlideCommand()
	{
	}
}
