/*
 * Base class for slide-image providers that cache rendered bitmaps under a key built from an item
 * id and a fixed cache item type. Subclasses supply only how that id is obtained. On a cache miss,
 * the source provider renders the item through the team slides service and opens the resulting
 * file for reading. That work is wrapped in a retrying provider.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

using global::System;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.ThreeSixty.Model;
using Doubles.IO;

internal abstract class TeamSlidesCachingBitmapPrimitiveProvider : CachingBitmapPrimitiveProvider
{
	private const CacheItemType CacheItemType = ContentLibrary.ViewModel.CacheItemType.Slide372;

	private readonly ICacheKeyCalculator cacheKeyCalculator;
	private readonly ITeamSlides teamSlides;
	private readonly IFileSystem fileSystem;
	/// <summary>
	/// This is called on every render and every key calculation, so the id can change between
	/// calls.
	/// </summary>
	private readonly Func<string> itemIdFunc;

	protected TeamSlidesCachingBitmapPrimitiveProvider(ICacheFactory cacheFactory
		,ICacheKeyCalculator cacheKeyCalculator
		,ITeamSlides teamSlides
		,IFileSystem fileSystem
		,Func<string> itemIdFunc)
		: base(cacheFactory, CacheItemType, null)
	{
		this.cacheKeyCalculator = cacheKeyCalculator;
		this.teamSlides = teamSlides;
		this.fileSystem = fileSystem;
		this.itemIdFunc = itemIdFunc;
	}

	protected sealed override IBitmapPrimitiveProvider GetSourceBitmapPrimitiveProvider()
	{
		return new RetryingBitmapPrimitiveProvider(() =>
		{
			string itemId = itemIdFunc();
			// Waiting on Result blocks the calling thread until rendering finishes.
			string? file = this.teamSlides.RenderAsync(itemId).Result;
			// A null or empty file path produces a source with a null stream instead of an open
			// file.
			ContentLibraryBitmapPrimitiveSource contentLibraryBitmapPrimitiveSource =
				new()
				{
					ProviderName = nameof(TeamSlidesCachingBitmapPrimitiveProvider),
					RenderParam1 = itemId,
					Stream = String.IsNullOrEmpty(file) ? null : this.fileSystem.FileOpen(file, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read)
				};

			return contentLibraryBitmapPrimitiveSource;
		});
	}

	protected sealed override string GetCacheKey()
	{
		// The key uses the same slide cache item type that is passed to the base constructor.
		return this.cacheKeyCalculator.Calculate(this.itemIdFunc(), CacheItemType.Slide372);
	}
}
