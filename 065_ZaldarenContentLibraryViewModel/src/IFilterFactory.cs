/*
 * Provides the filter set, an item filterer, and a way to build filter items. Items are passed as
 * a function that returns, for each item, its filter value references, together with the filters,
 * an updateable, a localizer and colors.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using Zaldaren.Windows.Forms.Metro;
using ThreeSixty.Model;

public interface IFilterFactory
{
	IFilters Filters { get; }
	IItemFilterer ItemFilterer { get; }

	IEnumerable<IFilterItem> CreateFilterItems(
		Func<IEnumerable<IEnumerable<IFilterValueReference>>> items, IEnumerable<IFilter> filterList,
		IUpdateable updateable, ILocalizer localizer, IMetroColorTable colorTable);
}
