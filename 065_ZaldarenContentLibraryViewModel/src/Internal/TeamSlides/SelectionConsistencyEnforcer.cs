/*
 * Each time updateable reports an update, deselects every item that is both in allItems and
 * selected but is missing from visibleItems. Selected ids absent from allItems are left alone.
 * Dispose stops the enforcement.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

internal sealed class SelectionConsistencyEnforcer : IDisposable
{
	private readonly IUpdateable updateable;
	private readonly ISelection<string> selection;
	private readonly IEnumerable<string> allItems;
	private readonly IEnumerable<string> visibleItems;

	public SelectionConsistencyEnforcer(IUpdateable updateable, ISelection<string> selection, IEnumerable<string> allItems, IEnumerable<string> visibleItems)
	{
		this.updateable = updateable;
		this.selection = selection;
		this.allItems = allItems;
		this.visibleItems = visibleItems;

		updateable.Updated += OnUpdated;
	}

	public void Dispose()
	{
		updateable.Updated -= OnUpdated;
	}

	private void OnUpdated(object sender, EventArgs e)
	{
		// Both sequences are enumerated anew on every update, so live collections are read in
		// their current state; Contains is evaluated once per item of allItems.
		foreach (var nonVisibleSelectedItem in allItems.Where(item => selection.Current.Contains(item) && !visibleItems.Contains(item)))
		{
			selection.Remove(nonVisibleSelectedItem);
		}
	}
}
