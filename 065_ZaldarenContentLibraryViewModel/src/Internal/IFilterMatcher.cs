/*
 * Tests an item's filter value references for a match, either on all filters or with one given
 * filter ignored.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal;

using System.Collections.Generic;
using ThreeSixty.Model;

internal interface IFilterMatcher
{
	bool IsMatch(IEnumerable<IFilterValueReference> filterValueReferences);
	bool IsMatchIgnoreFilter(IFilter filter, IEnumerable<IFilterValueReference> filterValueReferences);
}
