/*
 * Orders team slides items by the template the manifest returns for each item, using the selected
 * sorting and then the fallback sorting to break ties. Items that map to the same template compare
 * equal. Recently-used times are cached per template id for the life of the comparer instance, so
 * usage recorded after the first lookup is not seen by it.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

using global::System;
using global::System.Collections.Generic;
using global::System.Globalization;
using global::System.Linq;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.ThreeSixty.Model;

internal sealed class TeamSlideItemComparer : IComparer<IItem>
{
	private readonly ISortingSelection sortingSelection;
	private readonly ISortingViewOptions viewOptions;
	private readonly ITeamSlidesManifest teamSlidesManifest;
	private readonly IUsages<ITeamSlide> teamSlideUsages;
	private readonly Dictionary<string, DateTimeOffset> lastUsedCache;

	public TeamSlideItemComparer(ISortingSelection sortingSelection
		,ISortingViewOptions viewOptions
		,ITeamSlidesManifest teamSlidesManifest
		,IUsages<ITeamSlide> teamSlideUsages)
	{
		this.sortingSelection = sortingSelection;
		this.viewOptions = viewOptions;
		this.teamSlidesManifest = teamSlidesManifest;
		this.teamSlideUsages = teamSlideUsages;
		this.lastUsedCache = new Dictionary<string, DateTimeOffset>();
	}
	public int Compare(IItem? x, IItem? y)
	{
		// Both arguments must be team slides items; any other type throws on the cast, and null
		// throws on the Id access below.
		var itemX = (ITeamSlidesItem)x!;
		var itemY = (ITeamSlidesItem)y!;

		var templateX = this.teamSlidesManifest.GetTemplate(itemX.Id);
		var templateY = this.teamSlidesManifest.GetTemplate(itemY.Id);
		// Equal template references return 0, so LINQ's stable OrderBy keeps such items in their
		// source order.
		if (templateX != templateY)
		{
			return this.Compare(templateX, templateY);
		}
		return 0;
	}

	private int Compare(ITeamTemplate x
		,ITeamTemplate y)
	{
		int result = this.CompareToCore(x, y, this.sortingSelection.Selected);

		// The fallback pass is skipped when it is the same sorting as the selected one, because it
		// would give the same result.
		if (result != 0 || this.sortingSelection.Selected == this.viewOptions.FallbackSorting)
		{
			return result;
		}
		return this.CompareToCore(x, y, this.viewOptions.FallbackSorting);
	}

	private int CompareToCore(ITeamTemplate x
		,ITeamTemplate y
		,Sorting sorting)
	{
		switch (sorting)
		{
			case Sorting.Alphabetical:
				return String.Compare(x.Name, y.Name, CultureInfo.CurrentCulture, CompareOptions.StringSort);
			case Sorting.PublishDate:
				// The arguments are swapped so that newer publish dates sort first.
				return y.PublishedAt.CompareTo(x.PublishedAt);
			case Sorting.RecentlyUsed:
				if (!this.lastUsedCache.TryGetValue(x.Id, out var xLastUsed))
				{
					// The template's last use is the latest last-used time of its slides. Max on a
					// template with no slides throws InvalidOperationException.
					xLastUsed = x.Slides.Select(slide => this.teamSlideUsages.GetLastUsed(slide)).Max();
					lastUsedCache[x.Id] = xLastUsed;
				}
				if (!this.lastUsedCache.TryGetValue(y.Id, out var yLastUsed))
				{
					yLastUsed = y.Slides.Select(slide => this.teamSlideUsages.GetLastUsed(slide)).Max();
					lastUsedCache[y.Id] = yLastUsed;
				}
				// Swapped again so that the most recently used template comes first.
				return yLastUsed.CompareTo(xLastUsed);
			default:
				throw new ArgumentOutOfRangeException(nameof(sorting), sorting, "Unexpected enum value");
		}
	}
}
