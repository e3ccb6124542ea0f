/*
 * Starts keeping the given filter items consistent with each other.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal;

using System.Collections.Generic;

internal interface IFiltersConsistencyEnforcer
{
	void BeginEnforce(IEnumerable<IFilterItem> filterItems);
}
