/*
 * A preview image that always draws a border and runs its executer only while it is enabled.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.ThreeSixty.Model;

internal class TeamSlidesItemPreviewImage : PreviewImage<string>
{
	public override bool DrawBorder => true;

	public TeamSlidesItemPreviewImage(ISelection<string> selection
		,IBitmapPrimitiveProvider bitmapPrimitiveProvider
		,IExecuter executer
		,IEnableable enableable
		,IUrlHandler urlHandler)
		: base(selection, bitmapPrimitiveProvider, executer, enableable, urlHandler)
	{
	}

	public override void Execute()
	{
		// When disabled, an execute request is ignored.
		if (!this.Enabled)
		{
			return;
		}
		this.executer.Execute();
	}
}
