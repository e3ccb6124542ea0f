/*
 * A caching slide-image provider for the preview pane. Its item id is the last id in the current
 * selection, read each time an image or cache key is needed.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

using global::System;
using global::System.Linq;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.ThreeSixty.Model;
using Doubles.IO;

internal sealed class TeamSlidesPreviewImageCachingBitmapPrimitiveProvider : TeamSlidesCachingBitmapPrimitiveProvider
{
	public TeamSlidesPreviewImageCachingBitmapPrimitiveProvider(ICacheFactory cacheFactory
		,ICacheKeyCalculator cacheKeyCalculator
		,ITeamSlides teamSlides
		,IFileSystem fileSystem
		,ISelection<string> selection)
		: base(cacheFactory, cacheKeyCalculator, teamSlides, fileSystem, GetItemId(selection))
	{
	}

	private static Func<string> GetItemId(ISelection<string> selection)
	{
		// Last throws InvalidOperationException when the selection is empty, so an image or key
		// can only be requested while something is selected.
		return () => selection.Current.Last();
	}
}
