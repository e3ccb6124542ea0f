/*
 * Narrows searchable items to those the search keeps.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal;

using System.Collections.Generic;

internal interface IItemSearcher
{
	IEnumerable<ISearchable> Search(IEnumerable<ISearchable> items);
}
