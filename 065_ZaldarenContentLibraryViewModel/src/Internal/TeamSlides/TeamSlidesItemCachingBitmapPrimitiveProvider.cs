/*
 * A caching slide-image provider for one list item. The constructor's item id is captured in a
 * constant lambda, so this instance's cache key and rendered image always refer to that item.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

using global::System;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.ThreeSixty.Model;
using Doubles.IO;

internal sealed class TeamSlidesItemCachingBitmapPrimitiveProvider : TeamSlidesCachingBitmapPrimitiveProvider
{
	public TeamSlidesItemCachingBitmapPrimitiveProvider(ICacheFactory cacheFactory
		,ICacheKeyCalculator cacheKeyCalculator
		,ITeamSlides teamSlides
		,IFileSystem fileSystem
		,string itemId)
		: base(cacheFactory, cacheKeyCalculator, teamSlides, fileSystem, () => itemId)
	{
	}
}
