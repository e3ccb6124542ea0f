/*
 * String selection for team slides that always reports itself initialized and never locked.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

internal sealed class Selection : Internal.Selection<string>
{
	public override bool IsInitialized => true;
	public override bool IsLocked => false;
}
