/*
 * Holds the sorted list of team slides items. The list is built in the constructor and rebuilt
 * each time the updateable fires, and the previous items are disposed before the new ones are
 * created.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;

internal sealed class TeamSlidesItems : ItemsBase
{
	private readonly Func<IEnumerable<IItem>> itemsFunc;
	private readonly Func<IComparer<IItem>> comparerFunc;

	private IList<IItem> rawItems;

	public TeamSlidesItems(Func<IEnumerable<IItem>> itemsFunc
		,ISuspendable suspendableSelection
		,IUpdateable updateable
		,Func<IComparer<IItem>> comparerFunc)
		: base(suspendableSelection, updateable)
	{
		this.itemsFunc = itemsFunc;
		this.comparerFunc = comparerFunc;
		this.rawItems = new List<IItem>();
		// rawItems is set to an empty list just before this call, so the dispose loop in
		// RecreateItems has a list to iterate on the first build.
		this.RecreateItems();
	}

	public override void Dispose()
	{
		foreach (IItem item in this.rawItems)
		{
			item.Dispose();
		}
		base.Dispose();
	}

	public override IEnumerator<IItem> GetEnumerator()
	{
		return this.rawItems.GetEnumerator();
	}

	protected override void OnUpdateableUpdated(object sender, EventArgs eventArgs)
	{
		// The list is replaced before the base handler runs, so that handler sees the new items.
		this.rawItems = this.RecreateItems();
		base.OnUpdateableUpdated(sender, eventArgs);
	}

	private IList<IItem> RecreateItems()
	{
		foreach (IItem item in this.rawItems)
		{
			item.Dispose();
		}
		this.rawItems = this.itemsFunc()
			.OrderBy(item => item, this.comparerFunc())
			.ToList();
		return this.rawItems;
	}
}
